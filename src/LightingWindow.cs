/*
 * Provides a dockable tool window with two collapsible explorer-bar pages that show and edit a
 * model's work-lighting and realistic-lighting settings. The constructor builds every control,
 * wires each control's change event and then leaves the window disabled. model_Opened binds the
 * window to the model's WorkLighting and RealisticLighting objects, fills the controls through
 * their Quiet setters and enables the window; model_Closed disables the window and clears the
 * controls. Each change handler copies the control's value into the model, writes the model's
 * resulting value back into the control, and passes the old and new values to
 * Tracker.Instance.Record. Model list changes and the window's Enter event pull the model's values
 * back into the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using JallaLin.UI;

using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using System.ComponentModel;
using Telerik.WinControls.Layouts;
using System.Windows.Forms.Layout;

namespace JallaLin
{
    /// <summary>
    /// Tool window that holds both lighting editors. The shared Instance is created once by the
    /// static initializer, and every handler below reads and writes the wl and rl objects that
    /// model_Opened stores.
    /// </summary>
    class LightingWindow : CustomToolWindow
    {
        /// <summary>
        /// One engine object serves every LightingWindow, because it keeps no state of its own and
        /// reads all sizes from the container it is given.
        /// </summary>
        private static readonly LightingWindowLayoutEngine lightingwindowLayoutEngine = new LightingWindowLayoutEngine();
        /// <summary>
        /// Sizes the window's parts by hand instead of docking or anchoring them. It reaches the
        /// private fields directly, which is possible because it is nested inside LightingWindow.
        /// </summary>
        private class LightingWindowLayoutEngine : LayoutEngine
        {
            /// <summary>
            /// Gives the top strip a fixed height of 32 and fills the rest with the page view and
            /// bottom panel. For example, at the recommended 340 by 390 the top strip is 340 by 32,
            /// and the page view and bottom panel are each 340 by 358. If top sits at y 0,
            /// bottomPanel starts at y 31, so the two overlap by one pixel.
            /// </summary>
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                LightingWindow w = container as LightingWindow;
                w.top.Height = 32;
                w.top.Width = w.Width;
                w.LightingWindowPageView.Width = w.Width;
                w.LightingWindowPageView.Height = w.Height - w.top.Height;
                w.bottomPanel.Location = new Point(0, w.top.Bottom - 1);
                w.bottomPanel.Width = w.Width;
                w.bottomPanel.Height = w.Height - w.top.Height;
                // Both settings grids are made narrower than the window by the vertical scroll
                // bar's LargeChange. At a width of 340 with a LargeChange of 20, each grid would
                // be 320 wide.
                w.WorkLightingLayoutPanel.Width = w.Width - w.VerticalScroll.LargeChange;
                w.RealisticLightingLayoutPanel.Width = w.Width - w.VerticalScroll.LargeChange;
                // Returning false tells WinForms that the parent container does not need to
                // perform layout again after this pass.
                return false;
            }
        }

        /// <summary>
        /// Replaces the default WinForms layout for this control with the shared custom engine, so
        /// the sizes set in Layout above take effect.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get {
                return lightingwindowLayoutEngine;
            }
        }

        /// <summary>
        /// Fixed preferred size of 340 by 390 pixels, exposed through the base class's
        /// RecomendedSize member.
        /// </summary>
        public override Size RecomendedSize
        {
            get {

                return new Size(340, 390);

            }
        }

        /// <summary>
        /// Single shared window, created when the class is first used. Its Name is "lighting" and
        /// its caption comes from the localized resources.
        /// </summary>
        private static readonly LightingWindow instance = new LightingWindow
        {
            Name = "lighting",
            Text = JallaLin.Resources.Localization.Lighting
        };
        public static LightingWindow Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Lighting objects of the currently open model, set only in model_Opened. Until then they
        /// are null, and the window stays disabled from the constructor's Disable call.
        /// </summary>
        WorkLighting wl;
        RealisticLighting rl;

        /// <summary>
        /// Strip across the top of the window. The layout engine fixes its height at 32, and it
        /// holds no child controls in this constructor.
        /// </summary>
        private readonly TablePanel top;

        /// <summary>
        /// Panel below the top strip that holds the page view. AutoSize is off, so only the layout
        /// engine sets its size.
        /// </summary>
        private readonly TableLayoutPanel bottomPanel;

        /// <summary>
        /// Explorer-bar page view that contains the realistic and work lighting pages.
        /// </summary>
        private readonly RadPageView LightingWindowPageView;
        public RadPageViewPage WorkLightingPageViewPage;
        public RadPageViewPage RealisticLightingPageViewPage;

        /// <summary>
        /// Grids that lay out the label and editor pairs, one grid per page. Their widths are set
        /// by the layout engine.
        /// </summary>
        private readonly TableLayoutPanel WorkLightingLayoutPanel;
        private readonly TableLayoutPanel RealisticLightingLayoutPanel;

        /// <summary>
        /// Editors and their captions. Each editor's change event is wired in the constructor to a
        /// handler that writes the value into wl or rl.
        /// </summary>
        private readonly JallaLin.UI.TextLabel workLighting_AmbientIntensityLabel;
        private readonly FloatEditBox workLighting_AmbientIntensity;
        private readonly JallaLin.UI.TextLabel workLighting_ReflectionsLabel;
        private readonly FloatEditBox workLighting_Reflections;
        private readonly JallaLin.UI.TextLabel workLighting_MultiplierLabel;
        private readonly FloatEditBox workLighting_Multiplier;
        private readonly JallaLin.UI.TextLabel workLighting_WireframeLuminosityLabel;
        private readonly FloatEditBox workLighting_WireframeLuminosity;

        private readonly JallaLin.UI.TextLabel realisticLighting_AmbientColorLabel;
        private readonly DropComboBox<Color> realisticLighting_AmbientColor;
        private readonly JallaLin.UI.TextLabel realisticLighting_AmbientIntensityLabel;
        private readonly FloatEditBox realisticLighting_AmbientIntensity;
        private readonly JallaLin.UI.CheckBox realisticLighting_Fog;
        private readonly JallaLin.UI.TextLabel realisticLighting_FogColorLabel;
        private readonly DropComboBox<Color> realisticLighting_FogColor;
        private readonly JallaLin.UI.TextLabel realisticLighting_FogDistanceLabel;
        private readonly DistanceEditBox realisticLighting_FogDistance;
        private readonly JallaLin.UI.TextLabel realisticLighting_ReflectionsLabel;
        private readonly FloatEditBox realisticLighting_Reflections;
        private readonly JallaLin.UI.TextLabel realisticLighting_MultiplierLabel;
        private readonly FloatEditBox realisticLighting_Multiplier;
        private readonly JallaLin.UI.CheckBox realisticLighting_ShadowCasting;

        /// <summary>
        /// Builds every control first, then the grids, the pages, the page view and the bottom
        /// panel, and adds them to the window in that order. It ends disabled, because wl and rl
        /// are still null until a model is opened.
        /// </summary>
        public LightingWindow()
        {
            // A one-cell table used as the fixed 32-pixel band above the pages.
            top = new TablePanel
            {
                AutoSize = true,
                ColumnCount = 1,
                RowCount = 1,
            };

            workLighting_AmbientIntensityLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Ambient_intensity,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            // Ambient intensity editor for work lighting. Like the other editors it is 100 wide
            // with zero margin, and the grid's column span widens it further.
            workLighting_AmbientIntensity = new FloatEditBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            workLighting_AmbientIntensity.Width = 100;
            workLighting_AmbientIntensity.Margin = new Padding(0, 0, 0, 0);
            // Step of 0.1 for the intensity and multiplier editors. The percentage editors keep
            // whatever default step FloatEditBox has.
            workLighting_AmbientIntensity.step = 0.1;
            workLighting_AmbientIntensity.ValueChanged += new EventHandler(workLighting_AmbientIntensity_ValueChanged);

            workLighting_ReflectionsLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Reflections,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            // Reflections and wireframe luminosity editors use Factor 100 with a "%" suffix, while
            // the intensity and multiplier editors use neither.
            workLighting_Reflections = new FloatEditBox
            {
                Factor = 100,
                Suffix = "%",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            workLighting_Reflections.Margin = new Padding(0, 0, 0, 0);
            workLighting_Reflections.ValueChanged += new EventHandler(workLighting_Reflections_ValueChanged); workLighting_Reflections.Width = 100;

            
            workLighting_MultiplierLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Multiplier,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            workLighting_Multiplier = new FloatEditBox();
            workLighting_Multiplier.Width = 100;
            workLighting_Multiplier.step = 0.1;
            workLighting_Multiplier.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            workLighting_Multiplier.Margin = new Padding(0, 0, 0, 0);
            workLighting_Multiplier.ValueChanged += new EventHandler(workLighting_Multiplier_ValueChanged);

            workLighting_WireframeLuminosityLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Wireframe_luminosity,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            workLighting_WireframeLuminosity = new FloatEditBox
            {
                Factor = 100,
                Suffix = "%",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            workLighting_WireframeLuminosity.Margin = new Padding(0, 0, 0, 0);
            workLighting_WireframeLuminosity.Width = 100;
            workLighting_WireframeLuminosity.ValueChanged += new EventHandler(workLighting_WireframeLuminosity_ValueChanged);

            realisticLighting_AmbientColorLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Ambient_color,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            // The colour pickers have no ElementList until model_Opened assigns the model's Colors
            // to them.
            realisticLighting_AmbientColor = new DropComboBox<Color>();
            realisticLighting_AmbientColor.Width = 100;
            realisticLighting_AmbientColor.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_AmbientColor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            realisticLighting_AmbientColor.SelectedElementChanged += new EventHandler(realisticLighting_AmbientColor_SelectedChanged);

            realisticLighting_AmbientIntensityLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Ambient_intensity,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            realisticLighting_AmbientIntensity = new FloatEditBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            realisticLighting_AmbientIntensity.step = 0.1;
            realisticLighting_AmbientIntensity.Width = 100;
            realisticLighting_AmbientIntensity.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_AmbientIntensity.ValueChanged += new EventHandler(realisticLighting_AmbientIntensity_ValueChanged);

            // Fog check box with its check mark on the right. In the realistic grid it is placed
            // in column 3, not in a label column.
            realisticLighting_Fog = new JallaLin.UI.CheckBox
            {
                Text = JallaLin.Resources.Localization.Fog,
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0),
            };
            // Check boxes report through ToggleStateChanged instead of ValueChanged, so their
            // handlers take StateChangedEventArgs.
            realisticLighting_Fog.ToggleStateChanged += new StateChangedEventHandler(realisticLighting_Fog_ToggleStateChanged);

            realisticLighting_FogColorLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Fog_color,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            realisticLighting_FogColor = new DropComboBox<Color>
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            realisticLighting_FogColor.Width = 100;
            realisticLighting_FogColor.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_FogColor.SelectedElementChanged += new EventHandler(realisticLighting_FogColor_SelectedChanged);

            realisticLighting_FogDistanceLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Fog_distance,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            realisticLighting_FogDistance = new DistanceEditBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            realisticLighting_FogDistance.Width = 100;
            realisticLighting_FogDistance.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_FogDistance.ValueChanged += new EventHandler(realisticLighting_FogDistance_ValueChanged);            
            
            
            realisticLighting_ReflectionsLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Reflections,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            realisticLighting_Reflections = new FloatEditBox
            {
                Factor = 100,
                Suffix = "%",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            realisticLighting_Reflections.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_Reflections.Width = 100;
            realisticLighting_Reflections.ValueChanged += new EventHandler(realisticLighting_Reflections_ValueChanged);

            realisticLighting_MultiplierLabel = new TextLabel
            {
                Text = JallaLin.Resources.Localization.Multiplier,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            realisticLighting_Multiplier = new FloatEditBox
            {
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
            };
            realisticLighting_Multiplier.step = 0.1;
            realisticLighting_Multiplier.Width = 100;
            realisticLighting_Multiplier.Margin = new Padding(0, 0, 0, 0);
            realisticLighting_Multiplier.ValueChanged += new EventHandler(realisticLighting_Multiplier_ValueChanged);

            realisticLighting_ShadowCasting = new JallaLin.UI.CheckBox
            {
                Text = JallaLin.Resources.Localization.Cast_shadows,
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0),
            };
            realisticLighting_ShadowCasting.ToggleStateChanged += new StateChangedEventHandler(realisticLighting_ShadowCasting_ToggleStateChanged);
            
            // Grid of five columns and five rows. Labels start in column 0 and editors in column
            // 2, each spanning two columns, and the last row and column are 10-pixel spacers.
            WorkLightingLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 5,
            };

            // Rows from top to bottom are ambient intensity, multiplier, reflections and wireframe
            // luminosity; this row order differs from the order the controls were created in.
            WorkLightingLayoutPanel.Controls.Add(workLighting_AmbientIntensityLabel, 0, 0);
            WorkLightingLayoutPanel.Controls.Add(workLighting_AmbientIntensity, 2, 0);
            WorkLightingLayoutPanel.Controls.Add(workLighting_MultiplierLabel, 0, 1);
            WorkLightingLayoutPanel.Controls.Add(workLighting_Multiplier, 2, 1);
            WorkLightingLayoutPanel.Controls.Add(workLighting_ReflectionsLabel, 0, 2);
            WorkLightingLayoutPanel.Controls.Add(workLighting_Reflections, 2, 2);
            WorkLightingLayoutPanel.Controls.Add(workLighting_WireframeLuminosityLabel, 0, 3);
            WorkLightingLayoutPanel.Controls.Add(workLighting_WireframeLuminosity, 2, 3);

            // Four 22-pixel content rows followed by a 10-pixel spacer row, matching RowCount 5.
            WorkLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            WorkLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            WorkLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            WorkLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            WorkLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 10));

            // Columns 0 to 3 share the width that remains after the 10-pixel fifth column, 25
            // percent each. A label spanning columns 0 and 1 and an editor spanning columns 2 and
            // 3 therefore each get half of that width.
            WorkLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            WorkLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            WorkLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            WorkLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            WorkLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10));

            // Spans of 2 make labels fill columns 0 to 1 and editors fill columns 2 to 3. Without
            // them, each control would be squeezed into a single 25 percent column.
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_AmbientIntensity, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_Multiplier,2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_Reflections, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_WireframeLuminosity, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_AmbientIntensityLabel, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_MultiplierLabel, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_ReflectionsLabel, 2);
            WorkLightingLayoutPanel.SetColumnSpan(workLighting_WireframeLuminosityLabel, 2);
            

            // Work lighting page. Its title starts with a space, and the arrow image set by the
            // expand and collapse handlers sits to the left of that title.
            WorkLightingPageViewPage = new RadPageViewPage
            {
                Text = " " + JallaLin.Resources.Localization.Work_lighting,
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = System.Windows.Forms.DockStyle.Fill,
                Margin = new Padding(0, 0, 0, 0),
                ImageAlignment = ContentAlignment.MiddleLeft,
            };
            WorkLightingPageViewPage.Controls.Add(WorkLightingLayoutPanel);
            WorkLightingPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            WorkLightingPageViewPage.SuspendLayout();

            // Same 25-percent column scheme as the work grid, with nine rows: eight content rows
            // of 22 pixels and a 10-pixel spacer row.
            RealisticLightingLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 9,
            };

            // Rows 0 to 3 hold ambient intensity, ambient colour, multiplier and reflections. Row
            // 4 holds the fog check box, rows 5 and 6 hold fog distance and fog colour, and row 7
            // holds shadow casting.
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_AmbientIntensityLabel, 0, 0);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_AmbientIntensity, 2, 0);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_AmbientColorLabel, 0, 1);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_AmbientColor, 2, 1);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_MultiplierLabel, 0, 2);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_Multiplier, 2, 2);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_ReflectionsLabel, 0, 3);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_Reflections, 2, 3);
            // The fog check box sits in column 3 with no span. Because its anchor is Right, it
            // lines up with the right edge of the editor column.
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_Fog, 3, 4);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_FogDistanceLabel, 0, 5);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_FogDistance, 2, 5);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_FogColorLabel, 0, 6);
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_FogColor, 2, 6);
           
            // Shadow casting starts in column 2 and is given a span of 2 below, so it covers the
            // editor columns.
            RealisticLightingLayoutPanel.Controls.Add(realisticLighting_ShadowCasting, 2, 7);


            
            // Eight 22-pixel rows for rows 0 to 7 and a 10-pixel spacer row, matching RowCount 9.
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 22));
            RealisticLightingLayoutPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Absolute, 10));

            RealisticLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            RealisticLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            RealisticLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            RealisticLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
            RealisticLightingLayoutPanel.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10));

            // Every label and editor in this grid spans two columns, except the fog check box.
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_AmbientIntensity, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_AmbientColor, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_Multiplier, 2);   
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_Reflections, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_FogDistance, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_FogColor, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_AmbientIntensityLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_AmbientColorLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_MultiplierLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_ReflectionsLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_FogDistanceLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_FogColorLabel, 2);
            RealisticLightingLayoutPanel.SetColumnSpan(realisticLighting_ShadowCasting, 2);
            

            // Realistic lighting page. Its setup mirrors the work lighting page above.
            RealisticLightingPageViewPage = new RadPageViewPage
            {
                Text = " " + JallaLin.Resources.Localization.Realistic_lighting,
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = System.Windows.Forms.DockStyle.Fill,
                Margin = new Padding(0, 0, 0, 0),
                ImageAlignment = ContentAlignment.MiddleLeft,
            };
            RealisticLightingPageViewPage.Controls.Add(RealisticLightingLayoutPanel);
            RealisticLightingPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            RealisticLightingPageViewPage.SuspendLayout();

            // ViewMode must already be ExplorerBar before the cast below, because that cast
            // assumes the first child of the page view is an explorer-bar element.
            LightingWindowPageView = new RadPageView
            {
                AutoSize = true,
                Margin = new Padding(0, 0, 0, 0),
                Dock = System.Windows.Forms.DockStyle.Fill,
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
            };
            // Makes the view element wrap around its pages and shifts it down by one pixel. The
            // cast on the next statement then sets the explorer bar's content size mode to fit
            // each page's content.
            LightingWindowPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            LightingWindowPageView.ViewElement.PositionOffset = new SizeF(0, 1);
            ((RadPageViewExplorerBarElement)LightingWindowPageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            LightingWindowPageView.ViewElement.ItemSpacing = 2;
            LightingWindowPageView.SuspendLayout();
            // Hides the page view's own header, so only the page items are shown.
            LightingWindowPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
            // Pages are listed in the order they are added, so realistic lighting comes before
            // work lighting.
            LightingWindowPageView.Pages.Add(RealisticLightingPageViewPage);
            LightingWindowPageView.Pages.Add(WorkLightingPageViewPage);
            // These events only swap each page's arrow icon and do not touch any lighting values.
            LightingWindowPageView.PageCollapsed += LightingWindowPageView_PageCollapsed;
            LightingWindowPageView.PageExpanded += LightingWindowPageView_PageExpanded;

            // One-cell table that holds the page view. AutoSize is off, so the layout engine alone
            // sets its size.
            bottomPanel = new TableLayoutPanel
            {
                AutoSize = false,
                ColumnCount = 1,
                RowCount = 1,
            };
            bottomPanel.Controls.Add(LightingWindowPageView);
            bottomPanel.Margin = new Padding(0, 0, 0, 0);
            bottomPanel.SuspendLayout();

            DoubleBuffered = false;
            // Only the top strip and the bottom panel are direct children of the window, and these
            // are the two parts the layout engine positions.
            Controls.AddRange(new Control[] { top, bottomPanel });
            // Each time the window gains focus, its controls are refreshed from the model.
            Enter += new EventHandler(LightingWindow_Enter);

            // Starts disabled; model_Opened is the only place in this class that calls Enable.
            Disable();
        }

        

        /// <summary>
        /// A collapsed page shows the horizontal arrow icon.
        /// </summary>
        private void LightingWindowPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = JallaLin.Resources.Icons.Pannel_Arrow_horizontal;
        }

        /// <summary>
        /// An expanded page shows the vertical arrow icon.
        /// </summary>
        private void LightingWindowPageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = JallaLin.Resources.Icons.Pannel_Arrow_vertical;
        }


        /// <summary>
        /// Binds the window to the model passed as sender. The colour lists are assigned first, so
        /// the pickers have their elements before the refresh selects a colour. Next wl and rl are
        /// stored and the list-change handlers are attached. Finally the controls are filled and
        /// the window is enabled, so no handler runs against a null wl or rl.
        /// </summary>
        public void model_Opened(object sender, EventArgs args)
        {
            Model model = (Model)sender;

            // Both colour pickers share the model's Colors list.
            realisticLighting_AmbientColor.ElementList = model.Colors;
            realisticLighting_FogColor.ElementList = model.Colors;

            wl = model.WorkLighting;
            rl = model.RealisticLighting;

            // Each call adds another handler to the model's WorkLights and RealisticLights lists.
            model.WorkLights.ListChanged += new ListChangedEventHandler(wl_ListChanged);
            model.RealisticLights.ListChanged += new ListChangedEventHandler(rl_ListChanged);

            // The refresh runs before Enable, so the window only becomes usable once its controls
            // show the model's values.
            UpdateWorkLighting();
            UpdateRealisticLighting();
            Enable();
        }

        /// <summary>
        /// Refreshes each side only if its lighting object has been set. Any exception thrown while
        /// refreshing is caught and ignored.
        /// </summary>
        private void LightingWindow_Enter(object sender, EventArgs e)
        {
            try
            {
                if (wl != null) UpdateWorkLighting();
                if (rl != null) UpdateRealisticLighting();
            }
            catch { }
        }

        /// <summary>
        /// Disables the window first, then quietly sets the numbers to 0, the colours to null and
        /// the check boxes to off. The wl and rl fields keep their last objects.
        /// </summary>
        public void model_Closed(object sender, EventArgs args)
        {
            Disable();
            ResetWorkLighting();
            ResetRealisticLighting();
        }

        /// <summary>
        /// Refreshes the work lighting controls only when the window is floating, or when it is
        /// docked and is the active tab of its strip. In any other state the controls are refreshed
        /// later, when the window gains focus and the Enter handler runs.
        /// </summary>
        private void wl_ListChanged(object sender, EventArgs args)
        {
            if (this.DockState == Telerik.WinControls.UI.Docking.DockState.Floating || (this.DockState == Telerik.WinControls.UI.Docking.DockState.Docked && this.DockTabStrip.ActiveWindow == this))
            {
                UpdateWorkLighting();
            }
        }

        /// <summary>
        /// Same visibility check as wl_ListChanged, applied to the realistic lighting controls.
        /// </summary>
        private void rl_ListChanged(object sender, EventArgs args)
        {
            if (this.DockState == Telerik.WinControls.UI.Docking.DockState.Floating || (this.DockState == Telerik.WinControls.UI.Docking.DockState.Docked && this.DockTabStrip.ActiveWindow == this))
            {
                UpdateRealisticLighting();
            }
        }

        /// <summary>
        /// Every numeric handler follows the same pattern: it saves the model's old value, assigns
        /// the control's value to the model, writes the model's value back into the control, and
        /// records the old and new values.
        /// </summary>
        private void workLighting_AmbientIntensity_ValueChanged(object sender, EventArgs args)
        {
            double was = wl.AmbientIntensity;
            
            wl.AmbientIntensity = workLighting_AmbientIntensity.Value;
            
            // Writes back what the model holds after assignment, so the control shows the value
            // that was actually stored rather than the value that was typed.
            workLighting_AmbientIntensity.Value = wl.AmbientIntensity;
            
            // Records the section name, the property name, and the old and new values.
            Tracker.Instance.Record("WorkLighting", "AmbientIntensity", was, wl.AmbientIntensity);
        }

        /// <summary>
        /// Same pattern for work lighting reflections.
        /// </summary>
        private void workLighting_Reflections_ValueChanged(object sender, EventArgs args)
        {
            double was = wl.Reflections;

            wl.Reflections = workLighting_Reflections.Value;
            
            workLighting_Reflections.Value = wl.Reflections;

            Tracker.Instance.Record("WorkLighting", "Reflections", was, wl.Reflections);
        }

        /// <summary>
        /// Same pattern for the work lighting multiplier.
        /// </summary>
        private void workLighting_Multiplier_ValueChanged(object sender, EventArgs args)
        {
            double was = wl.Multiplier;

            wl.Multiplier = workLighting_Multiplier.Value;

            workLighting_Multiplier.Value = wl.Multiplier;

            Tracker.Instance.Record("WorkLighting", "Multiplier", was, wl.Multiplier);
        }

        /// <summary>
        /// Same pattern for work lighting wireframe luminosity.
        /// </summary>
        private void workLighting_WireframeLuminosity_ValueChanged(object sender, EventArgs args)
        {
            double was = wl.WireframeLuminosity;

            wl.WireframeLuminosity = workLighting_WireframeLuminosity.Value;

            workLighting_WireframeLuminosity.Value = wl.WireframeLuminosity;

            Tracker.Instance.Record("WorkLighting", "WireframeLuminosity", was, wl.WireframeLuminosity);
        }

        /// <summary>
        /// Colour handlers copy SelectedElement into the model and record the change, but unlike
        /// the numeric handlers they do not write the value back into the picker.
        /// </summary>
        private void realisticLighting_AmbientColor_SelectedChanged(object sender, EventArgs args)
        {
            Color was = rl.AmbientColor;

            rl.AmbientColor = realisticLighting_AmbientColor.SelectedElement;

            Tracker.Instance.Record("RealisticLighting", "AmbientColor", was, rl.AmbientColor);
        }

        /// <summary>
        /// Same numeric pattern for realistic ambient intensity.
        /// </summary>
        private void realisticLighting_AmbientIntensity_ValueChanged(object sender, EventArgs args)
        {
            double was = rl.AmbientIntensity;

            rl.AmbientIntensity = realisticLighting_AmbientIntensity.Value;

            realisticLighting_AmbientIntensity.Value = rl.AmbientIntensity;

            Tracker.Instance.Record("RealisticLighting", "AmbientIntensity", was, rl.AmbientIntensity);
        }

        /// <summary>
        /// Converts the toggle state to a boolean, stores it in rl.Fog, then reads rl.Fog back so
        /// the check box reflects the stored value. This handler does not change whether the fog
        /// controls are enabled; UpdateRealisticLighting does that.
        /// </summary>
        private void realisticLighting_Fog_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool isChecked = args.ToggleState == ToggleState.On;

            bool was = rl.Fog;
            rl.Fog = isChecked;
            isChecked = rl.Fog;
            // Uses the Quiet setter to write back, the same setter the refresh methods use when
            // pushing model values into the controls.
            realisticLighting_Fog.QuietToggleState = isChecked ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.Record("RealisticLighting", "Fog", was, rl.Fog);
        }
        /// <summary>
        /// Same colour pattern for fog colour: it assigns and records, with no write-back.
        /// </summary>
        private void realisticLighting_FogColor_SelectedChanged(object sender, EventArgs args)
        {
            Color was = rl.FogColor;

            rl.FogColor = realisticLighting_FogColor.SelectedElement;

            Tracker.Instance.Record("RealisticLighting", "FogColor", was, rl.FogColor);
        }
        /// <summary>
        /// Same numeric pattern for fog distance, using the DistanceEditBox value.
        /// </summary>
        private void realisticLighting_FogDistance_ValueChanged(object sender, EventArgs args)
        {
            double was = rl.FogDistance;

            rl.FogDistance = realisticLighting_FogDistance.Value;
            realisticLighting_FogDistance.Value = rl.FogDistance;

            Tracker.Instance.Record("RealisticLighting", "FogDistance", was, rl.FogDistance);
        }

        /// <summary>
        /// Same numeric pattern for realistic reflections.
        /// </summary>
        private void realisticLighting_Reflections_ValueChanged(object sender, EventArgs args)
        {
            double was = rl.Reflections;

            rl.Reflections = realisticLighting_Reflections.Value;

            realisticLighting_Reflections.Value = rl.Reflections;

            Tracker.Instance.Record("RealisticLighting", "Reflections", was, rl.Reflections);
        }

        /// <summary>
        /// Same numeric pattern for the realistic multiplier.
        /// </summary>
        private void realisticLighting_Multiplier_ValueChanged(object sender, EventArgs args)
        {
            double was = rl.Multiplier;

            rl.Multiplier = realisticLighting_Multiplier.Value;

            realisticLighting_Multiplier.Value = rl.Multiplier;

            Tracker.Instance.Record("RealisticLighting", "Multiplier", was, rl.Multiplier);
        }
        /// <summary>
        /// Same read-back pattern as the fog handler, applied to rl.ShadowCasting.
        /// </summary>
        private void realisticLighting_ShadowCasting_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool isChecked = args.ToggleState == ToggleState.On;

            bool was = rl.ShadowCasting;

            rl.ShadowCasting = isChecked;

            isChecked = rl.ShadowCasting;
            realisticLighting_ShadowCasting.QuietToggleState = isChecked ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.Record("RealisticLighting", "ShadowCasting", was, rl.ShadowCasting);
        }

        /// <summary>
        /// Pushes all four work lighting values into their editors through QuietValue. It requires
        /// wl to be set.
        /// </summary>
        private void UpdateWorkLighting()
        {
            workLighting_AmbientIntensity.QuietValue = wl.AmbientIntensity;
            workLighting_Reflections.QuietValue = wl.Reflections;
            workLighting_Multiplier.QuietValue = wl.Multiplier;
            workLighting_WireframeLuminosity.QuietValue = wl.WireframeLuminosity;
        }

        /// <summary>
        /// Pushes realistic lighting values into their controls through the Quiet setters, and
        /// enables the fog colour and fog distance controls and their labels only when fog is on.
        /// It requires rl to be set.
        /// </summary>
        private void UpdateRealisticLighting()
        {
            realisticLighting_AmbientColor.QuietSelectedElement = rl.AmbientColor;
            realisticLighting_AmbientIntensity.QuietValue = rl.AmbientIntensity;
            realisticLighting_Fog.QuietToggleState = rl.Fog ? ToggleState.On : ToggleState.Off;
            realisticLighting_FogColorLabel.Enabled = rl.Fog;
            realisticLighting_FogColor.Enabled = rl.Fog;
            realisticLighting_FogDistanceLabel.Enabled = rl.Fog;
            realisticLighting_FogDistance.Enabled = rl.Fog;
            // Fog colour and fog distance are loaded only while fog is on. With fog off, those two
            // controls keep whatever they last showed, such as 0 and null after a reset.
            if (rl.Fog)
            {
                realisticLighting_FogColor.QuietSelectedElement = rl.FogColor;
                realisticLighting_FogDistance.QuietValue = rl.FogDistance;
            }
            realisticLighting_Reflections.QuietValue = rl.Reflections;
            realisticLighting_Multiplier.QuietValue = rl.Multiplier;
            realisticLighting_ShadowCasting.QuietToggleState = rl.ShadowCasting ? ToggleState.On : ToggleState.Off;
        }

        /// <summary>
        /// Clears the work lighting editors to 0 without going through the change handlers, which
        /// model_Closed relies on.
        /// </summary>
        private void ResetWorkLighting()
        {
            workLighting_AmbientIntensity.QuietValue = 0;
            workLighting_Reflections.QuietValue = 0;
            workLighting_Multiplier.QuietValue = 0;
            workLighting_WireframeLuminosity.QuietValue = 0;
        }

        /// <summary>
        /// Clears every realistic lighting control: colours to null, numbers to 0 and check boxes
        /// to off, all through the Quiet setters.
        /// </summary>
        private void ResetRealisticLighting()
        {
            realisticLighting_AmbientColor.QuietSelectedElement = null;
            realisticLighting_AmbientIntensity.QuietValue = 0;
            realisticLighting_Fog.QuietToggleState = ToggleState.Off;
            realisticLighting_FogColor.QuietSelectedElement = null;
            realisticLighting_FogDistance.QuietValue = 0;
            realisticLighting_Reflections.QuietValue = 0;
            realisticLighting_Multiplier.QuietValue = 0;
            realisticLighting_ShadowCasting.QuietToggleState = ToggleState.Off;
        }
    }
}
