/*
 * Edits the current light source of the open model in a dockable tool window, beside a rendered
 * preview. Model events drive the display: model_Opened stores the model's light list and
 * subscribes to it, and list or current-item changes flow through UpdateControls into UpdateLight.
 * UpdateLight pushes each light property into its editor through the Quiet* setters. Edits flow
 * back through one handler per control; each writes to lights.Current, reads the stored value back
 * into the control and records the old and new value with Tracker. model_Opened must run before
 * any edit handler fires, and model_Closed clears the controls and disables the window.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using JallaLin.UI;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

using Globalization = JallaLin.Resources.Localization;

namespace JallaLin
{
    internal class LightSourceWindow : CustomToolWindow
    {
        /// <summary>
        /// Light list of the opened model, assigned in model_Opened and null until then. Every edit
        /// handler reads its Current item, so a model must be open before the user can change a
        /// control.
        /// </summary>
        private LightSourceList lights;
        
        #region INTERFACE

        readonly TextLabel nameLabel;
        readonly UI.TextBox name;

        readonly UI.TablePanel top;
        readonly UI.TablePanel middle;

        readonly RadLabel previewLabel;

        /// <summary>
        /// Separate Model that renders its own scene into previewLabel. UpdateLight points its
        /// first light at the light being edited, and Lightsourcemodel exposes this preview rather
        /// than the edited model.
        /// </summary>
        readonly Model preview;

        readonly UI.CheckBox enabled;

        readonly UI.TextLabel colorLabel;
        /// <summary>
        /// Its ElementList is filled from the opened model's Colors in model_Opened, and the
        /// handler stores the picked element straight into the light.
        /// </summary>
        readonly UI.DropComboBox<Color> color;

        readonly UI.CheckBox directional;
        readonly UI.CheckBox falloff;
        readonly UI.TextLabel apertureLabel;
        /// <summary>
        /// Shown with a degree suffix; UpdateLight enables it only when the light is both
        /// directional and using falloff.
        /// </summary>
        readonly UI.FloatEditBox aperture;

        readonly UI.CheckBox castShadows;
        readonly UI.TextLabel softeningLabel;
        /// <summary>
        /// Enabled only while the current light casts shadows, following castShadows in
        /// UpdateLight.
        /// </summary>
        readonly UI.FloatEditBox softening;

        readonly UI.TextLabel intensityLabel;
        readonly UI.FloatEditBox intensity;

        readonly UI.TextLabel attenuation0Label;
        readonly UI.FloatEditBox attenuation0;

        readonly UI.TextLabel attenuation1Label;
        readonly UI.FloatEditBox attenuation1;
        
        readonly UI.TextLabel attenuation2Label;
        readonly UI.FloatEditBox attenuation2;

        readonly UI.TextLabel NoAttenuationLabel;
        /// <summary>
        /// These two distance editors sit on the Attenuation page, with Range in the first row and
        /// the no-attenuation range in the second.
        /// </summary>
        readonly UI.DistanceEditBox NoAttenuation;
        readonly UI.TextLabel RangeLabel;
        readonly UI.DistanceEditBox Rangelight;

        /// <summary>
        /// Horizontal split container that fills the window: topSplit holds the name strip and
        /// preview, and bottomSplit holds the collapsible parameter pages.
        /// </summary>
        readonly RadSplitContainer splitter;
        readonly SplitPanel topSplit;
        readonly SplitPanel bottomSplit;

        /// <summary>
        /// ExplorerBar page view holding the Attenuation and Basic Parameters pages, placed inside
        /// bottomSplit.
        /// </summary>
        readonly RadPageView LightSourcePageView;

        public RadPageViewPage BasicParametersPageViewPage;
        readonly TableLayoutPanel BasicParametersLayoutPanel;

        public RadPageViewPage AttenuationPageViewPage;
        readonly TableLayoutPanel AttenuationLayoutPanel;

        readonly RadSeparator DividerName;
        readonly RadSeparator Divider;

        #endregion
        
        #region LAYOUT

        /// <summary>
        /// One engine instance is shared by every window; the LayoutEngine override returns it, so
        /// this code replaces the default WinForms layout of the window's children.
        /// </summary>
        private static readonly LighSourceLayoutEngine lightsourceLayoutEngine = new LighSourceLayoutEngine();

        private class LighSourceLayoutEngine : LayoutEngine
        {
            /// <summary>
            /// Sizes the parts in dependency order: first the top strip, then the splitter over the
            /// whole window. Next come the upper pane width, the lower pane from the upper pane's
            /// height, the preview area from the top strip, and finally the page view and both
            /// table panels. Returning false tells the parent that no further layout is needed.
            /// </summary>
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                LightSourceWindow control = container as LightSourceWindow;
                
                // Fixed 32-pixel strip. Since top keeps its default origin, its Bottom is 32,
                // which the middle pane below is measured from.
                control.top.Height = 32;
                control.top.Width = control.Width;

                control.splitter.Location = new System.Drawing.Point(0, 0);
                control.splitter.Width = control.Width;
                control.splitter.Height = control.Height;  

                control.topSplit.Width = control.Width;
                
                // The lower pane starts exactly at the upper pane's bottom edge, so its position
                // depends on the user-dragged height of topSplit.
                control.bottomSplit.Location = new System.Drawing.Point(0, control.topSplit.Bottom);
                control.bottomSplit.Width = control.Width;
                // Takes the rest of the window after the upper pane and the splitter bar. For
                // example, a 560-high window with a 200-high topSplit and a 1-pixel splitter
                // leaves 560 - 200 - 1 = 359.
                control.bottomSplit.Height = control.Height - control.topSplit.Height - control.splitter.SplitterWidth;
                
                // Starts one pixel above the top strip's bottom (32 - 1 = 31), so the preview area
                // overlaps the strip by a line. Its height is the upper pane minus 32; a 200-high
                // pane gives 168.
                control.middle.Location = new System.Drawing.Point(0, control.top.Bottom - 1);
                control.middle.Width = control.topSplit.Width;
                control.middle.Height = control.topSplit.Height - control.top.Bottom;

                control.LightSourcePageView.Location = new System.Drawing.Point(0, 0);
                control.LightSourcePageView.Width = control.Width;
                // Measured from the window height minus the upper pane only, without subtracting
                // SplitterWidth as bottomSplit does.
                control.LightSourcePageView.Height = control.Height - control.topSplit.Height;

                // Both table panels are narrowed by the window's VerticalScroll.LargeChange rather
                // than by the full window width.
                control.BasicParametersLayoutPanel.Width = control.Width - control.VerticalScroll.LargeChange;
                control.AttenuationLayoutPanel.Width = control.Width - control.VerticalScroll.LargeChange;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Created on first use of the class. The object initializer runs after the constructor, so
        /// Name and the localized caption are set only after the controls are built and Disable has
        /// run.
        /// </summary>
        private static readonly LightSourceWindow instance = new LightSourceWindow
        {
            Name = "light_source",
            Text = Globalization.Light_source,
        };
        
        public override LayoutEngine LayoutEngine
        {
            // Returns the shared static engine, so the default layout is replaced by
            // LighSourceLayoutEngine.Layout for this window.
            get { return lightsourceLayoutEngine; }
        }

        public override Size RecomendedSize
        {
            // Fixed 340 by 560 size reported through the base class's RecomendedSize.
            get { return new Size(340, 560); }
        }

        public Model Lightsourcemodel
        {
            // Exposes the preview model, not the model whose lights are being edited.
            get { return preview; }
        }

        //Singleton
        public static LightSourceWindow Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Builds every control and wires its handler, fills the two table panels and their pages,
        /// stacks the pages in the page view and nests everything in the split container. Ends by
        /// sizing the preview and disabling the window. ModelLabelSize reads middle's size, so it
        /// must follow middle's creation. Disable comes last so the window stays inert until
        /// model_Opened supplies a light list.
        /// </summary>
        public LightSourceWindow()
        {
            #region CONTROLS
            
            top = new TablePanel
            {
                AutoSize = false,
                ColumnCount = 2,
                RowCount = 1
            };

            // AutoSize is off so the square size set later by ModelLabelSize is kept. The 160 by
            // 160 size holds only until that first resize.
            previewLabel = new RadLabel
            {
                AutoSize = false,
                Size = new Size(160, 160)
            };
            
            // The handlers are attached before CreateControl forces the label's handle, so a Ready
            // raised while the handle is being created is not missed. preview_Ready then loads the
            // scene, and preview_Opened sets up its camera.
            preview = new Model(previewLabel);
            preview.Ready += new System.EventHandler(preview_Ready);
            preview.Opened += new System.EventHandler(preview_Opened);
            previewLabel.CreateControl();

            // Hosts only the preview label. Its 165-pixel starting height and four-sided anchor
            // let it follow the upper pane when the user drags the splitter.
            middle = new TablePanel
            {
                ColumnCount = 1,
                Size = new Size(0, 165),

                RowCount = 1,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            middle.Controls.Add(previewLabel);

            nameLabel = new TextLabel
            {
                Text = Globalization.Name,
                Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold)
            };

            // Fills columns 2 and 3 of the first row. Each keystroke raises TextChanged, and
            // name_TextChanged writes the text into the current light's Name.
            name = new UI.TextBox()
            {
                AutoSize = false,
                Width = 120,
                ThemeName = "Priberix",
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0),
                ShortcutsEnabled = true
            };
            name.TextChanged += new System.EventHandler(name_TextChanged);

            enabled = new UI.CheckBox
            {
                Text = Globalization.Enabled,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 5, 10, 0),
                CheckAlignment = ContentAlignment.MiddleRight
            };
            // Like every editor below, this hands changes to a handler that needs lights.Current
            // to be non-null.
            enabled.ToggleStateChanged += new StateChangedEventHandler(enabled_ToggleStateChanged);


            colorLabel = new TextLabel
            {
                Text = Globalization.Color,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            color = new UI.DropComboBox<Color>
            {
                Margin = new Padding(0, 0, 0, 0),
                Anchor = AnchorStyles.Left | AnchorStyles.Right
            };
            // Width is set after the initializer; the column's 25% share and the left-right anchor
            // still govern the final width.
            color.Width = 80;
            color.SelectedElementChanged += new System.EventHandler(color_SelectedChanged);

            directional = new UI.CheckBox
            {
                Text = Globalization.Directional,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 10, 0),
                CheckAlignment = ContentAlignment.MiddleRight
            };
            directional.ToggleStateChanged += new StateChangedEventHandler(directional_ToggleStateChanged);

            falloff = new UI.CheckBox
            {
                Text = Globalization.Use_falloff,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 10, 0),
                CheckAlignment = ContentAlignment.MiddleRight
            };
            falloff.ToggleStateChanged += new StateChangedEventHandler(falloff_ToggleStateChanged);

            apertureLabel = new TextLabel
            {
                Text = Globalization.Aperture,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            // Degree suffix for the aperture angle. This editor stays disabled unless the light is
            // directional and uses falloff.
            aperture = new UI.FloatEditBox
            {
                Suffix = "°",
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            aperture.ValueChanged += new System.EventHandler(aperture_ValueChanged);

            castShadows = new UI.CheckBox
            {
                Text = Globalization.Cast_shadows,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 5, 10, 0),
                CheckAlignment = ContentAlignment.MiddleRight
            };
            castShadows.ToggleStateChanged += new StateChangedEventHandler(castShadows_ToggleStateChanged);

            softeningLabel = new TextLabel
            {
                Text = Globalization.Softening,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 5, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            // Unlike the other float editors, this one carries a Factor of 100 together with its
            // percent suffix.
            softening = new UI.FloatEditBox
            {
                AutoSize = false,
                Factor = 100,
                Suffix = "%",
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 5, 0, 0)
            };
            softening.ValueChanged += new System.EventHandler(softening_ValueChanged);

            intensityLabel = new TextLabel
            {
                Text = Globalization.Intensity,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 5, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            intensity = new UI.FloatEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 5, 0, 0)
            };
            // The intensity and the three attenuation editors all use a 0.1 step.
            intensity.step = 0.1;
            intensity.ValueChanged += new System.EventHandler(intensity_ValueChanged);

            attenuation0Label = new TextLabel
            {
                Text = Globalization.Attenuation0,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            attenuation0 = new UI.FloatEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            attenuation0.step = 0.1;
            attenuation0.ValueChanged += new System.EventHandler(attenuation0_ValueChanged);

            attenuation1Label = new TextLabel
            {
                Text = Globalization.Attenuation1,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            attenuation1 = new UI.FloatEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            attenuation1.step = 0.1;
            attenuation1.ValueChanged += new System.EventHandler(attenuation1_ValueChanged);

            attenuation2Label = new TextLabel
            {
                Text = Globalization.Attenuation2,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            attenuation2 = new UI.FloatEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            attenuation2.step = 0.1;
            attenuation2.ValueChanged += new System.EventHandler(attenuation2_ValueChanged);

            NoAttenuationLabel = new TextLabel
            {
                Text = Globalization.NoAttenuationRange,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            // Distance editor rather than float editor, used for both the no-attenuation range and
            // the range below.
            NoAttenuation = new UI.DistanceEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            NoAttenuation.ValueChanged += new System.EventHandler(NoAttenuation_ValueChanged);

            RangeLabel = new TextLabel
            {
                Text = Globalization.Range,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 15, 0),
                Font = new Font(FontFamily.GenericSansSerif, 8.0f)
            };

            Rangelight = new UI.DistanceEditBox
            {
                AutoSize = false,
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                ShortcutsEnabled = true,
                Margin = new Padding(0, 0, 0, 0)
            };
            Rangelight.ValueChanged += new System.EventHandler(Range_ValueChanged);

            DividerName = new RadSeparator
            {
                Height = 2,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 5, 5, 2),
                ThemeName = "Priberix"
            };

            Divider = new RadSeparator
            {
                Height = 2,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 5, 5, 2),
                ThemeName = "Priberix"
            };

            // Grid of four equal columns plus a narrow margin column, with nine rows. The labels
            // sit in column 2, the editors in column 3, and the check boxes in columns 0 or 1.
            BasicParametersLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 9
            };

            BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
            BasicParametersLayoutPanel.Controls.Add(name, 2, 0);
            
            // Spans all five columns once SetColumnSpan runs below, drawing a line under the name
            // row.
            BasicParametersLayoutPanel.Controls.Add(DividerName, 0, 1);

            BasicParametersLayoutPanel.Controls.Add(enabled, 1, 2);
            BasicParametersLayoutPanel.Controls.Add(intensityLabel, 2, 2);
            BasicParametersLayoutPanel.Controls.Add(intensity, 3, 2);

            BasicParametersLayoutPanel.Controls.Add(colorLabel, 2, 3);
            BasicParametersLayoutPanel.Controls.Add(color, 3, 3);

            BasicParametersLayoutPanel.Controls.Add(directional, 2, 4);

            BasicParametersLayoutPanel.Controls.Add(falloff, 1, 5);
            BasicParametersLayoutPanel.Controls.Add(apertureLabel, 2, 5);
            BasicParametersLayoutPanel.Controls.Add(aperture, 3, 5);

            // Second full-width divider, separating the light parameters from the shadow row.
            BasicParametersLayoutPanel.Controls.Add(Divider, 0, 6);

            BasicParametersLayoutPanel.Controls.Add(castShadows, 0, 7);
            BasicParametersLayoutPanel.Controls.Add(softeningLabel, 2, 7);
            BasicParametersLayoutPanel.Controls.Add(softening, 3, 7);

            // Row heights, from top to bottom, are: name 22, divider 4, enabled and intensity 27,
            // color 22, directional 22, falloff and aperture 22, divider 4, shadows and softening
            // 27, and bottom padding 12. They add up to 162 pixels.
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));

            // Four 25% columns share the width left after the fixed 10-pixel last column.
            this.BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));

            this.BasicParametersLayoutPanel.SetColumnSpan(DividerName, 5);
            this.BasicParametersLayoutPanel.SetColumnSpan(Divider, 5);
            this.BasicParametersLayoutPanel.SetColumnSpan(NoAttenuationLabel, 2);
            // The name box spans columns 2 and 3, while castShadows spans 0 and 1 and directional
            // spans 2 and 3.
            this.BasicParametersLayoutPanel.SetColumnSpan(name, 2);
            this.BasicParametersLayoutPanel.SetColumnSpan(castShadows, 2);
            this.BasicParametersLayoutPanel.SetColumnSpan(directional, 2);

            //
            // BasicParametersPageViewPage
            //
            this.BasicParametersPageViewPage = new RadPageViewPage
            {
                Text = " Basic Parameters",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft,
                
            };

            this.BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);

            this.BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            this.BasicParametersPageViewPage.SuspendLayout();
            
            // Same five-column grid as the basic panel, with six rows: five editor rows of 22
            // pixels plus a 12-pixel padding row, 122 pixels in all.
            AttenuationLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 6
            };

            // Each editor sits in column 3. Its label starts further left and is widened by the
            // spans set below, so long localized captions have room.
            AttenuationLayoutPanel.Controls.Add(RangeLabel, 2, 0);
            AttenuationLayoutPanel.Controls.Add(Rangelight, 3, 0);

            AttenuationLayoutPanel.Controls.Add(NoAttenuationLabel, 0, 1);
            AttenuationLayoutPanel.Controls.Add(NoAttenuation, 3, 1);

            AttenuationLayoutPanel.Controls.Add(attenuation0Label, 1, 2);
            AttenuationLayoutPanel.Controls.Add(attenuation0, 3, 2);

            AttenuationLayoutPanel.Controls.Add(attenuation1Label, 1, 3);
            AttenuationLayoutPanel.Controls.Add(attenuation1, 3, 3);

            AttenuationLayoutPanel.Controls.Add(attenuation2Label, 1, 4);
            AttenuationLayoutPanel.Controls.Add(attenuation2, 3, 4);

            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.AttenuationLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 12F));

            this.AttenuationLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.AttenuationLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.AttenuationLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.AttenuationLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.AttenuationLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            
            // NoAttenuationLabel covers columns 0 to 2. The three attenuation labels cover columns
            // 1 and 2.
            this.AttenuationLayoutPanel.SetColumnSpan(NoAttenuationLabel, 3);
            
            this.AttenuationLayoutPanel.SetColumnSpan(attenuation0Label, 2);
            this.AttenuationLayoutPanel.SetColumnSpan(attenuation1Label, 2);
            this.AttenuationLayoutPanel.SetColumnSpan(attenuation2Label, 2);

            //
            // AttenuationPageViewPage
            //
            this.AttenuationPageViewPage = new RadPageViewPage
            {
                Text = " Attenuation",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft,
                
            };

            this.AttenuationPageViewPage.Controls.Add(AttenuationLayoutPanel);

            this.AttenuationPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            this.AttenuationPageViewPage.SuspendLayout();
            
            #endregion CONTROLS

            #region BARS
            
            // ExplorerBar mode stacks the pages vertically as collapsible sections, and Dock.Fill
            // makes the view fill bottomSplit.
            this.LightSourcePageView = new RadPageView
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };

            // Wraps the view around its pages. The explorer-bar element that follows is cast from
            // child 0 and set to size each page's content to its best fit.
            this.LightSourcePageView.ViewElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
            this.LightSourcePageView.ViewElement.PositionOffset = new System.Drawing.SizeF(0F, 1F);
            ((RadPageViewExplorerBarElement)this.LightSourcePageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            
            this.LightSourcePageView.ViewElement.ItemSpacing = 2;
            
            this.LightSourcePageView.SuspendLayout();
            
            // Hides the view's header strip, leaving only the page items visible.
            this.LightSourcePageView.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // The Attenuation page is added first, followed by Basic Parameters.
            this.LightSourcePageView.Pages.Add(AttenuationPageViewPage);
            this.LightSourcePageView.Pages.Add(BasicParametersPageViewPage);

            // Expanding or collapsing a page only swaps its arrow icon.
            this.LightSourcePageView.PageCollapsed += new System.EventHandler<RadPageViewEventArgs>(LightSourcePageView_PageCollapsed);
            this.LightSourcePageView.PageExpanded += new System.EventHandler<RadPageViewEventArgs>(LightSourcePageView_PageExpanded);

            #endregion BARS

            #region SPLITS

            // Created at zero size. SizeInfo.MinimumSize below keeps it at least 162 pixels high,
            // and the layout engine sets its width.
            topSplit = new SplitPanel
            {
                AutoSize = false,
                Size = new Size(0, 0)
            };

            topSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;

            topSplit.Controls.Add(top);
            topSplit.Controls.Add(middle);

            topSplit.BorderStyle = BorderStyle.None;
            topSplit.SizeInfo.MinimumSize = new Size(0, 162);
            // A resize of the upper pane, not of middle, triggers middle_Resize, which re-squares
            // the preview label.
            topSplit.SizeChanged += new System.EventHandler(middle_Resize);

            bottomSplit = new SplitPanel
            {
                AutoSize = false
            };

            bottomSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;

            // Fill mode lets the lower pane take whatever height the upper pane leaves.
            bottomSplit.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;

            bottomSplit.Controls.Add(LightSourcePageView);

            // Horizontal orientation stacks topSplit above bottomSplit, matching the layout
            // engine, which places bottomSplit at topSplit's bottom.
            splitter = new RadSplitContainer(Orientation.Horizontal)
            {
                ThemeName = "Priberix"
            };

            splitter.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            // The 1-pixel bar is the SplitterWidth that Layout subtracts when sizing bottomSplit.
            splitter.SplitterWidth = 1;
            
            splitter.Controls.Add(topSplit);
            splitter.Controls.Add(bottomSplit);

            #endregion

            // The splitter is the window's only direct child; every other control is reached
            // through its panes.
            Controls.AddRange(new Control[] { splitter });

            // Entering the window refreshes the controls, so a hidden window, which
            // event_CurrentChanged skips, catches up.
            Enter += new System.EventHandler(this.LightSourceWindow_Enter);

            this.DoubleBuffered = false;

            // Sizes the preview once from middle's starting size; later changes come through
            // middle_Resize.
            ModelLabelSize();

            Disable();
        }

        //listeners
        public void model_Opened(object sender, System.EventArgs args)
        {
            // Public so the owner can subscribe it to a model's Opened event, with sender being
            // that model. The color list is assigned before UpdateControls runs so the light's
            // color can be selected in it.
            Model model = sender as Model;

            this.color.ElementList = model.Colors;

            //controller
            lights = model.LightSources;
            // Subscribes to both list events each time a model opens; model_Closed does not
            // unsubscribe them.
            lights.ListChanged += new System.ComponentModel.ListChangedEventHandler(event_ListChanged);
            lights.CurrentChanged += new System.EventHandler(event_CurrentChanged);

            //set current element as the first one, if there is none
            if (lights != null && lights.Current == null)
            {
                // Falls back to the first light so the window has a light to show right after
                // opening.
                lights.Current = lights[0];
            }

            UpdateControls();
        }

        private void LightSourceWindow_Enter(object sender, System.EventArgs e)
        {
            // Any exception from choosing or showing the light is caught and dropped, so entering
            // the window never throws.
            try
            {
                // Null until a model has opened, in which case there is nothing to show.
                if (lights != null)
                {
                    //set current element as the first one, if there is none
                    if (lights.Current == null)
                    {
                        lights.Current = lights[0];
                    }

                    UpdateControls();
                }
            }
            catch
            {

            }
        }

        private void LightSourcePageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            // Vertical arrow for an expanded page and horizontal arrow for a collapsed one.
            e.Page.Image = Resources.Icons.Pannel_Arrow_vertical;
        }

        private void LightSourcePageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_horizontal;
        }
        
        private void middle_Resize(object sender, System.EventArgs e)
        {
            // Skips resizing until the preview model exists.
            if (preview != null)
            {
                ModelLabelSize();
            }
        }

        /// <summary>
        /// Makes the label a square whose side is the smaller of middle's width and height, less 5.
        /// The margins centre it along the longer side and leave the leftover on the far side of
        /// the shorter one. For middle 300 by 165, the side is 160, the left and right margins are
        /// (300 - 160) / 2 = 70 each, and the bottom margin is 5.
        /// </summary>
        private void ModelLabelSize()
        {
            if (middle.Height > middle.Width)
            {
                // Tall case: for middle 150 by 165, the side is 145, the top and bottom margins
                // are (165 - 145) / 2 = 10, and the right margin is 5. Integer division drops the
                // odd pixel of an uneven leftover.
                previewLabel.Width = middle.Width - 5;
                previewLabel.Height = middle.Width - 5;
                previewLabel.Margin = new Padding(0, (middle.Height - previewLabel.Height) / 2, middle.Width - previewLabel.Width, (middle.Height - previewLabel.Height) / 2);

            }
            else
            {
                previewLabel.Height = middle.Height - 5;
                previewLabel.Width = middle.Height - 5;
                previewLabel.Margin = new Padding((middle.Width - previewLabel.Width) / 2, 0, (middle.Width - previewLabel.Width) / 2, middle.Height - previewLabel.Height);
            }

            // Update forces the label to repaint immediately with its new size.
            previewLabel.Update();
        }

        public void model_Closed(object sender, System.EventArgs args)
        {
            // Clears the editors to their defaults and then disables the window. lights keeps its
            // last value.
            ResetLight();
            Disable();
        }

        private void event_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs args)
        {
            // activeIndex is -1 when nothing is current, so no ItemChanged notice can match it.
            LightSource light = lights.Current;
            int activeIndex = light != null ? light.Index : -1;

            if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged)
            {
                // Only a change to the light being shown refreshes the editors. This relies on
                // LightSource.Index matching the list position reported in NewIndex.
                if (args.NewIndex == activeIndex)
                {
                    UpdateLight(light);
                }
            }

            if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted)
            {
                // A deletion may have removed the current light, so the full refresh runs and may
                // reset and disable the window. Other change types, such as additions, are ignored
                // here.
                UpdateControls();
            }
        }

        /// <summary>
        /// Controls are refreshed while the panel can be seen, meaning it is floating or it is
        /// the active tab of its dock strip, or when the current light is cleared. A hidden panel
        /// catches up in LightSourceWindow_Enter.
        /// </summary>
        private void event_CurrentChanged(object sender, System.EventArgs args)
        {
            if (lights.Current == null || (this.DockState == Telerik.WinControls.UI.Docking.DockState.Floating || (this.DockState == Telerik.WinControls.UI.Docking.DockState.Docked && this.DockTabStrip.ActiveWindow == this)))
            {
                UpdateControls();
            }
        }

        private void name_TextChanged(object sender, System.EventArgs args)
        {
            // Each edit handler follows the same steps: remember the old value, store the
            // control's value in the current light, copy the light's stored value back into the
            // control so it shows what the light kept, and then record the old and new value with
            // Tracker under "LightSource", the light's index and the property name.
            LightSource light = lights.Current;

            string oldValue = light.Name;
            light.Name = name.Text;
            name.Text = light.Name;

            // The old value is recorded even when it equals the new one, because nothing here
            // compares them.
            Tracker.Instance.RecordModel("LightSource", light.Index, "Name", oldValue, light.Name);
        }

        private void aperture_ValueChanged(object sender, System.EventArgs args)
        {
            LightSource light = lights.Current;

            double oldValue = light.Aperture;
            // The aperture is taken from the editor's Value, and whatever the light stores is
            // echoed back.
            light.Aperture = aperture.Value;
            aperture.Value = light.Aperture;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Aperture", oldValue, light.Aperture);
        }

        private void castShadows_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            LightSource light = lights.Current;

            bool oldValue = light.CastShadows;
            // The new state comes from the event arguments rather than from the check box.
            light.CastShadows = (args.ToggleState == ToggleState.On);
            // The softening editor's enabled state is not changed here; UpdateLight alone ties it
            // to CastShadows.
            castShadows.ToggleState = light.CastShadows ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.RecordModel("LightSource", light.Index, "CastShadows", oldValue, light.CastShadows);
        }

        private void color_SelectedChanged(object sender, System.EventArgs args)
        {
            LightSource light = lights.Current;

            Color oldValue = light.Color;
            // Unlike the other handlers, the selection is not copied back into the combo box after
            // it is stored.
            light.Color = color.SelectedElement;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Color", oldValue, light.Color);
        }

        private void directional_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            LightSource light = lights.Current;

            bool oldValue = light.Directional;
            // Falloff and aperture availability depend on Directional, but they are re-evaluated
            // only when UpdateLight runs.
            light.Directional = (args.ToggleState == ToggleState.On);
            directional.ToggleState = light.Directional ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Directional", oldValue, light.Directional);
        }
        
        private void enabled_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            LightSource light = lights.Current;

            bool oldValue = light.Enabled;
            // Turning a light off only stores the flag here; the editors remain enabled.
            light.Enabled = (args.ToggleState == ToggleState.On);
            enabled.ToggleState = light.Enabled ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Enabled", oldValue, light.Enabled);
        }
        
        private void falloff_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            LightSource light = lights.Current;

            bool oldValue = light.Falloff;
            // Storing Falloff does not enable or disable the aperture editor; UpdateLight does
            // that.
            light.Falloff = (args.ToggleState == ToggleState.On);
            falloff.ToggleState = light.Falloff ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Falloff", oldValue, light.Falloff);
        }
        
        private void softening_ValueChanged(object sender, System.EventArgs args)
        {
            LightSource light = lights.Current;

            double oldValue = light.Softening;
            // The softening value is taken from the editor as it reports it and echoed back after
            // being stored.
            light.Softening = softening.Value;
            softening.Value = light.Softening;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Softening", oldValue, light.Softening);
        }
        
        private void intensity_ValueChanged(object sender, System.EventArgs args)
        {
            LightSource light = lights.Current;

            double oldValue = light.Intensity;
            // Intensity follows the same store, echo and record sequence as the other float
            // editors.
            light.Intensity = intensity.Value;
            intensity.Value = light.Intensity;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Intensity", oldValue, light.Intensity);
        }

        private void attenuation0_ValueChanged(object sender, System.EventArgs e)
        {
            LightSource light = lights.Current;

            double oldValue = light.Attenuation0;
            // The three attenuation handlers differ only in the property they write and the name
            // they record.
            light.Attenuation0 = attenuation0.Value;
            attenuation0.Value = light.Attenuation0;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Attenuation0", oldValue, light.Attenuation0);
        }

        private void attenuation1_ValueChanged(object sender, System.EventArgs e)
        {
            LightSource light = lights.Current;

            double oldValue = light.Attenuation1;
            light.Attenuation1 = attenuation1.Value;
            attenuation1.Value = light.Attenuation1;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Attenuation1", oldValue, light.Attenuation1);
        }

        private void attenuation2_ValueChanged(object sender, System.EventArgs e)
        {
            LightSource light = lights.Current;

            double oldValue = light.Attenuation2;
            light.Attenuation2 = attenuation2.Value;
            attenuation2.Value = light.Attenuation2;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Attenuation2", oldValue, light.Attenuation2);
        }
        
        private void NoAttenuation_ValueChanged(object sender, System.EventArgs e)
        {
            LightSource light = lights.Current;

            double oldValue = light.NoAttenuationRange;
            // Distance editor values are handled as doubles like the float editors.
            light.NoAttenuationRange = NoAttenuation.Value;
            NoAttenuation.Value = light.NoAttenuationRange;

            Tracker.Instance.RecordModel("LightSource", light.Index, "NoAttenuationRange", oldValue, light.NoAttenuationRange);
        }

        private void Range_ValueChanged(object sender, System.EventArgs e)
        {
            LightSource light = lights.Current;

            double oldValue = light.Range;
            // The editor field is named Rangelight, while the property and recorded name are
            // Range.
            light.Range = Rangelight.Value;
            Rangelight.Value = light.Range;

            Tracker.Instance.RecordModel("LightSource", light.Index, "Range", oldValue, light.Range);
        }


        private void preview_Ready(object sender, System.EventArgs e)
        {
            // When the preview is ready, it loads the spot-light model bundled in the resources,
            // which leads to preview_Opened.
            Model sceneEditor = (Model)sender;
            sceneEditor.OpenFromString(Resources.Models.Spot);
        }

        private void preview_Opened(object sender, System.EventArgs e)
        {
            // Sets realistic shading, a refresh period of 0, and fixed camera settings for the
            // preview scene.
            preview.Renderer.Shading = ShadingMode.Realistic;
            preview.Player.RefreshPeriod = 0;

            preview.Cameras.Current.EyesSeparation = 65.0000; 
            preview.Cameras.Current.FieldOfView = 71.0753;
            preview.Cameras.Current.FrontClipDistance = 0.0000;
            preview.Cameras.Current.FrontClipPlane = false;
            preview.Cameras.Current.Orientation = new Vect3(358.711, 94.538, 0.0000);
            preview.Cameras.Current.Perspective = true;
            preview.Cameras.Current.Position = new Vect3(-162.601, 392.587, 2203.14);
            preview.Cameras.Current.Scale = 1.0000;
            preview.Cameras.Current.Stereo = false;
            
            // Makes the preview's first light current; UpdateLight later points this same light at
            // the one being edited.
            preview.LightSources.Current = preview.LightSources[0];
            // Calls the Tool SetCurrent command with no element.
            preview.Call("Tool", "SetCurrent", (Element)null);

        }

        //layout
        private void UpdateControls()
        {
            LightSource light;
            try
            {
                // If lights is still null, reading Current throws a NullReferenceException, which
                // is caught and treated as no light.
                light = lights.Current;
            }
            catch
            {
                light = null;
            }

            if (light != null)
            {
                // A light is shown and the window enabled; otherwise the editors are reset and the
                // window disabled.
                UpdateLight(light);

                Enable();
            }
            else
            {
                ResetLight();
                
                Disable();
            }
        }

        private void UpdateLight(LightSource light)
        {
            // These locals hide the castShadows and falloff fields, which is why the check boxes
            // below are reached through this. They hold the light's flags, not the controls.
            bool castShadows = light.CastShadows;
            bool falloff = light.Falloff;

            if (preview != null)
            {
                // Retargets the preview's first light at the edited light whenever the display is
                // refreshed.
                preview.LightSources[0].Lightsource = light;
            }
            this.name.QuietText = light.Name;

            this.enabled.QuietToggleState = light.Enabled ? ToggleState.On : ToggleState.Off;
            this.color.QuietSelectedElement = light.Color;
            // The text is the color's Name, found by asking the active model for the index of this
            // light's color.
            this.color.Text = light.Color != null ? Model.Active.CallStr("Color", Model.Active.CallIndex("LightSource", light.Index, "Color"), "Name") : "";

            this.directional.QuietToggleState = light.Directional ? ToggleState.On : ToggleState.Off;
            
            // Falloff can be toggled only for directional lights, and the aperture needs both
            // flags. With Directional on and Falloff off, the falloff box is enabled but the
            // aperture stays disabled and keeps its previous value.
            this.falloff.Enabled = light.Directional;
            this.falloff.QuietToggleState = light.Falloff ? ToggleState.On : ToggleState.Off;
            this.apertureLabel.Enabled = falloff && light.Directional;
            this.aperture.Enabled = falloff && light.Directional;
            if (falloff)
            {
                this.aperture.QuietValue = light.Aperture;
            }

            this.castShadows.QuietToggleState = light.CastShadows ? ToggleState.On : ToggleState.Off;
            
            this.softeningLabel.Enabled = castShadows;
            softening.Enabled = castShadows;
            // When shadows are off, the softening editor is disabled and keeps whatever value it
            // last showed.
            if (castShadows)
            {
                softening.QuietValue = light.Softening;
            }
            
            // Intensity, attenuation and ranges are always copied, whatever the flags.
            this.intensity.QuietValue = light.Intensity;

            this.attenuation0.QuietValue = light.Attenuation0;
            this.attenuation1.QuietValue = light.Attenuation1;
            this.attenuation2.QuietValue = light.Attenuation2;

            this.NoAttenuation.QuietValue = light.NoAttenuationRange;

            this.Rangelight.QuietValue = light.Range;
        }

        private void ResetLight()
        {
            // Values shown when no light is current: enabled on, aperture 90, softening 0.5,
            // intensity 1, attenuation 1, 0 and 0, no-attenuation range 0 and range 10. The
            // enabled states and the preview light are left unchanged.
            this.name.QuietText = "";
            this.enabled.QuietToggleState = ToggleState.On;
            this.color.QuietSelectedElement = null;
            
            this.directional.QuietToggleState = ToggleState.Off;

            this.falloff.QuietToggleState = ToggleState.Off;
            this.aperture.QuietValue = 90;
            
            this.castShadows.QuietToggleState = ToggleState.Off;
            this.softening.QuietValue = 0.5;
            
            this.intensity.QuietValue = 1;

            this.attenuation0.QuietValue = 1;
            this.attenuation1.QuietValue = 0;
            this.attenuation2.QuietValue = 0;
            
            this.NoAttenuation.QuietValue = 0;
            this.Rangelight.QuietValue = 10;
            
        }
    }
}
