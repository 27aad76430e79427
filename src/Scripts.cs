/*
 * Wraps a script object held by the model and caches its code text locally. Reads and writes of
 * the code, and run and drop requests, go through the model's Call methods, addressed by the class
 * name "Script" and the element's index. A script is written to XML as Name and Code child
 * elements, and reading XML back applies only the Code. ScriptList gives the element list the same
 * class name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

namespace JallaLin
{
	internal class Script : ModelElement, IDrop
	{
		private string code;
		
		public Script()
		{
		}
		
		protected override string ClassName
		{
			get { return "Script"; }
		}
		
		public string Code
		{
			get { return code; }
			set
			{
				// After writing, the code is read back from the model, so the cache holds whatever
				// the model kept rather than the value passed in.
				model.Call(ClassName, Index, "Code", "'" + value + "'");
				code = model.CallStr(ClassName, Index, "Code");
			}
		}
		
		public int GetCount
		{
			get { return model.CallInt(ClassName, "GetCount"); }
		}
		
		public bool Run()
		{
			return model.CallBool(ClassName, Index, "Run");
		}

		public bool Drop(Point p)
		{
			return model.CallBool(ClassName, Index, "Drop", p);
		}

		public bool Drop(Point p, bool inquiry)
		{
			// InquiryOnly is set only for this one call and then set to false afterwards, not
			// restored to its earlier value.
			model.Player.InquiryOnly = inquiry;
			bool result = model.CallBool(ClassName, Index, "Drop", p);
			model.Player.InquiryOnly = false;
			return result;
		}
		
		public override void Apply()
		{
			base.Apply();

			model.Call(ClassName, index, "Code", "'" + code + "'");
		}
		
		public override void Poll()
		{
			base.Poll();

			code = model.CallStr(ClassName, index, "Code");
		}
		
		/// <summary>
		/// The cached code is refreshed only when the base update reports true.
		/// </summary>
		public override bool Update()
		{
			if (base.Update())
			{
				Poll();
				return true;
			}
			
			return false;
		}
		
		public System.Xml.XmlNode Serialize(XmlDocument doc)
		{
			XmlNode result = doc.CreateElement(ClassName);
			
			List<object> items = new List<object>() {
				"Name", Name,
				"Code", code
			};
			
			// The list holds name and value pairs, so the loop steps by two and uses entry i as
			// the element name and entry i+1 as its text.
			for (int i = 0; i < items.Count; i += 2)
			{
				XmlText value = doc.CreateTextNode(items[i + 1].ToString());
				XmlElement element = doc.CreateElement((string)items[i]);
				element.AppendChild(value);
				result.AppendChild(element);
			}
			
			return result;
		}
		
		/// <summary>
		/// Only Code children are applied, and they are sent to Model.Active rather than to this
		/// script's own model; Name children are skipped.
		/// </summary>
		public void Deserialize(XmlNode node)
		{
			if (node.Name != "Script")
				throw new FormatException();
			
			foreach (XmlNode child in node.ChildNodes)
			{
				// Each child holds a single text node, or none when its text is empty.
				XmlNode value = child.FirstChild;
				if (child.Name == "Code")
				{
					string val = value == null ? "" : value.Value;
					// Sent inside an outer pair of quotes, as the Code setter sends it.
					string result = "'" + val + "'";
					Model.Active.Call("Script", Index, "Code", result);
				}
			}
		}
	}
	
	internal class ScriptList : ModelElementList<Script>
	{
		public ScriptList(Model owner) : base(owner)
		{
		}
		
		protected override string ClassName
		{
			 get { return "Script"; }
		}
	}
}
