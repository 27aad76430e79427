// Stands in for the control library's theme loading: theme names and sources are kept, nothing is loaded.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	public enum ThemeStorageType { File, Resource }

	/// <summary>Where a theme would be read from; kept only.</summary>
	public class ThemeSource : IDisposable
	{
		public ThemeSource()
		{
		}

		public ThemeStorageType StorageType { get; set; }
		public string ThemeLocation { get; set; }

		public void Dispose()
		{
		}
	}

	public class ThemeSourceCollection : List<ThemeSource>
	{
	}

	/// <summary>Holds the theme sources it is given.</summary>
	public class RadThemeManager : IDisposable
	{
		public RadThemeManager()
		{
		}

		public ThemeSourceCollection LoadedThemes { get; } = new ThemeSourceCollection();

		public void Dispose()
		{
		}
	}

	/// <summary>Sets the theme name on a control and on the library's controls inside it.</summary>
	public static class ThemeResolutionService
	{
		public static void ApplyThemeToControlTree(Control control, string themeName)
		{
			if (control == null) return;
			var rad = control as RadControl;
			if (rad != null) rad.ThemeName = themeName;
			foreach (Control child in control.Controls) ApplyThemeToControlTree(child, themeName);
		}
	}
}

namespace Telerik.WinControls.ThemeEngine
{
	/// <summary>The same service, reached through this namespace.</summary>
	public static class ThemeResolutionService
	{
		public static void ApplyThemeToControlTree(System.Windows.Forms.Control control, string themeName)
		{
			Telerik.WinControls.ThemeResolutionService.ApplyThemeToControlTree(control, themeName);
		}
	}
}

namespace Telerik.WinControls.Data { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Docking { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Events { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Keyboard { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Layouts { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Styles { internal class NamespaceMarker { } }
namespace Telerik.WinControls.Themes { internal class NamespaceMarker { } }
namespace Telerik.WinControls.UI.Data { internal class NamespaceMarker { } }
namespace Telerik.WinControls.UI.Design { internal class NamespaceMarker { } }
namespace Telerik.WinControls.UI.Localization { internal class NamespaceMarker { } }
