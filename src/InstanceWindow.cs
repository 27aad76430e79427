/*
 * Edits the current instance of an open model through a tool window. A strip with an import and
 * export menu sits above a Telerik explorer-bar page view, which has three pages of controls:
 * basic parameters, material placement and event scripts. model_Opened binds the drop-down lists
 * to the model's scripts, objects and materials, keeps the model's instance and object lists in
 * two fields and subscribes to their change events. UpdateControls, UpdateInstance and
 * UpdateScript then copy the current instance into the controls. Each edit handler works the other
 * way: it writes the control's value to instances.Current, copies the value the instance now holds
 * back into the control, and passes the old and new values to Tracker.Instance.RecordObject.
 * Refreshes only happen while the window is floating, or is docked as the active window of its tab
 * strip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Resources;
using JallaLin.UI;
using TextBox = JallaLin.UI.TextBox;
using CheckBox = JallaLin.UI.CheckBox;

namespace JallaLin
{
	/// <summary>
	/// Derives from CustomToolWindow, which supplies the DockState, DockTabStrip, Enable and
	/// Disable members that the visibility checks and enabled state here rely on.
	/// </summary>
	internal class InstanceWindow : CustomToolWindow
	{
		/// <summary>
		/// The model's object list, stored by model_Opened and null until then. UpdateControls
		/// reads its Current and treats a read that throws as no object being current.
		/// </summary>
		private ObjectList objects;
		/// <summary>
		/// The model's instance list, stored by model_Opened. Every edit handler writes to
		/// instances.Current, so the handlers expect a model to be open and an instance to be
		/// current when they fire.
		/// </summary>
		private InstanceList instances;

        /// <summary>
        /// Single-cell host for InstancePageView. InstanceLayoutEngine places it one pixel above
        /// the bottom of namePanel and gives it the rest of the window's height.
        /// </summary>
        private readonly TableLayoutPanel panel;
        /// <summary>
        /// Explorer-bar page view that holds the three pages. The constructor collapses its header
        /// element, and the page icons are swapped by the collapse and expand handlers.
        /// </summary>
        private readonly RadPageView InstancePageView;
        public RadPageViewPage BasicParametersPageViewPage;
        public RadPageViewPage MaterialsPageViewPage;
        public RadPageViewPage BehaviourPageViewPage;
        private readonly TableLayoutPanel BasicParametersLayoutPanel;
        private readonly TableLayoutPanel MaterialsPageLayoutPanel;
        private readonly TableLayoutPanel BehaviourPageLayoutPanel;
        /// <summary>
        /// Two-column top strip. Only the settings drop-down is added to it, in column 1; the name
        /// label and name box sit in the Basic Parameters grid instead.
        /// </summary>
        private readonly TablePanel namePanel;
        /// <summary>
        /// Icon-only settings button. Its menu holds the import, export and JavaScript items, which
        /// the constructor creates and wires first.
        /// </summary>
        private readonly RadDropDownButton dropdown;
        private readonly RadMenuItem import;
        private readonly RadMenuItem export;
        private readonly RadMenuItem javascript;
        private readonly TextLabel nameLabel;
        private readonly TextBox name;
        private readonly RadSeparator DividerName;
        private readonly TextLabel objLabel;
        /// <summary>
        /// Object picker. It is built with Nullable set to false, and its selection is written to
        /// the current instance's Object_ property.
        /// </summary>
        private readonly DropComboBox<Object_> obj;
        private readonly RadSeparator DividerObject;
        private readonly TextLabel PositionOrientationLabel;
        private readonly TextLabel xLabel;
		private readonly DistanceEditBox x;
        private readonly TextLabel yLabel;
		private readonly DistanceEditBox y;
        private readonly TextLabel zLabel;
		private readonly DistanceEditBox z;
        private readonly TextLabel alpLabel;
		private readonly FloatEditBox alp;
        private readonly TextLabel betLabel;
		private readonly FloatEditBox bet;
        private readonly TextLabel gamLabel;
		private readonly FloatEditBox gam;
        private readonly RadSeparator DividerOrientation;
        private readonly TextLabel dimensionsLabel;
        private readonly TextLabel sizeLabel;
		private readonly FloatEditBox size;
        private readonly TextLabel xScaleLabel;
		private readonly FloatEditBox xScale;
        private readonly TextLabel yScaleLabel;
		private readonly FloatEditBox yScale;
        private readonly TextLabel zScaleLabel;
		private readonly FloatEditBox zScale;
        private readonly CheckBox frozen;
        private readonly CheckBox selectable;
        private readonly TextLabel materialLabel;
        /// <summary>
        /// Material picker. When the current instance has no material, UpdateInstance disables
        /// globalReference and every material placement control.
        /// </summary>
        private readonly DropComboBox<Material> material;
        private readonly CheckBox catchDragDrop;
        private readonly RadSeparator DividerMaterial;
        /// <summary>
        /// When this is On, UpdateInstance disables the material position, orientation and scale
        /// controls and stops loading their values.
        /// </summary>
        private readonly CheckBox globalReference;
        private readonly TextLabel materialPositionOrientation;
        private readonly TextLabel materialXLabel;
		private readonly DistanceEditBox materialX;
        private readonly TextLabel materialYLabel;
		private readonly DistanceEditBox materialY;
        private readonly TextLabel materialZLabel;
		private readonly DistanceEditBox materialZ;
        private readonly TextLabel materialAlpLabel;
		private readonly FloatEditBox materialAlp;
        private readonly TextLabel materialBetLabel;
		private readonly FloatEditBox materialBet;
        private readonly TextLabel materialGamLabel;
		private readonly FloatEditBox materialGam;
        private readonly TextLabel materialScaleLabel;
		private readonly FloatEditBox materialScale;
        /// <summary>
        /// Tooltip text. It is stored through Model.Active.Call rather than through a property of
        /// the Instance object.
        /// </summary>
        private readonly TextLabel tooltiplabel;
        private readonly TextBox tooltipbox;
        private readonly RadSeparator DividerBehaviour;
        private readonly TextLabel ClickLabel;
        /// <summary>
        /// The six script pickers share OnBox_SelectedElementChanged and Box_TextChanged, which
        /// tell them apart by comparing sender. Each picker maps to one model property name, such
        /// as OnClickScript.
        /// </summary>
        private readonly DropComboBox<Script> ClickBox;
        private readonly TextLabel DownLabel;
        private readonly DropComboBox<Script> DownBox;
        private readonly TextLabel UpLabel;
        private readonly DropComboBox<Script> UpBox;
        private readonly TextLabel OverLabel;
        private readonly DropComboBox<Script> OverBox;
        private readonly TextLabel OutLabel;
        private readonly DropComboBox<Script> OutBox;
        private readonly TextLabel OnRefreshLabel;
        private readonly DropComboBox<Script> OnRefreshBox;
        private readonly RadSeparator DividerTool;
		/// <summary>
		/// Declared before the static instance field. Static initializers run in textual order, so
		/// the shared layout engine already exists when the InstanceWindow constructor runs and the
		/// LayoutEngine property is read.
		/// </summary>
		private static readonly InstanceLayoutEngine instanceLayoutEngine = new InstanceLayoutEngine();
		/// <summary>
		/// The window returned by the Instance property. It is built during static initialization
		/// with the name "instance" and the localized title.
		/// </summary>
		private static readonly InstanceWindow instance = new InstanceWindow { Name = "instance", Text = Localization.Instance};

		/// <summary>
		/// Builds every control, wires each one to its handler, lays the controls out in three
		/// TableLayoutPanels, and adds the strip and the page host to the window. Nothing here
		/// reads a model; values arrive later through model_Opened and UpdateControls, and until
		/// then the window stays disabled.
		/// </summary>
		public InstanceWindow()
		{			
            import = new RadMenuItem { Text = Localization.Import_from_XML + "..." };
            import.Click += import_Click;
            export = new RadMenuItem { Text = Localization.Export_to_XML + "..." }; 
            export.Click += export_Click;
            javascript = new RadMenuItem { Text = Localization.Export_JavaScript_to_clipboard + "..." }; 
            javascript.Click += javascript_Click;
            // The arrow is hidden, so the button shows only its 24 by 23 icon. Its menu items are
            // added next in the order import, export, JavaScript.
            dropdown = new RadDropDownButton
            {
                Anchor = AnchorStyles.Right,
                Image = Icons.Element_Prefs,
                ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                ShowArrow = false,
                Size = new Size(24, 23),
                ThemeName = "Palette"
            };
            dropdown.Items.AddRange(new[] { import, export, javascript });

            // Auto-sized strip of one row and two columns. Its height and width are overridden by
            // InstanceLayoutEngine on every layout pass.
            namePanel = new TablePanel { AutoSize = true, ColumnCount = 2, RowCount = 1 };

            namePanel.Controls.Add(dropdown, 1, 0);

            // The Name label is bold like the section headings, and it opens row 0 of the Basic
            // Parameters grid.
            nameLabel = new TextLabel { Text = Localization.Name, Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold) };
			// TextChanged is wired to name_TextChanged, so each change to the box is written
			// straight into the current instance's Name.
			name = new TextBox { Margin = new Padding(0, 0, 0, 0), ThemeName = "Priberix", Width = 120, Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true};
			name.TextChanged += name_TextChanged;

            objLabel = new TextLabel { Text = Localization.Object, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			// Selection changes go to obj_SelectedChanged, which assigns the picked Object_ to the
			// current instance and records the change.
			obj = new DropComboBox<Object_>{ Nullable = false };
            obj.Width = 120;
            obj.Dock = DockStyle.Fill;
			obj.SuspendLayout(); obj.Margin = new Padding(0, 0, 0, 0); obj.SelectedElementChanged += obj_SelectedChanged; 

            PositionOrientationLabel = new TextLabel { Text = "Position / Orientation", Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold),Anchor=AnchorStyles.Left };

            xLabel = new TextLabel { Text = Localization.X, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			// x, y and z share position_ValueChanged, which rebuilds the whole position vector
			// from all three boxes whenever any one of them changes.
			x = new DistanceEditBox { Width = 120, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            x.ValueChanged += position_ValueChanged;

            yLabel = new TextLabel { Text = Localization.Y, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			y = new DistanceEditBox { Width = 120, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            y.ValueChanged += position_ValueChanged;

            zLabel = new TextLabel { Text = Localization.Z, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			z = new DistanceEditBox { Width = 120, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            z.ValueChanged += position_ValueChanged;

            alpLabel = new TextLabel { Text = Localization.Yaw, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			// alp, bet and gam share orientation_ValueChanged and become the X, Y and Z of the
			// orientation vector. They are shown with a degree suffix.
			alp = new FloatEditBox { Suffix = "°" , Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true}; 
            alp.ValueChanged += orientation_ValueChanged;

            betLabel = new TextLabel { Text = Localization.Pitch, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			bet = new FloatEditBox { Suffix = "°", Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            bet.ValueChanged += orientation_ValueChanged;

            gamLabel = new TextLabel { Text = Localization.Roll, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			gam = new FloatEditBox { Suffix = "°", Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            gam.ValueChanged += orientation_ValueChanged;

            dimensionsLabel = new TextLabel { Text = "Dimensions" , Font = new Font(FontFamily.GenericSansSerif, 8.0f,FontStyle.Bold) };

            sizeLabel = new TextLabel { Text = Localization.Size, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			// Single value, handled by size_ValueChanged. ResetInstance sets it to 0.
			size = new FloatEditBox { Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
            size.ValueChanged += size_ValueChanged;

            xScaleLabel = new TextLabel { Text = Localization.X, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			// xScale, yScale and zScale share scale_ValueChanged and form the Scales vector. Each
			// uses Factor 100 with a percent suffix, and ResetInstance sets them to 1 rather than
			// 0.
			xScale = new FloatEditBox {  Factor = 100, Suffix = "%", Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true}; 
            xScale.ValueChanged += scale_ValueChanged;

            yScaleLabel = new TextLabel { Text = Localization.Y, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			yScale = new FloatEditBox {Factor = 100, Suffix = "%", Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true}; 
            yScale.ValueChanged += scale_ValueChanged;

            zScaleLabel = new TextLabel { Text = Localization.Z, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
			zScale = new FloatEditBox {Factor = 100, Suffix = "%", Width = 105, Margin = new Padding(0, 0, 0, 0), Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true}; 
            zScale.ValueChanged += scale_ValueChanged;

			// The three separators in the basic grid span all five columns and sit in the 4-pixel
			// rows 3, 5 and 10.
			DividerName = new RadSeparator { Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 0, 5, 2), ThemeName = "Priberix" };

			DividerObject = new RadSeparator {Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 3, 5, 5), ThemeName = "Priberix" };

			DividerOrientation = new RadSeparator {Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 5, 5, 5), ThemeName="Priberix" };

            // Toggling this writes Frozen to the instance. While Frozen is true, UpdateInstance
            // disables every position, orientation, size and scale control.
            frozen = new CheckBox { Margin = new Padding(0, 0, 0, 0), Text = Localization.Frozen, CheckAlignment = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right};
			frozen.ToggleStateChanged += frozen_ToggleStateChanged;

            selectable = new CheckBox { Margin = new Padding(0, 0, 0, 0), Text = Localization.Selectable, CheckAlignment = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right };
			selectable.ToggleStateChanged += selectable_ToggleStateChanged;

            // Grid of five columns and 16 rows. Each control's column and row are given explicitly
            // below, so moving a control also means checking the RowStyle at the same position.
            BasicParametersLayoutPanel = new TableLayoutPanel { AutoSize = true, ColumnCount = 5, RowCount = 16 };

            // Row 0 holds the name, rows 1 and 2 the frozen and selectable boxes, and row 4 the
            // object picker. Rows 7 to 9 pair position with orientation, and rows 12 to 14 pair
            // size and the three scales.
            BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
            BasicParametersLayoutPanel.Controls.Add(name, 1, 0);
            BasicParametersLayoutPanel.Controls.Add(frozen, 3, 1);
            BasicParametersLayoutPanel.Controls.Add(selectable, 2, 2);
            BasicParametersLayoutPanel.Controls.Add(DividerName, 0, 3);
            BasicParametersLayoutPanel.Controls.Add(objLabel, 0, 4);
			BasicParametersLayoutPanel.Controls.Add(obj, 1, 4);
            BasicParametersLayoutPanel.Controls.Add(DividerObject, 0, 5);
            BasicParametersLayoutPanel.Controls.Add(PositionOrientationLabel, 0, 6);
            BasicParametersLayoutPanel.Controls.Add(xLabel, 0, 7);
			BasicParametersLayoutPanel.Controls.Add(x, 1, 7);
			BasicParametersLayoutPanel.Controls.Add(alpLabel, 2, 7);
			BasicParametersLayoutPanel.Controls.Add(alp, 3, 7);
            BasicParametersLayoutPanel.Controls.Add(yLabel, 0, 8);
			BasicParametersLayoutPanel.Controls.Add(y, 1, 8);
			BasicParametersLayoutPanel.Controls.Add(betLabel, 2, 8);
			BasicParametersLayoutPanel.Controls.Add(bet, 3, 8);
            BasicParametersLayoutPanel.Controls.Add(zLabel, 0, 9);
			BasicParametersLayoutPanel.Controls.Add(z, 1, 9);
			BasicParametersLayoutPanel.Controls.Add(gamLabel, 2, 9);
			BasicParametersLayoutPanel.Controls.Add(gam, 3, 9);
            BasicParametersLayoutPanel.Controls.Add(DividerOrientation, 0, 10);
            BasicParametersLayoutPanel.Controls.Add(dimensionsLabel, 0, 11);
            BasicParametersLayoutPanel.Controls.Add(sizeLabel, 0, 12);
			BasicParametersLayoutPanel.Controls.Add(size, 1, 12);
			BasicParametersLayoutPanel.Controls.Add(xScaleLabel, 2, 12);
			BasicParametersLayoutPanel.Controls.Add(xScale, 3, 12);
            BasicParametersLayoutPanel.Controls.Add(yScaleLabel, 2, 13);
			BasicParametersLayoutPanel.Controls.Add(yScale, 3, 13);
            BasicParametersLayoutPanel.Controls.Add(zScaleLabel, 2, 14);
			BasicParametersLayoutPanel.Controls.Add(zScale, 3, 14);

            // One RowStyle per row, in row order: 22 pixels for control rows, 4 for the divider
            // rows 3, 5 and 10, and 10 for the empty bottom row 15. Inserting a row means
            // inserting its style at the same position; otherwise every later row gets the wrong
            // height.
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));

            // Four equal 25 percent columns share the width left after the fixed 10-pixel fifth
            // column. In a 330-pixel panel, each percent column gets about 80 pixels.
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));

            // The name box and object picker span columns 1 to 3. The fifth column holds nothing
            // but the parts of the dividers that span into it.
            BasicParametersLayoutPanel.SetColumnSpan(name, 3);
			BasicParametersLayoutPanel.SetColumnSpan(obj, 3);

            BasicParametersLayoutPanel.SetColumnSpan(DividerName, 5);
            BasicParametersLayoutPanel.SetColumnSpan(DividerObject, 5);
            BasicParametersLayoutPanel.SetColumnSpan(DividerOrientation, 5);

            // selectable starts at column 2 and spans columns 2 and 3, one row below frozen, which
            // sits in column 3.
            BasicParametersLayoutPanel.SetColumnSpan(selectable, 2);


            // Collapsible page for the basic grid, using the same grey background as the other two
            // pages.
            BasicParametersPageViewPage = new RadPageViewPage { Text = " Basic Parameters", AutoSize=true, BackColor = System.Drawing.Color.FromArgb(197, 197, 197), Dock = DockStyle.Fill , Margin = new Padding(0, 0, 0, 0), ImageAlignment = ContentAlignment.MiddleLeft};

			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
            BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BasicParametersPageViewPage.SuspendLayout();

            // Opens row 0 of the material grid. Its picker spans columns 1 to 3.
            materialLabel = new TextLabel { Text = Localization.Material, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f)} ;
            material = new DropComboBox<Material>();
            material.Width = 150;
            material.Dock = DockStyle.Fill;
			// Selection changes go to material_SelectedChanged, which assigns the picked Material
			// to the instance without reading it back.
			material.SuspendLayout(); material.SelectedElementChanged += material_SelectedChanged; 

            // Handled by globalReference_ToggleStateChanged. It is only enabled when the instance
            // has a material.
            globalReference = new CheckBox { Text = Localization.Global_reference, CheckAlignment = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right};
			globalReference.ToggleStateChanged += globalReference_ToggleStateChanged;

            // Handled by catchDragDrop_ToggleStateChanged, which stores the value as the
            // instance's CatchMaterial. Unlike the other material controls, its enabled state is
            // never tied to the material.
            catchDragDrop = new CheckBox { Text = Localization.Catch_drag_and_drop, CheckAlignment = ContentAlignment.MiddleRight, Anchor = AnchorStyles.Right };
			catchDragDrop.ToggleStateChanged += catchDragDrop_ToggleStateChanged;

			// Spans all five columns in the 4-pixel row 2 of the material grid.
			DividerMaterial = new RadSeparator { Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 2, 5, 2), ThemeName = "Priberix" };

            materialPositionOrientation = new TextLabel { Text = "Position / Orientation", Font = new Font(FontFamily.GenericSansSerif, 8.0f, FontStyle.Bold) , Anchor = AnchorStyles.Left };

            materialXLabel = new TextLabel { Text =Localization.X, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            // materialX, materialY and materialZ share materialPosition_ValueChanged, and
            // materialAlp, materialBet and materialGam share materialOrientation_ValueChanged.
            // Both rebuild the whole vector from their three boxes, following the same rule as the
            // instance position.
            materialX = new DistanceEditBox { Width = 119, Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
			materialX.ValueChanged += materialPosition_ValueChanged;

            materialYLabel = new TextLabel { Text = Localization.Y, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            materialY = new DistanceEditBox { Width = 119, Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
			materialY.ValueChanged += materialPosition_ValueChanged;

            materialZLabel = new TextLabel { Text = Localization.Z, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            materialZ = new DistanceEditBox { Width = 119, Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true }; 
			materialZ.ValueChanged += materialPosition_ValueChanged;

            materialAlpLabel = new TextLabel { Text =Localization.Yaw, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            materialAlp = new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right , Width = 105, ShortcutsEnabled = true}; 
			materialAlp.ValueChanged += materialOrientation_ValueChanged;

            materialBetLabel = new TextLabel { Text = Localization.Pitch, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            materialBet = new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right , Width = 105, ShortcutsEnabled = true}; 
			materialBet.ValueChanged += materialOrientation_ValueChanged;

            materialGamLabel = new TextLabel { Text = Localization.Roll, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            materialGam = new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right , Width = 105, ShortcutsEnabled = true}; 
			materialGam.ValueChanged += materialOrientation_ValueChanged;

            materialScaleLabel = new TextLabel { Text =Localization.Scale, Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            // Single scale value with no Factor or suffix, unlike the instance scale boxes.
            // ResetInstance sets it to 0.
            materialScale = new FloatEditBox { Width = 100, Anchor = AnchorStyles.Left | AnchorStyles.Right, ShortcutsEnabled = true };
			materialScale.ValueChanged += materialScale_ValueChanged;

            // Material grid of five columns and ten rows, with the same column scheme as the basic
            // grid.
            MaterialsPageLayoutPanel = new TableLayoutPanel {AutoSize = true, Margin = new Padding(0, 0, 0, 0), ColumnCount = 5, RowCount = 10 };

            // Row 0 holds the material picker, row 1 catch drag and drop, row 2 the divider, row 3
            // the heading and row 4 global reference. Rows 5 to 7 pair position with orientation,
            // and row 8 holds the scale.
            MaterialsPageLayoutPanel.Controls.Add(materialLabel, 0, 0);
            MaterialsPageLayoutPanel.Controls.Add(material, 1, 0);
            MaterialsPageLayoutPanel.Controls.Add(catchDragDrop, 1, 1);
            MaterialsPageLayoutPanel.Controls.Add(DividerMaterial, 0, 2);
            MaterialsPageLayoutPanel.Controls.Add(materialPositionOrientation, 0, 3);
            MaterialsPageLayoutPanel.Controls.Add(globalReference, 2, 4);
            MaterialsPageLayoutPanel.Controls.Add(materialXLabel, 0, 5);
			MaterialsPageLayoutPanel.Controls.Add(materialX, 1, 5);
			MaterialsPageLayoutPanel.Controls.Add(materialAlpLabel, 2, 5);                        
			MaterialsPageLayoutPanel.Controls.Add(materialAlp, 3, 5);
            MaterialsPageLayoutPanel.Controls.Add(materialYLabel, 0, 6);
			MaterialsPageLayoutPanel.Controls.Add(materialY, 1, 6);
			MaterialsPageLayoutPanel.Controls.Add(materialBetLabel, 2, 6);
			MaterialsPageLayoutPanel.Controls.Add(materialBet, 3, 6);
            MaterialsPageLayoutPanel.Controls.Add(materialZLabel, 0, 7);
			MaterialsPageLayoutPanel.Controls.Add(materialZ, 1, 7);
			MaterialsPageLayoutPanel.Controls.Add(materialGamLabel, 2, 7);
			MaterialsPageLayoutPanel.Controls.Add(materialGam, 3, 7);
            MaterialsPageLayoutPanel.Controls.Add(materialScaleLabel, 2, 8);
			MaterialsPageLayoutPanel.Controls.Add(materialScale, 3, 8);


            // Ten styles for ten rows. The 4-pixel row 2 holds DividerMaterial, and the 10-pixel
            // row 9 stays empty.
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            MaterialsPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));
            MaterialsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            MaterialsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            MaterialsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            MaterialsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            MaterialsPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));

            // Only the divider spans all five columns. The picker and catch drag and drop span
            // three, and global reference spans two.
            MaterialsPageLayoutPanel.SetColumnSpan(DividerMaterial, 5);
            MaterialsPageLayoutPanel.SetColumnSpan(material, 3);
            MaterialsPageLayoutPanel.SetColumnSpan(catchDragDrop, 3);
            MaterialsPageLayoutPanel.SetColumnSpan(globalReference, 2);


            // Collapsible page for the material grid.
            MaterialsPageViewPage = new RadPageViewPage { Text = " Material", AutoSize = true, BackColor = System.Drawing.Color.FromArgb(197, 197, 197), Dock = DockStyle.Fill, ImageAlignment = ContentAlignment.MiddleLeft };

			MaterialsPageViewPage.Controls.Add(MaterialsPageLayoutPanel);
            MaterialsPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			MaterialsPageViewPage.SuspendLayout();

            // Opens row 0 of the Events grid. Its box spans columns 1 to 3.
            tooltiplabel = new TextLabel { Text = "Tooltip", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f)};
            tooltipbox = new TextBox { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, ShortcutsEnabled = true };
            // Every text change is sent to the model by tooltipbox_TextChanged.
            tooltipbox.TextChanged += tooltipbox_TextChanged;

            DividerBehaviour = new RadSeparator { Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 4, 5, 2), ThemeName = "Priberix" };

            // Script pickers accept drops through AllowDrop. The two handlers wired below are
            // shared by all six pickers.
            ClickLabel = new TextLabel { Text = "OnMouse Click" , Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f)};
            ClickBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100 , AllowDrop=true };
            ClickBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            ClickBox.TextChanged += Box_TextChanged;
             
            DownLabel = new TextLabel { Text = "OnMouse Down", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            DownBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, AllowDrop = true };
            DownBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            DownBox.TextChanged += Box_TextChanged;

            UpLabel = new TextLabel { Text = "OnMouse Up", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            UpBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, AllowDrop = true };
            UpBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            UpBox.TextChanged += Box_TextChanged;

            OverLabel = new TextLabel { Text = "OnMouse Over", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            OverBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, AllowDrop = true };
            OverBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            OverBox.TextChanged += Box_TextChanged;
            
            OutLabel = new TextLabel { Text = "OnMouse Out", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            OutBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, AllowDrop = true };
            OutBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            OutBox.TextChanged += Box_TextChanged;

            // The refresh picker sits below a second divider, in row 8, apart from the five mouse
            // pickers in rows 2 to 6.
            OnRefreshLabel = new TextLabel { Text = "OnAction Refresh", Anchor = AnchorStyles.Right, Font = new Font(FontFamily.GenericSansSerif, 8.0f) };
            DividerTool = new RadSeparator { Height = 1, Anchor = AnchorStyles.Left | AnchorStyles.Right, Margin = new Padding(5, 4, 5, 2), ThemeName = "Priberix" };
            OnRefreshBox = new DropComboBox<Script> { Anchor = AnchorStyles.Left | AnchorStyles.Right, Width = 100, AllowDrop = true };
            OnRefreshBox.SelectedElementChanged += OnBox_SelectedElementChanged;
            OnRefreshBox.TextChanged += Box_TextChanged;

            // Events grid of five columns and ten rows, with the same column scheme as the other
            // pages.
            BehaviourPageLayoutPanel = new TableLayoutPanel { AutoSize = true, Margin = new Padding(0, 0, 0, 0), ColumnCount = 5, RowCount = 10 };

            // Script labels sit in column 0 and pickers start at column 2, and both span two
            // columns. Each label and its picker therefore take half of the four percent columns.
            BehaviourPageLayoutPanel.Controls.Add(tooltiplabel, 0, 0);
            BehaviourPageLayoutPanel.Controls.Add(tooltipbox, 1, 0);
            BehaviourPageLayoutPanel.Controls.Add(DividerBehaviour, 0, 1);
            BehaviourPageLayoutPanel.Controls.Add(ClickLabel, 0, 2);
            BehaviourPageLayoutPanel.Controls.Add(ClickBox, 2, 2);
            BehaviourPageLayoutPanel.Controls.Add(DownLabel, 0, 3);
            BehaviourPageLayoutPanel.Controls.Add(DownBox, 2, 3);
            BehaviourPageLayoutPanel.Controls.Add(UpLabel, 0, 4);
            BehaviourPageLayoutPanel.Controls.Add(UpBox, 2, 4);
            BehaviourPageLayoutPanel.Controls.Add(OverLabel, 0, 5);
            BehaviourPageLayoutPanel.Controls.Add(OverBox, 2, 5);
            BehaviourPageLayoutPanel.Controls.Add(OutLabel, 0, 6);
            BehaviourPageLayoutPanel.Controls.Add(OutBox, 2, 6);
            BehaviourPageLayoutPanel.Controls.Add(DividerTool, 0, 7);
            BehaviourPageLayoutPanel.Controls.Add(OnRefreshLabel, 0, 8);
            BehaviourPageLayoutPanel.Controls.Add(OnRefreshBox, 2, 8);


            // The 5-pixel rows 1 and 7 hold the two dividers. Rows 2 to 6 and row 8 hold script
            // pickers, and row 9 stays empty.
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));

            BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));


            BehaviourPageLayoutPanel.SetColumnSpan(DividerBehaviour, 5);
            
            BehaviourPageLayoutPanel.SetColumnSpan(tooltipbox, 3);
            
            BehaviourPageLayoutPanel.SetColumnSpan(ClickBox, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(DownBox, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(UpBox, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(OverBox, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(OutBox, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(OnRefreshBox, 2);

            BehaviourPageLayoutPanel.SetColumnSpan(ClickLabel, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(DownLabel , 2);
            BehaviourPageLayoutPanel.SetColumnSpan(UpLabel , 2);
            BehaviourPageLayoutPanel.SetColumnSpan(OverLabel, 2);
            BehaviourPageLayoutPanel.SetColumnSpan(OutLabel , 2);
            BehaviourPageLayoutPanel.SetColumnSpan(DividerTool, 5);
            BehaviourPageLayoutPanel.SetColumnSpan(OnRefreshLabel , 2);




            // Collapsible page for tooltip and script settings, titled Events.
            BehaviourPageViewPage = new RadPageViewPage { Text = " Events",  AutoSize = true, BackColor = System.Drawing.Color.FromArgb(197, 197, 197), Dock = DockStyle.Fill, ImageAlignment = ContentAlignment.MiddleLeft};

			BehaviourPageViewPage.Controls.Add(BehaviourPageLayoutPanel);
            BehaviourPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BehaviourPageViewPage.SuspendLayout();

            // ExplorerBar mode shows the pages as a vertical stack of collapsible sections rather
            // than tabs.
            InstancePageView = new RadPageView { AutoSize = true, Margin = new Padding(0, 0, 0, 0),  Dock = DockStyle.Fill, ThemeName = "Priberix" ,ViewMode=PageViewMode.ExplorerBar};
            // The view element wraps its children, and the explorer bar sizes each page's content
            // to its best fit.
            InstancePageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            InstancePageView.ViewElement.PositionOffset = new SizeF(0, 1);

            ((RadPageViewExplorerBarElement)(InstancePageView.GetChildAt(0))).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            InstancePageView.ViewElement.ItemSpacing = 2;
            InstancePageView.SuspendLayout();

            // Collapses the header element of the view.
            InstancePageView.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

            // The pages are added to the Pages collection in the order Events, Material, Basic
            // Parameters. The public page fields refer to these same page objects.
            InstancePageView.Pages.Add(BehaviourPageViewPage);		                       
			InstancePageView.Pages.Add(MaterialsPageViewPage);
            InstancePageView.Pages.Add(BasicParametersPageViewPage);

           
			// The collapse and expand handlers only swap the page icon between the horizontal and
			// vertical arrow images.
			InstancePageView.PageCollapsed += InstancePageView_PageCollapsed;
			InstancePageView.PageExpanded += InstancePageView_PageExpanded;

            // Not auto-sized, because InstanceLayoutEngine sets its location, width and height.
            panel = new TableLayoutPanel{AutoSize=false, ColumnCount=1,RowCount=1, Margin=new Padding(0,0,0,0)};

            panel.Controls.Add(InstancePageView);
            panel.SuspendLayout();

            // namePanel and panel are the window's only direct children, and the custom layout
            // engine positions both.
            Controls.AddRange(new Control[] { namePanel , panel});
			DoubleBuffered = false;
			// Entering the window triggers a refresh, so a window that skipped updates while not
			// visible catches up.
			Enter += InstanceWindow_Enter;

			// Disable by default
			Disable();
		}

		/// <summary>
		/// Sends the chosen script's Index, cast to double, to the model under the property name
		/// that matches the sending picker. Each call looks up the current model instance through
		/// CallIndex("Instance", "GetCurrent"). A null selection is skipped here. For example,
		/// picking the script at index 2 in UpBox calls Call with OnMouseUpScript and 2.0.
		/// </summary>
		private void OnBox_SelectedElementChanged(object sender, EventArgs e)
		{
			if (sender == ClickBox && ClickBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnClickScript", (double)(ClickBox.SelectedElement).Index);
			if (sender == UpBox && UpBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseUpScript", (double)(UpBox.SelectedElement).Index);
			if (sender == OverBox && OverBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseOverScript", (double)(OverBox.SelectedElement).Index);
			if (sender == DownBox && DownBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseDownScript", (double)(DownBox.SelectedElement).Index);
			if (sender == OutBox && OutBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseOutScript", (double)(OutBox.SelectedElement).Index);
			if (sender == OnRefreshBox && OnRefreshBox.SelectedElement != null) Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnActionRefreshScript", (double)(OnRefreshBox.SelectedElement).Index);
		}

		/// <summary>
		/// Clears a script link when a picker's text becomes empty, by passing a null Element for
		/// that picker's property. Non-empty text is ignored here, so typing a name without
		/// choosing an element leaves the link unchanged; linking only happens through
		/// OnBox_SelectedElementChanged.
		/// </summary>
		private void Box_TextChanged(object sender, EventArgs e)
		{
			if (sender == ClickBox && ClickBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnClickScript", (Element)null);
			if (sender == DownBox && DownBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseDownScript", (Element)null);
			if (sender == UpBox && UpBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseUpScript", (Element)null);
			if (sender == OutBox && OutBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseOutScript", (Element)null);
			if (sender == OverBox && OverBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnMouseOverScript", (Element)null);
			if (sender == OnRefreshBox && OnRefreshBox.Text == "") Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "OnActionRefreshScript", (Element)null);
		}
        /// <summary>
        /// Wraps the box text in single quotes before passing it as the Tooltip value, so Hello is
        /// sent as 'Hello' and an empty box sends ''. Any exception from the model call is
        /// swallowed, and the box keeps its text.
        /// </summary>
        private void tooltipbox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Model.Active.Call("Instance", Model.Active.CallIndex("Instance", "GetCurrent"), "Tooltip", "'" + tooltipbox.QuietText + "'");
            }
            catch { }
		}
        /// <summary>
        /// Shows the horizontal arrow on a page once it is collapsed.
        /// </summary>
        private void InstancePageView_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = JallaLin.Resources.Icons.Pannel_Arrow_horizontal;
		}

		/// <summary>
		/// Shows the vertical arrow on a page once it is expanded.
		/// </summary>
		private void InstancePageView_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = JallaLin.Resources.Icons.Pannel_Arrow_vertical;
		}

        /// <summary>
        /// Returns the shared static engine, so the window's two children are placed by
        /// InstanceLayoutEngine.Layout.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get { return instanceLayoutEngine; }
        }

		/// <summary>
		/// Reports 340 by 600 pixels. This fixed size does not depend on the controls' contents.
		/// </summary>
		public override Size RecomendedSize
		{
            get { return new Size(340, 600);}
		}

		/// <summary>
		/// Returns the window created by the static initializer.
		/// </summary>
		public static InstanceWindow Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Binds the window to a newly opened model. The lists must be assigned before
		/// UpdateControls runs: UpdateScript indexes each script picker's ElementList with the
		/// model's script index, and UpdateControls reads objects.Current and instances.Current
		/// from the fields set here.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			var model = (Model)sender;

            ClickBox.ElementList = model.Scripts;
            DownBox.ElementList = model.Scripts;
            OutBox.ElementList = model.Scripts;
            OverBox.ElementList = model.Scripts;
            UpBox.ElementList = model.Scripts;
            OnRefreshBox.ElementList = model.Scripts;

			obj.ElementList = model.Objects;
			material.ElementList = model.Materials;

			// ListChanged reloads only on edits to the current item. CurrentChanged reloads
			// everything when a different instance becomes current.
			instances = model.Instances;
			instances.ListChanged += event_ListChanged;
			instances.CurrentChanged += event_CurrentChanged;

			// A change of current object also refreshes, because UpdateControls shows an instance
			// only when an object is current as well.
			objects = model.Objects;
			objects.CurrentChanged += objects_CurrentChanged;

			UpdateControls();
		}

		/// <summary>
		/// Clears every control first and then disables them, leaving the window in the same state
		/// as after construction.
		/// </summary>
		public void model_Closed(object sender, EventArgs args)
		{
			ResetInstance();
			Disable();
		}

		/// <summary>
		/// Refreshes on any model change, but only when the window can be seen: floating, or docked
		/// as the active window of its tab strip. In any other dock state the refresh waits for
		/// Enter or a later change event.
		/// </summary>
		public void model_Changed(object sender, EventArgs args)
		{
			if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
				UpdateControls();
		}

		/// <summary>
		/// Refreshes when focus enters the window, provided a model has been opened and has a
		/// current instance. Any exception during the refresh is swallowed.
		/// </summary>
		private void InstanceWindow_Enter(object sender, EventArgs e)
		{
			try
			{
				if (instances != null && instances.Current != null) UpdateControls();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reloads the controls when the list reports that the current instance itself changed.
		/// With no current instance, index is -1, which matches no item. For example, with instance
		/// 3 current, an ItemChanged for index 3 reloads, but one for index 5 or an ItemAdded at 3
		/// does not. It calls UpdateInstance directly and so skips the object check in
		/// UpdateControls.
		/// </summary>
		private void event_ListChanged(object sender, ListChangedEventArgs args)
		{
			Instance instance = instances.Current;
			int index = instance != null ? instance.Index : -1;
			if (args.ListChangedType == ListChangedType.ItemChanged && args.NewIndex == index) UpdateInstance(instance);
		}

		/// <summary>
		/// Applies the same visibility test as UpdateControls before refreshing, and UpdateControls
		/// repeats it.
		/// </summary>
		private void event_CurrentChanged(object sender, EventArgs args)
		{
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

			UpdateControls();
		}

		/// <summary>
		/// A new current object can switch the window between enabled and cleared, since
		/// UpdateControls needs both a current object and a current instance.
		/// </summary>
		private void objects_CurrentChanged(object sender, EventArgs args)
		{
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

			UpdateControls();
		}

		/// <summary>
		/// Writes the typed name to the current instance, then copies the instance's Name back into
		/// the box so the box shows what the property now holds. The tracker gets the old name and
		/// the box text.
		/// </summary>
		private void name_TextChanged(object sender, EventArgs args)
		{
			Instance instance = instances.Current;
			String oldValue = instance.Name;
			instance.Name = name.Text;
			name.Text = instance.Name;
			Tracker.Instance.RecordObject("Instance", instance.Index, "Name", oldValue, name.Text);
		}

		/// <summary>
		/// Loads parameters for the current instance from an XML file the user chooses. The
		/// instance is captured before the dialog opens, so the file is applied to the instance
		/// that was current when the menu item was clicked. The chosen folder is stored as the new
		/// default path before the file is read.
		/// </summary>
		private void import_Click(object sender, EventArgs args)
		{
			FileDialog fd = new OpenFileDialog();
			Instance instance = instances.Current;
			fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			fd.FilterIndex = 0;
            // Starts in the saved path when it is non-empty and still exists, and otherwise in
            // OptionsForm.directoryinput_text. For example, a saved folder that has since been
            // deleted falls back to the options folder.
            fd.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? (System.IO.Directory.Exists(Designer.Instance.PriberixSettings.Path)? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text ): OptionsForm.directoryinput_text;
			if (fd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Designer.Instance.PriberixSettings.Path = System.IO.Path.GetDirectoryName(fd.FileName);
					System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
					// A null resolver stops XmlDocument from fetching external DTDs or entities
					// while loading.
					xml.XmlResolver = null;
					xml.Load(fd.FileName);
					// Only a document whose root is Parameters and whose first child is Instance
					// is applied. Any other shape leaves the instance unchanged, and load or
					// deserialize errors are swallowed by the catch below.
					if (xml.DocumentElement.Name == "Parameters")
					{
						System.Xml.XmlNode parameters = xml.DocumentElement;
						if (parameters.FirstChild.Name == "Instance") instance.Deserialize(parameters.FirstChild);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Writes the current instance as the only child of a Parameters root element, the shape
		/// that import_Click reads back. Save errors are shown in a message box with the
		/// exception's message. The default path is updated before the save is attempted, so it
		/// changes even when saving fails.
		/// </summary>
		private void export_Click(object sender, EventArgs args)
		{
			FileDialog fd = new SaveFileDialog();
			Instance instance = instances.Current;
			fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			fd.FilterIndex = 0;
            fd.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? (System.IO.Directory.Exists(Designer.Instance.PriberixSettings.Path)? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text ): OptionsForm.directoryinput_text;
			if (fd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Designer.Instance.PriberixSettings.Path = System.IO.Path.GetDirectoryName(fd.FileName);
					System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
					xml.CreateXmlDeclaration("1.0", "UTF-8", "yes");
					xml.AppendChild(xml.CreateElement("Parameters"));
					// Serialize builds the instance's node in this document, and it is appended
					// under the Parameters root.
					xml.FirstChild.AppendChild(instance.Serialize(xml));
					xml.Save(fd.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show("The file could not be saved.\n" + ex.Message, Localization.Export_to_XML, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The generated script targets the player object named in the dialog, which defaults to
		/// PriberixPlayer. Nothing is copied if the dialog is cancelled.
		/// </summary>
		private void javascript_Click(object sender, EventArgs args)
		{
			// The instance is captured before the dialog opens. The name chosen in the dialog is
			// passed to EmitJavaScript, and the text it returns replaces the clipboard contents.
			JavaScriptDialog dlg = new JavaScriptDialog();
			Instance instance = instances.Current;
			dlg.SelectedObject = "PriberixPlayer";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				Clipboard.SetText(instance.EmitJavaScript(dlg.SelectedObject));
			}
		}

		/// <summary>
		/// Assigns the picked object to the current instance and records the change. Unlike the
		/// numeric handlers, it does not read the value back into the picker.
		/// </summary>
		private void obj_SelectedChanged(object sender, EventArgs args)
		{
			Instance instance = instances.Current;
			Object_ oldValue = instance.Object_;
			instance.Object_ = obj.SelectedElement;
			Tracker.Instance.RecordObject("Instance", instance.Index, "Object", oldValue, obj.SelectedElement);
		}

		/// <summary>
		/// Builds a new position from all three boxes, so changing x alone still resends y and z.
		/// After assigning, it reads Position back and writes it into the boxes through plain Value
		/// setters, which are wired to this same handler. The tracker gets the value read back. For
		/// example, typing 5 in x with y at 2 and z at 0 sets Position to (5, 2, 0).
		/// </summary>
		private void position_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Vect3 oldValue = instance.Position;
			Vect3 newValue = new Vect3(x.Value, y.Value, z.Value);
			instance.Position = newValue;
			newValue = instance.Position;
			x.Value = newValue.X;
			y.Value = newValue.Y;
			z.Value = newValue.Z;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Position", oldValue, newValue);
		}

		/// <summary>
		/// Builds the orientation from alp, bet and gam as X, Y and Z, assigns it, reads
		/// Orientation back into the three boxes and records the old and new vectors.
		/// </summary>
		private void orientation_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Vect3 oldValue = instance.Orientation;
			Vect3 newValue = new Vect3(alp.Value, bet.Value, gam.Value);
			instance.Orientation = newValue;
			newValue = instance.Orientation;
			alp.Value = newValue.X;
			bet.Value = newValue.Y;
			gam.Value = newValue.Z;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Orientation", oldValue, newValue);
		}

		/// <summary>
		/// Stores the box value as Size, shows the stored Size again and records the old value
		/// against the box's value after that write-back.
		/// </summary>
		private void size_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			double oldValue = instance.Size;
			instance.Size = size.Value;
			size.Value = instance.Size;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Size", oldValue, size.Value);
		}

		/// <summary>
		/// Builds Scales from the three scale boxes, assigns it, reads it back into the boxes and
		/// records the change, following the same pattern as position_ValueChanged.
		/// </summary>
		private void scale_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Vect3 oldValue = instance.Scales;
			Vect3 newValue = new Vect3(xScale.Value, yScale.Value, zScale.Value);
			instance.Scales = newValue;
			newValue = instance.Scales;
			xScale.Value = newValue.X;
			yScale.Value = newValue.Y;
			zScale.Value = newValue.Z;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Scales", oldValue, newValue);
		}

		/// <summary>
		/// Takes the new state from the event args, stores it, reads Frozen back and sets the
		/// checkbox to match. The controls this locks are enabled or disabled by UpdateInstance,
		/// not here.
		/// </summary>
		private void frozen_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Instance instance = instances.Current;
			Boolean oldValue = instance.Frozen;
			Boolean newValue = e.ToggleState == ToggleState.On;
			instance.Frozen = newValue;
			newValue = instance.Frozen;
			frozen.ToggleState = newValue ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Frozen", oldValue, newValue);
		}

		/// <summary>
		/// Stores Selectable from the event's toggle state, reads it back into the checkbox and
		/// records the old and new values.
		/// </summary>
		private void selectable_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Instance instance = instances.Current;
			Boolean oldValue = instance.Selectable;
			Boolean newValue = e.ToggleState == ToggleState.On;
			instance.Selectable = newValue;
			newValue = instance.Selectable;
			selectable.ToggleState = newValue ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Selectable", oldValue, newValue);
		}

		/// <summary>
		/// Assigns without reading back. The enabled state of globalReference and the material
		/// placement controls is set by the next UpdateInstance.
		/// </summary>
		private void material_SelectedChanged(object sender, EventArgs args)
		{
			Instance instance = instances.Current;
			Material oldValue = instance.Material;
			instance.Material = material.SelectedElement;

			Tracker.Instance.RecordObject("Instance", instance.Index, "Material", oldValue, material.SelectedElement);
		}

		/// <summary>
		/// Same pattern as frozen_ToggleStateChanged, but the value read back is written through
		/// QuietToggleState instead of ToggleState.
		/// </summary>
		private void globalReference_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Instance instance = instances.Current;
			Boolean oldValue = instance.MaterialGlobalReference;
			Boolean newValue = e.ToggleState == ToggleState.On;
			instance.MaterialGlobalReference = newValue;
			newValue = instance.MaterialGlobalReference;
			globalReference.QuietToggleState = newValue ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.RecordObject("Instance", instance.Index, "MaterialGlobalReference", oldValue, newValue);
		}

		/// <summary>
		/// Stores the toggle state as CatchMaterial, reads it back through QuietToggleState and
		/// records it.
		/// </summary>
		private void catchDragDrop_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			Instance instance = instances.Current;
			Boolean oldValue = instance.CatchMaterial;
			Boolean newValue = e.ToggleState == ToggleState.On;
			instance.CatchMaterial = newValue;
			newValue = instance.CatchMaterial;
			catchDragDrop.QuietToggleState = newValue ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.RecordObject("Instance", instance.Index, "CatchMaterial", oldValue, newValue);
		}

		/// <summary>
		/// Rebuilds MaterialPosition from materialX, materialY and materialZ, assigns it, reads it
		/// back into the boxes and records it.
		/// </summary>
		private void materialPosition_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Vect3 oldValue = instance.MaterialPosition;
			Vect3 newValue = new Vect3(materialX.Value, materialY.Value, materialZ.Value);
			instance.MaterialPosition = newValue;
			newValue = instance.MaterialPosition;
			materialX.Value = newValue.X;
			materialY.Value = newValue.Y;
			materialZ.Value = newValue.Z;

			Tracker.Instance.RecordObject("Instance", instance.Index, "MaterialPosition", oldValue, newValue);
		}

		/// <summary>
		/// Rebuilds MaterialOrientation from materialAlp, materialBet and materialGam as X, Y and
		/// Z, then reads it back and records it.
		/// </summary>
		private void materialOrientation_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Vect3 oldValue = instance.MaterialOrientation;
			Vect3 newValue = new Vect3(materialAlp.Value, materialBet.Value, materialGam.Value);
			instance.MaterialOrientation = newValue;
			newValue = instance.MaterialOrientation;
			materialAlp.Value = newValue.X;
			materialBet.Value = newValue.Y;
			materialGam.Value = newValue.Z;

			Tracker.Instance.RecordObject("Instance", instance.Index, "MaterialOrientation", oldValue, newValue);
		}

		/// <summary>
		/// Stores MaterialScale from its box, shows the stored value again and records the old
		/// value against the box's value.
		/// </summary>
		private void materialScale_ValueChanged(object sender, EventArgs e)
		{
			Instance instance = instances.Current;
			Double oldValue = instance.MaterialScale;
			instance.MaterialScale = materialScale.Value;
			materialScale.Value = instance.MaterialScale;

			Tracker.Instance.RecordObject("Instance", instance.Index, "MaterialScale", oldValue, materialScale.Value);
		}

		/// <summary>
		/// Chooses between showing and clearing the window. Both a current object and a current
		/// instance are needed. For example, an object and an instance both current lead to Enable
		/// and then UpdateInstance, while no current object, even with a current instance, leads to
		/// Disable and then ResetInstance.
		/// </summary>
		private void UpdateControls()
		{
			// Skipped unless the window is floating, or docked as the active window of its tab
			// strip. The same test guards the current-change handlers and UpdateInstance.
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

			Object_ obj;
			// Before model_Opened the objects field is null, so reading Current throws. The catch
			// turns that into no current object.
			try {obj = objects.Current;}
			catch {obj = null;}

			Instance instance = null;
			if (obj != null) instance = instances.Current;

			if (instance != null)
			{
				Enable();
				UpdateInstance(instance);
			}
			else
			{
				Disable();
				ResetInstance();
			}
		}

		/// <summary>
		/// Loads the six event-script pickers and the tooltip through the model's CallIndex and
		/// CallStr lookups. For each event property, -1 means no script, and the picker's selection
		/// and text are set to null. Otherwise the index picks the element from the picker's
		/// ElementList, and CallStr supplies that script's Name as the text. If any lookup throws,
		/// the remaining pickers are skipped and only the tooltip box is cleared.
		/// </summary>
		private void UpdateScript(Instance instance)
		{
			try 
			{
                // For example, an OnClickScript index of 4 selects ClickBox.ElementList[4] and
                // shows the Name of Script 4. This only lines up because model_Opened set
                // ElementList to model.Scripts.
                ClickBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnClickScript") != -1) ? ClickBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnClickScript")] : null;
                ClickBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnClickScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnClickScript"), "Name"):null;

                DownBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseDownScript") != -1) ? DownBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnMouseDownScript")] : null;
                DownBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseDownScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnMouseDownScript"), "Name"):null;

                UpBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseUpScript") != -1) ? UpBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnMouseUpScript")] : null;
                UpBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseUpScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnMouseUpScript"), "Name"):null;

                OverBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseOverScript") != -1) ? OverBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnMouseOverScript")] : null;
                OverBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseOverScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnMouseOverScript"), "Name"):null;

                OutBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseOutScript") != -1) ? OutBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnMouseOutScript")] : null;
                OutBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnMouseOutScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnMouseOutScript"), "Name"):null;

                OnRefreshBox.QuietSelectedElement = (Model.Active.CallIndex("Instance", instance.Index, "OnActionRefreshScript") != -1) ? OnRefreshBox.ElementList[Model.Active.CallIndex("Instance", instance.Index, "OnActionRefreshScript")] : null;
                OnRefreshBox.Text = (Model.Active.CallIndex("Instance", instance.Index, "OnActionRefreshScript") != -1)? Model.Active.CallStr("Script", Model.Active.CallIndex("Instance", instance.Index, "OnActionRefreshScript"), "Name"):null;

                // The tooltip comes from the model's Instance entry at this instance's index, not
                // from the Instance object's properties.
                tooltipbox.QuietText = Model.Active.CallStr("Instance", instance.Index, "Tooltip"); 
			}catch{tooltipbox.QuietText = null;}
		}
		/// <summary>
		/// Copies every property of the given instance into the controls and sets which controls
		/// are enabled. It repeats the visibility test because event_ListChanged calls it directly,
		/// without going through UpdateControls. Values are written with the Quiet setters, unlike
		/// the plain setters used in the edit handlers.
		/// </summary>
		private void UpdateInstance(Instance instance)
		{
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

			Enable();

			name.QuietText = instance.Name;
			obj.QuietSelectedElement = instance.Object_;

			// These locals shadow the frozen and selectable checkbox fields, which is why the
			// checkboxes are reached as this.frozen and this.selectable below.
			Boolean frozen = instance.Frozen;
			Boolean selectable = instance.Selectable;
			Boolean enableMaterial = instance.Material != null;
			Boolean enableGlobalReference = instance.MaterialGlobalReference;

			this.frozen.QuietToggleState = frozen ? ToggleState.On : ToggleState.Off;
			// A frozen instance locks every position, orientation, size and scale control,
			// including their labels and headings.
			PositionOrientationLabel.Enabled = !frozen;
            xLabel.Enabled = !frozen; x.Enabled = !frozen; yLabel.Enabled = !frozen; y.Enabled = !frozen; zLabel.Enabled = !frozen; z.Enabled = !frozen;
            alpLabel.Enabled = !frozen; alp.Enabled = !frozen; betLabel.Enabled = !frozen; bet.Enabled = !frozen; gamLabel.Enabled = !frozen; gam.Enabled = !frozen;
            dimensionsLabel.Enabled = !frozen; sizeLabel.Enabled = !frozen; size.Enabled = !frozen;
            xScaleLabel.Enabled = !frozen; xScale.Enabled = !frozen; yScaleLabel.Enabled = !frozen; yScale.Enabled = !frozen; zScaleLabel.Enabled = !frozen; zScale.Enabled = !frozen;

			this.selectable.QuietToggleState = selectable ? ToggleState.On : ToggleState.Off;

            // Material controls follow two flags. With no material, all of them are disabled. With
            // a material and global reference On, only the global reference box is enabled. With a
            // material and global reference Off, all of them are enabled and loaded below.
            globalReference.Enabled = enableMaterial;
            materialPositionOrientation.Enabled = enableMaterial && !enableGlobalReference;
			materialXLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialX.Enabled = enableMaterial && !enableGlobalReference;
			materialAlpLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialAlp.Enabled = enableMaterial && !enableGlobalReference;
			materialYLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialY.Enabled = enableMaterial && !enableGlobalReference;
			materialBetLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialBet.Enabled = enableMaterial && !enableGlobalReference;
			materialZLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialZ.Enabled = enableMaterial && !enableGlobalReference;
			materialGamLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialGam.Enabled = enableMaterial && !enableGlobalReference;
			materialScaleLabel.Enabled = enableMaterial && !enableGlobalReference;
			materialScale.Enabled = enableMaterial && !enableGlobalReference;

			material.QuietSelectedElement = instance.Material;
			// The global reference box is loaded only when a material is set, and the placement
			// values only when global reference is also Off. In the other cases those boxes keep
			// their previous contents.
			if (enableMaterial)
			{
				if (!enableGlobalReference)
				{
					Vect3 pos = instance.MaterialPosition;
					materialX.QuietValue = pos.X;
					materialY.QuietValue = pos.Y;
					materialZ.QuietValue = pos.Z;
					Vect3 ori = instance.MaterialOrientation;
					materialAlp.QuietValue = ori.X;
					materialBet.QuietValue = ori.Y;
					materialGam.QuietValue = ori.Z;
					materialScale.QuietValue = instance.MaterialScale;
				}
				globalReference.QuietToggleState = enableGlobalReference ? ToggleState.On : ToggleState.Off;
			}
			// Catch drag and drop is loaded for every instance, whether or not it has a material.
			catchDragDrop.QuietToggleState = instance.CatchMaterial ? ToggleState.On : ToggleState.Off;
			// Position, orientation, size and scales are loaded only for an instance that is not
			// frozen, so a frozen instance's boxes keep whatever was shown before.
			if (!frozen)
			{
				Vect3 value = instance.Position;
				x.QuietValue = value.X; y.QuietValue = value.Y; z.QuietValue = value.Z;

				value = instance.Orientation;
				alp.QuietValue = value.X; bet.QuietValue = value.Y; gam.QuietValue = value.Z;

				size.QuietValue = instance.Size;

				value = instance.Scales;
				xScale.QuietValue = value.X; yScale.QuietValue = value.Y; zScale.QuietValue = value.Z;
			}
			// Script pickers and the tooltip are loaded last, through the model's lookups rather
			// than the Instance object.
			UpdateScript(instance);
		}

		/// <summary>
		/// Returns every control to an empty state without touching the model. Text and selections
		/// become null, positions, orientations and size become 0, instance scales become 1,
		/// material scale becomes 0, and all checkboxes are set Off.
		/// </summary>
		private void ResetInstance()
		{
			name.QuietText = null;
			obj.QuietSelectedElement = null;

			x.QuietValue = 0; y.QuietValue = 0; z.QuietValue = 0;
			alp.QuietValue = 0; bet.QuietValue = 0; gam.QuietValue = 0;
			size.QuietValue = 0;
			xScale.QuietValue = 1; yScale.QuietValue = 1; zScale.QuietValue = 1;

			frozen.QuietToggleState = ToggleState.Off;
			selectable.QuietToggleState = ToggleState.Off;

			material.QuietSelectedElement = null;
			globalReference.QuietToggleState = ToggleState.Off;
			catchDragDrop.QuietToggleState = ToggleState.Off;
			materialX.QuietValue = 0; materialY.QuietValue = 0; materialZ.QuietValue = 0;
			materialAlp.QuietValue = 0; materialBet.QuietValue = 0; materialGam.QuietValue = 0;
			materialScale.QuietValue = 0;
            
            ClickBox.QuietSelectedElement = null;
			DownBox.QuietSelectedElement = null;
			UpBox.QuietSelectedElement = null;
			OverBox.QuietSelectedElement = null;
			OutBox.QuietSelectedElement = null;
			OnRefreshBox.QuietSelectedElement = null;
            tooltipbox.QuietText = null;
		}

		/// <summary>
		/// Layout engine for the window itself. It sizes the strip, the page host and the three
		/// page grids by hand on each layout pass.
		/// </summary>
		private class InstanceLayoutEngine : LayoutEngine
		{
			public override Boolean Layout(Object container, LayoutEventArgs layoutEventArgs)
			{
				// The cast holds because this private engine is only returned by InstanceWindow's
				// LayoutEngine property.
				InstanceWindow ctrl = (InstanceWindow)container;
                // The strip is fixed at 32 pixels tall and stretched to the full window width.
                ctrl.namePanel.Height = 32;
                ctrl.namePanel.Width = ctrl.Width;
                
                ctrl.InstancePageView.Width = ctrl.Width;
                ctrl.InstancePageView.Height = ctrl.Height - ctrl.namePanel.Height;
                
				// The page host starts at namePanel.Bottom - 1, which is y = 31, so it overlaps
				// the strip by one pixel. It takes the remaining height: in a 600-pixel window
				// that is 568 pixels.
				ctrl.panel.Location = new Point(0, ctrl.namePanel.Bottom-1);
				ctrl.panel.Width = ctrl.Width;
                ctrl.panel.Height = ctrl.Height-ctrl.namePanel.Height;
				
				// Each page grid is made narrower than the window by VerticalScroll.LargeChange.
				// For example, a 340-pixel window with a LargeChange of 20 leaves 320 pixels for
				// each grid.
				ctrl.BasicParametersLayoutPanel.Width = ctrl.Width-ctrl.VerticalScroll.LargeChange;
				ctrl.MaterialsPageLayoutPanel.Width = ctrl.Width-ctrl.VerticalScroll.LargeChange;
                ctrl.BehaviourPageLayoutPanel.Width = ctrl.Width - ctrl.VerticalScroll.LargeChange;
				// Returning false tells the caller that the parent container does not need to lay
				// out again.
				return false;
			}
		}
	}
}
