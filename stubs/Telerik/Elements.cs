// Stands in for the control library's primitives and plain elements: property holders.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Primitives
{
	/// <summary>
	/// In these stubs a BorderPrimitive only stores BoxStyle and its widths, and the item views
	/// never read them; the control library's border primitive paints a border from such settings.
	/// </summary>
	public class BorderPrimitive : VisualElement
	{
		public BorderBoxStyle BoxStyle { get; set; }
		public float LeftWidth { get; set; }
		public float TopWidth { get; set; }
	}

	/// <summary>
	/// Only a button fill's BackColor reaches its view, as the view's back colour. The second to
	/// fourth colours and the gradient style are stored but never drawn here, whereas the control
	/// library paints the gradient from them.
	/// </summary>
	public class FillPrimitive : VisualElement
	{
		public static RadProperty BackColor2Property { get; } = new RadProperty("BackColor2");
		public static RadProperty BackColor3Property { get; } = new RadProperty("BackColor3");
		public static RadProperty BackColor4Property { get; } = new RadProperty("BackColor4");
		public static RadProperty GradientPercentageProperty { get; } = new RadProperty("GradientPercentage");

		public Color BackColor2 { get; set; }
		public Color BackColor3 { get; set; }
		public Color BackColor4 { get; set; }
		public GradientStyles GradientStyle { get; set; }
	}

	public class ImagePrimitive : VisualElement
	{
	}

	public class TextPrimitive : VisualElement
	{
		private string text = "";

		public TextPrimitive()
		{
		}

		public string Text
		{
			get { return text; }
			set { text = value ?? ""; OnChanged(); }
		}
	}
}

namespace Telerik.WinControls.UI
{
	using Telerik.WinControls.Primitives;

	/// <summary>
	/// These border and fill settings are only stored, and no item view reads them, whereas the
	/// control library draws the element's border and fill from them.
	/// </summary>
	public class LightVisualElement : RadItem
	{
		public LightVisualElement()
		{
		}

		public Color BorderBottomColor { get; set; }
		public Color BorderBottomShadowColor { get; set; }
		public float BorderBottomWidth { get; set; }
		public BorderBoxStyle BorderBoxStyle { get; set; }
		public BorderDrawModes BorderDrawMode { get; set; }
		public float BorderGradientAngle { get; set; }
		public GradientStyles BorderGradientStyle { get; set; }
		public Color BorderInnerColor { get; set; }
		public Color BorderInnerColor2 { get; set; }
		public Color BorderInnerColor3 { get; set; }
		public Color BorderInnerColor4 { get; set; }
		public Color BorderLeftColor { get; set; }
		public Color BorderLeftShadowColor { get; set; }
		public float BorderLeftWidth { get; set; }
		public Color BorderRightColor { get; set; }
		public Color BorderRightShadowColor { get; set; }
		public float BorderRightWidth { get; set; }
		public Color BorderTopColor { get; set; }
		public Color BorderTopShadowColor { get; set; }
		public float BorderTopWidth { get; set; }
		public float BorderWidth { get; set; }
		public bool DrawBorder { get; set; }
		public bool DrawFill { get; set; }
		public GradientStyles GradientStyle { get; set; }
	}

	public class RadLabelElement : RadItem
	{
		public RadLabelElement()
		{
		}
	}

	/// <summary>A screen tip: a caption and a text, shown as the item's tool tip.</summary>
	public class RadOffice2007ScreenTipElement : RadItem
	{
		public RadOffice2007ScreenTipElement()
		{
		}

		public RadLabelElement CaptionLabel { get; } = new RadLabelElement();
		public RadLabelElement MainTextLabel { get; } = new RadLabelElement();
	}

	public class RadArrowButtonElement : RadItem
	{
		public BorderPrimitive Border { get; } = new BorderPrimitive();
	}
}

namespace Telerik.WinControls.UI
{
	/// <summary>Named by the program only in a using alias.</summary>
	public class ListDataItem
	{
	}

	/// <summary>Named by the program only in a using alias.</summary>
	public class TextBoxBase : RadItem
	{
	}
}
