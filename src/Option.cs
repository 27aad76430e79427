using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Xml;


namespace JallaLin
{
	/// <summary>
	/// Structure meant to contain all sorts of options relevant to a preference
	/// </summary>
	public class Option
	{

		/// <summary>
		/// Preferences are classified by group, and each one is identified by a unique attribute
		/// </summary>
		private readonly string class_;
		private readonly string attribute;


		/// <summary>
		/// Current value, and the default value whose type drives serialization
		/// </summary>
		private object value;
		private readonly object default_;


		/// <summary>
		/// Constructor is used only by the PreferenceManager, when initializing it
		/// </summary>
		/// <param name="class_">Group of the preference</param>
		/// <param name="attribute">Attribute</param>
		/// <param name="default_">Initial value / Default value</param>
		public Option(string class_, string attribute, object default_)
		{
			this.class_ = class_;
			this.attribute = attribute;
			this.default_ = default_;
		}

		/// <summary>
		/// Accessor
		/// </summary>
		public string Class
		{
			get { return class_; }
		}

		/// <summary>
		/// Accessor
		/// </summary>
		public string Attribute
		{
			get { return attribute; }
		}

		/// <summary>
		/// Accessor
		/// </summary>
		public object Value
		{
			get { return value; }
			set
			{
				// Comparison is by reference because both sides are object; a boxed value equal to
				// the current one is still a new reference, so Changed fires anyway.
				if (value != this.value)
				{
					this.value = value;
					OnChanged();
				}
			}
		}

		public object Default
		{
			get { return default_; }
		}


		/// <summary>
		/// Event triggered whenever the value is changed
		/// </summary>
		public event EventHandler Changed;

		private void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Set the option value back to its default (initial) state
		/// </summary>
		public void Reset()
		{
			Value = Default;
		}



		/// <summary>
		/// Serializes an option to an XML node
		/// </summary>
		/// <param name="doc">XML Document used to initialize the element, as required</param>
		/// <param name="node">Node to serialize</param>
		public void Serialize(XmlDocument doc, XmlElement node)
		{
			// Existing children are cleared first, so serializing twice into the same node does
			// not duplicate entries.
			node.RemoveAll();

			// The type of the default, not of the current value, decides the format; the value
			// must be a list of the same type or the cast throws.
			if (default_ is List<Size>)
			{
				foreach (Size size in (List<Size>)value)
				{
					XmlElement child = doc.CreateElement("Size");
					child.AppendChild(doc.CreateTextNode(size.ToString()));
					node.AppendChild(child);
				}
			}
			else if (default_ is List<string>)
			{
				foreach (string file in (List<string>)value)
				{
					XmlElement child = doc.CreateElement("File");
					child.AppendChild(doc.CreateTextNode(file));
					node.AppendChild(child);
				}
			}
			else
			{
				// Scalar values are written with ToString; Deserialize must be able to parse that
				// text back, as Size's "{Width=.., Height=..}" form is read by ParseSize.
				node.AppendChild(doc.CreateTextNode(value.ToString()));
			}
		}


		/// <summary>
		/// Deserializes an XML node to an option matching its value type
		/// </summary>
		/// <param name="node">XML node to parse</param>
		/// <exception cref="FormatException">
		/// Thrown when there's a problem with the value to parse (i.e XmlNodes is empty,
		/// or parsing fails)
		/// </exception>
		public void Deserialize(XmlElement node)
		{
			// Check the type of the default value, to treat the content appropriately.
			if (default_ is bool)
			{
				// A node with no text child makes FirstChild null and throws
				// NullReferenceException rather than the documented FormatException.
				Value = bool.Parse(node.FirstChild.Value);
			}
			else if (default_ is int)
			{
				Value = int.Parse(node.FirstChild.Value);
			}
			else if (default_ is double)
			{
				Value = double.Parse(node.FirstChild.Value);
			}
			else if (default_ is string)
			{
				Value = node.FirstChild.Value;
			}
			else if (default_ is Size)
			{
				Value = ParseSize(node.FirstChild.Value);
			}
			else if (default_ is Vect3)
			{
				Value = new Vect3(node.FirstChild.Value);
			}
			else if (default_ is Vect4)
			{
				Value = new Vect4(node.FirstChild.Value);
			}
			else if (default_ is List<string>)
			{
				List<string> list = new List<string>();
				// Duplicate entries are dropped and first-seen order is kept.
				foreach (XmlElement node2 in node.ChildNodes)
				{
					string file = node2.FirstChild.Value;
					if (!list.Contains(file))
					{
						list.Add(file);
					}
				}
				// An empty list is rejected, so a stored option never becomes an empty list from
				// XML.
				if (list.Count == 0)
				{
					throw new FormatException();
				}
				Value = list;
			}
			else if (default_ is List<Size>)
			{
				List<Size> list = new List<Size>();
				foreach (XmlElement node2 in node.ChildNodes)
				{
					Size size = ParseSize(node2.FirstChild.Value);
					if (!list.Contains(size))
					{
						list.Add(size);
					}
				}
				if (list.Count == 0)
				{
					throw new FormatException();
				}
				Value = list;
			}
		}


		/// <summary>
		/// Parses some string content to a Size value
		/// </summary>
		/// <param name="str">String to parse</param>
		/// <returns>The parsed value</returns>
		/// <exception cref="FormatException">Thrown when there's a problem with the value to parse</exception>
		private Size ParseSize(string str)
		{
			// Values are encapsulated in braces
			Match m = Regex.Match(str, "{Width=([0-9]+), Height=([0-9]+)}");
			// Only non-negative integers match, so a negative size fails here; zero is rejected
			// just below.
			if (!m.Success)
			{
				throw new FormatException();
			}
			int width = int.Parse(m.Groups[1].ToString());
			int height = int.Parse(m.Groups[2].ToString());
			// Both dimensions must be at least 1, e.g. "{Width=0, Height=10}" is rejected.
			if (width <= 0 || height <= 0)
			{
				throw new FormatException();
			}
			return new Size(width, height);
		}
	}
}
