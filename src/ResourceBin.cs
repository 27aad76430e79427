using System.Drawing;
using System.Windows.Forms;
using JallaLin.Resources;


namespace JallaLin
{
	/// <summary>
	/// Home of all sorts of great resources that are needed by the other parts of TAS3 Editor :
	/// </summary>
	class ResourceBin
	{
		/// <summary>
		/// Cursor shown when valid drag and drop data comes into the program
		/// </summary>
		private static Cursor dropOK;


		/// <summary>
		/// Cursor shown when invalid drag and drop data comes into the program
		/// </summary>
		private static Cursor dropKO;


		/// <summary>
		/// Cursor shown when valid drag and drop data comes into the program
		/// </summary>
		public static Cursor DropOK
		{
			get
			{
				// Created on first access only, so a missing cursor resource throws there rather
				// than at startup; later calls reuse the same instance.
				if (dropOK == null)
				{
					dropOK = new Cursor(typeof(ResourceBin), "Resources.DropOK.cur");
				}
				return dropOK;
			}
		}


		/// <summary>
		/// Cursor shown when invalid drag and drop data comes into the program
		/// </summary>
		public static Cursor DropKO
		{
			get
			{
				// Created on first access only and then reused, as with DropOK.
				if (dropKO == null)
				{
					dropKO = new Cursor(typeof(ResourceBin), "Resources.DropKO.cur");
				}
				return dropKO;
			}
		}


		/// <summary>
		/// Gets the resource string of a given name, "Dummy" if no resource found with such name
		/// </summary>
		/// <param name="name">Name of the string to get</param>
		/// <returns>The resource string</returns>
		public static string GetString(string name)
		{
			string str = Localization.ResourceManager.GetString(name);
			// A missing resource name yields null from the resource manager; callers get the fixed
			// text "Dummy" instead.
			if (str == null)
			{
				return "Dummy";
			}
			return str;
		}


		/// <summary>
		/// Gets the resource icon of a given name
		/// </summary>
		/// <param name="name">Name of the icon to get</param>
		/// <returns>The resource icon</returns>
		public static Bitmap GetIcon(string name)
		{
			Bitmap icon = Icons.ResourceManager.GetObject(name) as Bitmap;

			// Unknown names, and resources that are not bitmaps, fall back to the "placeholder"
			// icon, which is itself null if that entry is absent.
			if (icon == null)
			{
				return Icons.ResourceManager.GetObject("placeholder") as Bitmap;
			}
			else
			{
				return icon;
			}
		}
	}
}
