/*
 * Shows the active model's colors as a palette, through one shared instance built on
 * Palette<Color>. A simplify button sits in the bottom strip. Each refresh that passes the
 * visibility check asks the colors, in inquiry mode, whether they can be simplified and enables
 * the button from the answer, and a click performs the simplification. Editing an element brings
 * up the color window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Design;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
    class ColorPalette : Palette<Color>
    {
        /// <summary>
        /// Created once at type load and reached only through Instance.
        /// </summary>
        private static readonly ColorPalette instance =
            new ColorPalette() { Name = "colors", Text = Resources.Localization.Colors };

        private readonly RadButton simplify;

        private readonly RadOffice2007ScreenTipElement SimplifyColor;

        private ColorPalette()
            : base()
        {
            SimplifyColor = new RadOffice2007ScreenTipElement();

            this.SimplifyColor.CaptionLabel.Text = Resources.Localization.Bottom_ColorPanel_Simplify_title;
            this.SimplifyColor.MainTextLabel.Text = Resources.Localization.Bottom_MaterialPanel_Simplify_text;

            // Stays disabled until UpdateControls gets a true result from the inquiry.
            simplify = new RadButton()
            {
                Enabled = false,
                Image = Resources.Icons.Element_Simplify,
                ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                Size = new Size(24, 23),
                ThemeName = "Palette"
            };
            this.simplify.Click += new System.EventHandler(this.simplify_Click);
            this.simplify.ButtonElement.ScreenTip = SimplifyColor;
            bottom.Controls.Add(simplify);
            this.DoubleBuffered = false;
            this.Enter += new System.EventHandler(this.ColorPalette_Enter);
        }

        /// <summary>
        /// UpdateControls dereferences Model.Active.Colors, so the refresh runs only when both
        /// exist; the vertical scrollbar is hidden while it runs and shown again after.
        /// </summary>
        private void ColorPalette_Enter(object sender, EventArgs e)
        {
            if (Model.Active != null && Model.Active.Colors != null)
            {
                this.scroller.VerticalScrollbar.Visible = false;
                this.UpdateControls();
                this.scroller.VerticalScrollbar.Visible = true;
            }
        }

        public static ColorPalette Instance
        {
            get { return instance; }
        }

        private void simplify_Click(object sender, EventArgs args)
        {
            System.Windows.Forms.Application.UseWaitCursor = true;
            Model.Active.Colors.Simplify();
            System.Windows.Forms.Application.DoEvents();
        }


        protected override void UpdateControls()
        {
            // Refresh only when the panel is floating, or docked and the active tab of its strip;
            // hidden, or docked behind another tab, returns before the base refresh.
            if (this.DockState != DockState.Floating)
            {
                if (DockState != DockState.Docked || this.DockTabStrip.ActiveWindow != this)
                {

                    return;
                }
            }

            base.UpdateControls();
            // Simplify runs with the player's InquiryOnly flag raised and its boolean result
            // decides the button state; the flag is lowered again so the click handler's call runs
            // without it.
            Model.Active.Player.InquiryOnly = true;
            bool enable = Model.Active.Colors.Simplify();
            Model.Active.Player.InquiryOnly = false;
            simplify.Enabled = enable;
        }

        protected override ModelElementList<Color> GetElementList(Model model)
        {
            return model.Colors;
        }

        protected override void EditElement(ModelElement element)
        {
            // A hidden color window is floated with Rectangle.Empty; a docked one is made the
            // active window of its dock manager.
            if (ColorWindow.Instance.DockState == DockState.Hidden)
                ColorWindow.Instance.Float(Rectangle.Empty);

            if (ColorWindow.Instance.DockState == DockState.Docked)
            {
                ColorWindow.Instance.DockManager.ActiveWindow = ColorWindow.Instance;
            }
        }



    }
}
