/*
 * Provides the single palette window that edits the current work light's sun direction and
 * intensity. The constructor lays out four number boxes in a three-column table inside a
 * collapsible explorer-bar page. It then places that page in the base palette's parameters area.
 * User edits go through the ValueChanged handlers, which write to the model's current work light,
 * show the value the light reports back and record old and new values with Tracker. The palette
 * base obtains the lights through GetElementList and fills or clears the boxes through
 * UpdateParameters and ResetParameters, which write with QuietValue.
 */
using JallaLin.UI;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;

namespace JallaLin
{
    class WorkLightsWindow : ElementPalette<WorkLight>
    {
        #region Singleton

        /// <summary>
        /// Created once, before the class is first used, named work_lights and titled with the
        /// localised text.
        /// </summary>
        static readonly WorkLightsWindow instance = new WorkLightsWindow() { Name = "work_lights", Text = Localization.Work_lights };

        public static WorkLightsWindow Instance { get { return instance; } }

        #endregion

        #region Work Ligth Controls

        #region Position

        /// <summary>
        /// Label and box pairs for the sun direction; each box is given 105 pixels of width, with
        /// docking filling its cell.
        /// </summary>
        readonly TextLabel xLabel = new TextLabel
                           {
                               Text = Localization.X,
                               Anchor = AnchorStyles.Right,
                               Font = new Font(FontFamily.GenericSansSerif, 8)
                           };
        readonly FloatEditBox x = new FloatEditBox
                                   {
                                       Width = 105,
                                       Dock = DockStyle.Fill
                                   };
        readonly TextLabel yLabel = new TextLabel
                           {
                               Text = Localization.Y,
                               Anchor = AnchorStyles.Right,
                               Font = new Font(FontFamily.GenericSansSerif, 8)
                           };
        readonly FloatEditBox y = new FloatEditBox
                                   {
                                       Width = 105,
                                       Dock = DockStyle.Fill
                                   };
        readonly TextLabel zLabel = new TextLabel
                           {
                               Text = Localization.Z,
                               Anchor = AnchorStyles.Right,
                               Font = new Font(FontFamily.GenericSansSerif, 8)
                           };
        readonly FloatEditBox z = new FloatEditBox
                                   {
                                       Width = 105,
                                       Dock = DockStyle.Fill
                                   };
        readonly TextLabel intensityLabel = new TextLabel 
                           { 
                               Text = Localization.Intensity, 
                               Anchor = AnchorStyles.Right,
                               Font = new Font(FontFamily.GenericSansSerif, 8)
                           };
        /// <summary>
        /// Narrower than the direction boxes, with step set to 0.1.
        /// </summary>
        readonly FloatEditBox intensity = new FloatEditBox
                                  {
                                      Width = 75,
                                      step = 0.1,
                                      Dock = DockStyle.Fill
                                  };
        private readonly RadPageView WorkLightsWindowPage;
        public RadPageViewPage BasicParametersPageViewPage;
        readonly TableLayoutPanel BasicParametersLayoutPanel;
        readonly RadSeparator divider;

        #endregion
        #endregion

        #region Constructor

        public WorkLightsWindow()
            : base(false)
        {
            // Only the right margin changes, to 8 pixels, keeping each box's other margins.
            x.Margin = new Padding(x.Margin.Left, x.Margin.Top, 8, x.Margin.Bottom);
            y.Margin = new Padding(y.Margin.Left, y.Margin.Top, 8, y.Margin.Bottom);
            z.Margin = new Padding(z.Margin.Left, z.Margin.Top, 8, z.Margin.Bottom);
            intensity.Margin = new Padding(intensity.Margin.Left, intensity.Margin.Top, 8, intensity.Margin.Bottom);

            // All three direction boxes share one handler, because an edit to any one of them
            // writes the whole vector.
            x.ValueChanged += new EventHandler(sunDir_ValueChanged);
            y.ValueChanged += new EventHandler(sunDir_ValueChanged);
            z.ValueChanged += new EventHandler(sunDir_ValueChanged);
            intensity.ValueChanged += new EventHandler(intensity_ValueChanged);

            // A 1-pixel separator stretched across the width, with 5-pixel margins on each side.
            divider = new RadSeparator
            {
                Height = 1,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5),
                ThemeName = "Priberix"
            };

