/*
 * Provides one palette window for editing the currently selected realistic light. The constructor
 * builds labelled edit boxes, a color drop-down and a shadow check box in a three-column table,
 * placed inside one collapsible explorer-bar page. When the user changes a control, its handler
 * writes the value to elements.Current, reads the light's value back into the control, and records
 * the old and new values with Tracker. UpdateParameters and ResetParameters fill the controls
 * through Quiet setters, so those refreshes do not run the handlers.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using JallaLin.UI;
using CheckBox = JallaLin.UI.CheckBox;
using JallaLin.Resources;
using Telerik.WinControls;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
    /// <summary>
    /// The element list, its current light and the parameters table come from ElementPalette; this
    /// class supplies the controls and binds them to the model.
    /// </summary>
    class RealisticLightsWindow : ElementPalette<RealisticLight>
    {
        /// <summary>
        /// Created once when the type is initialized and handed out through Instance; Name and Text
        /// are set after the constructor runs, since object initializers apply after construction.
        /// </summary>
        static readonly RealisticLightsWindow instance = new RealisticLightsWindow() { Name = "realistic_lights", Text = Localization.Realistic_lights };
        /// <summary>
        /// The x, y and z boxes edit the three components of the light's SunDirection and share one
        /// handler.
        /// </summary>
        readonly TextLabel xLabel;
        readonly FloatEditBox x;
        readonly TextLabel yLabel;
        readonly FloatEditBox y;
        readonly TextLabel zLabel;
        readonly FloatEditBox z;

        readonly TextLabel intensityLabel;
        readonly FloatEditBox intensity;

        readonly TextLabel colorLabel;
        readonly DropComboBox<Color> color;

        readonly TextLabel apertureLabel;
        readonly FloatEditBox aperture;

        readonly TextLabel distanceLabel;
        readonly FloatEditBox distance;

        readonly CheckBox castShadows;

        readonly TextLabel softeningLabel;
        readonly FloatEditBox softening;

        readonly RadPageView RealisticLightsWindowPage;
        public RadPageViewPage BasicParametersPageViewPage;
        readonly TableLayoutPanel BasicParametersLayoutPanel;
        readonly RadSeparator divider;

        /// <summary>
        /// Controls are created first, then placed in the table, then the table is wrapped in the
        /// page view; the window ends disabled.
        /// </summary>
        public RealisticLightsWindow() : base(false)
        {
            xLabel = new TextLabel() { Text = Localization.X, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            x = new FloatEditBox();
            x.Width = 105;
            x.Dock = DockStyle.Fill;
            // Keeps the box's default left, top and bottom margins but sets the right margin to 8;
            // the other boxes do the same, though most of them also zero the left margin.
            x.Margin = new Padding(x.Margin.Left, x.Margin.Top, 8, x.Margin.Bottom);
            // All three direction boxes raise the same handler, which reads all three boxes and
            // not just the one that changed.
            x.ValueChanged += new EventHandler(sunDir_ValueChanged);
            yLabel = new TextLabel() { Text = Localization.Y, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            y = new FloatEditBox();
            y.Width = 105;
            y.Dock = DockStyle.Fill;
            y.Margin = new Padding(y.Margin.Left, y.Margin.Top, 8, y.Margin.Bottom);
            y.ValueChanged += new EventHandler(sunDir_ValueChanged);
            zLabel = new TextLabel() { Text = Localization.Z, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            z = new FloatEditBox();
            z.Width = 105;
            z.Dock = DockStyle.Fill;
            z.Margin = new Padding(z.Margin.Left, z.Margin.Top, 8, z.Margin.Bottom);
            z.ValueChanged += new EventHandler(sunDir_ValueChanged);

            intensityLabel = new TextLabel() { Text = Localization.Intensity, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            intensity = new FloatEditBox();
            // Only the intensity box sets step, to 0.1; the other boxes keep the default.
            intensity.step = 0.1;
            intensity.Width = 105;
            intensity.Dock = DockStyle.Fill;
            intensity.Margin = new Padding(0, intensity.Margin.Top, 8, intensity.Margin.Bottom);
            intensity.ValueChanged += new EventHandler(intensity_ValueChanged);

            colorLabel = new TextLabel() { Text = Localization.Color, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            color = new DropComboBox<Color>();
            color.Width = 105;
            color.Margin = new Padding(0, color.Margin.Top, 8, color.Margin.Bottom);
            color.Dock = DockStyle.Fill;
            color.MinimumSize = new Size(25, 0);
            color.SuspendLayout();
            color.DropDownAnimationEnabled = false;
            color.SelectedElementChanged += new EventHandler(color_SelectedChanged);

            apertureLabel = new TextLabel() { Text = Localization.Aperture, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            // The aperture, distance and softening boxes share Factor 100 and a percent suffix;
            // the intensity and direction boxes do not set these.
            aperture = new FloatEditBox { Factor = 100, Suffix = "%" };
            aperture.Width = 105;
            aperture.Dock = DockStyle.Fill;
            aperture.Margin = new Padding(0, aperture.Margin.Top, 8, aperture.Margin.Bottom);
            aperture.ValueChanged += new EventHandler(aperture_ValueChanged);

            distanceLabel = new TextLabel() { Text = Localization.Distance, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            distance = new FloatEditBox { Factor = 100, Suffix = "%" };
            distance.Width = 105;
            distance.Dock = DockStyle.Fill;
            distance.Margin = new Padding(0, distance.Margin.Top, 8, distance.Margin.Bottom);
            distance.ValueChanged += new EventHandler(distance_ValueChanged);

            // The check box sits in column 0 of row 4 and shares that row with the softening label
            // and box.
            castShadows = new CheckBox() { Text = Localization.Cast_shadows, CheckAlignment = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right, Margin = new Padding(0, 6, 0, 0) };
            castShadows.ToggleStateChanged += new StateChangedEventHandler(castShadows_ToggleStateChanged);

            softeningLabel = new TextLabel() { Text = Localization.Softening, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8) };
            softening = new FloatEditBox { Factor = 100, Suffix = "%" };
            softening.Width = 105;
            softening.Dock = DockStyle.Fill;
            softening.Margin = new Padding(0, softening.Margin.Top, 8, softening.Margin.Bottom);
            softening.ValueChanged += softening_ValueChanged;

            divider = new RadSeparator { Height = 1, Anchor = ((AnchorStyles)((( AnchorStyles.Left | AnchorStyles.Right)))), Margin = new Padding(5, 5, 5, 5), ThemeName = "Priberix" };
            // Rows 0 to 4 hold the light parameters, row 5 the divider, row 6 the Sun direction
            // heading and rows 7 to 9 the x, y and z boxes, while row 10 stays empty as spacing;
            // labels go in column 1 and edit controls in column 2.
            BasicParametersLayoutPanel = new TableLayoutPanel() { AutoSize = true, ColumnCount = 3, RowCount = 11, Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)))) };
            BasicParametersLayoutPanel.Controls.Add(intensityLabel, 1, 0);
            BasicParametersLayoutPanel.Controls.Add(intensity, 2, 0);
            BasicParametersLayoutPanel.Controls.Add(apertureLabel, 1, 1);
            BasicParametersLayoutPanel.Controls.Add(aperture, 2, 1);
            BasicParametersLayoutPanel.Controls.Add(colorLabel, 1, 2);
            BasicParametersLayoutPanel.Controls.Add(color, 2, 2);
            BasicParametersLayoutPanel.Controls.Add(distanceLabel, 1, 3);
            BasicParametersLayoutPanel.Controls.Add(distance, 2, 3);
            BasicParametersLayoutPanel.Controls.Add(castShadows, 0, 4);
            BasicParametersLayoutPanel.Controls.Add(softeningLabel, 1, 4);
            BasicParametersLayoutPanel.Controls.Add(softening, 2, 4);
            BasicParametersLayoutPanel.Controls.Add(divider, 0, 5);

            BasicParametersLayoutPanel.Controls.Add(new RadLabel { Text = Localization.Sun_direction, Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold), Anchor = AnchorStyles.Left }, 0, 6);
            BasicParametersLayoutPanel.Controls.Add(xLabel, 1, 7);
            BasicParametersLayoutPanel.Controls.Add(x, 2, 7);
            BasicParametersLayoutPanel.Controls.Add(yLabel, 1, 8);
            BasicParametersLayoutPanel.Controls.Add(y, 2, 8);
            BasicParametersLayoutPanel.Controls.Add(zLabel, 1, 9);
            BasicParametersLayoutPanel.Controls.Add(z, 2, 9);

            // One style per row in row order, eleven to match RowCount: rows 0 to 4 are 22 pixels,
            // the divider row 4, rows 6 to 9 22 and the last row 10, giving 5 × 22 + 4 + 4 × 22 +
            // 10 = 212 pixels.
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));
            // Three equal percentage columns of 33 each; the table splits the width by their
            // shares.
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
            // The divider is anchored left and right, so spanning all three columns lets it
            // stretch across the table.
            BasicParametersLayoutPanel.SetColumnSpan(divider, 3);

            BasicParametersPageViewPage = new RadPageViewPage() 
            {
              Text = " Basic Parameters",
              AutoSize = true,
              BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
              Dock = DockStyle.Fill,
              Margin = new Padding(0, 0, 0, 0),
              ImageAlignment = ContentAlignment.MiddleLeft
            };
            // GrowAndShrink lets the page resize to fit the table in both directions.
            BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);            
            BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

             // In ExplorerBar mode the page appears as a collapsible section; the content size
             // mode set below makes that content size to best fit.
             RealisticLightsWindowPage = new RadPageView 
             {
               AutoSize = true,
               Margin = new Padding(0, 0, 0, 0),
               Dock = DockStyle.Fill,
               ThemeName = "Priberix",
               ViewMode = PageViewMode.ExplorerBar
             };
            RealisticLightsWindowPage.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            RealisticLightsWindowPage.ViewElement.PositionOffset = new SizeF(1,0);            
            (RealisticLightsWindowPage.GetChildAt(0) as RadPageViewExplorerBarElement).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            if (BasicParametersPageViewPage.IsContentVisible) RealisticLightsWindowPage.SuspendLayout();

            // Hides the page view's header element; the single page is added right after.
            RealisticLightsWindowPage.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
            RealisticLightsWindowPage.Pages.Add(BasicParametersPageViewPage);
            // Collapsing and expanding the page swap its image between the horizontal and vertical
            // arrow icons.
            RealisticLightsWindowPage.PageCollapsed += new EventHandler<Telerik.WinControls.UI.RadPageViewEventArgs>(RealisticLightsWindowPage_PageCollapsed);
            RealisticLightsWindowPage.PageExpanded += new EventHandler<Telerik.WinControls.UI.RadPageViewEventArgs>(RealisticLightsWindowPage_PageExpanded);

            // The page view fills four columns and three rows of the inherited parameters table.
            parameters.Controls.Add(RealisticLightsWindowPage);
            parameters.SetColumnSpan(RealisticLightsWindowPage, 4);
            parameters.SetRowSpan(RealisticLightsWindowPage, 3);

            this.DoubleBuffered = false;
            // Filler is set to the inherited parameters table, and Disable runs last, after every
            // control exists.
            Filler = parameters;
            Disable();
        }

        public override System.Drawing.Size RecomendedSize
        {
            get
            {
                // Fixed size of 310 by 395 pixels.
                return new System.Drawing.Size(310, 395);
            }
        }

        public static RealisticLightsWindow Instance
        {
            get
            {
                return instance;
            }
        }

        void RealisticLightsWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
        }

        void RealisticLightsWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_vertical;
            RealisticLightsWindowPage.SuspendLayout();
        }

        #region Events

        /// <summary>
        /// The old vector is read before the assignment so that Tracker gets the value from before
        /// the edit; after assigning, the accepted vector is read back and copied into all three
        /// boxes, so any component the light changed shows its stored value.
        /// </summary>
        void sunDir_ValueChanged(object sender, EventArgs e)
        {
            RealisticLight light = elements.Current;
            Vect3 old = light.SunDirection;

            light.SunDirection = new Vect3(x.Value, y.Value, z.Value);
            Vect3 accepted = light.SunDirection;
            // These assignments use QuietValue, so they do not raise ValueChanged again while
            // the boxes are brought in line with the stored value.
            x.QuietValue = accepted.X;
            y.QuietValue = accepted.Y;
            z.QuietValue = accepted.Z;

            Tracker.Instance.RecordModel("RealisticLight", light.Index, "SunDirection", old, accepted);
        }

        /// <summary>
        /// Each numeric handler below follows the same pattern: capture the old value, assign from
        /// the box, write the light's value back into the box, then record the old and accepted
        /// values.
        /// </summary>
        void intensity_ValueChanged(object sender, EventArgs e)
        {
            RealisticLight light = elements.Current;
            double old = light.Intensity;
            light.Intensity = intensity.Value;
            intensity.Value = light.Intensity;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "Intensity", old, light.Intensity);
        }

        void color_SelectedChanged(object sender, EventArgs args)
        {
            RealisticLight light = elements.Current;
            Color old = light.Color;
            // Unlike the numeric handlers, this one does not write the stored color back to the
            // drop-down after assigning it.
            light.Color = color.SelectedElement;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "Color", old, light.Color);
        }

        void aperture_ValueChanged(object sender, EventArgs e)
        {
            RealisticLight light = elements.Current;
            double old = light.Aperture;
            light.Aperture = aperture.Value;
            aperture.Value = light.Aperture;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "Aperture", old, light.Aperture);
        }

        void distance_ValueChanged(object sender, EventArgs e)
        {
            RealisticLight light = elements.Current;
            double old = light.Distance;
            light.Distance = distance.Value;
            distance.Value = light.Distance;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "Distance", old, light.Distance);
        }

        void castShadows_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            RealisticLight light = elements.Current;
            bool old = light.CastShadows;
            // The light is set from the new toggle state, and the box is then set to the stored
            // flag through QuietToggleState, the same quiet pattern the direction boxes use.
            light.CastShadows = e.ToggleState == ToggleState.On;
            castShadows.QuietToggleState = light.CastShadows ? ToggleState.On : ToggleState.Off;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "CastShadows", old, light.CastShadows);
        }

        void softening_ValueChanged(object sender, EventArgs e)
        {
            RealisticLight light = elements.Current;
            double old = light.Softening;
            light.Softening = softening.Value;
            softening.Value = light.Softening;
            Tracker.Instance.RecordModel("RealisticLight", light.Index, "Softening", old, light.Softening);
        }

        #endregion

        protected override void ModelOpened(Model model)
        {
            // The color drop-down is filled from the opened model's color list.
            color.ElementList = model.Colors;
        }

        protected override ElementList<RealisticLight> GetElementList(Model model)
        {
            // Supplies the list whose Current light every handler above edits.
            return model.RealisticLights;
        }

        protected override void ResetParameters()
        {
            // Disables the page and quietly sets every control to zero or off; the color selection
            // is cleared to null.
            RealisticLightsWindowPage.Enabled = false;
            x.QuietValue = 0;
            y.QuietValue = 0;
            z.QuietValue = 0;
            intensity.QuietValue = 0;
            color.QuietSelectedElement = null;
            aperture.QuietValue = 0;
            distance.QuietValue = 0;
            castShadows.QuietToggleState = ToggleState.Off;
            softening.QuietValue = 0;
        }

        protected override void UpdateParameters(RealisticLight light)
        {
            // Enables the page and loads the light's values quietly, so no handler writes them
            // back to the light or records them with Tracker.
            RealisticLightsWindowPage.Enabled = true;
            x.QuietValue = light.SunDirection.X;
            y.QuietValue = light.SunDirection.Y;
            z.QuietValue = light.SunDirection.Z;
            intensity.QuietValue = light.Intensity;
            color.QuietSelectedElement = light.Color;
            aperture.QuietValue = light.Aperture;
            distance.QuietValue = light.Distance;
            castShadows.QuietToggleState = light.CastShadows ? ToggleState.On : ToggleState.Off;
            // The softening label and box are enabled only while the light casts shadows; the
            // softening value is loaded either way.
            softeningLabel.Enabled = light.CastShadows;
            softening.Enabled = light.CastShadows;
            softening.QuietValue = light.Softening;
        }
    }
}
