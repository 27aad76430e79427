using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Events;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Properties;
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls.Styles;

namespace JallaLin
{
    /// <summary>
    /// Exactly one window is created, by the static instance field at type initialization, and the
    /// Instance property returns it; the constructor builds every control and leaves the window
    /// disabled until a model is opened.
    /// </summary>
    class ObjectGatheringWindow : CustomToolWindow
    {
        /// <summary>
        /// Holds the tools, commands and options drop-down buttons in one row at the top of the
        /// upper split panel.
        /// </summary>
        private readonly TablePanel top;
        /// <summary>
        /// Area that hosts the preview label; the custom layout engine sets its location and size
        /// on every layout pass.
        /// </summary>
        private readonly TablePanel middle;
        private readonly RadSplitContainer splitter;
        private readonly SplitPanel topSplit, bottomSplit;
        /// <summary>
        /// refresh, previous, next and save share buttonpanel; save starts disabled and is enabled
        /// by the preview model's Opened handler.
        /// </summary>
        private readonly RadButton refresh, save, previous, next;
        private readonly TablePanel buttonpanel;
        private readonly RadDropDownButton dropdownTools, dropdownCommands, dropdownMenu;
        /// <summary>
        /// The two collapsible pages of the explorer-bar page view in the lower split panel, one
        /// for object options and one for thumbnail options.
        /// </summary>
        public RadPageViewPage ObjectPageViewPage, PreviewPageViewPage;
        private readonly TableLayoutPanel ObjectPageLayoutPanel, PreviewPageLayoutPanel;
        /// <summary>
        /// Choose between saving only the object at ind or every object in counts; saveOG and
        /// NodesCount read the first one's state.
        /// </summary>
        private readonly RadRadioButton SaveCurrentObjectCheck, SaveAllObjectsNodesCheck;
        private readonly TextLabel CollectionLabel;
        /// <summary>
        /// Read-only box showing NodesCount: 1 in single-object mode, otherwise the number of
        /// collected objects.
        /// </summary>
        private readonly IntegerEditBox CollectionBox;
        private readonly UI.CheckBox SavePreview;
        private readonly TextLabel WidthLabel;
        /// <summary>
        /// Requested thumbnail width; together with HeightEditBox it also sets the aspect ratio
        /// ModelLabelSize keeps for the preview label.
        /// </summary>
        private readonly IntegerEditBox WidthEditBox;
        private readonly TextLabel HeightLabel;
        private readonly IntegerEditBox HeightEditBox;
        private readonly RadSeparator DividerImageSettings;
        private readonly RadPageView ObjectGatheringPageView;
        /// <summary>
        /// Null until OpenPreviewModel runs for the first time; the dock-state handler sets it back
        /// to null when the window is hidden while focused, so the next load builds a new preview.
        /// </summary>
        public Model ObjectGatheringModel = null;
        /// <summary>
        /// Control the preview model renders into; created at 0x0 and resized by ModelLabelSize.
        /// </summary>
        RadLabel ObjectGatheringModelLabel;
        /// <summary>
        /// Size the label received from the last ModelLabelSize call, used to compute the centering
        /// margins.
        /// </summary>
        Size LabelSize;
        /// <summary>
        /// ObjectGatheringString is the temporary file path built in Load; TempPWD holds the main
        /// model's owner password hash while that password is cleared for a save, and is empty when
        /// there is nothing to put back.
        /// </summary>
        string ObjectGatheringString, TempPWD = string.Empty;
        /// <summary>
        /// Set by the preview's Opened handler and cleared on model close and on hiding the window;
        /// Enter and ObjectCurrent_Changed call Load only while it is false.
        /// </summary>
        bool Loaded;
        /// <summary>
        /// Background color of the main model, captured in the Opened handler; Refreshing and Save
        /// use it to copy the main background into the preview and into saved files.
        /// </summary>
        Color ModelColor;
        /// <summary>
        /// Result of the SelectNode search: the tree node whose Tag is the main model's current
        /// object, or null when none was found.
        /// </summary>
        RadTreeNode tempNode;
        /// <summary>
        /// Background picture of the main model, captured together with ModelColor and used by Save
        /// to choose how the saved background is written.
        /// </summary>
        Picture ModelPicture;
        /// <summary>
        /// One layout engine instance serves the window; it positions the split panels, the preview
        /// area and the button row.
        /// </summary>
        private static readonly ObjectGatheringLayoutEngine objectGatheringLayoutEngine = new ObjectGatheringLayoutEngine();
        private static readonly ObjectGatheringWindow instance = new ObjectGatheringWindow() { Name = "Object Gathering", Text = Localization.ObjectGathering };
        /// <summary>
        /// Last tool picked from the tools menu; the Opened handler applies it to each newly opened
        /// preview, so the choice survives reloads. Starts as orbit center.
        /// </summary>
        object LastTool = Tools.CameraOrbitCenter;
        /// <summary>
        /// Last shading picked from the commands menu, reapplied on each open; starts as Realistic,
        /// matching the menu item checked at construction.
        /// </summary>
        ShadingMode LastShadindMode = ShadingMode.Realistic;
        /// <summary>
        /// Main model version recorded when the preview last opened; Refreshing calls Load when the
        /// version differs, and save_Click sets it to -1 to force that reload.
        /// </summary>
        int ModelActiveVersion;
        /// <summary>
        /// Object the preview currently shows; Refreshing compares it by reference with the main
        /// model's current object to decide whether to reload.
        /// </summary>
        Object_ CurrentObject;
        /// <summary>
        /// Set by ObjectCurrent_Changed and cleared by BuildObjectsCollection; while true, previous
        /// and next rebuild the collection before stepping.
        /// </summary>
        bool treechanged = false;

        /// <summary>
        /// Tooltips for the tools and commands menu items; the constructor fills in their captions
        /// and texts before attaching them.
        /// </summary>
        private readonly RadOffice2007ScreenTipElement
                CameraDF = new RadOffice2007ScreenTipElement() { },
                CameraFVTS = new RadOffice2007ScreenTipElement() { },
                CameraCO = new RadOffice2007ScreenTipElement() { },
                CameraCOC = new RadOffice2007ScreenTipElement() { },
                CameraPAN = new RadOffice2007ScreenTipElement() { },
                CameraHM = new RadOffice2007ScreenTipElement() { },
                CameraM = new RadOffice2007ScreenTipElement() { },
                CameraMXZ = new RadOffice2007ScreenTipElement() { },
                CameraMZ = new RadOffice2007ScreenTipElement() { },
                CameraMX = new RadOffice2007ScreenTipElement() { },
                CameraSP = new RadOffice2007ScreenTipElement() { },
                CameraReset = new RadOffice2007ScreenTipElement() { },
                CameraTT = new RadOffice2007ScreenTipElement() { },
                CameraRL = new RadOffice2007ScreenTipElement() { };

