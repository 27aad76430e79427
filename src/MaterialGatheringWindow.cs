/*
 * Shows the active model's current object in a second, embedded Model so each of its materials can
 * be tried on it and exported, one file per material, with an optional thumbnail image. Load saves
 * that object to a temp file. OpenPreviewModel opens the file in the preview, and its Opened
 * handler restores tool, shading, camera and background and applies the material at index.
 * Navigation and the main view's material list swap the material on every preview instance. saveMG
 * writes files through Snapshot and Save using a temporary DUMMY object, then restores password,
 * cameras and current object.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Collections;
using System.Runtime.InteropServices;

using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

using JallaLin.UI;
using JallaLin.Resources;


namespace JallaLin
{
	/// <summary>
	/// Dockable tool window used as one shared object through Instance. Its fields fall into two
	/// groups. The first is the GUI controls built in the constructor. The second is the preview
	/// state that ties the embedded MaterialGatheringModel to Model.Active: the temp file path, the
	/// Loaded flag, the version and current-object baselines, and the index of the material being
	/// shown.
	/// </summary>
	internal class MaterialGatheringWindow : CustomToolWindow
	{	
        #region Inicialization
        //GUI
        private static readonly MaterialGatheringLayoutEngine materialGatheringLayoutEngine =
			new MaterialGatheringLayoutEngine();
        /// <summary>
        /// top holds the three dropdown buttons in a one-row table. middle hosts the label the
        /// preview model is built over. Its size, set by the layout engine, is the box
        /// ModelLabelSize fits that label into.
        /// </summary>
        private readonly TablePanel top, middle;
        /// <summary>
        /// Horizontal split container. Its upper panel holds the dropdowns, the preview and the
        /// button row, and its lower panel holds the page view with the thumbnail and save options.
        /// </summary>
        private readonly RadSplitContainer splitter;
        /// <summary>
        /// topSplit carries a 237-pixel minimum height, and bottomSplit is set to fill what is
        /// left.
        /// </summary>
        private readonly SplitPanel topSplit, bottomSplit;
        /// <summary>
        /// refresh reruns Refreshing, previous and next walk the material list, and save starts
        /// saveMG. save stays disabled until the preview model has raised Opened at least once.
        /// </summary>
        private readonly RadButton refresh, save, previous, next;
        /// <summary>
        /// Bottom row of the upper panel; the layout engine fixes its height at 37 pixels and
        /// places it right under middle.
        /// </summary>
        private readonly TablePanel buttonpanel;
        /// <summary>
        /// Tools items set the preview's camera tool, Commands items set shading and run camera
        /// commands, and Menu items are preview options stored under the "MG" group of Options and
        /// read back by item Name.
        /// </summary>
        private readonly RadDropDownButton dropdownTools, dropdownCommands, dropdownMenu;

        /// <summary>
        /// Last size chosen by ModelLabelSize; it feeds the margins that center the label inside
        /// middle.
        /// </summary>
        private Size LabelSize;

        /// <summary>
        /// Explorer-bar page view with the Thumbnail and Material sections; its header strip is
        /// collapsed.
        /// </summary>
        private readonly RadPageView MaterialGatheringPageView;
        public RadPageViewPage MaterialPageViewPage, PreviewPageViewPage;

        private readonly TableLayoutPanel MaterialPageLayoutPanel, PreviewPageLayoutPanel;

        /// <summary>
        /// Radio pair that chooses the save mode. With SaveCurrentMaterialCheck on, only the
        /// material at index is saved, and Snapshot and Save reuse the chosen name as it is. With
        /// it off, every material is saved, and both pick numbered names when a file of that name
        /// already exists.
        /// </summary>
        private readonly RadRadioButton SaveCurrentMaterialCheck, SaveAllMaterialsCheck;

        private readonly TextLabel CollectionLabel;
        /// <summary>
        /// Read-only display of MaterialsCount: 1 in current-material mode, otherwise the number of
        /// materials in the active model.
        /// </summary>
        private readonly IntegerEditBox CollectionBox;

        /// <summary>
        /// When off, Snapshot renders nothing, and its toggle handler greys out the width and
        /// height labels and boxes.
        /// </summary>
        private readonly JallaLin.UI.CheckBox SavePreview;

        private readonly TextLabel WidthLabel;
        /// <summary>
        /// Thumbnail width in pixels. It is also the horizontal term of the ratio ModelLabelSize
        /// keeps for the on-screen preview, and it starts from OptionsForm.widthBoxMG_int.
        /// </summary>
        private readonly IntegerEditBox WidthEditBox;

        private readonly TextLabel HeightLabel;
        /// <summary>
        /// Thumbnail height, paired with WidthEditBox in the same way and starting from
        /// OptionsForm.heightBoxMG_int.
        /// </summary>
        private readonly IntegerEditBox HeightEditBox;    

        /// <summary>
        /// Two-pixel rule between the Save Thumbnail checkbox and the image size rows.
        /// </summary>
        private readonly RadSeparator DividerImageSettings;

        //Model
        public Model MaterialGatheringModel;

        /// <summary>
        /// Host control the preview Model is constructed over. MaterialGatheringWindow_Leave
        /// disposes it, together with dropping the model, when the window is hidden.
        /// </summary>
        private RadLabel MaterialGatheringModelLabel;
        /// <summary>
        /// Full path of the temp file that holds the active model's current object. Load builds it,
        /// and saveMG rewrites it before reopening it into the preview. It is deleted once the
        /// preview has opened it or when the active model closes.
        /// </summary>
        private string MaterialGatheringString;

        /// <summary>
        /// Holds the active model's owner password hash while that model's password is set to an
        /// empty string for a save. It is reset to string.Empty as soon as the hash is put back, so
        /// the catch blocks restore it only while it is still non-empty.
        /// </summary>
        private string TempPWD;

        /// <summary>
        /// True once the preview has raised Opened. Cleared when the active model closes or the
        /// window is hidden, which makes the next Enter or object change call Load again.
        /// </summary>
        private bool Loaded;

        /// <summary>
        /// Background color of the active model, captured in MaterialGatheringModel_Opened and
        /// reused by Refreshing when the model uses a plain color background.
        /// </summary>
        private Color ModelColor;
        /// <summary>
        /// Lets Opened fit the view when the preview reopens. saveMG sets it false while it reopens
        /// files, so the camera it restores is not refitted.
        /// </summary>
        private bool ToFit;

        /// <summary>
        /// Background picture of the active model, captured on Opened and copied into the preview
        /// and into saved files when the background is not a plain color.
        /// </summary>
        private Picture ModelPicture;

        /// <summary>
        /// Tool and shading last chosen in the menus. They are reapplied each time the preview
        /// model opens, so a choice survives a reload.
        /// </summary>
        private object LastTool;
        private ShadingMode LastShadindMode;
        /// <summary>
        /// Model.Active.GetVersion() taken when the preview was last built or saved. Refreshing
        /// reloads the preview only when this differs or the current object has changed.
        /// </summary>
        private int ModelActiveVersion;
        /// <summary>
        /// Active model object that was current when the preview was built; compared by reference
        /// in Refreshing.
        /// </summary>
        private Object_ CurrentObject;

        /// <summary>
        /// index is the position in Model.Active.Materials of the material shown, -1 until one is
        /// first picked. framecount keeps the renderer's last reported frame count.
        /// </summary>
        private int index, framecount;

        /// <summary>
        /// warning is set and a line is appended to warnings whenever Save writes a file name
        /// containing '#'. saveMG shows the list in a WarningForm afterwards and clears warning.
        /// </summary>
        private bool warning;
        /// <summary>
        /// Lines collected by Save for the WarningForm; created once in the constructor.
        /// </summary>
        private readonly ArrayList warnings;

        /// <summary>
        /// Pictures list version seen at the last open or refresh. MaterialGatheringModel_Refreshed
        /// compares against it to notice pictures added since then.
        /// </summary>
        private int picturesVersion;

        /// <summary>
        /// Screen tips attached to the menu items below; only their caption and main text are set.
        /// </summary>
        private readonly RadOffice2007ScreenTipElement CameraDF, CameraFVTS, CameraCO, CameraCOC, CameraPAN, CameraHM, CameraM,
            CameraMXZ, CameraMZ, CameraMX, CameraSP, CameraReset, CameraTT, CameraRL;

        /// <summary>
        /// Builds every control, wires its handlers and sets the starting preview state. Menu items
        /// must exist before their Click handlers are attached, because the handlers are found by
        /// item Name, so each lookup string must equal the Name given when the item was added. The
        /// window ends disabled until model_Opened calls Enable.
        /// </summary>
        public MaterialGatheringWindow()
        {
            // Instantiate all screen tips.
            this.CameraDF = new RadOffice2007ScreenTipElement();
            this.CameraFVTS = new RadOffice2007ScreenTipElement();
            this.CameraCO = new RadOffice2007ScreenTipElement();
            this.CameraCOC = new RadOffice2007ScreenTipElement();                      
            this.CameraPAN = new RadOffice2007ScreenTipElement();
            this.CameraHM = new RadOffice2007ScreenTipElement();
            this.CameraM = new RadOffice2007ScreenTipElement();
            this.CameraMXZ = new RadOffice2007ScreenTipElement();
            this.CameraMZ = new RadOffice2007ScreenTipElement();
            this.CameraMX = new RadOffice2007ScreenTipElement();
            this.CameraSP = new RadOffice2007ScreenTipElement();
            this.CameraReset = new RadOffice2007ScreenTipElement();
            this.CameraTT = new RadOffice2007ScreenTipElement();
            this.CameraRL = new RadOffice2007ScreenTipElement();

            // Set the screen tips text properties.
            this.CameraDF.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Default_command_title;
            this.CameraDF.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Default_command_text;
            this.CameraFVTS.CaptionLabel.Text = JallaLin.Resources.Localization.Fit_View_To_Scene_command_title;
            this.CameraFVTS.MainTextLabel.Text = JallaLin.Resources.Localization.Fit_View_To_Scene_command_text;
            this.CameraCO.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_orbit_title;
            this.CameraCO.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_orbit_text;
            this.CameraCOC.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_orbit_center_title;
            this.CameraCOC.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_orbit_center_text;            
            this.CameraPAN.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_PAN_title;
            this.CameraPAN.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_PAN_text;
            this.CameraHM.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Horizontal_Plane_tool_title;
            this.CameraHM.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Horizontal_Plane_tool_text;
            this.CameraM.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Move_tool_title;
            this.CameraM.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Move_tool_text;
            this.CameraMXZ.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Move_Frontal_Plane_tool_title;
            this.CameraMXZ.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Move_Frontal_Plane_tool_text;
            this.CameraMZ.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Move_Vertical_tool_title;
            this.CameraMZ.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Move_Vertical_tool_text;
            this.CameraMX.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Move_Horizontal_tool_title;
            this.CameraMX.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Move_Horizontal_tool_text;
            this.CameraSP.CaptionLabel.Text = JallaLin.Resources.Localization.Camera_Smart_Perspective_tool_title;
            this.CameraSP.MainTextLabel.Text = JallaLin.Resources.Localization.Camera_Smart_Perspective_tool_text;
            this.CameraReset.CaptionLabel.Text = JallaLin.Resources.Localization.Camera + " " + JallaLin.Resources.Localization.Reset;
            this.CameraReset.MainTextLabel.Text = "Copy cameras settins from current View";
            this.CameraTT.CaptionLabel.Text = JallaLin.Resources.Localization.Textured_Shading_title;
            this.CameraTT.MainTextLabel.Text = JallaLin.Resources.Localization.Textured_Shading_text;
            this.CameraRL.CaptionLabel.Text = JallaLin.Resources.Localization.Realistic_Shading_title;
            this.CameraRL.MainTextLabel.Text = JallaLin.Resources.Localization.Realistic_Shading_text;

            // Camera tool menu. Each item's Tag is the Tools value that PreviewTool_Click applies,
            // and its Name is the localized key used further down to attach that handler. Text is
            // the visible label, and CheckOnClick lets the chosen tool show as checked.
            this.dropdownTools = new RadDropDownButton() 
            { 
                Image = Icons.Helper_SavetoWeb_Tools, ShowArrow = false, 
                ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), 
                Size = new Size(35, 25), ThemeName = "Palette", 
                Anchor = AnchorStyles.Right | AnchorStyles.Top 
            };
            // Header row only; it has no Tag and no Click handler.
            dropdownTools.Items.Add(new RadMenuHeaderItem()
            {
                Text = JallaLin.Resources.Localization.Tools, Font = new Font(FontFamily.GenericSerif, 10, FontStyle.Bold)
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                AutoSizeMode = RadAutoSizeMode.Auto, Name = JallaLin.Resources.Localization.Camera_orbit_title, 
                Tag = Tools.CameraOrbit, Text = "Camera orbit", DisplayStyle = DisplayStyle.ImageAndText,
                ScreenTip = this.CameraCO, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_orbit_center_title, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraOrbitCenter, Text = "Camera orbit center", 
                ScreenTip = this.CameraCOC, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_Pan, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraPan, Text = "Camera Pan", 
                ScreenTip = this.CameraPAN, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_move_XY, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraPlaneMove, Text = "Camera Horizontal Plane", 
                ScreenTip = this.CameraHM, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_move_XZ, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraFrontalMove, Text = "Camera Move Frontal Plane", 
                ScreenTip = this.CameraMXZ, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_move_X, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraHorizontalMove, Text = "Camera Move Horizontal", 
                ScreenTip = this.CameraMX, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_move_Y, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraMove, Text = "Camera Move", 
                ScreenTip = this.CameraM, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Camera_move_Z, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraVerticalMove, Text = "Camera Move Vertical", 
                ScreenTip = this.CameraMZ, CheckOnClick = true 
            });
            dropdownTools.Items.Add(new RadMenuItem() 
            { 
                Name = JallaLin.Resources.Localization.Smart_perspective, AutoSizeMode = RadAutoSizeMode.Auto, 
                Tag = Tools.CameraSmartPerspective, Text = "Camera Smart Perspective", 
                ScreenTip = this.CameraSP, CheckOnClick = true 
            });

            // Shading and camera command menu. The two shading items carry a ShadingMode Tag.
            // Realistic starts checked to match LastShadindMode's starting value.
            this.dropdownCommands = new RadDropDownButton()
            {
                Image = Icons.Helper_SavetoWeb_Commands, ShowArrow = false,
                ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1),
                Size = new Size(35, 25), ThemeName = "Palette",
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };
            this.dropdownCommands.Items.Add(new RadMenuHeaderItem()
            {
                Text = JallaLin.Resources.Localization.Rendering, Font = new Font(FontFamily.GenericSerif, 10, FontStyle.Bold)
            });
            this.dropdownCommands.Items.Add(new RadMenuItem()
            {
                Name = JallaLin.Resources.Localization.Textured_Shading_title, 
                AutoSizeMode = RadAutoSizeMode.Auto, 
                ImageAlignment = ContentAlignment.TopCenter,
                Tag = ShadingMode.Textured, ScreenTip = this.CameraTT, 
                Text = JallaLin.Resources.Localization.Textured_Shading_title, 
                CheckOnClick = true 
            });
            this.dropdownCommands.Items.Add(new RadMenuItem()
            {
                Name = JallaLin.Resources.Localization.Realistic_Shading_title, 
                AutoSizeMode = RadAutoSizeMode.Auto, 
                ImageAlignment = ContentAlignment.MiddleCenter,
                Tag = ShadingMode.Realistic, ScreenTip = this.CameraRL, 
                Text = JallaLin.Resources.Localization.Realistic_Shading_title, 
                CheckOnClick = true, IsChecked = true
            });                        
            // Separates the shading choices from the camera commands below, which have no Tag and
            // get their own Click handlers.
            this.dropdownCommands.Items.Add(new RadMenuSeparatorItem());
            this.dropdownCommands.Items.Add(new RadMenuHeaderItem()
            {
                Text = "Commands", Font = new Font(FontFamily.GenericSerif, 10, FontStyle.Bold)
            });
            // Name and Text are the same localized string, and the Click lookup below uses that
            // Name.
            this.dropdownCommands.Items.Add(new RadMenuItem() 
            { 
                AutoSizeMode = RadAutoSizeMode.Auto, 
                Name = JallaLin.Resources.Localization.Camera_default_view, 
                Text = JallaLin.Resources.Localization.Camera_default_view, 
                DisplayStyle = DisplayStyle.ImageAndText,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ScreenTip = this.CameraDF
            });
            this.dropdownCommands.Items.Add(new RadMenuItem()
            {
                AutoSizeMode = RadAutoSizeMode.Auto,
                Name = JallaLin.Resources.Localization.Fit_View_To_Scene_command_title,
                Text = "Fit View To Scene",
                DisplayStyle = DisplayStyle.ImageAndText,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ScreenTip = this.CameraFVTS
            });            
            // Copies the main view's camera into the preview through Update_Cameras.
            this.dropdownCommands.Items.Add(new RadMenuItem()
            {
                Name = "Copy From Current View", AutoSizeMode = RadAutoSizeMode.Auto,
                Text = "Copy From Current View",
                ScreenTip = this.CameraReset
            });

            // Preview options. The three check items' Names double as keys under the "MG" group of
            // Options. OpenPreviewModel reads them on the first build, and dropdownMenu_Click
            // writes them back.
            this.dropdownMenu = new RadDropDownButton()
            {
                Image = Icons.Element_Prefs, ShowArrow = false, ImageAlignment = ContentAlignment.MiddleCenter,
                Margin = new Padding(1),
                Size = new Size(24, 23), ThemeName = "Palette",
                Anchor = AnchorStyles.Right | AnchorStyles.Top
            };
            dropdownMenu.Items.Add(new RadMenuHeaderItem()
            {
                Text = "Preview options", Font = new Font(FontFamily.GenericSerif, 10, FontStyle.Bold), BackColor = System.Drawing.Color.Gray
            });
            this.dropdownMenu.Items.Add(new RadMenuItem()
            {
                Name = "Refreshing_Camera_from_view", AutoSizeMode = RadAutoSizeMode.Auto,
                Text = "Refreshing Camera from view", CheckOnClick = true
            });
            this.dropdownMenu.Items.Add(new RadMenuItem()
            {
                Name = "Fit_View_on_Refresh", AutoSizeMode = RadAutoSizeMode.Auto,
                Text = "Fit View on Refresh", CheckOnClick = true
            });
            this.dropdownMenu.Items.Add(new RadMenuItem()
            {
                Name = "Auto_Refresh_on_Edit_Object", AutoSizeMode = RadAutoSizeMode.Auto,
                Text = "Auto Refresh on Edit Object", CheckOnClick = true
            });

            // All three option items share one handler, which reads the key from the sender's
            // Name.
            this.dropdownMenu.Items["Refreshing_Camera_from_view"].Click +=
                new EventHandler(this.dropdownMenu_Click);
            this.dropdownMenu.Items["Fit_View_on_Refresh"].Click +=
                new EventHandler(this.dropdownMenu_Click);
            this.dropdownMenu.Items["Auto_Refresh_on_Edit_Object"].Click +=
                new EventHandler(this.dropdownMenu_Click);

            // Both shading items share PreviewShading_Click, which reads the mode from the item's
            // Tag.
            this.dropdownCommands.Items[JallaLin.Resources.Localization.Textured_Shading_title].Click +=
                new EventHandler(this.PreviewShading_Click);
            this.dropdownCommands.Items[JallaLin.Resources.Localization.Realistic_Shading_title].Click +=
                new EventHandler(this.PreviewShading_Click);
            this.dropdownCommands.Items[JallaLin.Resources.Localization.Camera_default_view].Click +=
                new EventHandler(this.Camera_default_view_Click);
            this.dropdownCommands.Items[JallaLin.Resources.Localization.Fit_View_To_Scene_command_title].Click +=
                new EventHandler(this.Fit_View_To_Scene_command_Click);
            this.dropdownCommands.Items["Copy From Current View"].Click +=
                new EventHandler(this.Copy_From_Current_View_Click);
          
            // Every camera tool item shares PreviewTool_Click, which reads the tool from the
            // item's Tag.
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_orbit_title].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_orbit_center_title].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_move_XY].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_Pan].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_move_Y].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_move_XZ].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_move_X].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Camera_move_Z].Click +=
                new EventHandler(this.PreviewTool_Click);
            this.dropdownTools.Items[JallaLin.Resources.Localization.Smart_perspective].Click +=
                new EventHandler(this.PreviewTool_Click);

            // Two fixed 40-pixel columns hold the tool and command buttons, and an auto-sized
            // third column holds the options button. Height and width are set by the layout
            // engine.
            this.top = new TablePanel
            {
                AutoSize = false,
                ColumnCount = 3, RowCount = 1, 
            };
            this.top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            this.top.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            this.top.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.top.Controls.Add(dropdownTools, 0, 0);
            this.top.Controls.Add(dropdownCommands, 1, 0);
            this.top.Controls.Add(dropdownMenu, 2, 0);

            // Holds only the preview label. Its starting height of 160 is replaced by the layout
            // engine on the first pass.
            this.middle = new TablePanel                           
            {
                ColumnCount = 1, Size = new Size(0, 160), 
                RowCount = 1, Dock = DockStyle.Fill, 
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top
            };

            // Disabled until MaterialGatheringModel_Opened runs, so no save can start before a
            // preview exists.
            this.save = new RadButton
            {
                AutoSize = true, MinimumSize = new Size(84, 24),
                Text = JallaLin.Resources.Localization.Save, ThemeName = "Priberix",
                Anchor = AnchorStyles.Right | AnchorStyles.Bottom,
                Image = Icons.Helper_SavetoWeb_Save, Enabled = false
            };
            this.save.Click += new EventHandler(save_Click);
            this.refresh = new RadButton
            {
                AutoSize = true, MinimumSize = new Size(84, 24),
                Text = "Refresh", ThemeName = "Priberix",
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom,
                Image = Icons.Helper_SavetoWeb_Refresh
            };
            this.refresh.Click += new EventHandler(refresh_Click);
            // previous and next keep index inside the material list. Their Enabled state is set by
            // the Enter, CurrentChanged and click handlers.
            this.previous = new RadButton
            {
                AutoSize = true, MinimumSize = new Size(64, 24),
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom,
                Image = Icons.Element_Previous,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ThemeName = "Priberix",
                TextImageRelation = TextImageRelation.ImageBeforeText
            };
            this.previous.Click += new EventHandler(previous_Click);
            this.next = new RadButton
            {
                AutoSize = true, MinimumSize = new Size(64, 24),
                Anchor = AnchorStyles.Left | AnchorStyles.Bottom,
                Image = Icons.Element_Next,
                ImageAlignment = ContentAlignment.MiddleCenter,
                ThemeName = "Priberix",
                TextImageRelation = TextImageRelation.TextBeforeImage,
            };
            this.next.Click += new EventHandler(next_Click);
            // On by default, so the starting mode saves only the shown material. Only this button
            // has a toggle handler, and that handler refreshes CollectionBox.
            this.SaveCurrentMaterialCheck = new RadRadioButton
            {
                Text = "Save current material", ForeColor = System.Drawing.Color.Black,
                RadioCheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right, TextAlignment = ContentAlignment.MiddleLeft,
                AutoSize = true, ToggleState = ToggleState.On
            };
            SaveCurrentMaterialCheck.ButtonElement.TextElement.Margin = new Padding(0, 0, 5, 0);            
            this.SaveCurrentMaterialCheck.ToggleStateChanged +=
                    new StateChangedEventHandler(SaveCurrentMaterialCheck_ToggleStateChanged);

            this.SaveAllMaterialsCheck = new RadRadioButton
            {
                Text = "Save all materials", ForeColor = System.Drawing.Color.Black,
                RadioCheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right, TextAlignment = ContentAlignment.MiddleLeft,
                AutoSize = true, ToggleState = ToggleState.Off
            };
            SaveAllMaterialsCheck.ButtonElement.TextElement.Margin = new Padding(0, 0, 5, 0);
            this.CollectionLabel = new TextLabel
                                       {
                                           Text = "Materials collected",
                                           Anchor = AnchorStyles.Right,
                                           Font = new Font(FontFamily.GenericSansSerif, 8)
                                       };
            // Display only; its value always comes from MaterialsCount.
            this.CollectionBox = new IntegerEditBox
            {
                AutoSize = true, ThemeName = "Priberix",
                Dock = DockStyle.Fill, ShortcutsEnabled = true,
                ReadOnly = true, TextAlign = HorizontalAlignment.Right
            };

            // Four 25% columns plus an 8-pixel end column, and rows of 22, 22, 22 and 10 pixels.
            this.MaterialPageLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true, ColumnCount = 5, RowCount = 4,
            };
            this.MaterialPageLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MaterialPageLayoutPanel.Controls.Add(this.SaveCurrentMaterialCheck, 2, 0);
            this.MaterialPageLayoutPanel.Controls.Add(this.SaveAllMaterialsCheck, 2, 1);
            this.MaterialPageLayoutPanel.Controls.Add(this.CollectionLabel, 0, 2);
            this.MaterialPageLayoutPanel.Controls.Add(this.CollectionBox, 1, 2);
   
            // Fixed row heights keep the page compact inside the explorer bar.
            this.MaterialPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.MaterialPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.MaterialPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.MaterialPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10.0f));

            this.MaterialPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.MaterialPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.MaterialPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.MaterialPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.MaterialPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8.0f));

            this.MaterialPageLayoutPanel.SetColumnSpan(this.SaveCurrentMaterialCheck, 2);
            this.MaterialPageLayoutPanel.SetColumnSpan(this.SaveAllMaterialsCheck, 2);
            this.MaterialPageLayoutPanel.SetColumnSpan(this.CollectionLabel, 2);
            this.MaterialPageLayoutPanel.SetColumnSpan(this.CollectionBox, 2);

            this.MaterialPageLayoutPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;


            this.MaterialPageViewPage = new RadPageViewPage
            {
                Text = " Material",
                AutoSize = true, BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill, ImageAlignment = ContentAlignment.MiddleLeft
            };
            this.MaterialPageViewPage.Controls.Add(this.MaterialPageLayoutPanel);
            this.MaterialPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MaterialPageViewPage.SuspendLayout();

            // On by default. The size controls below copy its state into Enabled when they are
            // built, so it must exist before them.
            this.SavePreview = new JallaLin.UI.CheckBox
            {
                Text = "Save Thumbnail", Margin = new Padding(0, 2, 5, 0), CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right, ToggleState = ToggleState.On
            };
            this.SavePreview.ToggleStateChanged += new StateChangedEventHandler(this.SavePreview_ToggleStateChanged);

            this.WidthLabel = new TextLabel
                                  {
                                      Text = JallaLin.Resources.Localization.Width,
                                      Enabled = SavePreview.Checked, Margin = new Padding(0, 2, 0, 1),
                                      Anchor = AnchorStyles.Right
                                  };
            // The starting value is set in the initializer, before ValueChanged is hooked, so no
            // resize runs while the preview label is still null.
            this.WidthEditBox = new IntegerEditBox
                                    {
                                        Value = OptionsForm.widthBoxMG_int, Minimum = 0,
                                        Enabled = SavePreview.Checked,
                                        AutoSize = true, Dock = DockStyle.Fill,
                                        ThemeName = "Priberix",
                                        ShortcutsEnabled = true
                                    };
            this.WidthEditBox.ValueChanged += new EventHandler(Size_ValueChanged);

            this.HeightLabel = new TextLabel
                                   {
                                       Text = JallaLin.Resources.Localization.Height,
                                       Enabled = SavePreview.Checked, Margin = new Padding(0, 1, 0, 1),
                                       Anchor = AnchorStyles.Right
                                   };
            this.HeightEditBox = new IntegerEditBox
                                     {
                                         Value = OptionsForm.heightBoxMG_int, Minimum = 0,
                                         Enabled = SavePreview.Checked,
                                         AutoSize = true, Dock = DockStyle.Fill,
                                         ThemeName = "Priberix",
                                         ShortcutsEnabled = true
                                     };
            this.HeightEditBox.ValueChanged += new EventHandler(Size_ValueChanged);

            this.DividerImageSettings = new RadSeparator
                                            {
                                                Height = 2, AutoSize = true, Dock = DockStyle.Fill,
                                                Margin = new Padding(5, 5, 5, 0), ThemeName = "Priberix"
                                            };            
            
            // Five rows: the checkbox, a 4-pixel divider spanning four columns, the "Image Size"
            // heading, the width and height pairs, and a 10-pixel spacer.
            this.PreviewPageLayoutPanel = new TableLayoutPanel
            {
                AutoSize = true, ColumnCount = 5, RowCount = 5,
            };
            this.PreviewPageLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.PreviewPageLayoutPanel.Controls.Add(this.SavePreview, 2, 0);
            this.PreviewPageLayoutPanel.Controls.Add(this.DividerImageSettings, 0, 1);
            this.PreviewPageLayoutPanel.Controls.Add(new TextLabel()
            {
                Text = "Image Size", Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
                Margin = new Padding(0,5,0,2), Anchor = AnchorStyles.Left
            }, 0, 2);
            this.PreviewPageLayoutPanel.Controls.Add(this.WidthLabel, 0, 3);
            this.PreviewPageLayoutPanel.Controls.Add(this.WidthEditBox, 1, 3);
            this.PreviewPageLayoutPanel.Controls.Add(this.HeightLabel, 2, 3);
            this.PreviewPageLayoutPanel.Controls.Add(this.HeightEditBox, 3, 3);
                      

            this.PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4.0f));
            this.PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22.0f));
            this.PreviewPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10.0f));

            this.PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
            this.PreviewPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8.0f));

            this.PreviewPageLayoutPanel.SetColumnSpan(this.SavePreview, 2);
            this.PreviewPageLayoutPanel.SetColumnSpan(this.DividerImageSettings, 4);

            this.PreviewPageViewPage = new RadPageViewPage
            {
                Text = " Thumbnail",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197), Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft
            };

            this.PreviewPageViewPage.Controls.Add(this.PreviewPageLayoutPanel);
            this.PreviewPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.PreviewPageViewPage.SuspendLayout();

            // Pages are shown as explorer-bar sections with the header collapsed. The thumbnail
            // page is added first, so it appears above the material page.
            this.MaterialGatheringPageView = new RadPageView
            {
                AutoSize = true,
                Dock = DockStyle.Fill, ThemeName = "Priberix", ViewMode = PageViewMode.ExplorerBar,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top
            };
            this.MaterialGatheringPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;            
            this.MaterialGatheringPageView.ViewElement.PositionOffset = new SizeF(0F, 1F);
            ((RadPageViewExplorerBarElement)this.MaterialGatheringPageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
            this.MaterialGatheringPageView.ViewElement.ItemSpacing = 2;
            this.MaterialGatheringPageView.SuspendLayout();
            this.MaterialGatheringPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;            
            this.MaterialGatheringPageView.Pages.Add(this.PreviewPageViewPage);
            this.MaterialGatheringPageView.Pages.Add(this.MaterialPageViewPage);
            // These handlers only swap the page's arrow icon on expand and collapse.
            this.MaterialGatheringPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(this.MaterialGatheringPageView_PageCollapsed);
            this.MaterialGatheringPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(this.MaterialGatheringPageView_PageExpanded);                      

            // The four buttons are added in the order refresh, previous, next, save.
            this.buttonpanel = new TablePanel
            {
                ColumnCount = 4, RowCount = 1,
                AutoSize = false, ThemeName = "Priberix",
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                Dock = DockStyle.Fill
            };
            this.buttonpanel.Controls.AddRange(new Control[] { this.refresh, this.previous, this.next, this.save });
            
            // Entering the window triggers the first load of the preview.
            this.Enter += new EventHandler(MaterialGatheringWindow_Enter);
            
            // The upper panel may not shrink below 237 pixels, which keeps room for the dropdown
            // row and the 37-pixel button row around the preview.
            this.topSplit = new SplitPanel
                                {
                                    AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                                    Dock = DockStyle.Fill, MinimumSize = new Size(0, 237)
                                };
            topSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            this.topSplit.SizeInfo.MinimumSize = new Size(0, 237);
            topSplit.Controls.Add(top);
            topSplit.Controls.Add(middle);
            topSplit.Controls.Add(buttonpanel);
            // Any size change of the upper panel refits the preview label to the new middle area.
            this.topSplit.SizeChanged += new EventHandler(this.middle_Resize);

            this.bottomSplit = new SplitPanel
                                   {
                                       AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top,
                                       Dock = DockStyle.Fill
                                   };
            bottomSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            // The lower panel takes whatever height the upper one leaves.
            bottomSplit.SizeInfo.SizeMode = SplitPanelSizeMode.Fill;
            bottomSplit.Controls.Add(this.MaterialGatheringPageView);

            this.splitter = new RadSplitContainer(Orientation.Horizontal) { ThemeName = "Priberix" };
                                                
            splitter.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
            // A one-pixel splitter, matched by the one-pixel overlaps the layout engine uses.
            splitter.SplitterWidth = 1;
            splitter.Controls.Add(topSplit);
            splitter.Controls.Add(bottomSplit);

            this.Controls.AddRange(new Control[] { splitter });

            // Starting preview state: the orbit-center tool and realistic shading for the first
            // open, and index -1 so Opened falls back to the first material. TempPWD starts empty,
            // meaning no password hash is held.
            this.LastTool = Tools.CameraOrbitCenter;
            this.LastShadindMode = ShadingMode.Realistic;
            this.Loaded = false;
            this.TempPWD = string.Empty;
            this.index = -1;
            this.warning = false;
            warnings = new ArrayList();
            this.ToFit = true;
            this.DoubleBuffered = false;
            Disable();
        }
        
        /// <summary>
        /// Every instance returns the one static engine, which keeps no state of its own.
        /// </summary>
        public override LayoutEngine LayoutEngine
		{
			get { return materialGatheringLayoutEngine; }
		}
		
		/// <summary>
		/// Suggested window size in pixels: 340 wide by 469 high.
		/// </summary>
		public override System.Drawing.Size RecomendedSize
		{
			get { return new System.Drawing.Size(340, 469); }
		}
		
		/// <summary>
		/// The single window created at type initialization.
		/// </summary>
		public static MaterialGatheringWindow Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// The static engine field is declared earlier in the class, so it is already set when this
		/// constructor runs. Moving this field above that one would leave LayoutEngine returning
		/// null until the engine field is initialized.
		/// </summary>
		private static readonly MaterialGatheringWindow instance = new MaterialGatheringWindow() 
		{
			Name="Material Gathering", Text=JallaLin.Resources.Localization.MaterialGathering
		};
        #endregion

        /// <summary>
        /// Moves to the following material and disables next once the last one is reached. With
        /// three materials and index 1, material 2 is applied, next is disabled, previous is
        /// enabled and index becomes 2. At index 2 the click does nothing.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            if (this.index < Model.Active.Materials.Count - 1)
            {
                this.MaterialChange(Model.Active.Materials[this.index + 1]);
                if (this.index + 1 == Model.Active.Materials.Count - 1)
                {
                    this.next.Enabled = false;
                }
                this.previous.Enabled = true;
                this.index = this.index + 1;
            }
        }

        /// <summary>
        /// Mirror of next_Click. With index 1, material 0 is applied, previous is disabled, next is
        /// enabled and index becomes 0.
        /// </summary>
        private void previous_Click(object sender, EventArgs e)
        {
            if (this.index > 0)
            {
                this.MaterialChange(Model.Active.Materials[this.index - 1]);
                if (this.index - 1 == 0)
                {
                    this.previous.Enabled = false;
                }
                this.next.Enabled = true;
                this.index = this.index - 1;
            }
        }
		
        /// <summary>
        /// Called when a model opens. It enables the window and follows material selection in the
        /// main view. Each call adds another subscription to the active model's material list.
        /// </summary>
        public void model_Opened(object sender, System.EventArgs args)
		{
            Enable();
			Model.Active.Materials.CurrentChanged += this.materials_CurrentChanged;
		}
		
		/// <summary>
		/// Resets the preview with New and removes the temp file. It also clears PathWeb, so the
		/// next save dialog starts in the settings Path, then disables the window until another
		/// model opens.
		/// </summary>
		public void model_Closed(object sender, System.EventArgs args)
		{
            if (this.MaterialGatheringModel!=null) this.MaterialGatheringModel.New();
            if(File.Exists(this.MaterialGatheringString)) File.Delete(this.MaterialGatheringString);
            Designer.Instance.PriberixSettings.PathWeb = string.Empty;
            this.Loaded = false;
            Disable();
		}

        /// <summary>
        /// Builds the preview on the first entry after a load reset. index takes the main view's
        /// current material, or 0 when none is current, and the navigation buttons follow it. With
        /// one material both are disabled; at the first of several only previous is, and at the
        /// last only next.
        /// </summary>
        private void MaterialGatheringWindow_Enter(object sender, EventArgs e)
        {
            if (!this.Loaded && Model.Active != null)
            {
                this.Load();
                this.CollectionBox.Value = MaterialsCount();
                if (Model.Active.Materials.Current != null) this.index = Model.Active.Materials.Current.Index;
                else this.index = 0;
                this.CurrentObject = Model.Active.Objects.Current;
                if (this.index == 0)
                {
                    this.previous.Enabled = false;
                }
                else
                {
                    this.previous.Enabled = true;
                }
                if (this.index == Model.Active.Materials.Count - 1)
                {
                    this.next.Enabled = false;
                }
                else
                {
                    this.next.Enabled = true;
                }
            }
        }


        /// <summary>
        /// Returns 1 when only the current material is saved and the full material count when all
        /// are saved; with no active model it returns 0.
        /// </summary>
        private int MaterialsCount()
        {
            if (Model.Active != null)
            {
                int count = 0;
                if (this.SaveCurrentMaterialCheck.ToggleState == ToggleState.On) count = 1;
                else count = Model.Active.Materials.Count;
                return count;
            }
            return 0;
        }

		/// <summary>
		/// Runs each time the preview model raises Opened. It restores the last tool and shading
		/// and captures the active model's background, then sets camera and background. It records
		/// the pictures and active-model versions, enables save, and reapplies the material at
		/// index.
		/// </summary>
		private void MaterialGatheringModel_Opened(object sender, EventArgs e)
		{
            this.MaterialGatheringModel.Tool.Current = (Tools)this.LastTool;
            this.MaterialGatheringModel.Renderer.Shading = this.LastShadindMode;
            this.ModelColor = Model.Active.Colors[Model.Active.CallIndex("Background", "Color")];
            this.ModelPicture = Model.Active.Pictures[Model.Active.CallIndex("Background", "Picture")];
            CameraList cameras = this.MaterialGatheringModel.Cameras;
            // On the first open Poll is called. With "Refreshing Camera from view" checked, the
            // main view's camera is copied in; otherwise later opens call Poll as well.
            if (!Loaded) cameras.Current.Poll();
            if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked) this.Update_Cameras();
            else if(this.Loaded) cameras.Current.Poll();
            // ToFit is false while saveMG reopens files, so a save does not refit the preview.
            if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked && this.ToFit) this.Fit_View();
            // A background color set in the options overrides the model's. Each component is
            // multiplied by 255 and truncated, so 0.5 gives 127. A -1 in any component clears the
            // preview color instead.
            if (OptionsForm.checkBackColorMG_bool)
            {
                if(OptionsForm.backColorBoxMG_Vect3.X!=-1 && OptionsForm.backColorBoxMG_Vect3.Y!=-1 && OptionsForm.backColorBoxMG_Vect3.Z!=-1)
                this.Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxMG_Vect3.X * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Z * 255)));
                else this.MaterialGatheringModel.Background.Color = null;
            }
            else
            {
                // Without that option, a plain-color background copies the model's color, and any
                // other style copies its picture.
                if (Model.Active.Background.Style == Background.Styles.PlainColor && this.ModelColor!=null) this.Background_redraw(this.ModelColor.RGB);
                else this.MaterialGatheringModel.Call("Background", "Picture", this.ModelPicture);
            }
            // Baseline for MaterialGatheringModel_Refreshed, taken after the background picture
            // may have been added.
            this.picturesVersion = this.MaterialGatheringModel.Pictures.GetListVersion();
            // The preview has opened the temp file, so it is removed here. saveMG writes it again
            // before every reopen.
            if (File.Exists(this.MaterialGatheringString))
                File.Delete(this.MaterialGatheringString);
            // Loaded is set before MaterialChange, so materials_CurrentChanged events from here on
            // are applied.
            Loaded = true;
            this.save.Enabled = true;
            // Baseline that Refreshing compares against to decide whether a reload is needed.
            ModelActiveVersion = Model.Active.GetVersion();
            // -1 means no material has been picked yet, so the first one is shown.
            if (this.index==-1) this.MaterialChange(Model.Active.Materials[0]);
            else this.MaterialChange(Model.Active.Materials[this.index]);
        }

        /// <summary>
        /// Gives every instance of every preview object the given material. Each object is made
        /// current before the inner loop, and the instance count is read after that, so it belongs
        /// to the object just selected. Both counts are re-read on each pass.
        /// </summary>
        private void MaterialChange(Material material)
        {
            for (int j = 0; j < this.MaterialGatheringModel.CallInt("Object", "GetCount"); j++)
            {
                this.MaterialGatheringModel.Objects.Current = this.MaterialGatheringModel.Objects[j];
                for (int k = 0; k < this.MaterialGatheringModel.CallInt("Instance", "GetCount"); k++)
                {
                    this.MaterialGatheringModel.Instances[this.MaterialGatheringModel.Instances[k].Index].Material = material;
                }
            }
        }

        /// <summary>
        /// Writes the active model's current object to a temp file and then opens it in the
        /// preview. Any exception is swallowed, so on failure the preview just keeps its previous
        /// state, and the owner password is put back.
        /// </summary>
        private void Load()
        {
            // With no active model there is nothing to save or preview, and the method returns at
            // once.
            if (Model.Active != null)
            {
                try
                {
                    // A non-empty owner password hash is kept in TempPWD and the password is set
                    // to an empty string. The hash is put back right after the object is written.
                    if (Model.Active.GetOwnerPasswordHash() != "")
                    {
                        this.TempPWD = Model.Active.GetOwnerPasswordHash();
                        Model.Active.SetOwnerPassword("");
                    }
                    // Temp files go in a "temp" folder next to the executable, which is created on
                    // first use.
                    if (!Directory.Exists(Application.StartupPath + "\\temp"))
                    {
                        Directory.CreateDirectory(Application.StartupPath + "\\temp");
                    }
                    // Name is the model's file name plus fileExtensionMG_string and ".kmo". For a
                    // model at C:\m\Chair.kmo this gives Application.StartupPath + \temp\Chair,
                    // then that string, then .kmo.
                    this.MaterialGatheringString = Application.StartupPath + "\\temp\\" + Path.GetFileNameWithoutExtension(Model.Active.Path) + OptionsForm.fileExtensionMG_string + ".kmo";
                    // Saves only the active model's current object, with the path quoted, not the
                    // whole model.
                    Model.Active.Call("Object", Model.Active.CallIndex("Object", "GetCurrent"), "Save", "'" + this.MaterialGatheringString + "'");
                    Model.Active.SetOwnerPassword(this.TempPWD);
                    this.TempPWD = string.Empty;
                    // Marks the active model modified after the password round trip.
                    Model.Active.CallBool("Model", "SetModified", true);
                    // Runs last, after the password is back on the active model and TempPWD is
                    // empty.
                    OpenPreviewModel();
                }
                catch
                {
                    // Restores the hash only if the failure came after it was taken; otherwise
                    // TempPWD is still empty and nothing changes.
                    if (this.TempPWD != string.Empty)
                    {
                        Model.Active.SetOwnerPassword(this.TempPWD);
                        this.TempPWD = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the preview model on first use, and otherwise reopens the temp file into the
        /// existing one.
        /// </summary>
        private void OpenPreviewModel()
        {
            if (this.MaterialGatheringModel == null)
            {
                // On the first build, the boxes and the three option items take their stored
                // values.
                this.WidthEditBox.QuietValue = OptionsForm.widthBoxMG_int;
                this.HeightEditBox.QuietValue = OptionsForm.heightBoxMG_int;
                ((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked = (bool)(Options.Instance["MG", "Refreshing_Camera_from_view"]).Value;
                ((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked = (bool)(Options.Instance["MG", "Fit_View_on_Refresh"]).Value;
                ((RadMenuItem)this.dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked = (bool)(Options.Instance["MG", "Auto_Refresh_on_Edit_Object"]).Value;
                // Starts at 0 by 0, so ModelLabelSize computes the size from scratch.
                this.MaterialGatheringModelLabel = new RadLabel(){AutoSize=false, Size=new Size(0,0)};
                this.ModelLabelSize(OptionsForm.widthBoxMG_int, OptionsForm.heightBoxMG_int);
                // The preview Model is constructed over the label. CreateControl forces the
                // label's handle to exist before it joins middle.
                this.MaterialGatheringModel = new Model(MaterialGatheringModelLabel);
                this.MaterialGatheringModelLabel.CreateControl();
                middle.Controls.Add(MaterialGatheringModelLabel);
                // The preview's password is set to an empty string before any file is opened, and
                // Experiencing is turned off.
                this.MaterialGatheringModel.SetOwnerPassword("");
                this.MaterialGatheringModel.ToolsPreferences.Experiencing = false;
                // Ready opens the temp file, Opened finishes the setup, and Refreshed watches for
                // video pictures.
                this.MaterialGatheringModel.Opened += this.MaterialGatheringModel_Opened;
                this.MaterialGatheringModel.Ready += new EventHandler(this.MaterialGatheringModel_Ready);
                this.MaterialGatheringModel.Refreshed += new EventHandler(this.MaterialGatheringModel_Refreshed);
            }
            else
            {
                // On a reopen the label is reset to 0 by 0 and resized from the boxes. A box
                // holding 0 or less falls back to the stored option before the temp file is opened
                // again.
                this.MaterialGatheringModelLabel.Size = new Size(0, 0);
                this.ModelLabelSize(this.WidthEditBox.Value > 0 ? this.WidthEditBox.Value : OptionsForm.widthBoxMG_int, this.HeightEditBox.Value > 0 ? this.HeightEditBox.Value : OptionsForm.heightBoxMG_int);
                this.MaterialGatheringModel.SetOwnerPassword("");
                this.MaterialGatheringModel.Call("Model", "Open", "'" + this.MaterialGatheringString + "'");
            }
        }

        /// <summary>
        /// Follows the main view's material selection once the preview is loaded. Only the two ends
        /// of the list touch the buttons; a middle index leaves them as they were.
        /// </summary>
        private void materials_CurrentChanged(object sender, EventArgs e)
        {
            if (this.MaterialGatheringModel != null && this.Loaded && Model.Active.Materials.Current != null)
            {
                this.MaterialChange(Model.Active.Materials.Current);
                this.index = Model.Active.Materials.Current.Index;
                if (this.index == 0)
                {
                    this.previous.Enabled = false;
                    this.next.Enabled = true;
                }
                if (this.index == Model.Active.Materials.Count - 1)
                {
                    this.next.Enabled = false;
                    this.previous.Enabled = true;
                }
            }
        }        

        /// <summary>
        /// Replaces the preview background with a plain color. Any picture is dropped, then a new
        /// Color from the preview's Colors list is assigned. When CallIndex reports no color (-1),
        /// a new Color() is assigned first. Any exception is ignored, so a failed redraw leaves the
        /// earlier background.
        /// </summary>
        private void Background_redraw(System.Drawing.Color color)
        {
            try
            {
                if (this.MaterialGatheringModel.CallIndex("Background", "Picture") != -1)
                {
                    this.MaterialGatheringModel.Background.Picture = null;
                }
                if (this.MaterialGatheringModel.CallIndex("Background", "Color") != -1)
                {
                    this.MaterialGatheringModel.Background.Color = this.MaterialGatheringModel.Colors.New(color);
                }
                else
                {
                    this.MaterialGatheringModel.Background.Color = new Color();
                    this.MaterialGatheringModel.Background.Color = this.MaterialGatheringModel.Colors.New(color);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fires once the new preview model is ready: it opens the temp file and starts watching
        /// dock state. Each Ready adds another DockStateChanging subscription.
        /// </summary>
        private void MaterialGatheringModel_Ready(object sender, EventArgs e)
        {
            ((Model)sender).Call("Model", "Open", "'" + this.MaterialGatheringString + "'");
            this.DockManager.DockStateChanging += this.MaterialGatheringWindow_Leave;
        }

        /// <summary>
        /// Records the frame count. If the Pictures list version moved since the last check, it
        /// stops every picture that reports being a video, then stores the current version.
        /// </summary>
        public void MaterialGatheringModel_Refreshed(object sender, EventArgs e)
        {
            if (this.MaterialGatheringModel != null)
            {
                this.framecount = this.MaterialGatheringModel.Renderer.GetFrameCount();
                if (this.MaterialGatheringModel.Pictures.GetListVersion() != this.picturesVersion)
                {
                    for (int j = 0; j < this.MaterialGatheringModel.CallIndex("Picture", "GetCount"); j++)
                    {
                        if (this.MaterialGatheringModel.Pictures[j].GetIsVideo())
                        {
                            this.MaterialGatheringModel.CallBool("Picture", j, "StopVideo");
                        }
                    }
                }
                this.picturesVersion = this.MaterialGatheringModel.Pictures.GetListVersion();
            }
        }
        
        /// <summary>
        /// When the window is being hidden while it has focus, the preview is torn down: Loaded is
        /// cleared, the label is disposed and the model reference is dropped. The next Enter or
        /// object change then rebuilds it through OpenPreviewModel's first-use branch.
        /// </summary>
        private void MaterialGatheringWindow_Leave(object sender, DockStateChangingEventArgs e)
        {
			if (Model.Active == null) return;
			if (e.NewDockState == DockState.Hidden && this.ContainsFocus)
            {
                Loaded = false;
                MaterialGatheringModelLabel.Dispose();
                MaterialGatheringModel = null;
            }
        }

        /// <summary>
        /// Persists one option: the item's Name is the key under the "MG" group, and its checked
        /// state is the value.
        /// </summary>
        private void dropdownMenu_Click(object sender, EventArgs e)
        {
            bool ischecked = ((RadMenuItem)sender).IsChecked;
            Options.Instance["MG", ((RadMenuItem)sender).Name].Value = ischecked;
        } 

        #region Save
        /// <summary>
        /// Enables the size controls only while thumbnails will be saved.
        /// </summary>
        private void SavePreview_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool ischecked = args.ToggleState == ToggleState.On;
            this.WidthLabel.Enabled = ischecked;
            this.WidthEditBox.Enabled = ischecked;
            this.HeightLabel.Enabled = ischecked;
            this.HeightEditBox.Enabled = ischecked;
        }
        #endregion

        #region Commands Menu

        /// <summary>
        /// Applies the clicked shading and remembers it for the next open. Tags are compared as
        /// object references, so only the clicked item keeps its check. Every other item is reset,
        /// including the command items, which have no Tag.
        /// </summary>
        private void PreviewShading_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            object o = item.Tag;
            this.MaterialGatheringModel.Renderer.Shading = (ShadingMode)o;
            this.LastShadindMode = (ShadingMode)o;
            for (int i = 0; i < this.dropdownCommands.Items.Count; i++)
            {
                if (this.dropdownCommands.Items[i].Tag != item.Tag) this.dropdownCommands.Items[i].ResetValue(RadMenuItem.CheckStateProperty);
            }
            item.ToggleState = ToggleState.On;
        }

        /// <summary>
        /// Resets the preview's first camera. With a global default set in the options, it takes
        /// that position and orientation and then fits the scene; otherwise it uses the camera's
        /// own DefaultView. Update applies the change.
        /// </summary>
        private void Camera_default_view_Click(object sender, EventArgs e)
        {
            Camera currentCamera = this.MaterialGatheringModel.Cameras[0];
            if (OptionsForm.Instance.CameraGlobalDefault)
            {
                currentCamera.Position = OptionsForm.Instance.CameraDefaultPosition;
                currentCamera.Orientation = OptionsForm.Instance.CameraDefaultOrientation;
                currentCamera.FitViewToScene();
            }
            else currentCamera.DefaultView();
            currentCamera.Update();
        }

        private void Fit_View_To_Scene_command_Click(object sender, EventArgs e)
        {
            this.Fit_View();
        }

        /// <summary>
        /// Fits camera 0 of the preview to the scene. Used by the command item, and by Opened and
        /// Refreshing when "Fit View on Refresh" is checked.
        /// </summary>
        private void Fit_View()
        {
            Camera currentCamera = this.MaterialGatheringModel.Cameras[0];
            currentCamera.FitViewToScene();
            currentCamera.Update();
        }

        private void Copy_From_Current_View_Click(object sender, EventArgs e)
        {
            this.Update_Cameras();
        }

        /// <summary>
        /// Copies nine camera settings from the main model's camera 0 to the preview's current
        /// camera. It does nothing while no preview exists.
        /// </summary>
        private void Update_Cameras()
        {
            if (this.MaterialGatheringModel != null)
            {
                this.MaterialGatheringModel.Cameras.Current.EyesSeparation = Model.Active.Cameras[0].EyesSeparation;
                this.MaterialGatheringModel.Cameras.Current.FieldOfView = Model.Active.Cameras[0].FieldOfView;
                this.MaterialGatheringModel.Cameras.Current.FrontClipDistance = Model.Active.Cameras[0].FrontClipDistance;
                this.MaterialGatheringModel.Cameras.Current.FrontClipPlane = Model.Active.Cameras[0].FrontClipPlane;
                this.MaterialGatheringModel.Cameras.Current.Orientation = Model.Active.Cameras[0].Orientation;
                this.MaterialGatheringModel.Cameras.Current.Perspective = Model.Active.Cameras[0].Perspective;
                this.MaterialGatheringModel.Cameras.Current.Position = Model.Active.Cameras[0].Position;
                this.MaterialGatheringModel.Cameras.Current.Scale = Model.Active.Cameras[0].Scale;
                this.MaterialGatheringModel.Cameras.Current.Stereo = Model.Active.Cameras[0].Stereo;
            }
        }
        #endregion

        #region Copy Menu
        /// <summary>
        /// Recounts whenever the save mode changes.
        /// </summary>
        private void SaveCurrentMaterialCheck_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            this.CollectionBox.Value = MaterialsCount();
        }

        #endregion

        #region Tools Menu
        /// <summary>
        /// Applies the clicked camera tool and remembers it for the next open. Other items are
        /// unchecked by comparing Tags as object references.
        /// </summary>
        private void PreviewTool_Click(object sender, EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;
            object o = item.Tag;
            this.MaterialGatheringModel.Tool.Current = (Tools)o;
            this.LastTool = (Tools)o;
            for (int i = 0; i < this.dropdownTools.Items.Count; i++)
            {
                if (this.dropdownTools.Items[i].Tag != item.Tag) this.dropdownTools.Items[i].ResetValue(RadMenuItem.CheckStateProperty);
            }
            item.ToggleState = ToggleState.On;
        }
        #endregion
		
		#region LayoutEngine

        /// <summary>
        /// Places every panel on each layout pass around a fixed 37-pixel button row. middle and
        /// buttonpanel take topSplit's width as it stands before this pass assigns topSplit.Width,
        /// so reordering these lines changes which width they get.
        /// </summary>
        private class MaterialGatheringLayoutEngine : LayoutEngine
		{
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{	
				// This engine is only returned by MaterialGatheringWindow, so the container is
				// always that window.
				MaterialGatheringWindow window = container as MaterialGatheringWindow;
                // top takes its preferred height and the full window width.
                window.top.Height = window.top.GetPreferredSize(Size.Empty).Height;
                window.top.Width = window.Width;
                // middle overlaps top by one pixel and fills down to the button row. With topSplit
                // 237 high and top.Bottom at 27, middle starts at 26 and is 237 - 27 - 37 = 173
                // high, so buttonpanel starts at 199.
                window.middle.Location = new Point(0, window.top.Bottom - 1);
				window.middle.Width = window.topSplit.Width;
                window.middle.Height = window.topSplit.Height - window.top.Bottom - 37;
                window.splitter.Location = new Point(0, 0);
                window.splitter.Width = window.Width;
				window.splitter.Height = window.Height;
                window.topSplit.Width = window.Width;
                // The lower panel overlaps the upper one by one pixel.
                window.bottomSplit.Location = new Point(0, window.topSplit.Bottom - 1);
                window.bottomSplit.Width = window.Width;
                window.buttonpanel.Location = new Point(0, window.middle.Bottom);
                window.buttonpanel.Width = window.topSplit.Width;
                window.buttonpanel.Height = 37;
                window.MaterialGatheringPageView.Location = new Point(0, 0);
                window.MaterialGatheringPageView.Width = window.Width;
                // The page view gets the window height minus the upper panel's height.
                window.MaterialGatheringPageView.Height = window.Height - window.topSplit.Height;
                // Both page layouts are narrowed by the vertical scroll LargeChange.
                window.MaterialPageLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                window.PreviewPageLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
                // Returning false asks the parent for no further layout pass.
                return false;
			}
		}
		#endregion

        #region Size
        /// <summary>
        /// Refits the label when the upper panel resizes; skipped before a preview exists.
        /// </summary>
        private void middle_Resize(object sender, EventArgs e)
        {
            if (this.MaterialGatheringModel != null) ModelLabelSize(this.WidthEditBox.Value, this.HeightEditBox.Value);
        }

        /// <summary>
        /// Refits the label whenever either size box changes.
        /// </summary>
        private void Size_ValueChanged(object sender, EventArgs e)
        {
            ModelLabelSize(this.WidthEditBox.Value, this.HeightEditBox.Value);
        }

        /// <summary>
        /// Fits the label inside middle at the boxes' width:height ratio, with integer division.
        /// Landscape example: middle 300x200, ratio 400x300, label 0x0. The label becomes
        /// (200*400/300 = 266, 200); 266 fits in 300, so it stays, and the margins are (300 - 266)
        /// / 2 = 17 across and 0 down.
        /// </summary>
        private void ModelLabelSize(int width, int height)
        {
            // A zero or negative side leaves the label unchanged; this also avoids dividing by
            // zero below.
            if (width <= 0 || height <= 0) return;
            // Landscape or square ratio: start from full middle height and fall back to full width
            // when that is too wide.
            if (height <= width)
            {
                if (this.MaterialGatheringModelLabel.Size.Height > this.middle.Height)
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Height * width / height, this.middle.Height);
                }
                if ((this.MaterialGatheringModelLabel.Size.Width <= this.middle.Width) && (this.MaterialGatheringModelLabel.Size.Height <= this.middle.Height))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Height * width / height, this.middle.Height);
                }
                if ((this.MaterialGatheringModelLabel.Size.Width > this.middle.Width) && (this.MaterialGatheringModelLabel.Size.Height <= this.middle.Height))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Width, this.middle.Width * height / width);
                }
                if ((this.MaterialGatheringModelLabel.Size.Width < this.middle.Width) && (this.MaterialGatheringModelLabel.Size.Height < this.middle.Height))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Height * width / height, this.middle.Height);
                }
            }
            else
            {
                // Portrait ratio. Example: ratio 300x400, middle 300x200, label 0x0. The label
                // becomes (200*300/400 = 150, 200), the next tests keep it, and the margins are 75
                // and 0.
                if ((this.MaterialGatheringModelLabel.Size.Width < this.middle.Width))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Height * width / height, this.middle.Height);
                }
                if ((this.MaterialGatheringModelLabel.Size.Width >= this.middle.Width) && (this.MaterialGatheringModelLabel.Size.Height >= this.middle.Height))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Width, this.middle.Width * height / width);
                }
                if ((this.MaterialGatheringModelLabel.Size.Height >= this.middle.Height) && (this.MaterialGatheringModelLabel.Size.Width <= this.middle.Width))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Height * width / height, this.middle.Height);
                }
                if ((this.MaterialGatheringModelLabel.Size.Height < this.middle.Height) && (this.MaterialGatheringModelLabel.Size.Width >= this.middle.Width))
                {
                    this.MaterialGatheringModelLabel.Size = new Size(this.middle.Width, this.middle.Width * height / width);
                }
            }

            // Equal margins on both sides center the label; an odd remainder is truncated.
            this.LabelSize = this.MaterialGatheringModelLabel.Size;
            this.MaterialGatheringModelLabel.Margin = new Padding((this.middle.Width - this.LabelSize.Width) / 2, (this.middle.Height - this.LabelSize.Height) / 2, (this.middle.Width - this.LabelSize.Width) / 2, (this.middle.Height - this.LabelSize.Height) / 2);
            // Repaints the label at its new size.
            this.MaterialGatheringModelLabel.Update();
        }
        #endregion

        #region Arrow
        /// <summary>
        /// Expanded pages show the vertical arrow and collapsed ones the horizontal arrow.
        /// </summary>
        private void MaterialGatheringPageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_vertical;
        }

        private void MaterialGatheringPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
        }
        #endregion

        #region Current object changed

        /// <summary>
        /// Public handler for a change of the active model's current object. With the window
        /// visible, auto-refresh checked and the preview loaded, it refreshes. Visible and not
        /// loaded with an active model, it builds the preview. A hidden window does nothing.
        /// </summary>
        public void ObjectCurrent_Changed(object sender, EventArgs args)
        {
            if (this.DockState != DockState.Hidden && ((RadMenuItem)this.dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked && this.Loaded)
            {
                Refreshing();
            }
            else if (this.DockState != DockState.Hidden && !Loaded && Model.Active != null)
            {
                Load();
                this.CollectionBox.Value = MaterialsCount();
            }
        }
        #endregion

        #region Refreshing Method
        /// <summary>
        /// Manual refresh runs the same path as auto-refresh.
        /// </summary>
        private void refresh_Click(object sender, EventArgs e)
        {
            Refreshing();
        }

        /// <summary>
        /// Reloads the preview when the active model's version or current object differ from the
        /// baselines, then sets camera and background. With "Refreshing Camera from view" checked,
        /// the camera is copied from the main view; otherwise the preview keeps its own camera
        /// across the reload.
        /// </summary>
        private void Refreshing()
        {
            if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
            {
                if (Model.Active.GetVersion() != this.ModelActiveVersion || this.CurrentObject != Model.Active.Objects.Current)
                {
                    Load();
                    this.CurrentObject = Model.Active.Objects.Current;
                }
                Update_Cameras();
                if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked) Fit_View();
            }
            else
            {                
                // The preview's camera is read before Load, so the values can be written back once
                // the reload step has run.
                double eyessep = this.MaterialGatheringModel.CallReal("Camera", "EyesSeparation");
                double fieldofview = this.MaterialGatheringModel.CallReal("Camera", "FieldOfView");
                double frontclip = this.MaterialGatheringModel.CallReal("Camera", "FrontClipDistance");
                bool frontclipplane = this.MaterialGatheringModel.CallBool("Camera", "FrontClipPlane");
                Vect3 orientation = this.MaterialGatheringModel.CallVect3("Camera", "Orientation");
                bool perspective = this.MaterialGatheringModel.CallBool("Camera", "Perspective");
                Vect3 position = this.MaterialGatheringModel.CallVect3("Camera", "Position");
                double factor = this.MaterialGatheringModel.CallReal("Camera", "Scale");
                bool stereo = this.MaterialGatheringModel.CallBool("Camera", "Stereo");
                // Same reload test as the other branch; CurrentObject is updated so the next
                // refresh compares against the new object.
                if (Model.Active.GetVersion() != this.ModelActiveVersion || this.CurrentObject != Model.Active.Objects.Current)
                {
                    Load();
                    this.CurrentObject = Model.Active.Objects.Current;
                }
                this.MaterialGatheringModel.Cameras.Current.EyesSeparation = eyessep;
                this.MaterialGatheringModel.Cameras.Current.FieldOfView = fieldofview;
                this.MaterialGatheringModel.Cameras.Current.FrontClipDistance = frontclip;
                this.MaterialGatheringModel.Cameras.Current.FrontClipPlane = frontclipplane;
                this.MaterialGatheringModel.Cameras.Current.Orientation = orientation;
                this.MaterialGatheringModel.Cameras.Current.Perspective = perspective;
                this.MaterialGatheringModel.Cameras.Current.Position = position;
                this.MaterialGatheringModel.Cameras.Current.Scale = factor;
                this.MaterialGatheringModel.Cameras.Current.Stereo = stereo;
                if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked) Fit_View();
            }
            // The background is chosen the same way as in MaterialGatheringModel_Opened.
            if (OptionsForm.checkBackColorMG_bool)
            {
                if (OptionsForm.backColorBoxMG_Vect3.X != -1 && OptionsForm.backColorBoxMG_Vect3.Y != -1 && OptionsForm.backColorBoxMG_Vect3.Z != -1)
                    this.Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxMG_Vect3.X * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Z * 255)));
                else this.MaterialGatheringModel.Background.Color = null;
            }
            else if (Model.Active.Background.Style == Background.Styles.PlainColor && this.ModelColor != null) this.Background_redraw(this.ModelColor.RGB);
            else this.MaterialGatheringModel.Call("Background", "Picture", this.ModelPicture);
            // Recounts in case the material list changed.
            this.CollectionBox.Value = MaterialsCount();
        }
        #endregion

        #region Save Method

        private void save_Click(object sender, EventArgs e)
        {
            this.saveMG();
        }

        /// <summary>
        /// Saves in one of two modes chosen by the radio pair. Both ask for a path, write into a
        /// "Materials" folder next to the chosen file, and restore the active model and the preview
        /// afterwards. Any exception goes to the catch block, which puts the password and display
        /// back and shows a warning.
        /// </summary>
        private void saveMG()
        {
            try
            {
                if (this.SaveCurrentMaterialCheck.ToggleState == ToggleState.On)
                {
                    // The dialog starts in the last save folder, PathWeb, or in the settings Path
                    // when PathWeb is empty.
                    SaveFileDialog dirposs = new SaveFileDialog
                                                 {
                                                     Filter = "KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*",
                                                     FilterIndex = 1,
                                                     InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty
                                                                            ? Designer.Instance.PriberixSettings.PathWeb
                                                                            : Designer.Instance.PriberixSettings.Path
                                                 };
                    // The cleaned material name is offered as the file name.
                    dirposs.FileName = Clean(Model.Active.Materials[this.index].Name);
                    if (dirposs.ShowDialog() == DialogResult.OK)
                    {
                        Designer.Instance.PriberixSettings.PathWeb = Path.GetDirectoryName(dirposs.FileName);
                        // Display refresh is turned off and the model window's layout suspended
                        // while temporary objects are created.
                        Model.Active.Player.RefreshDisplay = false;
                        ModelWindow.Instance.SuspendLayout();
                        if (!Directory.Exists(Path.GetDirectoryName(dirposs.FileName) + "\\Materials"))
                            Directory.CreateDirectory(Path.GetDirectoryName(dirposs.FileName) + "\\Materials");
                        this.ToFit = false;
                        this.MaterialGatheringModel.Player.RefreshDisplay = false;
                        // Cameras of both models are read here and written back after the preview
                        // is reopened.
                        Vect3 mCamPos = this.MaterialGatheringModel.CallVect3("Camera", "Position");
                        Vect3 mCamOri = this.MaterialGatheringModel.CallVect3("Camera", "Orientation");
                        double mCamFOV = this.MaterialGatheringModel.CallReal("Camera", "FieldOfView");
                        Vect3 cCamPos = Model.Active.CallVect3("Camera", "Position");
                        Vect3 cCamOri = Model.Active.CallVect3("Camera", "Orientation");
                        double cCamFOV = Model.Active.CallReal("Camera", "FieldOfView");
                        // The thumbnail path is the Materials folder plus the chosen name,
                        // fileExtensionMG_string and the chosen extension; Snapshot swaps in the
                        // image extension. For D:\out\Red.kmo this is D:\out\Materials\Red, then
                        // that string, then .kmo.
                        this.Snapshot(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + Path.GetFileNameWithoutExtension(dirposs.FileName) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName));
                        // The preview is saved to the temp file so it can be reopened after Save
                        // loads other files into it.
                        this.MaterialGatheringModel.CallBool("Model", "Save", "'" + this.MaterialGatheringString + "'");
                        Object_ obj = Model.Active.Objects.Current;
                        // Two new objects are both named DUMMY. OBJ becomes current and receives
                        // an instance of INST with the chosen material, and Save writes OBJ.
                        Object_ OBJ = Model.Active.Objects.New();
                        Object_ INST = Model.Active.Objects.New();
                        OBJ.Name = "DUMMY";
                        INST.Name = "DUMMY";
                        Model.Active.Objects.Current = OBJ;
                        Instance dummy = Model.Active.Instances.New(INST);
                        dummy.Name = "DUMMY";
                        dummy.Material = Model.Active.Materials[this.index];
                        // The password is handled as in Load.
                        if (Model.Active.GetOwnerPasswordHash() != "")
                        {
                            this.TempPWD = Model.Active.GetOwnerPasswordHash();
                            Model.Active.SetOwnerPassword("");
                        }
                        this.Save(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + Path.GetFileNameWithoutExtension(dirposs.FileName) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName), OBJ);
                        Model.Active.SetOwnerPassword(this.TempPWD);
                        this.TempPWD = string.Empty;
                        Model.Active.Objects.Current = obj;
                        Model.Active.CallBool("Model", "SetModified", true);
                        // Destroying OBJ deep-deletes INST too, as only OBJ instances it. The
                        // user's current object was restored on the line above.
                        Model.Active.Objects.Destroy(OBJ);
                        // The preview returns to the object saved to the temp file above.
                        this.MaterialGatheringModel.Call("Model", "Open", "'" + this.MaterialGatheringString + "'");
                        // New baseline taken after the dummy objects were added and destroyed, so
                        // Refreshing does not count them as a change.
                        ModelActiveVersion = Model.Active.GetVersion();
                        this.MaterialGatheringModel.Call("Camera", "Position", mCamPos);
                        this.MaterialGatheringModel.Call("Camera", "Orientation", mCamOri);
                        this.MaterialGatheringModel.Call("Camera", "FieldOfView", mCamFOV);
                        Model.Active.Call("Camera", "Position", cCamPos);
                        Model.Active.Call("Camera", "Orientation", cCamOri);
                        Model.Active.Call("Camera", "FieldOfView", cCamFOV);
                        Model.Active.Player.RefreshDisplay = true;
                        this.MaterialGatheringModel.Player.RefreshDisplay = true;
                        // The main window title is rebuilt from the restored Model.Active.Path.
                        Designer.Instance.Text = Path.GetFileName(Model.Active.Path) + " - " + Application.ProductName;
                        ModelWindow.Instance.ResumeLayout(false);
                        Model.Active.Player.RefreshDisplay = true;
                        this.ToFit = true;
                        // Shows the '#' warnings collected by Save, then clears the flag.
                        if (this.warning)
                        {
                            WarningForm warn = new WarningForm(warnings);
                            warn.ShowDialog();
                            warning = false;
                        }
                    }
                }
                else
                {
                    // Saving all materials.
                    SaveFileDialog dirposs = new SaveFileDialog
                                                 {
                                                     Filter = "KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*",
                                                     FilterIndex = 1,
                                                     InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty
                                                                            ? Designer.Instance.PriberixSettings.PathWeb
                                                                            : Designer.Instance.PriberixSettings.Path
                                                 };
                    // The default file name is the temp file's name without its extension.
                    string pname = Path.GetFileNameWithoutExtension(this.MaterialGatheringString);
                    this.ToFit = false;
                    dirposs.FileName = pname;
                    if (dirposs.ShowDialog() == DialogResult.OK)
                    {
                        Designer.Instance.PriberixSettings.PathWeb = Path.GetDirectoryName(dirposs.FileName);
                        Model.Active.Player.RefreshDisplay = false;
                        ModelWindow.Instance.SuspendLayout();
                        if (!Directory.Exists(Path.GetDirectoryName(dirposs.FileName) + "\\Materials"))
                            Directory.CreateDirectory(Path.GetDirectoryName(dirposs.FileName) + "\\Materials");
                        Vect3 mCamPos = this.MaterialGatheringModel.CallVect3("Camera", "Position");
                        Vect3 mCamOri = this.MaterialGatheringModel.CallVect3("Camera", "Orientation");
                        double mCamFOV = this.MaterialGatheringModel.CallReal("Camera", "FieldOfView");
                        Vect3 cCamPos = Model.Active.CallVect3("Camera", "Position");
                        Vect3 cCamOri = Model.Active.CallVect3("Camera", "Orientation");
                        double cCamFOV = Model.Active.CallReal("Camera", "FieldOfView");
                        // Maps the option label to an image extension; any other label leaves it
                        // empty.
                        string imageFormat = "";
                        if (OptionsForm.imageFormatBoxMG_string == "JPEG(.jpg)") imageFormat = ".jpg";
                        if (OptionsForm.imageFormatBoxMG_string == "GIF(.gif)") imageFormat = ".gif";
                        if (OptionsForm.imageFormatBoxMG_string == "PNG(.png)") imageFormat = ".png";
                        if (OptionsForm.imageFormatBoxMG_string == "TIF(.tif)") imageFormat = ".tif";
                        if (OptionsForm.imageFormatBoxMG_string == "BMP(.bmp)") imageFormat = ".bmp";
                        // Removes earlier files for each material name, so the numbered-name loops
                        // in Snapshot and Save do not fire on this run's own names.
                        foreach (Material material in Model.Active.Materials)
                        {
                            if (File.Exists(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName)))
                            {
                                File.Delete(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName));
                            }
                            if (File.Exists(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + imageFormat))
                            {
                                File.Delete(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + imageFormat);
                            }
                        }
                        // The preview is saved to the temp file before the loop changes its
                        // materials.
                        this.MaterialGatheringModel.CallBool("Model", "Save", "'" + this.MaterialGatheringString + "'");
                        foreach (Material material in Model.Active.Materials)
                        {
                            this.MaterialChange(material);
                            // Polls GetFrameCount until it reports at least one frame before
                            // taking the snapshot. DoEvents lets the window process messages
                            // between materials.
                            do
                            {
                                this.framecount = this.MaterialGatheringModel.Renderer.GetFrameCount();
                            }
                            while (this.framecount < 1);
                            this.Snapshot(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName));
                            Application.DoEvents();
                        }
                        // The current object and the tree selection are kept and restored after
                        // the dummy objects go.
                        Object_ obj = Model.Active.Objects.Current;
                        RadTreeNode node = ModelWindow.Instance.tree.SelectedNode;
                        Object_ OBJ = Model.Active.Objects.New();
                        Object_ INST = Model.Active.Objects.New();
                        OBJ.Name = "DUMMY";
                        INST.Name = "DUMMY";
                        Model.Active.Player.RefreshDisplay = false;
                        Model.Active.Objects.Current = OBJ;
                        Instance dummy = Model.Active.Instances.New(INST);
                        dummy.Name = "DUMMY";
                        if (Model.Active.GetOwnerPasswordHash() != "")
                        {
                            this.TempPWD = Model.Active.GetOwnerPasswordHash();
                            Model.Active.SetOwnerPassword("");
                        }
                        // One file per material: the dummy instance takes each material in turn
                        // and OBJ is saved. Save picks a numbered name when the file exists.
                        foreach (Material material in Model.Active.Materials)
                        {
                            dummy.Material = Model.Active.Materials[material.Index];
                            this.Save(Path.GetDirectoryName(dirposs.FileName) + "\\Materials\\" + this.Clean(material.Name) + OptionsForm.fileExtensionMG_string + Path.GetExtension(dirposs.FileName), OBJ);
                        }
                        Model.Active.SetOwnerPassword(this.TempPWD);
                        this.TempPWD = string.Empty;
                        Model.Active.Objects.Current = obj;
                        Model.Active.CallBool("Model", "SetModified", true);
                        // Destroyed only after the user's current object is current again.
                        Model.Active.Objects.Destroy(OBJ);
                        // Restores the tree selection kept above.
                        ModelWindow.Instance.tree.SelectedNode = node;
                        this.MaterialGatheringModel.Call("Model", "Open", "'" + this.MaterialGatheringString + "'");
                        ModelActiveVersion = Model.Active.GetVersion();
                        this.MaterialGatheringModel.Call("Camera", "Position", mCamPos);
                        this.MaterialGatheringModel.Call("Camera", "Orientation", mCamOri);
                        this.MaterialGatheringModel.Call("Camera", "FieldOfView", mCamFOV);
                        Model.Active.Call("Camera", "Position", cCamPos);
                        Model.Active.Call("Camera", "Orientation", cCamOri);
                        Model.Active.Call("Camera", "FieldOfView", cCamFOV);
                        Designer.Instance.Text = Path.GetFileName(Model.Active.Path) + " - " + Application.ProductName;
                        Model.Active.Player.RefreshDisplay = true;
                        ModelWindow.Instance.ResumeLayout(false);
                        this.ToFit = true;
                        if (this.warning)
                        {
                            WarningForm warn = new WarningForm(warnings);
                            warn.ShowDialog();
                            warning = false;
                        }
                    }
                }
                // Runs after either mode, including a cancelled dialog.
                this.DockManager.Refresh();
            }
            catch
            {
                // File not saved, probably because it is open
                if (this.TempPWD != string.Empty && Model.Active != null)
                {
                    // The hash is put back only while one is still held and an active model
                    // exists.
                    Model.Active.SetOwnerPassword(this.TempPWD);
                    this.TempPWD = string.Empty;
                }
                // Display refresh and the suspended layout are restored before the message is
                // shown.
                if (Model.Active != null) Model.Active.Player.RefreshDisplay = true;
                if (this.MaterialGatheringModel != null) this.MaterialGatheringModel.Player.RefreshDisplay = true;
                ModelWindow.Instance.ResumeLayout(false);
                MessageBox.Show("The file could not be saved.", Localization.Save, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Renders a thumbnail of the preview at the boxes' size when SavePreview is on, then
        /// restores camera, snapshot size and quality. Only the five listed format labels produce a
        /// file.
        /// </summary>
        private void Snapshot(string path)
        {
            if (this.SavePreview.ToggleState == ToggleState.On)
            {
                Vect3 camPreviewPos = this.MaterialGatheringModel.CallVect3("Camera", "Position");
                Vect3 camPreviewOri = this.MaterialGatheringModel.CallVect3("Camera", "Orientation");
                double camPreviewFOV = this.MaterialGatheringModel.CallReal("Camera", "FieldOfView");
                int width, height, quality;
                width = this.MaterialGatheringModel.Snapshot.Size.Width;
                height = this.MaterialGatheringModel.Snapshot.Size.Height;
                quality = this.MaterialGatheringModel.Snapshot.Quality;
                // The size comes from the boxes; the model's earlier size is saved above and
                // restored below.
                this.MaterialGatheringModel.Snapshot.Size = new Size(this.WidthEditBox.Value, this.HeightEditBox.Value);
                // Fits the scene only when "Fit View on Refresh" is checked.
                if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
                    this.MaterialGatheringModel.Cameras.Current.FitViewToScene();
                // The options' background color, when set, is applied as in Opened.
                if (OptionsForm.checkBackColorMG_bool)
                {
                    if (OptionsForm.backColorBoxMG_Vect3.X != -1 && OptionsForm.backColorBoxMG_Vect3.Y != -1 && OptionsForm.backColorBoxMG_Vect3.Z != -1)
                        this.Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColorBoxMG_Vect3.X * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Y * 255), (int)(OptionsForm.backColorBoxMG_Vect3.Z * 255)));
                    else this.MaterialGatheringModel.Background.Color = null;
                }
                // JPEG quality comes from the options; the earlier quality is restored below.
                if (OptionsForm.imageFormatBoxMG_string == "JPEG(.jpg)")
                    this.MaterialGatheringModel.Snapshot.Quality = OptionsForm.qualityBoxMG_int;
                // extra counts numbered names and is shared by every format branch.
                int extra = 0;
                if (OptionsForm.imageFormatBoxMG_string == "JPEG(.jpg)")
                {
                    if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
                    {
                        // When saving all materials, an existing image gets a numbered name. If
                        // Red + suffix + .jpg exists, the name becomes Red + suffix + (1).jpg;
                        // splitting on the suffix keeps "Red", so the next try is (2).
                        while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".jpg"))
                        {
                            extra++;
                            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ").jpg";
                        }
                    }
                    // The image is written with the format's extension in place of the model
                    // extension.
                    this.MaterialGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".jpg");
                }
                if (OptionsForm.imageFormatBoxMG_string == "GIF(.gif)")
                {
                    if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
                    {
                        while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".gif"))
                        {
                            extra++;
                            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ").gif";
                        }
                    }
                    this.MaterialGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".gif");
                }
                if (OptionsForm.imageFormatBoxMG_string == "PNG(.png)")
                {
                    if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
                    {
                        while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".png"))
                        {
                            extra++;
                            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ").png";
                        }
                    }
                    this.MaterialGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".png");
                }
                if (OptionsForm.imageFormatBoxMG_string == "TIF(.tif)")
                {
                    if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
                    {
                        while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".tif"))
                        {
                            extra++;
                            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ").tif";
                        }
                    }
                    this.MaterialGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".tif");
                }
                if (OptionsForm.imageFormatBoxMG_string == "BMP(.bmp)")
                {
                    if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
                    {
                        while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".bmp"))
                        {
                            extra++;
                            path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ").bmp";
                        }
                    }
                    this.MaterialGatheringModel.CallBool("Snapshot", "RenderToPath", Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + ".bmp");
                }
                // Puts back the size, quality and camera read at the start.
                this.MaterialGatheringModel.Snapshot.Size = new Size(width, height);
                this.MaterialGatheringModel.Snapshot.Quality = quality;
                this.MaterialGatheringModel.Call("Camera", "Position", camPreviewPos);
                this.MaterialGatheringModel.Call("Camera", "Orientation", camPreviewOri);
                this.MaterialGatheringModel.Call("Camera", "FieldOfView", camPreviewFOV);
            }
        }

        /// <summary>
        /// Writes obj from the active model as a standalone file, finished through the preview
        /// model. Model.Active.Path is pointed at the target for the save and put back at the end.
        /// </summary>
        private void Save(string path, Object_ obj)
        {
            string tempPath = Model.Active.Path;
            int extra = 0;
            // When saving all materials, an existing file gets a numbered name: Blue + suffix +
            // .kmo becomes Blue + suffix + (1).kmo, then (2).
            if (this.SaveCurrentMaterialCheck.ToggleState != ToggleState.On)
            {
                while (File.Exists(Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + Path.GetExtension(path)))
                {
                    extra++;
                    path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.RemoveEmptyEntries)[0] + OptionsForm.fileExtensionMG_string + "(" + extra.ToString() + ")" + Path.GetExtension(path);
                }
            }
            Model.Active.Path = Path.GetDirectoryName(path) + "\\" + Path.GetFileNameWithoutExtension(path) + Path.GetExtension(path);
            // Saves obj, opens that file in the preview and deletes it; the preview now holds the
            // content that is cleaned up and saved again below.
            Model.Active.Objects[obj.Index].Save("'" + Model.Active.Path + "'");
            MaterialGatheringModel.Call("Model", "Open", "'" + Model.Active.Path + "'");
            if (File.Exists(Model.Active.Path)) File.Delete(Model.Active.Path);

            // Deep-deletes the preview's current object, then every work light and realistic
            // light. The light loops run from the last index down, so each deletion leaves the
            // lower indices in place.
            this.MaterialGatheringModel.CallBool("Object", "DeepDelete", this.MaterialGatheringModel.Objects.Current);
            for (int k = this.MaterialGatheringModel.CallInt("WorkLight", "GetCount") - 1; k > -1; k--)
            {
                this.MaterialGatheringModel.WorkLights.Current = this.MaterialGatheringModel.WorkLights[k];
                this.MaterialGatheringModel.WorkLights.Delete(this.MaterialGatheringModel.WorkLights.Current);
            }
            for (int m = this.MaterialGatheringModel.CallInt("RealisticLight", "GetCount") - 1; m > -1; m--)
            {
                this.MaterialGatheringModel.RealisticLights.Current = this.MaterialGatheringModel.RealisticLights[m];
                this.MaterialGatheringModel.RealisticLights.Delete(this.MaterialGatheringModel.RealisticLights.Current);
            }
            // With a plain-color background, the picture is removed and unused pictures are
            // dropped; otherwise the captured picture is applied.
            if (Model.Active.Background.Style == Background.Styles.PlainColor)
            {
                MaterialGatheringModel.Call("Background", "Picture", null);
                MaterialGatheringModel.Pictures.DeleteAllUnused();
            }
            else this.MaterialGatheringModel.Background.Picture = this.ModelPicture;

            // Rights and creator metadata come from the options; an empty option writes an empty
            // string.
            if (OptionsForm.copyrightsBoxMG_string != "")
            {
                this.MaterialGatheringModel.SetMetadata(MetadataType.Rights, OptionsForm.copyrightsBoxMG_string);
            }
            else this.MaterialGatheringModel.SetMetadata(MetadataType.Rights, "");

            if (OptionsForm.creatorBoxMG_string != "")
            {
                this.MaterialGatheringModel.SetMetadata(MetadataType.Creator, OptionsForm.creatorBoxMG_string);
            }
            else this.MaterialGatheringModel.SetMetadata(MetadataType.Creator, "");

            // Picture quality comes from the options, and the owner password is set only when
            // enabled and non-empty.
            this.MaterialGatheringModel.PicturesQuality = OptionsForm.savePicturesQualityBoxMG_double;
            if (OptionsForm.checkPWDMG_bool && OptionsForm.pwdBoxMG_string != "")
            {
                this.MaterialGatheringModel.SetOwnerPassword(OptionsForm.pwdBoxMG_string);
            }
            else this.MaterialGatheringModel.SetOwnerPassword("");
            // Records any '#' in the file name for the WarningForm.
            if (Path.GetFileName(Model.Active.Path).Contains("#"))
            {
                this.warnings.Add("Materials: file = " + Path.GetFileName(Model.Active.Path) + "   name = " + Path.GetFileNameWithoutExtension(Model.Active.Path).Split(new string[]{OptionsForm.fileExtensionMG_string}, StringSplitOptions.None)[0]+"\r\n");
                warning = true;
            }
            // Saves over the same path, then restores the active model's path.
            this.MaterialGatheringModel.CallBool("Model", "Save", "'" + Model.Active.Path + "'");
            Model.Active.Path = tempPath;
        }

        /// <summary>
        /// Replaces each of eleven characters, / \ &gt; &lt; * . ? " | : ;, with an underscore, so
        /// "Red.Gloss/2" becomes "Red_Gloss_2". Replacing '.' keeps Path.GetExtension from cutting
        /// the name. A null input throws NullReferenceException.
        /// </summary>
        private string Clean(string input)
        {
            string channel = input.Replace('/', '_');
            channel = channel.Replace('\\', '_');
            channel = channel.Replace('>', '_');
            channel = channel.Replace('<', '_');
            channel = channel.Replace('*', '_');
            channel = channel.Replace('.', '_');
            channel = channel.Replace('?', '_');
            channel = channel.Replace('"', '_');
            channel = channel.Replace('|', '_');
            channel = channel.Replace(':', '_');
            channel = channel.Replace(';', '_');

            return channel;
        }
        #endregion

        /// <summary>
        /// Empty body; calling it does nothing.
        /// </summary>
        public void Initialize()
        {
        }

    }
}