            // Column 0 holds the bold section title and the divider, and columns 1 and 2 hold
            // label and box pairs. Row 0 is intensity, row 1 the divider, row 2 the title, rows 3
            // to 5 x, y and z, and row 6 a bottom gap.
            BasicParametersLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 3,
                RowCount = 7,
                Anchor = AnchorStyles.Left | AnchorStyles.Top |
                           AnchorStyles.Right,
            };
            BasicParametersLayoutPanel.Controls.Add(intensityLabel, 1, 0);
            BasicParametersLayoutPanel.Controls.Add(intensity, 2, 0);
            BasicParametersLayoutPanel.Controls.Add(divider, 0, 1);
            // The bold heading is created inline and not kept in a field.
            BasicParametersLayoutPanel.Controls.Add(new RadLabel
            {
                Text = Localization.Sun_direction,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
                Anchor = AnchorStyles.Left
            }, 0, 2);
            BasicParametersLayoutPanel.Controls.Add(xLabel, 1, 3);
            BasicParametersLayoutPanel.Controls.Add(x, 2, 3);
            BasicParametersLayoutPanel.Controls.Add(yLabel, 1, 4);
            BasicParametersLayoutPanel.Controls.Add(y, 2, 4);
            BasicParametersLayoutPanel.Controls.Add(zLabel, 1, 5);
            BasicParametersLayoutPanel.Controls.Add(z, 2, 5);
            // Row heights in order: 22, 4, 22, 22, 22, 22 and 10 pixels, so the divider row is 4
            // pixels tall.
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 4));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(
                    new RowStyle(SizeType.Absolute, 10));
            BasicParametersLayoutPanel.ColumnStyles.Add(
                    new ColumnStyle(SizeType.Percent, 33));
            BasicParametersLayoutPanel.ColumnStyles.Add(
                    new ColumnStyle(SizeType.Percent, 33));
            BasicParametersLayoutPanel.ColumnStyles.Add(
                    new ColumnStyle(SizeType.Percent, 33));
            BasicParametersLayoutPanel.SetColumnSpan(divider, 4);

            BasicParametersPageViewPage = new RadPageViewPage
            {
                Text = " Basic Parameters",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                Margin = new Padding(0, 0, 0, 0),
                ImageAlignment = ContentAlignment.MiddleLeft,
            };
            BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
            BasicParametersPageViewPage.AutoSizeMode =
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;

            // Explorer-bar mode lets the single page collapse and expand; its header is collapsed
            // below and the content is sized to best fit.
            WorkLightsWindowPage = new RadPageView
            {
                AutoSize = true,
                Margin = new Padding(0, 0, 0, 0),
                Dock = DockStyle.Fill,
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
            };
            WorkLightsWindowPage.ViewElement.AutoSizeMode =
                    Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
            WorkLightsWindowPage.ViewElement.PositionOffset =
                    new System.Drawing.SizeF(1, 0);
            (WorkLightsWindowPage.GetChildAt(0) as RadPageViewExplorerBarElement).ContentSizeMode =
                ExplorerBarContentSizeMode.AutoSizeToBestFit;

            if (BasicParametersPageViewPage.IsContentVisible)
            {
                WorkLightsWindowPage.SuspendLayout();
            }
            WorkLightsWindowPage.ViewElement.Header.Visibility =
                Telerik.WinControls.ElementVisibility.Collapsed;
            WorkLightsWindowPage.Pages.Add(BasicParametersPageViewPage);
            WorkLightsWindowPage.PageCollapsed += new
                EventHandler<RadPageViewEventArgs>(WorkLightsWindowPage_PageCollapsed);
            WorkLightsWindowPage.PageExpanded += new
                EventHandler<RadPageViewEventArgs>(WorkLightsWindowPage_PageExpanded);

            // The page spans 4 columns and 3 rows of the base parameters table, which then becomes
            // the window's Filler.
            parameters.Controls.Add(WorkLightsWindowPage);
            parameters.SetColumnSpan(WorkLightsWindowPage, 4);
            parameters.SetRowSpan(WorkLightsWindowPage, 3);
            Filler = parameters;

            // Runs last, after every control is in place.
            this.DoubleBuffered = false;
            Disable();
        }
        #endregion

        #region Size

        /// <summary>
        /// Fixed at 310 by 307 pixels regardless of content.
        /// </summary>
        public override Size RecomendedSize
        {
            get { return new Size(310, 307); }
        }
        #endregion

        #region Events

        /// <summary>
        /// The page icon shows a horizontal arrow while collapsed and a vertical one while
        /// expanded.
        /// </summary>
        void WorkLightsWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
        }

        void WorkLightsWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_vertical;

            WorkLightsWindowPage.SuspendLayout();
        }

        /// <summary>
        /// Keeps the old vector for Tracker and assigns the three box values together. It then
        /// reads the property back, so the boxes and the record show the vector the light holds
        /// rather than the one typed.
        /// </summary>
        void sunDir_ValueChanged(object sender, EventArgs e)
        {
            WorkLight wor = Model.Active.WorkLights.Current;

            Vect3 old = wor.SunDirection;
            wor.SunDirection = new Vect3(x.Value, y.Value, z.Value);
            Vect3 val = wor.SunDirection;

            x.Value = val.X;
            y.Value = val.Y;
            z.Value = val.Z;

            Tracker.Instance.RecordModel("WorkLight", wor.Index, "SunDirection", old, val);
        }

        /// <summary>
        /// Same write, read-back and record steps as the sun direction, for the single intensity
        /// value; the tracker entry names the WorkLight class, the light's index and the property.
        /// </summary>
        void intensity_ValueChanged(object sender, EventArgs e)
        {
            WorkLight wor = Model.Active.WorkLights.Current;

            double old = wor.Intensity;
            wor.Intensity = intensity.Value;
            intensity.Value = wor.Intensity;

            Tracker.Instance.RecordModel("WorkLight", wor.Index, "Intensity", old, wor.Intensity);
        }

        #endregion

        /// <summary>
        /// Tells the palette base which list of the given model this window edits.
        /// </summary>
        protected override ElementList<WorkLight> GetElementList(Model model)
        {
            return model.WorkLights;
        }

        /// <summary>
        /// Disables the page and shows 0 in each box, writing through QuietValue rather than the
        /// Value property the handlers use.
        /// </summary>
        protected override void ResetParameters()
        {
            WorkLightsWindowPage.Enabled = false;
            x.QuietValue = 0;
            y.QuietValue = 0;
            z.QuietValue = 0;
            intensity.QuietValue = 0;
        }

        /// <summary>
        /// Enables the page and copies the given light's sun direction components and intensity
        /// into the boxes.
        /// </summary>
        protected override void UpdateParameters(WorkLight wl)
        {
            WorkLightsWindowPage.Enabled = true;
            x.QuietValue = wl.SunDirection.X;
            y.QuietValue = wl.SunDirection.Y;
            z.QuietValue = wl.SunDirection.Z;
            intensity.QuietValue = wl.Intensity;
        }
    }
}