        /// <summary>
        /// Builds the menus first, then the panels and pages, then the splitter that stacks them;
        /// the menu handlers are looked up by item Name, so the items must exist before the
        /// lookups.
        /// </summary>
        public ObjectGatheringWindow()
        {
            CameraDF.CaptionLabel.Text = Localization.Camera_Default_command_title;
            CameraDF.MainTextLabel.Text = Localization.Camera_Default_command_text;
            CameraFVTS.CaptionLabel.Text = Localization.Fit_View_To_Scene_command_title;
            CameraFVTS.MainTextLabel.Text = Localization.Fit_View_To_Scene_command_text;
            CameraCO.CaptionLabel.Text = Localization.Camera_orbit_title;
            CameraCO.MainTextLabel.Text = Localization.Camera_orbit_text;
            CameraCOC.CaptionLabel.Text = Localization.Camera_orbit_center_title;
            CameraCOC.MainTextLabel.Text = Localization.Camera_orbit_center_text;
            CameraPAN.CaptionLabel.Text = Localization.Camera_PAN_title;
            CameraPAN.MainTextLabel.Text = Localization.Camera_PAN_text;
            CameraHM.CaptionLabel.Text = Localization.Camera_Horizontal_Plane_tool_title;
            CameraHM.MainTextLabel.Text = Localization.Camera_Horizontal_Plane_tool_text;
            CameraM.CaptionLabel.Text = Localization.Camera_Move_tool_title;
            CameraM.MainTextLabel.Text = Localization.Camera_Move_tool_text;
            CameraMXZ.CaptionLabel.Text = Localization.Camera_Move_Frontal_Plane_tool_title;
            CameraMXZ.MainTextLabel.Text = Localization.Camera_Move_Frontal_Plane_tool_text;
            CameraMZ.CaptionLabel.Text = Localization.Camera_Move_Vertical_tool_title;
            CameraMZ.MainTextLabel.Text = Localization.Camera_Move_Vertical_tool_text;
            CameraMX.CaptionLabel.Text = Localization.Camera_Move_Horizontal_tool_title;
            CameraMX.MainTextLabel.Text = Localization.Camera_Move_Horizontal_tool_text;
            CameraSP.CaptionLabel.Text = Localization.Camera_Smart_Perspective_tool_title;
            CameraSP.MainTextLabel.Text = Localization.Camera_Smart_Perspective_tool_text;
            CameraReset.CaptionLabel.Text = Localization.Camera + " " + Localization.Reset;
            CameraReset.MainTextLabel.Text = "Copy cameras settins from current View";
            CameraTT.CaptionLabel.Text = Localization.Textured_Shading_title;
            CameraTT.MainTextLabel.Text = Localization.Textured_Shading_text;
            CameraRL.CaptionLabel.Text = Localization.Realistic_Shading_title;
            CameraRL.MainTextLabel.Text = Localization.Realistic_Shading_text;
            // Tools menu: each item's Tag holds the Tools value that PreviewTool_Click applies to
            // the preview.
            dropdownTools = new RadDropDownButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Image = Icons.Helper_SavetoWeb_Tools,
                ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                ShowArrow = false,
                Size = new Size(35, 25),
                ThemeName = "Palette"
            };
            // A non-clickable bold header that titles the menu.
            dropdownTools.Items.Add(new RadMenuHeaderItem() { Text = Localization.Tools, Font = new Font(FontFamily.GenericSerif, 10f, FontStyle.Bold) });
            // CheckOnClick lets the item show which tool is active; PreviewTool_Click then clears
            // the check on every other item.
            dropdownTools.Items.Add(new RadMenuItem() { AutoSizeMode = RadAutoSizeMode.Auto, Name = Localization.Camera_orbit_title, Tag = Tools.CameraOrbit, Text = "Camera orbit", DisplayStyle = DisplayStyle.ImageAndText, ScreenTip = CameraCO, CheckOnClick = true});
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_orbit_center_title, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraOrbitCenter, Text = "Camera orbit center", ScreenTip = CameraCOC, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_Pan, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraPan, Text = "Camera Pan", ScreenTip = CameraPAN, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_move_XY, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraPlaneMove, Text = "Camera Horizontal Plane", ScreenTip = CameraHM, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_move_XZ, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraFrontalMove, Text = "Camera Move Frontal Plane", ScreenTip = CameraMXZ, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_move_X, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraHorizontalMove, Text = "Camera Move Horizontal", ScreenTip = CameraMX, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_move_Y, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraMove, Text = "Camera Move", ScreenTip = CameraM, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Camera_move_Z, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraVerticalMove, Text = "Camera Move Vertical", ScreenTip = CameraMZ, CheckOnClick = true });
            dropdownTools.Items.Add(new RadMenuItem() { Name = Localization.Smart_perspective, AutoSizeMode = RadAutoSizeMode.Auto, Tag = Tools.CameraSmartPerspective, Text = "Camera Smart Perspective", ScreenTip = CameraSP, CheckOnClick = true });
            // Commands menu: two shading items whose Tag is a ShadingMode, then camera commands
            // that have no Tag.
            dropdownCommands = new RadDropDownButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Image = Icons.Helper_SavetoWeb_Commands,
                ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                ShowArrow = false,
                Size = new Size(35, 25),
                ThemeName = "Palette"
            };
            dropdownCommands.Items.Add(new RadMenuHeaderItem() { Text = Localization.Rendering, Font = new Font(FontFamily.GenericSerif, 10f, FontStyle.Bold) });
            // Realistic (the next item) starts checked, matching the LastShadindMode default.
            dropdownCommands.Items.Add(new RadMenuItem() { Name = Localization.Textured_Shading_title, AutoSizeMode = RadAutoSizeMode.Auto, ImageAlignment = ContentAlignment.TopCenter, Tag = ShadingMode.Textured, ScreenTip = CameraTT, Text = Localization.Textured_Shading_title, CheckOnClick = true });
            dropdownCommands.Items.Add(new RadMenuItem() { Name = Localization.Realistic_Shading_title, AutoSizeMode = RadAutoSizeMode.Auto, ImageAlignment = ContentAlignment.MiddleCenter, Tag = ShadingMode.Realistic, ScreenTip = CameraRL, Text = Localization.Realistic_Shading_title, CheckOnClick = true, IsChecked = true });
            dropdownCommands.Items.Add(new RadMenuSeparatorItem());
            dropdownCommands.Items.Add(new RadMenuHeaderItem() { Text = "Commands", Font = new Font(FontFamily.GenericSerif, 10f, FontStyle.Bold) });
            dropdownCommands.Items.Add(new RadMenuItem() { AutoSizeMode = RadAutoSizeMode.Auto, Name = Localization.Camera_default_view, Text = Localization.Camera_default_view, DisplayStyle = DisplayStyle.ImageAndText, ImageAlignment = ContentAlignment.MiddleCenter, ScreenTip = CameraDF });
            dropdownCommands.Items.Add(new RadMenuItem() { AutoSizeMode = RadAutoSizeMode.Auto, Name = Localization.Fit_View_To_Scene_command_title, Text = "Fit View To Scene", DisplayStyle = DisplayStyle.ImageAndText, ImageAlignment = ContentAlignment.MiddleCenter, ScreenTip = CameraFVTS });
            // Copies the main view's camera into the preview through Update_Cameras.
            dropdownCommands.Items.Add(new RadMenuItem() { Name = "Copy From Current View", AutoSizeMode = RadAutoSizeMode.Auto, Text = "Copy From Current View", ScreenTip = CameraReset });
            // Options menu for the preview; its three items are persisted by name, not by
            // position.
            dropdownMenu = new RadDropDownButton
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Image = Icons.Element_Prefs,
                ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                ShowArrow = false,
                Size = new Size(24, 23),
                ThemeName = "Palette"
            };
            dropdownMenu.Items.Add(new RadMenuHeaderItem() { Text = "Preview options", Font = new Font(FontFamily.GenericSerif, 10f, FontStyle.Bold), BackColor = System.Drawing.Color.Gray });
            // This Name, and the Names of the next two items, are also the keys that
            // dropdownMenu_Click writes to and OpenPreviewModel reads from the options store, so
            // renaming an item breaks that link.
            dropdownMenu.Items.Add(new RadMenuItem() { Name = "Refreshing_Camera_from_view", AutoSizeMode = RadAutoSizeMode.Auto, Text = "Refreshing Camera from view", CheckOnClick = true });
            dropdownMenu.Items.Add(new RadMenuItem() { Name = "Fit_View_on_Refresh", AutoSizeMode = RadAutoSizeMode.Auto, Text = "Fit View on Refresh", CheckOnClick = true });
            dropdownMenu.Items.Add(new RadMenuItem() { Name = "Auto_Refresh_on_Edit_Object", AutoSizeMode = RadAutoSizeMode.Auto, Text = "Auto Refresh on Edit Object", CheckOnClick = true });
            // All three option items share one handler that stores their checked state.
            dropdownMenu.Items["Refreshing_Camera_from_view"].Click += new EventHandler(dropdownMenu_Click);
            dropdownMenu.Items["Fit_View_on_Refresh"].Click += new EventHandler(dropdownMenu_Click);
            dropdownMenu.Items["Auto_Refresh_on_Edit_Object"].Click += new EventHandler(dropdownMenu_Click);
            // The Items indexer finds each item by the Name given above; if a localized name
            // differed from the Name used here, the lookup would not find the item.
            dropdownCommands.Items[Localization.Textured_Shading_title].Click += new EventHandler(PreviewShading_Click);
            dropdownCommands.Items[Localization.Realistic_Shading_title].Click += new EventHandler(PreviewShading_Click);
            dropdownCommands.Items[Localization.Camera_default_view].Click += new EventHandler(Camera_default_view_Click);
            dropdownCommands.Items[Localization.Fit_View_To_Scene_command_title].Click += new EventHandler(Fit_View_To_Scene_command_Click);
            dropdownCommands.Items["Copy From Current View"].Click += new EventHandler(Copy_From_Current_View_Click);
            dropdownTools.Items[Localization.Camera_orbit_title].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_orbit_center_title].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_move_XY].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_Pan].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_move_Y].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_move_XZ].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_move_X].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Camera_move_Z].Click += new EventHandler(PreviewTool_Click);
            dropdownTools.Items[Localization.Smart_perspective].Click += new EventHandler(PreviewTool_Click);

            // Two fixed 40-pixel columns hold the 35-pixel drop-downs and the third column sizes
            // to the options button.
            top = new TablePanel
            {
                AutoSize = false,
                ColumnCount = 3,
                RowCount = 1
            };
            // The column styles are added in the same order as the column indexes used in the
            // Controls.Add calls below.
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            top.Controls.Add(dropdownTools, 0, 0);
            top.Controls.Add(dropdownCommands, 1, 0);
            top.Controls.Add(dropdownMenu, 2, 0);

            // The preview label is added here later; Dock and Size are overridden by the layout
            // engine, which computes the height from topSplit.
            middle = new TablePanel
            {
                ColumnCount = 1,
                Size = new Size(0, 160),
                RowCount = 1,
                Dock = DockStyle.Fill,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };

            // Disabled until the preview has opened, so save_Click cannot run against a missing
            // preview model.
            save = new RadButton
            {
                AutoSize = true,
                MinimumSize = new Size(84, 24),
                Text = Localization.Save,
                ThemeName = "Priberix",
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                Image = Icons.Helper_SavetoWeb_Save,
                Enabled = false
            };
            save.Click += new EventHandler(save_Click);

            // Runs Refreshing, which reloads the object only when the main model changed.
            refresh = new RadButton
            {
                AutoSize = true,
                MinimumSize =  new Size(84, 24),
                Text = "Refresh",
                ThemeName = "Priberix",
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Image = Icons.Helper_SavetoWeb_Refresh
            };
            refresh.Click += new EventHandler(refresh_Click);

            // Previous and next show only images; their Enabled state is kept in step with ind at
            // the ends of the collection.
            previous = new RadButton
            {
                AutoSize = true,
                MinimumSize =  new Size(64, 24),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Image = Icons.Element_Previous,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ThemeName = "Priberix",
                TextImageRelation = TextImageRelation.ImageBeforeText
            };
            previous.Click += new EventHandler(previous_Click);

            next = new RadButton
            {
                AutoSize = true,
                MinimumSize = new Size(64, 24),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                Image = Icons.Element_Next,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ThemeName = "Priberix",
                TextImageRelation = TextImageRelation.TextBeforeImage
            };
            next.Click += new EventHandler(next_Click);

            // Checked by default, so a new window saves only the current object; toggling it
            // recomputes the collected count.
            SaveCurrentObjectCheck = new RadRadioButton
            {
                Text = "Save current Object",
                ForeColor = System.Drawing.Color.Black,
                RadioCheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                TextAlignment = ContentAlignment.MiddleLeft,
                AutoSize = true,
                ToggleState = ToggleState.On
            };
            // Adds five pixels between the text and the radio mark, which sits on the right.
            SaveCurrentObjectCheck.ButtonElement.TextElement.Margin = new Padding(0, 0, 5, 0);
            SaveCurrentObjectCheck.ToggleStateChanged += new StateChangedEventHandler(SaveCurrentObjectCheck_ToggleStateChanged);

            // Alternative to SaveCurrentObjectCheck: when that one is off, saveOG saves every
            // object in counts.
            SaveAllObjectsNodesCheck = new RadRadioButton
            {
                Text = "Save all Object nodes",
                ForeColor = System.Drawing.Color.Black,
                RadioCheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                TextAlignment = ContentAlignment.MiddleLeft,
                AutoSize = true,
                ToggleState = ToggleState.Off
            };
            SaveAllObjectsNodesCheck.ButtonElement.TextElement.Margin = new Padding(0, 0, 5, 0);

            // Label for the read-only count box in the same row.
            CollectionLabel = new TextLabel
            {
                Text = "Objects collected",
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };

            CollectionBox = new IntegerEditBox
            {
                AutoSize = true,
                ThemeName = "Priberix",
                Dock = DockStyle.Fill,
                ShortcutsEnabled = true,
                ReadOnly = true,
                TextAlign = HorizontalAlignment.Right
            };

            // Five columns, four at 25 percent and an 8-pixel tail, in rows of 22, 22, 22 and 10
            // pixels.
            ObjectPageLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 4
            };
            ObjectPageLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The radio buttons sit in column 2 and span two columns, so they fill the right half;
            // the label and count box take columns 0 to 3 of row 2.
            ObjectPageLayoutPanel.Controls.Add(SaveCurrentObjectCheck, 2, 0);
            ObjectPageLayoutPanel.Controls.Add(SaveAllObjectsNodesCheck, 2, 1);
            ObjectPageLayoutPanel.Controls.Add(CollectionLabel, 0, 2);
            ObjectPageLayoutPanel.Controls.Add(CollectionBox, 1, 2);
            ObjectPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            ObjectPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            ObjectPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            ObjectPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));
            ObjectPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            ObjectPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            ObjectPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            ObjectPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            ObjectPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            ObjectPageLayoutPanel.SetColumnSpan(SaveCurrentObjectCheck, 2);
            ObjectPageLayoutPanel.SetColumnSpan(SaveAllObjectsNodesCheck, 2);
            ObjectPageLayoutPanel.SetColumnSpan(CollectionLabel, 2);
            ObjectPageLayoutPanel.SetColumnSpan(CollectionBox, 2);
            ObjectPageLayoutPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;

            // Page holding the object save options; BackColor 197,197,197 is a light gray.
            ObjectPageViewPage = new RadPageViewPage
            {
                Text = " Object",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197,197,197),
                Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft
            };
            ObjectPageViewPage.Controls.Add(ObjectPageLayoutPanel);
            ObjectPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            ObjectPageViewPage.SuspendLayout();

            // On by default; Save renders a snapshot only while it is on, and toggling it enables
            // or disables the size controls.
            SavePreview = new UI.CheckBox
            {
                Text = "Save Thumbnail",
                Margin = new Padding(0, 2, 5, 0),
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                ToggleState = ToggleState.On
            };
            SavePreview.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(SavePreview_ToggleStateChanged);

            // Starts enabled or disabled to match the checkbox, since the toggle handler runs only
            // on later changes.
            WidthLabel = new TextLabel
            {
                Text = Localization.Width,
                Enabled = SavePreview.Checked,
                Margin =new Padding(0, 2, 0, 1),
                Anchor = AnchorStyles.Right
            };

            // Starts at the width stored in the options form; a change resizes the preview label
            // so it keeps the new aspect ratio.
            WidthEditBox = new IntegerEditBox
            {
                Value = OptionsForm.widthBoxOG_int,
                Minimum = 0,
                Enabled = SavePreview.Checked,
                AutoSize = true,
                Dock = DockStyle.Fill,
                ThemeName = "Priberix",
                ShortcutsEnabled = true
            };
            WidthEditBox.ValueChanged +=new EventHandler(Size_ValueChanged);

            HeightLabel = new TextLabel
            {
                Text = Localization.Height,
                Enabled = SavePreview.Checked,
                Margin = new Padding(0, 1, 0, 1),
                Anchor = AnchorStyles.Right
            };

            // Same as the width box, with the stored height; both boxes allow zero, which
            // ModelLabelSize ignores.
            HeightEditBox = new IntegerEditBox
            {
                Value = OptionsForm.heightBoxOG_int,
                Minimum = 0,
                Enabled = SavePreview.Checked,
                AutoSize = true,
                Dock = DockStyle.Fill,
                ThemeName = "Priberix",
                ShortcutsEnabled = true
            };
            HeightEditBox.ValueChanged += new EventHandler(Size_ValueChanged);

            // Thin line between the checkbox row and the image-size rows, spanning four columns.
            DividerImageSettings = new RadSeparator
            {
                Height = 2,
                AutoSize = true,
                Dock = DockStyle.Fill,
                Margin = new Padding(5,5,5,0),
                ThemeName = "Priberix"
            };

            // Five rows of 22, 4, 22, 22 and 10 pixels: checkbox, divider, title, width and height
            // pair, spacer.
            PreviewPageLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true,
                ColumnCount = 5,
                RowCount = 5
            };
            PreviewPageLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            PreviewPageLayoutPanel.Controls.Add(SavePreview, 2, 0);
            PreviewPageLayoutPanel.Controls.Add(DividerImageSettings, 0, 1);
            // Bold "Image Size" title with no field of its own.
            PreviewPageLayoutPanel.Controls.Add(new TextLabel { Text = "Image Size", Font = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold), Margin = new Padding(0, 5, 0, 2), Anchor = AnchorStyles.Left }, 0, 2);
            PreviewPageLayoutPanel.Controls.Add(WidthLabel, 0, 3);
            PreviewPageLayoutPanel.Controls.Add(WidthEditBox, 1, 3);
            PreviewPageLayoutPanel.Controls.Add(HeightLabel, 2, 3);
            PreviewPageLayoutPanel.Controls.Add(HeightEditBox, 3, 3);
            PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
            PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));
            PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8f));
            PreviewPageLayoutPanel.SetColumnSpan(SavePreview, 2);
            PreviewPageLayoutPanel.SetColumnSpan(DividerImageSettings, 4);

            PreviewPageViewPage = new RadPageViewPage
            {
                Text = " Thumbnail",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft
            };
            PreviewPageViewPage.Controls.Add(PreviewPageLayoutPanel);
            PreviewPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            PreviewPageViewPage.SuspendLayout();

            // Explorer-bar mode stacks the pages as collapsible sections; the header is collapsed
            // below so only the sections show.
            ObjectGatheringPageView = new RadPageView
            {
                AutoSize = true,
                Dock = DockStyle.Fill,
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            // The view element wraps its pages, and each page's content sizes to its best fit.
            ObjectGatheringPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            ObjectGatheringPageView.ViewElement.PositionOffset = new SizeF(0, 1);
            ((RadPageViewExplorerBarElement)ObjectGatheringPageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            ObjectGatheringPageView.ViewElement.ItemSpacing = 2;
            ObjectGatheringPageView.SuspendLayout();
            ObjectGatheringPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
            // The Thumbnail page is added before the Object page, so it appears first.
            ObjectGatheringPageView.Pages.Add(PreviewPageViewPage);
            ObjectGatheringPageView.Pages.Add(ObjectPageViewPage);
            // Expanding and collapsing swap the page's arrow icon.
            ObjectGatheringPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(ObjectGatheringPageView_PageCollapsed);
            ObjectGatheringPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(ObjectGatheringPageView_PageExpanded);

            
            // Four-column row at the bottom of topSplit; the controls fill the columns in the
            // order refresh, previous, next, save.
            buttonpanel = new TablePanel
            {
                ColumnCount = 4,
                RowCount = 1,
                AutoSize = false,
                ThemeName = "Priberix",
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Dock = DockStyle.Fill
            };
            buttonpanel.Controls.AddRange(new Control[] { refresh, previous, next, save });

            // Entering the window triggers the lazy first load of the preview.
            this.Enter += new EventHandler(ObjectGatheringWindow_Enter);


            // The minimum height of 237 is set both on the control and in SizeInfo, so the
            // splitter cannot shrink the preview half below it.
            topSplit = new SplitPanel
            {
                AutoSize = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Dock = DockStyle.Fill,
                MinimumSize = new Size(0, 237)
            };
            topSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            topSplit.SizeInfo.MinimumSize = new Size(0, 237);
            topSplit.Controls.Add(top);
            topSplit.Controls.Add(middle);
            topSplit.Controls.Add(buttonpanel);
            // Resizing the upper panel recomputes the preview label so it keeps its aspect ratio
            // in the new space.
            topSplit.SizeChanged += new EventHandler(middle_Resize);
            
            bottomSplit = new SplitPanel
            {
                AutoSize = true,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Dock = DockStyle.Fill
            };
            bottomSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            // The lower panel takes whatever height the upper panel leaves.
            bottomSplit.SizeInfo.SizeMode = SplitPanelSizeMode.Fill;
            bottomSplit.Controls.Add(ObjectGatheringPageView);

            // Horizontal orientation stacks topSplit above bottomSplit with a 1-pixel gray
            // splitter between them.
            splitter = new RadSplitContainer(Orientation.Horizontal)
            {
                ThemeName = "Priberix"
            };
            splitter.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            splitter.SplitterWidth = 1;
            splitter.Controls.Add(topSplit);
            splitter.Controls.Add(bottomSplit);

            this.Controls.AddRange(new Control[] { splitter });
            // Resets the shared state; counts is created here, not at its declaration, so it is
            // empty until BuildObjectsCollection fills it.
            DoubleBuffered = false;
            treechanged = false;
            warning = false;
            warnings = new ArrayList();
            
            counts = new Dictionary<Object_, int>();
            tempNode = null;

            // Leaves the window disabled; model_Opened enables it.
            Disable();
        }
        /// <summary>
        /// The window lays out its children with the custom engine instead of the default one.
        /// </summary>
        public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine { get { return objectGatheringLayoutEngine; } }

        /// <summary>
        /// Preferred size of the tool window, 340 by 469 pixels.
        /// </summary>
        public override Size RecomendedSize { get { return new Size(340, 469); } }

        public static ObjectGatheringWindow Instance { get { return instance; } }

        /// <summary>
        /// Moves the preview one position forward in counts. The collection is rebuilt first when
        /// it may be stale. The camera is captured from the preview or from the main view,
        /// depending on the options menu. The next object is saved to the temporary file and
        /// reopened, and the captured camera is then written back. Example: with three objects and
        /// ind = 1, the object at position 2 is shown, next is disabled and ind becomes 2.
        /// </summary>
        void next_Click(object sender, EventArgs e)
        {
            // A changed main object list or a current-object change since the last build means
            // counts may no longer match the tree.
            if (this.ObjectListVersion != Model.Active.Objects.GetListVersion() || treechanged)
            {
                try
                {
                    // After the rebuild, ind is set to the current object's position. When that
                    // object is not in counts the indexer throws, the catch swallows it and ind
                    // keeps its old value.
                    counts.Clear();
                    BuildObjectsCollection();
                    CollectionBox.Value = NodesCount();
                    // Resynchronizes ind to the main model's current object, so stepping starts
                    // from that object and not from the one shown before.
                    ind = counts[Model.Active.Objects.Current];
                    if (ind == 0)
                    {
                        previous.Enabled = false;
                    }

                    if (ind == counts.Count - 1)
                    {
                        next.Enabled = false;
                    }
                }
                catch
                {
                    // object and model dismissed
                }
            }

            Vect3 Position, Orientation;
            double FieldOfView;
            // With camera refresh from view off, the preview keeps its own camera across the
            // reload; with it on, the main view's camera is used.
            if (!((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
                Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");
            }
            else
            {
                Position = Model.Active.CallVect3("Camera", "Position");
                Orientation = Model.Active.CallVect3("Camera", "Orientation");
                FieldOfView = Model.Active.CallReal("Camera", "FieldOfView");
            }
            Object_ O;
            // Moves only while ind is below the last position; at the end O stays null and nothing
            // is saved or opened.
            if (ind < counts.Values.Count - 1)
            {
                // Position n in the keys is treated as the object stored with value n. This relies
                // on the dictionary listing entries in insertion order, which holds because counts
                // is only filled by Add after a Clear.
                O = counts.Keys.ElementAt (ind + 1);
                // Disables next when the new position is the last one, for example position 2 of
                // 3.
                if (ind + 1 == counts.Values.Count - 1)
                {
                    next.Enabled = false;
                }
                previous.Enabled = true;
                ind++;
            }
            else
            {
                O = null;
            }

            if (O != null)
            {
                // The owner password hash is kept and the password cleared around the save; if
                // there was none, TempPWD stays empty and SetOwnerPassword("") is called, leaving
                // the model without one.
                if (Model.Active.GetOwnerPasswordHash() != "")
                {
                    this.TempPWD = Model.Active.GetOwnerPasswordHash();
                    Model.Active.SetOwnerPassword("");
                }
                // Writes the chosen object from the main model to the temporary file that the
                // preview then opens; the path is wrapped in single quotes, as in the Open call
                // below.
                Model.Active.Objects[O.Index].Save("'" + this.ObjectGatheringString + "'");
                Model.Active.SetOwnerPassword(this.TempPWD);
                this.TempPWD = string.Empty;
                // Marks the main model as modified after the save.
                Model.Active.CallBool("Model", "SetModified", true);
                // Reopening the temporary file shows the new object; the camera values captured
                // before the open are written back after it, so stepping keeps the same view.
                ObjectGatheringModel.Call("Model", "Open", "'" + this.ObjectGatheringString + "'");
                ObjectGatheringModel.Call("Camera", "Position", Position);
                ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                // Records the shown object so Refreshing can tell whether the preview matches the
                // main model's current object.
                CurrentObject = O;
                if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
                {
                    ObjectGatheringModel.Cameras.Current.FitViewToScene();
                }
            }
        }
        /// <summary>
        /// Mirror of next_Click: rebuilds the collection when it may be stale, then moves one
        /// position back. Example: at ind = 1 the object at position 0 is shown, previous is
        /// disabled and ind becomes 0; at ind = 0 nothing happens.
        /// </summary>
        void previous_Click(object sender, EventArgs e)
        {
            if (this.ObjectListVersion != Model.Active.Objects.GetListVersion() || treechanged)
            {
                try
                {
                    counts.Clear();
                    BuildObjectsCollection();
                    CollectionBox.Value = NodesCount();
                    // Same synchronization as in next_Click; a missing current object throws
                    // inside the try and ind keeps its value.
                    ind = counts[Model.Active.Objects.Current];
                    if (ind == 0)
                    {
                        previous.Enabled = false;
                    }

                    if (ind == counts.Count - 1)
                    {
                        next.Enabled = false;
                    }                
                }
                catch
                {
                    // object and model dismissed
                }
            }

            Object_ O;
            Vect3 Position, Orientation;
            double FieldOfView;
            if (!((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
                Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");
            }
            else
            {
                Position = Model.Active.CallVect3("Camera", "Position");
                Orientation = Model.Active.CallVect3("Camera", "Orientation");
                FieldOfView = Model.Active.CallReal("Camera", "FieldOfView");
            }
            // Steps back only from position 1 or later; ind - 1 == 0 below disables previous at
            // the first position.
            if (ind >= 1)
            {
                O = counts.Keys.ElementAt(ind - 1);
                if (ind - 1 == 0)
                {
                    previous.Enabled = false;
                }
                next.Enabled = true;
                ind--;               
            }
            else
            {
                O = null;
            }

            if (O != null)
            {
                // Clears the owner password around the save and restores the kept hash, or an
                // empty password when there was none.
                if (Model.Active.GetOwnerPasswordHash() != "")
                {
                    this.TempPWD = Model.Active.GetOwnerPasswordHash();
                    Model.Active.SetOwnerPassword("");
                }
                Model.Active.Objects[O.Index].Save("'" + this.ObjectGatheringString + "'");
                Model.Active.SetOwnerPassword(this.TempPWD);
                this.TempPWD = string.Empty;
                Model.Active.CallBool("Model", "SetModified", true);
                // Opens the saved object in the preview and restores the captured camera, then
                // optionally fits the view.
                ObjectGatheringModel.Call("Model", "Open", "'" + this.ObjectGatheringString + "'");
                ObjectGatheringModel.Call("Camera", "Position", Position);
                ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                CurrentObject = O;
                if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
                {
                    ObjectGatheringModel.Cameras.Current.FitViewToScene();
                }
            }
        }
        /// <summary>
        /// Enables the window once a main model is open; model_Closed disables it again.
        /// </summary>
        public void model_Opened(object sender, EventArgs args)
        {
            Enable();
        }
        /// <summary>
        /// Builds counts from the model tree. It first looks for the node of the main model's
        /// current object. When that node is missing or at the root, every top-level object is
        /// collected. Otherwise the objects instanced by the parent node's object are collected, so
        /// the group is the current object and its siblings. Positions run 0, 1, 2 and so on; an
        /// object instanced twice is counted once. For example, instances A, B, A, C give A→0, B→1,
        /// C→2.
        /// </summary>
        void BuildObjectsCollection()
        {
            // Position counter; it advances only when a new key is added, so positions stay
            // consecutive.
            int c = 0;
            this.tempNode = null;
            // Searches each root's subtree in turn and stops after the first root whose subtree
            // contains the current object.
            foreach (RadTreeNode i in ModelWindow.Instance.tree.Nodes)
            {
                SelectNode(i);
                if (this.tempNode != null)
                {
                    break;
                }
            }
            // A node with no parent is a root node, so its group is the whole top level.
            if (this.tempNode == null || this.tempNode.Parent == null)
            {
                foreach (Object_ i in Model.Active.Objects.TopLevel())
                {
                    if (!counts.ContainsKey(i))
                    {
                        counts.Add(i, c++);
                    }
                }
            }
            else
            {
                // The parent node's Tag is taken to be the Object_ whose instances form the
                // sibling group.
                Object_ tempObj = (Object_)tempNode.Parent.Tag;
                foreach (Instance i in tempObj.Instances)
                {
                    if (!counts.ContainsKey(i.Object_))
                    {
                        counts.Add(i.Object_, c++);
                    }
                }
            }
            // Records the list version and clears treechanged, so previous and next skip the
            // rebuild until either changes again.
            this.ObjectListVersion = Model.Active.Objects.GetListVersion();
            treechanged = false;
        }
        /// <summary>
        /// Depth-first search that sets tempNode when a node's Tag is the current object. A match
        /// ends only its own call, so later siblings are still searched, and the last match in
        /// traversal order within the subtree is kept.
        /// </summary>
        void SelectNode(RadTreeNode n)
        {
            // The casts to object make this a reference comparison between the node's Tag and the
            // current object.
            if ((object)(Object_)n.Tag == (object)Model.Active.Objects.Current)
            {
                tempNode = n;
                return;
            }
            foreach (RadTreeNode i in n.Nodes)
            {
                SelectNode(i);
            }
        }
        /// <summary>
        /// Clears the preview model, removes the temporary file, empties the collection and clears
        /// PathWeb, so the next save dialog starts in the settings path. It then marks the window
        /// unloaded and disables it.
        /// </summary>
        public void model_Closed(object sender, EventArgs args)
        {
            if (this.ObjectGatheringModel != null)
            {
                this.ObjectGatheringModel.New();
            }
            if (File.Exists(this.ObjectGatheringString))
            {
                File.Delete(this.ObjectGatheringString);
            }
            counts.Clear();
            Designer.Instance.PriberixSettings.PathWeb = string.Empty;
            Loaded = false;
            Disable();
        }
       
        /// <summary>
        /// Lazy load on the first entry after a model opens or after the preview was discarded:
        /// writes and opens the current object, builds the collection and sets the count.
        /// </summary>
        void ObjectGatheringWindow_Enter(object sender, EventArgs e)
        {
            if (!Loaded && Model.Active != null)
            {
                Load();
                BuildObjectsCollection();
                CollectionBox.Value = NodesCount();                

                // With no current object, ind and the buttons are left as they were.
                if (Model.Active.Objects.Current != null)
                {
                    // The current object's position becomes ind; at position 0 previous is
                    // disabled, and at the last position next is disabled.
                    ind = counts[Model.Active.Objects.Current];
                    CurrentObject = Model.Active.Objects.Current;
                    if (ind == 0)
                    {
                        previous.Enabled = false;
                    }

                    if (ind == counts.Count - 1)
                    {
                        next.Enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns 1 in single-object mode, otherwise the number of collected objects, and 0 when
        /// no main model is active.
        /// </summary>
        int NodesCount()
        {
            if (Model.Active != null)
            {
                int i = 0;
                if (SaveCurrentObjectCheck.IsChecked)
                {
                    i = 1;
                }
                else
                {
                    i = counts.Count;
                }
                return i;
            }
            return 0;
        }
        /// <summary>
        /// Runs each time the preview model opens a file. It reapplies the remembered tool and
        /// shading and captures the main model's background. Cameras are set according to the
        /// options menu, the background override or the copied main background is applied, and the
        /// temporary file is deleted. Finally the window is marked loaded, save is enabled and the
        /// main model's version is recorded.
        /// </summary>
        private void ObjectGatheringModel_Opened(object sender, EventArgs e)
        {
            ObjectGatheringModel.Tool.Current = (Tools)LastTool;
            ObjectGatheringModel.Renderer.Shading = LastShadindMode;
            // The background color and picture are looked up in the main model's lists by the
            // index its Background reports; later code treats both as possibly null.
            ModelColor = Model.Active.Colors[Model.Active.CallIndex("Background", "Color")];
            ModelPicture = Model.Active.Pictures[Model.Active.CallIndex("Background", "Picture")];

            CameraList A = ObjectGatheringModel.Cameras;
            // On the first open the preview's camera is polled before any copy from the main view.
            if (!Loaded)
            {
                A.Current.Poll();
            }
            // With refresh from view on, the main camera is copied; otherwise a reload polls the
            // preview's own camera.
            if (((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
                Update_Cameras();
            }
            else if (Loaded)
            {
                A.Current.Poll();
            }
            if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
            {
                Fit_View();
            }

            // When the background override option is on, its components are read as fractions from
            // 0 to 1 and scaled to 0 to 255 with truncation. For example, (0.5, 0.25, 1) becomes
            // (127, 63, 255). A value of -1 in any component means no color, and the preview
            // background color is cleared.
            if (OptionsForm.checkBackColorOG_bool)
            {
                if (OptionsForm.backColorBoxOG_Vect3.X != -1 && OptionsForm.backColorBoxOG_Vect3.Y != -1 && OptionsForm.backColorBoxOG_Vect3.Z != -1)
                {
                    Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxOG_Vect3.X * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Z * 255)));
                }
                else
                {
                    ObjectGatheringModel.Background.Color = null;
                }
            }
            else
            {
                // Without the override, the preview copies the main model's plain color, or else
                // its background picture.
                if (Model.Active.Background.Style == Background.Styles.PlainColor && ModelColor != null)
                {
                    Background_redraw(ModelColor.RGB);
                }
                else
                {
                    ObjectGatheringModel.Call("Background", "Picture", (Element)ModelPicture);
                } 
            }

            // Baseline for the Refreshed handler, which stops videos only after the picture list
            // changes.
            picturesVersion = ObjectGatheringModel.Pictures.GetListVersion();

            // Once the preview has opened it, the temporary file is removed.
            if (File.Exists(this.ObjectGatheringString))
            {
                File.Delete(this.ObjectGatheringString);
            }
            // ModelActiveVersion lets Refreshing skip the reload until the main model changes.
            Loaded = true;
            save.Enabled = true;
            ModelActiveVersion = Model.Active.GetVersion();
        }
        /// <summary>
        /// Writes the current object of the main model to a temp file under the startup folder and
        /// opens it in the preview. On a failure the owner password is put back.
        /// </summary>
        void Load()
        {
            if (Model.Active != null)
            {
                try
                {
                    if (Model.Active.GetOwnerPasswordHash() != "")
                    {
                        this.TempPWD = Model.Active.GetOwnerPasswordHash();
                        Model.Active.SetOwnerPassword("");
                    }
                    if (!Directory.Exists(Application.StartupPath + "\\temp"))
                    {
                        Directory.CreateDirectory(Application.StartupPath + "\\temp");
                    }
                    // Builds the temporary path from the main model's file name plus the options
                    // suffix. For example, a main file house.kmo with suffix _x gives
                    // <startup>\temp\house_x.kmo.
                    ObjectGatheringString = Application.StartupPath + "\\temp\\" + Path.GetFileNameWithoutExtension(Model.Active.Path) + OptionsForm.fileExtension_string + ".kmo";
                    // Asks the main model to save its current object, found through GetCurrent, to
                    // the quoted temporary path.
                    Model.Active.Call("Object", Model.Active.CallIndex("Object", "GetCurrent"), "Save", "'" + this.ObjectGatheringString + "'");
                    Model.Active.SetOwnerPassword(this.TempPWD);
                    this.TempPWD = string.Empty;
                    Model.Active.CallBool("Model", "SetModified", true);
                    // The password is restored and the model marked modified before the preview
                    // opens the file.
                    OpenPreviewModel();
                }
                catch
                {
                    // Closed model and ObjectGatheringModel still not ready
                    if (this.TempPWD != string.Empty)
                    {
                        Model.Active.SetOwnerPassword(this.TempPWD);
                        this.TempPWD = string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// On the first call this creates the preview. It fills the size boxes and option items
        /// from the stored options, creates the label and a Model bound to it, and subscribes to
        /// Opened, Ready and Refreshed; the file itself is opened by the Ready handler. On later
        /// calls it resets and resizes the label and opens the temporary file directly.
        /// </summary>
        void OpenPreviewModel()
        {
            if (ObjectGatheringModel == null)
            {
                // QuietValue fills the size boxes from the options form values.
                this.WidthEditBox.QuietValue = OptionsForm.widthBoxOG_int;
                this.HeightEditBox.QuietValue = OptionsForm.heightBoxOG_int;
                ((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked = (bool)Options.Instance["OG", "Refreshing_Camera_from_view"].Value;
                ((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked = (bool)Options.Instance["OG", "Fit_View_on_Refresh"].Value;
                ((RadMenuItem)dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked = (bool)Options.Instance["OG", "Auto_Refresh_on_Edit_Object"].Value;
                // A 0x0 start makes ModelLabelSize compute the fit from scratch against the
                // preview area.
                this.ObjectGatheringModelLabel = new RadLabel() { AutoSize = false, Size = new Size(0, 0) };
                    ModelLabelSize(OptionsForm.widthBoxOG_int, OptionsForm.heightBoxOG_int);
                    // The preview model is constructed on the label, and the label's handle is
                    // created right after.
                    this.ObjectGatheringModel = new Model(this.ObjectGatheringModelLabel);
                    this.ObjectGatheringModelLabel.CreateControl();
                this.middle.Controls.Add(this.ObjectGatheringModelLabel);
                // The preview itself carries no owner password, so it can open and change the
                // temporary file.
                ObjectGatheringModel.SetOwnerPassword("");
                ObjectGatheringModel.ToolsPreferences.Experiencing = false;
                ObjectGatheringModel.Opened += new EventHandler(ObjectGatheringModel_Opened);
                ObjectGatheringModel.Ready += new EventHandler(ObjectGatheringModel_Ready);
                ObjectGatheringModel.Refreshed += new EventHandler(ObjectGatheringModel_Refreshed);
            }
            else
            {
                // Resetting to 0x0 restarts the fit; a size box at zero or below falls back to the
                // stored option value.
                this.ObjectGatheringModelLabel.Size = new Size(0, 0);
                ModelLabelSize(this.WidthEditBox.Value > 0 ? this.WidthEditBox.Value: OptionsForm.widthBoxOG_int, this.HeightEditBox.Value > 0 ? this.HeightEditBox.Value : OptionsForm.heightBoxOG_int);
                ObjectGatheringModel.SetOwnerPassword("");
                ObjectGatheringModel.Call("Model", "Open", "'" + this.ObjectGatheringString + "'");                
            }
        }
        /// <summary>
        /// Replaces the preview background with a plain color: any background picture is removed,
        /// and a new color entry is created from the given value. The else branch first assigns a
        /// fresh Color before assigning the list entry. Exceptions are swallowed, so a call made
        /// while the preview is not ready leaves the background as it was.
        /// </summary>
        private void Background_redraw(System.Drawing.Color color)
        {
            try
            {
                if (ObjectGatheringModel.CallIndex("Background", "Picture") != -1)
                {
                    ObjectGatheringModel.Background.Picture = null;
                }
                if (ObjectGatheringModel.CallIndex("Background", "Color") != -1)
                {
                    ObjectGatheringModel.Background.Color = ObjectGatheringModel.Colors.New(color);
                }
                else
                {
                    ObjectGatheringModel.Background.Color = new Color();
                    ObjectGatheringModel.Background.Color = ObjectGatheringModel.Colors.New(color);
                }
            }
            catch
            {
                // Closed model and ObjectGatheringModel still not ready
            }
        }
        /// <summary>
        /// Once the preview model is ready, it opens the temporary file; this open is what leads to
        /// the Opened handler on first use.
        /// </summary>
        void ObjectGatheringModel_Ready(object sender, EventArgs e)
        {
            ((Model)sender).Call("Model", "Open", "'"+ this.ObjectGatheringString + "'");
            // Hooks dock-state changes so hiding the window discards the preview.
            this.DockManager.DockStateChanging += new DockStateChangingEventHandler(ObjectGatheringWindow_Leave);
        }
        /// <summary>
        /// Frame count of the preview renderer, written here and by the wait loop in saveOG.
        /// </summary>
        int framecount;
        /// <summary>
        /// Object list version of the main model at the last collection build; previous and next
        /// rebuild when it changes.
        /// </summary>
        int ObjectListVersion = 0;
        /// <summary>
        /// After each refresh, reads the frame count and, when the preview's picture list changed
        /// since the last check, stops every picture that is a video, then records the new list
        /// version.
        /// </summary>
        public void ObjectGatheringModel_Refreshed(object sender, EventArgs e)
        {
            if (ObjectGatheringModel != null)
            {
                framecount = this.ObjectGatheringModel.Renderer.GetFrameCount();
            }
            if (ObjectGatheringModel != null)
            {
                if (ObjectGatheringModel.Pictures.GetListVersion() != this.picturesVersion)
                {
                    for (int i = 0; i < ObjectGatheringModel.CallIndex("Picture", "GetCount"); i++)
                    {
                        if (ObjectGatheringModel.Pictures[i].GetIsVideo())
                        {
                            ObjectGatheringModel.CallBool("Picture", i, "StopVideo");
                        }
                    }
                }
                this.picturesVersion = ObjectGatheringModel.Pictures.GetListVersion();
            }
        }
        /// <summary>
        /// When the window is about to be hidden while holding focus, the preview is discarded:
        /// Loaded and counts are reset, the label is disposed and the model reference dropped, so
        /// the next load creates a new preview through OpenPreviewModel.
        /// </summary>
        void ObjectGatheringWindow_Leave(object sender, DockStateChangingEventArgs e)
        {
            if (Model.Active != null)
            {
                if (e.NewDockState == DockState.Hidden && this.ContainsFocus)
                {
                    Loaded = false;
                    counts.Clear();
                    ObjectGatheringModelLabel.Dispose();
                    ObjectGatheringModel = null;
                }
            }
        }
        /// <summary>
        /// Stores the item's new checked state in the options store under its Name, which
        /// OpenPreviewModel reads back when the preview is created.
        /// </summary>
        void dropdownMenu_Click(object sender, EventArgs e)
        {
            bool IsChecked = ((RadMenuItem)sender).IsChecked;
            Options.Instance["OG", ((RadMenuItem)sender).Name].Value = IsChecked;
        }
        /// <summary>
        /// Enables the size labels and boxes only while thumbnails are saved.
        /// </summary>
        void SavePreview_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool check = (args.ToggleState == ToggleState.On);
            this.WidthLabel.Enabled = check;
            this.WidthEditBox.Enabled = check;
            this.HeightLabel.Enabled = check;
            this.HeightEditBox.Enabled = check;
        }
        /// <summary>
        /// Applies the clicked shading to the preview and remembers it for later opens. Tags are
        /// compared as object references, so every item other than the clicked one has its check
        /// state reset. That includes the command items, whose Tag is null. The clicked item is
        /// then checked.
        /// </summary>
        void PreviewShading_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            object tag = item.Tag;
            ObjectGatheringModel.Renderer.Shading = (ShadingMode)tag;
            LastShadindMode = (ShadingMode)tag;

            for (int i = 0; i < ((RadDropDownButton)dropdownCommands).Items.Count; i++)
            {
                if (((RadDropDownButton)dropdownCommands).Items[i].Tag != item.Tag)
                {
                    ((RadDropDownButton)dropdownCommands).Items[i].ResetValue(RadMenuItem.CheckStateProperty);
                }
            }
            item.ToggleState = ToggleState.On;
        }
        /// <summary>
        /// Resets camera 0 of the preview: to the global default position and orientation followed
        /// by a fit when that option is set, otherwise to the camera's own default view.
        /// </summary>
        void Camera_default_view_Click(object sender, EventArgs e)
        {
            Camera C = ObjectGatheringModel.Cameras[0];
            if (OptionsForm.Instance.CameraGlobalDefault)
            {
                C.Position = OptionsForm.Instance.CameraDefaultPosition;
                C.Orientation = OptionsForm.Instance.CameraDefaultOrientation;
                C.FitViewToScene();
            }
            else
            {
                C.DefaultView();
            }
            C.Update();
        }
        void Fit_View_To_Scene_command_Click(object sender, EventArgs e)
        {
            Fit_View();
        }
        /// <summary>
        /// Fits camera 0 of the preview to its scene and updates it; used by the menu command, by
        /// refresh and by the Opened handler.
        /// </summary>
        void Fit_View()
        {
            Camera C = ObjectGatheringModel.Cameras[0];
            C.FitViewToScene();
            C.Update();
        }
        void Copy_From_Current_View_Click(object sender, EventArgs e)
        {
            Update_Cameras();
        }
        /// <summary>
        /// Copies nine settings from the main model's camera 0 to the preview's current camera;
        /// does nothing before the preview exists.
        /// </summary>
        void Update_Cameras()
        {
            if (ObjectGatheringModel != null)
            {
                ObjectGatheringModel.Cameras.Current.EyesSeparation = Model.Active.Cameras[0].EyesSeparation;
                ObjectGatheringModel.Cameras.Current.FieldOfView = Model.Active.Cameras[0].FieldOfView;
                ObjectGatheringModel.Cameras.Current.FrontClipDistance = Model.Active.Cameras[0].FrontClipDistance;
                ObjectGatheringModel.Cameras.Current.FrontClipPlane = Model.Active.Cameras[0].FrontClipPlane;
                ObjectGatheringModel.Cameras.Current.Orientation = Model.Active.Cameras[0].Orientation;
                ObjectGatheringModel.Cameras.Current.Perspective = Model.Active.Cameras[0].Perspective;
                ObjectGatheringModel.Cameras.Current.Position = Model.Active.Cameras[0].Position;
                ObjectGatheringModel.Cameras.Current.Scale = Model.Active.Cameras[0].Scale;
                ObjectGatheringModel.Cameras.Current.Stereo = Model.Active.Cameras[0].Stereo;
            }
        }
        /// <summary>
        /// The count depends on the save mode, so switching modes updates the box.
        /// </summary>
        void SaveCurrentObjectCheck_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            CollectionBox.Value = NodesCount();
        }
        /// <summary>
        /// Same pattern as PreviewShading_Click for the tools menu: the tool is applied and
        /// remembered as LastTool, every other item's check is reset by reference comparison of
        /// Tags, and the clicked item is checked.
        /// </summary>
        void PreviewTool_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            object tag = item.Tag;
            ObjectGatheringModel.Tool.Current = (Tools)tag;
            LastTool = (Tools)tag;

            for (int i = 0; i < ((RadDropDownButton)dropdownTools).Items.Count; i++)
            {
                if (((RadDropDownButton)dropdownTools).Items[i].Tag != item.Tag)
                {
                    ((RadDropDownButton)dropdownTools).Items[i].ResetValue(RadMenuItem.CheckStateProperty);
                }
            }
            item.ToggleState = ToggleState.On;
        }
        /// <summary>
        /// Keeps the label fitted while the upper panel resizes, once the preview exists.
        /// </summary>
        void middle_Resize(object sender, EventArgs e)
        {
            if (ObjectGatheringModel != null)
            {
                ModelLabelSize(this.WidthEditBox.Value, this.HeightEditBox.Value);
            }
        }
        /// <summary>
        /// Refits the label to the aspect ratio of the edited thumbnail size.
        /// </summary>
        void Size_ValueChanged(object sender, EventArgs e)
        {
            ModelLabelSize(this.WidthEditBox.Value, this.HeightEditBox.Value);
        }
        /// <summary>
        /// Fits the preview label inside the preview area with the ratio width:height, then centers
        /// it with equal margins. Integer division truncates. Example: area 300x160, size 640x480,
        /// label at 0x0: the label becomes 160*640/480 = 213 by 160, with side margins of 43. For
        /// 1920x480, 640 exceeds 300, so the label becomes 300 by 75 with top and bottom margins of
        /// 42.
        /// </summary>
        void ModelLabelSize(int width, int height)
        {
            // Skips a missing label and non-positive sizes, which also keeps the divisions below
            // from dividing by zero.
            if (this.ObjectGatheringModelLabel == null || width <= 0 || height <= 0)
            {
                return;
            }
            // Landscape or square ratio: the label is set to the full area height and shrunk to
            // the full area width when it would be wider.
            if (height <= width)
            {
                if (this.ObjectGatheringModelLabel.Size.Height > middle.Height)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Height * width / height, middle.Height);
                }
                if (this.ObjectGatheringModelLabel.Size.Width <= middle.Width && this.ObjectGatheringModelLabel.Size.Height <= middle.Height)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Height * width / height, middle.Height);
                }
                if (this.ObjectGatheringModelLabel.Size.Width > middle.Width && this.ObjectGatheringModelLabel.Size.Height <= middle.Height)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Width, middle.Width * height / width);
                }
                if (this.ObjectGatheringModelLabel.Size.Width < middle.Width && this.ObjectGatheringModelLabel.Size.Height < middle.Height)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Height * width / height, middle.Height);
                }
            }
            else
            {
                // Portrait ratio: the checks run in order, each one reading the size the previous
                // one set. Example: area 300x160, size 480x640, label at 0x0: the first check
                // gives 120x160 and the later checks leave that size unchanged.
                if (this.ObjectGatheringModelLabel.Size.Width < middle.Width)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Height * width / height, middle.Height);
                }
                if (this.ObjectGatheringModelLabel.Size.Width >= middle.Width && this.ObjectGatheringModelLabel.Size.Height >= middle.Height)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Width, middle.Width * height / width);
                }
                if (this.ObjectGatheringModelLabel.Size.Height >= middle.Height && this.ObjectGatheringModelLabel.Size.Width <= middle.Width)
                {
                    this.ObjectGatheringModelLabel.Size = new Size(middle.Height * width / height, middle.Height);
                }
                if (this.ObjectGatheringModelLabel.Size.Height < middle.Height)
                {
                    if (this.ObjectGatheringModelLabel.Size.Width >= middle.Width)
                    {
                        this.ObjectGatheringModelLabel.Size = new Size(middle.Width, middle.Width * height / width);
                    }
                }
            }
            LabelSize = this.ObjectGatheringModelLabel.Size;


            // Half the leftover width and height on each side centers the label in the preview
            // area.
            this.ObjectGatheringModelLabel.Margin = new Padding((middle.Width - LabelSize.Width) / 2, (middle.Height - LabelSize.Height) / 2, (middle.Width - LabelSize.Width) / 2, (middle.Height - LabelSize.Height) / 2);
            this.ObjectGatheringModelLabel.Update();
        }
        void ObjectGatheringPageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_vertical;
        }
        void ObjectGatheringPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
        }
        /// <summary>
        /// Reacts to a change of the main model's current object. While the window is shown, it
        /// refreshes when auto refresh is on and the preview is loaded, or loads the preview when
        /// it is not yet loaded. In every case both step buttons are enabled and treechanged is
        /// set, so the next step rebuilds the collection.
        /// </summary>
        public void ObjectCurrent_Changed(object sender, EventArgs args)
        {
            if (this.DockState != DockState.Hidden)
            {
                if (((RadMenuItem)dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked && Loaded)
                {
                    Refreshing();
                }
                else if (!Loaded && Model.Active != null)
                {
                    Load();
                    BuildObjectsCollection();
                }
            }
            next.Enabled = true;
            previous.Enabled = true;
            treechanged = true;
        }
        void refresh_Click(object sender, EventArgs e)
        {
            Refreshing();
        }
        /// <summary>
        /// Brings the preview up to date with the main model. The object is reloaded only when the
        /// main model's version changed or its current object differs from the shown one. The
        /// camera then comes from the main view, or the preview's own camera is restored after the
        /// reload. Finally the background is reapplied, the collection rebuilt, ind updated and the
        /// count refreshed.
        /// </summary>
        void Refreshing()
        {
            if (((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
                if (Model.Active.GetVersion() != this.ModelActiveVersion || (object)CurrentObject != (object)Model.Active.Objects.Current)
                {
                    Load();
                    CurrentObject = Model.Active.Objects.Current;
                }
                Update_Cameras();
                if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
                {
                    Fit_View();
                }
            }
            else
            {
                // Reads the nine camera values before a possible Load, so the preview's view can
                // be written back after the reload.
                double EyesSeparation = ObjectGatheringModel.CallReal("Camera", "EyesSeparation");
                double FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");
                double FrontClipDistance = ObjectGatheringModel.CallReal("Camera", "FrontClipDistance");
                bool FrontClipPlane = ObjectGatheringModel.CallBool("Camera", "FrontClipPlane");
                Vect3 Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                bool Perspective = ObjectGatheringModel.CallBool("Camera", "Perspective");
                Vect3 Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                double Scale = ObjectGatheringModel.CallReal("Camera", "Scale");
                bool Stereo = ObjectGatheringModel.CallBool("Camera", "Stereo");

                if (Model.Active.GetVersion() != this.ModelActiveVersion || (object)CurrentObject != (object)Model.Active.Objects.Current)
                {
                    Load();
                    CurrentObject = Model.Active.Objects.Current;
                }

                ObjectGatheringModel.Cameras.Current.EyesSeparation = EyesSeparation;
                ObjectGatheringModel.Cameras.Current.FieldOfView = FieldOfView;
                ObjectGatheringModel.Cameras.Current.FrontClipDistance = FrontClipDistance;
                ObjectGatheringModel.Cameras.Current.FrontClipPlane = FrontClipPlane;
                ObjectGatheringModel.Cameras.Current.Orientation = Orientation;
                ObjectGatheringModel.Cameras.Current.Perspective = Perspective;
                ObjectGatheringModel.Cameras.Current.Position = Position;
                ObjectGatheringModel.Cameras.Current.Scale = Scale;
                ObjectGatheringModel.Cameras.Current.Stereo = Stereo;

                if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
                {
                    Fit_View();
                }
            }

            // Same background choice as in the Opened handler: the override color, no color, or a
            // copy of the main model's color or picture.
            if (OptionsForm.checkBackColorOG_bool)
            {
                if (OptionsForm.backColorBoxOG_Vect3.X != -1 && OptionsForm.backColorBoxOG_Vect3.Y != -1 && OptionsForm.backColorBoxOG_Vect3.Z != -1)
                {
                    Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxOG_Vect3.X * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Z * 255)));
                }
                else
                {
                    ObjectGatheringModel.Background.Color = null;
                }
            }
            else
            {
                if (Model.Active.Background.Style == Background.Styles.PlainColor && ModelColor != null)
                {
                    Background_redraw(ModelColor.RGB);
                }
                else
                {
                    ObjectGatheringModel.Call("Background", "Picture", (Element)ModelPicture);
                }
            }
            counts.Clear();
            BuildObjectsCollection();
            // ind keeps its value if the current object is not in the collection.
            int found;
            if (Model.Active.Objects.Current != null && counts.TryGetValue(Model.Active.Objects.Current, out found))
            {
                ind = found;
            }
            CollectionBox.Value = NodesCount();
        }
        /// <summary>
        /// Setting the version to -1 makes Refreshing reload the current object, unless the main
        /// model's version is -1, before saveOG runs.
        /// </summary>
        void save_Click(object sender, EventArgs e)
        {
            ModelActiveVersion = -1;
            Refreshing();
            saveOG();
        }
        /// <summary>
        /// Saves the current object, or every collected object into a subfolder named after the
        /// chosen file. Any exception cancels the rest, puts the owner password and the designer's
        /// updates back, and says that the file could not be saved.
        /// </summary>
        void saveOG()
        {
            bool suspended = false;
            try
            {
                if (this.SaveCurrentObjectCheck.ToggleState == ToggleState.On)
                {
                    SaveFileDialog saveModelDialog = new SaveFileDialog
                    {
                        Filter = @"KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*",
                        FilterIndex = 1,
                        InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty ? Designer.Instance.PriberixSettings.PathWeb : Designer.Instance.PriberixSettings.Path
                    };
                    // Proposes the name of the object at ind; with an empty collection ElementAt
                    // throws, and the catch reports that the file could not be saved.
                    saveModelDialog.FileName = counts.Keys.ElementAt(ind).Name;

                    if (saveModelDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Remembers the chosen folder, so the next dialog opens there until the
                        // model closes.
                        Designer.Instance.PriberixSettings.PathWeb = Path.GetDirectoryName(saveModelDialog.FileName);

                        // The file goes into an Objects subfolder of the chosen folder, which is
                        // created if missing.
                        if (!Directory.Exists(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects"))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects");
                        }

                        // The preview camera is captured, set from the main view or to its own
                        // values for the save, and restored after the save.
                        Vect3 Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                        Vect3 Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                        double FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");
                        if (((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
                        {
                            ObjectGatheringModel.Call("Camera", "Position", Model.Active.CallVect3("Camera", "Position"));
                            ObjectGatheringModel.Call("Camera", "Orientation", Model.Active.CallVect3("Camera", "Orientation"));
                            ObjectGatheringModel.Call("Camera", "FieldOfView", Model.Active.CallReal("Camera", "FieldOfView"));
                        }
                        else
                        {
                            ObjectGatheringModel.Call("Camera", "Position", Position);
                            ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                            ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                        }

                        // suspended records that the designer is suspended, so the catch resumes
                        // it only in that case.
                        Designer.Instance.SuspendLayout();
                        Designer.Instance.SuspendUpdate();
                        suspended = true;

                        // Example: choosing D:\out\chair.kmo writes the file as
                        // D:\out\Objects\chair.kmo, plus the suffix Save adds.
                        Save(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects\\" + Path.GetFileName(saveModelDialog.FileName));

                        Designer.Instance.ResumeUpdate(true);
                        Designer.Instance.ResumeLayout(true);
                        suspended = false;

                        ObjectGatheringModel.Call("Camera", "Position", Position);
                        ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                        ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                        // Lists the file names flagged by Save, then clears the flag.
                        if (warning)
                        {
                            WarningForm w = new WarningForm(warnings);
                            w.ShowDialog();
                            warning = false;
                        }
                    }
                }
                else
                {
                    SaveFileDialog saveModelDialog = new SaveFileDialog
                    {
                        Filter = @"KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*",
                        FilterIndex = 1,
                        InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty ? Designer.Instance.PriberixSettings.PathWeb : Designer.Instance.PriberixSettings.Path
                    };
                    string defaultname;
                    // The default name is the parent node's text when the selected tree node has a
                    // parent, otherwise the temporary file's name.
                    if (ModelWindow.Instance.tree.SelectedNode == null)
                    {
                        defaultname = Path.GetFileNameWithoutExtension(this.ObjectGatheringString);
                    }
                    else if (ModelWindow.Instance.tree.SelectedNode.Parent == null)
                    {
                        defaultname = Path.GetFileNameWithoutExtension(this.ObjectGatheringString);
                    }
                    else
                    {
                        defaultname = ModelWindow.Instance.tree.SelectedNode.Parent.Text;
                    }
                    saveModelDialog.FileName = defaultname;
                    if (saveModelDialog.ShowDialog() == DialogResult.OK)
                    {
                        Designer.Instance.PriberixSettings.PathWeb = Path.GetDirectoryName(saveModelDialog.FileName);
                        // The chosen name becomes a folder: choosing D:\out\set.kmo stores each
                        // object as D:\out\Objects\set\<object name>.kmo.
                        string foldername = Path.GetFileNameWithoutExtension(saveModelDialog.FileName);
                        if (!Directory.Exists(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects\\" + foldername))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects\\" + foldername);
                        }


                        Vect3 Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                        Vect3 Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                        double FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");

                        Designer.Instance.SuspendLayout();
                        Designer.Instance.SuspendUpdate();
                        suspended = true;
                        // For each collected object, the object is written to the temporary file,
                        // opened in the preview and given the chosen camera. The loop then waits
                        // for a rendered frame and saves the object; DoEvents lets the UI process
                        // messages between objects.
                        foreach (Object_ i in counts.Keys)
                        {
                            if (Model.Active.GetOwnerPasswordHash() != "")
                            {
                                this.TempPWD = Model.Active.GetOwnerPasswordHash();
                                Model.Active.SetOwnerPassword("");
                            }
                            // The owner password is cleared for the save and restored after it, in
                            // the same way as in next_Click.
                            Model.Active.Objects[i.Index].Save(ObjectGatheringString);
                            Model.Active.SetOwnerPassword(this.TempPWD);
                            this.TempPWD = string.Empty;
                            Model.Active.CallBool("Model", "SetModified", true);
                            ObjectGatheringModel.Call("Model", "Open", "'" + this.ObjectGatheringString + "'");

                            if (((RadMenuItem)dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
                            {
                                ObjectGatheringModel.Call("Camera", "Position", Model.Active.CallVect3("Camera", "Position"));
                                ObjectGatheringModel.Call("Camera", "Orientation", Model.Active.CallVect3("Camera", "Orientation"));
                                ObjectGatheringModel.Call("Camera", "FieldOfView", Model.Active.CallReal("Camera", "FieldOfView"));
                            }
                            else
                            {
                                ObjectGatheringModel.Call("Camera", "Position", Position);
                                ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                                ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                            }
                            // Waits until the preview has rendered at least one frame, reading the
                            // count from the preview, since the Refreshed handler cannot run while
                            // this loop spins.
                            do
                            {
                                framecount = ObjectGatheringModel.Renderer.GetFrameCount();
                            } while (framecount < 1);

                            // The file name is the object's name plus the chosen file's extension;
                            // Save inserts the options suffix in front of the extension.
                            Save(Path.GetDirectoryName(saveModelDialog.FileName) + "\\Objects\\" + foldername + "\\" + i.Name + Path.GetExtension(saveModelDialog.FileName));
                            Application.DoEvents();
                        }
                        if (Model.Active.GetOwnerPasswordHash() != "")
                        {
                            this.TempPWD = Model.Active.GetOwnerPasswordHash();
                            Model.Active.SetOwnerPassword("");
                        }
                        // Reloads the object at ind, so the preview ends on the object it showed
                        // before the loop, with the captured camera.
                        Model.Active.Objects[counts.Keys.ElementAt(ind).Index].Save(ObjectGatheringString);
                        Model.Active.SetOwnerPassword(this.TempPWD);
                        this.TempPWD = string.Empty;
                        ObjectGatheringModel.Call("Model", "Open", "'" + this.ObjectGatheringString + "'");
                        ObjectGatheringModel.Call("Camera", "Position", Position);
                        ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                        ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);
                        Designer.Instance.ResumeUpdate(true);
                        Designer.Instance.ResumeLayout(true);
                        suspended = false;
                        if (warning)
                        {
                            WarningForm w = new WarningForm(warnings);
                            w.ShowDialog();
                            warning = false;
                        }
                    }
                }
                // Refreshes the dock manager after either save path, including when the dialog was
                // cancelled.
                this.DockManager.Refresh();
            }
            catch
            {
                // File not saved, probably because it is open
                if (this.TempPWD != string.Empty && Model.Active != null)
                {
                    Model.Active.SetOwnerPassword(this.TempPWD);
                    this.TempPWD = string.Empty;
                }
                if (suspended)
                {
                    Designer.Instance.ResumeUpdate(true);
                    Designer.Instance.ResumeLayout(true);
                }
                MessageBox.Show("The file could not be saved.", Localization.Save, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Writes the preview's current object to path, with the options suffix in front of the
        /// extension. When thumbnails are on, it first renders a snapshot at the chosen size and
        /// format. It then applies the metadata, picture quality and password from the options and
        /// picks the background to save from the captured main background. Afterwards the previous
        /// snapshot settings, camera, background color and picture quality are put back.
        /// </summary>
        void Save(string path)
        {
            // The current preview background color, captured so it can be put back after each
            // saving path.
            Color back = ObjectGatheringModel.Colors[ObjectGatheringModel.CallIndex("Background", "Color")];

            if (this.SavePreview.ToggleState == ToggleState.On)
            {
                Vect3 Position = ObjectGatheringModel.CallVect3("Camera", "Position");
                Vect3 Orientation = ObjectGatheringModel.CallVect3("Camera", "Orientation");
                double FieldOfView = ObjectGatheringModel.CallReal("Camera", "FieldOfView");
                int SizeWidth = ObjectGatheringModel.Snapshot.Size.Width;
                int SizeHeight = ObjectGatheringModel.Snapshot.Size.Height;
                int SizeQuality = ObjectGatheringModel.Snapshot.Quality;
                // The snapshot size comes straight from the size boxes; the old size and quality
                // are restored after rendering.
                ObjectGatheringModel.Snapshot.Size = new Size(this.WidthEditBox.Value, this.HeightEditBox.Value);

               if (((RadMenuItem)dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
               {
                   ObjectGatheringModel.Cameras.Current.FitViewToScene();
               }

               if (OptionsForm.checkBackColorOG_bool)
               {
                   if (OptionsForm.backColorBoxOG_Vect3.X != -1 && OptionsForm.backColorBoxOG_Vect3.Y != -1 && OptionsForm.backColorBoxOG_Vect3.Z != -1)
                   {
                       Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxOG_Vect3.X * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxOG_Vect3.Z * 255)));
                   }
                   else
                   {
                       ObjectGatheringModel.Background.Color = null;
                   }
               }

                // The format is matched against fixed strings; only JPEG sets the quality, and a
                // value matching none of the five formats renders no image.
                if (OptionsForm.imageFormatBoxOG_string == "JPEG(.jpg)")
                {
                    ObjectGatheringModel.Snapshot.Quality = OptionsForm.qualityBoxOG_int;
                }

                if (OptionsForm.imageFormatBoxOG_string == "JPEG(.jpg)")
                {
                    // Example: path D:\out\Objects\chair.kmo with suffix _x renders
                    // D:\out\Objects\chair_x.jpg.
                    ObjectGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + ".jpg");
                }
                if (OptionsForm.imageFormatBoxOG_string == "GIF(.gif)")
                {
                    ObjectGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + ".gif");
                }
                if (OptionsForm.imageFormatBoxOG_string == "PNG(.png)")
                {
                    ObjectGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + ".png");
                }
                if (OptionsForm.imageFormatBoxOG_string == "TIF(.tif)")
                {
                    ObjectGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + ".tif");
                }
                if (OptionsForm.imageFormatBoxOG_string == "BMP(.bmp)")
                {
                    ObjectGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + ".bmp");
                }
                ObjectGatheringModel.Snapshot.Size = new Size(SizeWidth, SizeHeight);
                ObjectGatheringModel.Snapshot.Quality = SizeQuality;
                ObjectGatheringModel.Call("Camera", "Position", Position);
                ObjectGatheringModel.Call("Camera", "Orientation", Orientation);
                ObjectGatheringModel.Call("Camera", "FieldOfView", FieldOfView);

            }

            // Creator and rights metadata are set only when the option text is not empty.
            if (OptionsForm.copyrightsBoxOG_string != "")
            {
                ObjectGatheringModel.SetMetadata(MetadataType.Rights, OptionsForm.copyrightsBoxOG_string);
            }

            if (OptionsForm.creatorBoxOG_string != "")
            {
                ObjectGatheringModel.SetMetadata(MetadataType.Creator, OptionsForm.creatorBoxOG_string);
            }

            // Keeps the current picture quality and applies the saving quality from the options;
            // the old value is restored at the end.
            double CurentPicturesQuality = ObjectGatheringModel.PicturesQuality;
            ObjectGatheringModel.PicturesQuality = OptionsForm.savePicturesQualityBoxOG_double;

            // Example: D:\out\Objects\chair.kmo with suffix _x becomes D:\out\Objects\chair_x.kmo,
            // and the saves below write to this path.
            ObjectGatheringModel.Path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + OptionsForm.fileExtension_string + Path.GetExtension(path);

            // The saved file gets the owner password from the options only when that option is on
            // and the password is not empty; otherwise the password is cleared.
            if (OptionsForm.checkPWDOG_bool && OptionsForm.pwdBoxOG_string != "")
            {
                ObjectGatheringModel.SetOwnerPassword(OptionsForm.pwdBoxOG_string);
            }
            else
            {
                ObjectGatheringModel.SetOwnerPassword("");
            }

            // Three cases on the main background: a color without a picture, neither, or a picture
            // with or without a color. Each case saves the preview's current object to Path and
            // then puts the captured preview color back.
            if (ModelColor != null && ModelPicture == null)
            {
                ObjectGatheringModel.Call("Background", "Color", (Element)ObjectGatheringModel.Colors.New(ModelColor.RGB));
                ObjectGatheringModel.Objects.Current.Save(ObjectGatheringModel.Path);
                if (back != null)
                {
                    ObjectGatheringModel.Call("Background", "Color", (Element)back);
                }
                else
                {
                    ObjectGatheringModel.Background.Color = null;
                }
            }
            if (ModelColor == null && ModelPicture == null)
            {
                ObjectGatheringModel.Background.Color = null;
                ObjectGatheringModel.Objects.Current.Save(ObjectGatheringModel.Path);
                if (back != null)
                {
                    ObjectGatheringModel.Call("Background", "Color", (Element)back);
                }
                else
                {
                    ObjectGatheringModel.Background.Color = null;
                }
            }
            if (ModelPicture != null)
            {
                if (ModelColor != null)
                {
                    ObjectGatheringModel.Call("Background", "Color", (Element)ObjectGatheringModel.Colors.New(ModelColor.RGB));
                }
                // When the main background is a plain color, the picture is removed and unused
                // pictures are deleted before saving; otherwise the main picture is applied.
                if (Model.Active.Background.Style == Background.Styles.PlainColor)
                {
                    ObjectGatheringModel.Call("Background", "Picture", (Element)null);
                    ObjectGatheringModel.Pictures.DeleteAllUnused();
                }
                else
                {
                    ObjectGatheringModel.Background.Picture = ModelPicture;
                }
                ObjectGatheringModel.Objects.Current.Save(ObjectGatheringModel.Path);
                ObjectGatheringModel.Background.Picture = null;
                if (back != null)
                {
                    ObjectGatheringModel.Call("Background", "Color", (Element)back);
                }
            }
            // A '#' in the file name adds a warning line. Example: file a#b_x.kmo with suffix _x
            // lists the name a#b.
            if (Path.GetFileName(ObjectGatheringModel.Path).Contains("#"))
            {
                // The displayed name is the file name up to the first occurrence of
                // fileExtension_string.
                this.warnings.Add("Objects: file = " + Path.GetFileName(ObjectGatheringModel.Path) + "   name = " + Path.GetFileNameWithoutExtension(ObjectGatheringModel.Path).Split(new string[] { OptionsForm.fileExtension_string }, StringSplitOptions.None)[0] + "\r\n");
                warning = true;
            }
            ObjectGatheringModel.PicturesQuality = CurentPicturesQuality;
            
        }
        public void Initialize()
        {
        }
        /// <summary>
        /// Set by Save when a file name contains '#'; saveOG shows the warning dialog and clears
        /// it.
        /// </summary>
        bool warning = false;
        /// <summary>
        /// Warning lines for the dialog; Save adds one line per flagged file.
        /// </summary>
        readonly ArrayList warnings = new ArrayList();
        /// <summary>
        /// Maps each collected object to its position, starting at 0; filled only by
        /// BuildObjectsCollection.
        /// </summary>
        readonly Dictionary<Object_, int> counts;
        /// <summary>
        /// Position in counts of the object the preview shows; changed by stepping, loading and
        /// refreshing.
        /// </summary>
        int ind;
        /// <summary>
        /// Picture list version of the preview at the last check, compared in the Refreshed
        /// handler.
        /// </summary>
        int picturesVersion;

        /// <summary>
        /// Places the children by hand. The splitter fills the window, the top menu row gets its
        /// preferred height, and the preview area fills topSplit between that row and a 37-pixel
        /// button row. The page view fills the lower panel.
        /// </summary>
        private class ObjectGatheringLayoutEngine : System.Windows.Forms.Layout.LayoutEngine
        {
            public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
            {
                ObjectGatheringWindow window = container as ObjectGatheringWindow;
                // The top row's height follows the preferred height of its drop-downs.
                window.top.Height = window.top.GetPreferredSize(Size.Empty).Height;
                window.top.Width = window.Width;
                window.middle.Location = new Point(0, window.top.Bottom - 1);
                window.middle.Width = window.topSplit.Width;
                // Example: with topSplit 237 high and the top row ending at 27, the preview area
                // is 237 - 27 - 37 = 173 pixels high.
                window.middle.Height = window.topSplit.Height - window.top.Bottom - 37;
                window.splitter.Location = new Point(0, 0);
                window.splitter.Width = window.Width;
                window.splitter.Height = window.Height;
                window.topSplit.Width = window.Width;
                // The lower panel starts one pixel above the bottom of the upper panel.
                window.bottomSplit.Location = new Point(0, window.topSplit.Bottom - 1);
                window.bottomSplit.Width = window.Width;
                window.buttonpanel.Location = new Point(0, window.middle.Bottom);
                window.buttonpanel.Width = window.topSplit.Width;
                window.buttonpanel.Height = 37;
                window.ObjectGatheringPageView.Location = new Point(0, 0);
                window.ObjectGatheringPageView.Width = window.Width;
                window.ObjectGatheringPageView.Height = window.Height - window.topSplit.Height;
                // Subtracts the vertical scroll large change from the page panels' widths.
                window.ObjectPageLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                window.PreviewPageLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                // Returning false tells the framework that the parent does not need another layout
                // pass.
                return false;
            }
        }
    }
}
