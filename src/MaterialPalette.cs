/*
 * A docked palette lists the active model's materials and adds a Simplify button to its bottom
 * bar. Refreshing the palette runs the materials' Simplify with the player in inquiry mode, and
 * the result decides whether the button is enabled. Clicking the button runs Simplify without that
 * flag. One static instance is built when the type initialises and is exposed through Instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
  class MaterialPalette : Palette<Material>
  {
    public MaterialPalette()
    {
      simplify = new RadButton()
      {
        Enabled = false,
        Image = Resources.Icons.Element_Simplify,
        ImageAlignment = ContentAlignment.MiddleCenter,
        Margin = new Padding(1),
        Size = new Size(24, 23),
        ThemeName = "Palette",
      };
      simplify.Click += simplify_Click;
      SimplifyTooltip = new RadOffice2007ScreenTipElement();
      SimplifyTooltip.CaptionLabel.Text = Resources.Localization.Bottom_MaterialPanel_Simplify_title;
      SimplifyTooltip.MainTextLabel.Text = Resources.Localization.Bottom_MaterialPanel_Simplify_text;
      simplify.ButtonElement.ScreenTip = SimplifyTooltip;
      bottom.Controls.Add(simplify);
      menu.DropDownOpened += menu_DropDownOpened;

      this.DoubleBuffered = false;
      this.Enter += MaterialPalette_Enter;
    }

    void MaterialPalette_Enter(object sender, EventArgs e)
    {
      if (Model.Active != null && Model.Active.Materials != null)
      {
        scroller.VerticalScrollbar.Visible = false;
        UpdateControls();
        scroller.VerticalScrollbar.Visible = true;
      }
    }

    void menu_DropDownOpened(object sender, System.EventArgs e)
    {
    }

    private readonly RadButton simplify;

    private readonly RadOffice2007ScreenTipElement SimplifyTooltip;

    public static MaterialPalette Instance
    {
      get
      {
        return instance;
      }
    }

    private void simplify_Click(object sender, EventArgs args)
    {
      // The wait cursor is switched on for the whole application before Simplify, and DoEvents
      // then processes pending messages.
      Application.UseWaitCursor = true;
      Model.Active.Materials.Simplify();
      Application.DoEvents();
    }

    protected override void UpdateControls()
    {
      // Refreshing is skipped unless the palette floats, is docked as its tab strip's active
      // window, or the material window holds focus.
      if (this.DockState != DockState.Floating && (this.DockState != DockState.Docked || this.DockTabStrip.ActiveWindow != this) && !MaterialWindow.Instance.ContainsFocus)
        return;

      base.UpdateControls();
      // InquiryOnly is true only around this Simplify call, and its bool result decides whether
      // the button is enabled.
      Model.Active.Player.InquiryOnly = true;
      bool simplified = Model.Active.Materials.Simplify();
      Model.Active.Player.InquiryOnly = false;

      simplify.Enabled = simplified;
    }

    protected override ModelElementList<Material> GetElementList(Model model)
    {
      return model.Materials;
    }

    protected override void EditElement(ModelElement element)
    {
      // The element argument is not used. A hidden material window is floated at an empty
      // rectangle, and a docked one is made its dock manager's active window.
      if (MaterialWindow.Instance.DockState == DockState.Hidden)
        MaterialWindow.Instance.Float(Rectangle.Empty);
      if (MaterialWindow.Instance.DockState == DockState.Docked)
        MaterialWindow.Instance.DockManager.ActiveWindow = MaterialWindow.Instance;
    }

    private static readonly MaterialPalette instance = new MaterialPalette()
    {
      Name = "materials",
      Text = Resources.Localization.Materials
    };
  }
}
