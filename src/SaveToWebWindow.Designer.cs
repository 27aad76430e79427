namespace JallaLin
{
    internal partial class SaveToWebWindow
     : CustomToolWindow
    {
        public SaveToWebWindow()
        {
			// Camera screen tips
			CameraDF = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraFVTS = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraCO = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraCOC = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraPAN = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraHM = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraM = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraMXZ = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraMZ = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraMX = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraSP = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraReset = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraTT = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();
			CameraRL = new Telerik.WinControls.UI.RadOffice2007ScreenTipElement();

			// CameraDF

			CameraDF.CaptionLabel.Text = Resources.Localization.Camera_Default_command_title;
			CameraDF.MainTextLabel.Text = Resources.Localization.Camera_Default_command_text;

			// CameraFVTS

			CameraFVTS.CaptionLabel.Text = Resources.Localization.Fit_View_To_Scene_command_title;
			CameraFVTS.MainTextLabel.Text = Resources.Localization.Fit_View_To_Scene_command_text;

			// CameraCO

			CameraCO.CaptionLabel.Text = Resources.Localization.Camera_orbit_title;
			CameraCO.MainTextLabel.Text = Resources.Localization.Camera_orbit_text;

			// CameraCOC

			CameraCOC.CaptionLabel.Text = Resources.Localization.Camera_orbit_center_title;
			CameraCOC.MainTextLabel.Text = Resources.Localization.Camera_orbit_center_text;

			// CameraPAN

			CameraPAN.CaptionLabel.Text = Resources.Localization.Camera_PAN_title;
			CameraPAN.MainTextLabel.Text = Resources.Localization.Camera_PAN_text;

			// CameraHM

			CameraHM.CaptionLabel.Text = Resources.Localization.Camera_Horizontal_Plane_tool_title;
			CameraHM.MainTextLabel.Text = Resources.Localization.Camera_Horizontal_Plane_tool_text;

			// CameraM

			CameraM.CaptionLabel.Text = Resources.Localization.Camera_Move_tool_title;
			CameraM.MainTextLabel.Text = Resources.Localization.Camera_Move_tool_text;

			// CameraMXZ

			CameraMXZ.CaptionLabel.Text = Resources.Localization.Camera_Move_Frontal_Plane_tool_title;
			CameraMXZ.MainTextLabel.Text = Resources.Localization.Camera_Move_Frontal_Plane_tool_text;

			// CameraMZ

			CameraMZ.CaptionLabel.Text = Resources.Localization.Camera_Move_Vertical_tool_title;
			CameraMZ.MainTextLabel.Text = Resources.Localization.Camera_Move_Vertical_tool_text;

			// CameraMX

			CameraMX.CaptionLabel.Text = Resources.Localization.Camera_Move_Horizontal_tool_title;
			CameraMX.MainTextLabel.Text = Resources.Localization.Camera_Move_Horizontal_tool_text;

			// CameraSP

			CameraSP.CaptionLabel.Text = Resources.Localization.Camera_Smart_Perspective_tool_title;
			CameraSP.MainTextLabel.Text = Resources.Localization.Camera_Smart_Perspective_tool_text;

			CameraReset.CaptionLabel.Text = Resources.Localization.Camera + " " + Resources.Localization.Reset;
			CameraReset.MainTextLabel.Text = "Copy cameras settins from current View";

			// CameraTT

			CameraTT.CaptionLabel.Text = Resources.Localization.Textured_Shading_title;
			CameraTT.MainTextLabel.Text = Resources.Localization.Textured_Shading_text;

			// CameraRL

			CameraRL.CaptionLabel.Text = Resources.Localization.Realistic_Shading_title;
			CameraRL.MainTextLabel.Text = Resources.Localization.Realistic_Shading_text;

			#region top
			dropdownTools = new Telerik.WinControls.UI.RadDropDownButton
			{
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
				Image = Resources.Icons.Helper_SavetoWeb_Tools,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				Margin = new System.Windows.Forms.Padding(1),
				ShowArrow = false,
				Size = new System.Drawing.Size(35, 25),
				ThemeName = "Palette",
			};
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuHeaderItem
			{
				Text = Resources.Localization.Tools,
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10, System.Drawing.FontStyle.Bold),
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Name = Resources.Localization.Camera_orbit_title,
				Tag = Tools.CameraOrbit,
				Text = "Camera orbit",
				DisplayStyle = Telerik.WinControls.DisplayStyle.ImageAndText,
				ScreenTip = CameraCO,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_orbit_center_title,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraOrbitCenter,
				Text = "Camera orbit center",
				ScreenTip = CameraCOC,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_Pan,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraPan,
				Text = "Camera Pan",
				ScreenTip = CameraPAN,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_move_XY,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraPlaneMove,
				Text = "Camera Horizontal Plane",
				ScreenTip = CameraHM,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_move_XZ,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraFrontalMove,
				Text = "Camera Move Frontal Plane",
				ScreenTip = CameraMXZ,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_move_X,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraHorizontalMove,
				Text = "Camera Move Horizontal",
				ScreenTip = CameraMX,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_move_Y,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraMove,
				Text = "Camera Move",
				ScreenTip = CameraM,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Camera_move_Z,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraVerticalMove,
				Text = "Camera Move Vertical",
				ScreenTip = CameraMZ,
				CheckOnClick = true,
			});
			dropdownTools.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Smart_perspective,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Tag = Tools.CameraSmartPerspective,
				Text = "Camera Smart Perspective",
				ScreenTip = CameraSP,
				CheckOnClick = true,
			});
			dropdownCommands = new Telerik.WinControls.UI.RadDropDownButton
			{
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
				Image = Resources.Icons.Helper_SavetoWeb_Commands,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				Margin = new System.Windows.Forms.Padding(1),
				ShowArrow = false,
				Size = new System.Drawing.Size(35, 25),
				ThemeName = "Palette",
			};
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuHeaderItem
			{
				Text = Resources.Localization.Rendering,
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10, System.Drawing.FontStyle.Bold),
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Textured_Shading_title,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				ImageAlignment = System.Drawing.ContentAlignment.TopCenter,
				Tag = ShadingMode.Textured,
				ScreenTip = CameraTT,
				Text = Resources.Localization.Textured_Shading_title,
				CheckOnClick = true,
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = Resources.Localization.Realistic_Shading_title,
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				Tag = ShadingMode.Realistic,
				ScreenTip = CameraRL,
				Text = Resources.Localization.Realistic_Shading_title,
				CheckOnClick = true,
				IsChecked = true,
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuSeparatorItem());
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuHeaderItem
			{
				Text = "Commands",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10, System.Drawing.FontStyle.Bold),
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Name = Resources.Localization.Camera_default_view,
				Text = Resources.Localization.Camera_default_view,
				DisplayStyle = Telerik.WinControls.DisplayStyle.ImageAndText,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				ScreenTip = CameraDF,
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Name = Resources.Localization.Fit_View_To_Scene_command_title,
				Text = "Fit View To Scene",
				DisplayStyle = Telerik.WinControls.DisplayStyle.ImageAndText,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				ScreenTip = CameraFVTS,
			});
			dropdownCommands.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Copy From Current View",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Copy From Current View",
				ScreenTip = CameraReset,
			});


			dropdownMenu = new Telerik.WinControls.UI.RadDropDownButton
			{
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
				Image = Resources.Icons.Element_Prefs,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter,
				Margin = new System.Windows.Forms.Padding(1),
				ShowArrow = false,
				Size = new System.Drawing.Size(24, 23),
				ThemeName = "Palette",
			};
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuHeaderItem
			{
				Text = "Preview options",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10, System.Drawing.FontStyle.Bold),
				BackColor = System.Drawing.Color.Gray,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Refreshing_Camera_from_view",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Refreshing Camera from view",
				CheckOnClick = true,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Fit_View_on_Refresh",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Fit View on Refresh",
				CheckOnClick = true,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Refreshing_only_current_Object",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Refreshing only current Object",
				CheckOnClick = true,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Auto_Refresh_on_Edit_Object",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Auto Refresh on Edit Object",
				CheckOnClick = true,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Get_name_from_Object",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Get name from Object",
				CheckOnClick = true,
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuHeaderItem
			{
				Text = "Save To Web options",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10, System.Drawing.FontStyle.Bold),
			});
			dropdownMenu.Items.Add(new Telerik.WinControls.UI.RadMenuItem
			{
				Name = "Reset_Values_to_default",
				AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.Auto,
				Text = "Reset Values to default",
			});
			dropdownMenu.Items["Refreshing_Camera_from_view"].Click += dropdownMenu_Click;
			dropdownMenu.Items["Fit_View_on_Refresh"].Click += dropdownMenu_Click;
			dropdownMenu.Items["Refreshing_only_current_Object"].Click += dropdownMenu_Click;
			dropdownMenu.Items["Auto_Refresh_on_Edit_Object"].Click += dropdownMenu_Click;
			dropdownMenu.Items["Get_name_from_Object"].Click += dropdownMenu_Click;
			dropdownMenu.Items["Reset_Values_to_default"].Click += dropdownMenu_Click;

			dropdownCommands.Items[Resources.Localization.Textured_Shading_title].Click += PreviewShading_Click;
			dropdownCommands.Items[Resources.Localization.Realistic_Shading_title].Click += PreviewShading_Click;
			dropdownCommands.Items[Resources.Localization.Camera_default_view].Click += Camera_default_view_Click;
			dropdownCommands.Items[Resources.Localization.Fit_View_To_Scene_command_title].Click += Fit_View_To_Scene_command_Click;
			dropdownCommands.Items["Copy From Current View"].Click += Copy_From_Current_View_Click;

			dropdownTools.Items[1].Click += PreviewTool_Click;
			dropdownTools.Items[2].Click += PreviewTool_Click;
			dropdownTools.Items[3].Click += PreviewTool_Click;
			dropdownTools.Items[4].Click += PreviewTool_Click;
			dropdownTools.Items[5].Click += PreviewTool_Click;
			dropdownTools.Items[6].Click += PreviewTool_Click;
			dropdownTools.Items[7].Click += PreviewTool_Click;
			dropdownTools.Items[8].Click += PreviewTool_Click;
			dropdownTools.Items[9].Click += PreviewTool_Click;
            #region top panel
            top = new UI.TablePanel
			{
				AutoSize = false,
				ColumnCount = 3,
				RowCount = 1,
			};
			top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40f));
			top.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));

			top.Controls.Add(dropdownTools, 0, 0);
			top.Controls.Add(dropdownCommands, 1, 0);
			top.Controls.Add(dropdownMenu, 2, 0);

            middle = new UI.TablePanel
			{
				ColumnCount = 1,
				Size = new System.Drawing.Size(0, 160),
				RowCount = 1,
				Dock = System.Windows.Forms.DockStyle.Fill,
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
			};

			save = new Telerik.WinControls.UI.RadButton
			{
				AutoSize = true,
				MinimumSize = new System.Drawing.Size(84, 24),
				Text = Resources.Localization.Save,
				ThemeName = "Priberix",
				Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right,
				Image = Resources.Icons.Helper_SavetoWeb_Save,
				Enabled = false
			};
			save.Click += save_Click;

			refresh = new Telerik.WinControls.UI.RadButton
			{
				AutoSize = true,
				MinimumSize = new System.Drawing.Size(84, 24),
				Text = "Refresh",
				ThemeName = "Priberix",
				Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left,
				Image = Resources.Icons.Helper_SavetoWeb_Refresh
			};
			refresh.Click += refresh_Click;


			SaveModelObjectCheck = new UI.CheckBox
            {
				Text = "Save Model",
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				ToggleState = Telerik.WinControls.Enumerations.ToggleState.On
			};

			NameLabel = new UI.TextLabel
			{
				Text = "File Name",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f),
                Anchor = System.Windows.Forms.AnchorStyles.Right
			};

			NameBox = new UI.TextBox
			{
				AutoSize = true,
				ThemeName = "Priberix",
				Dock = System.Windows.Forms.DockStyle.Fill,
				ShortcutsEnabled = true
			};

			TitleLabel = new UI.TextLabel
			{
				Text = Resources.Localization.Title,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
                Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f)
			};

			TitleBox = new UI.TextBox
			{
				AutoSize = true,
				ThemeName = "Priberix",
				Dock = System.Windows.Forms.DockStyle.Fill,
				ShortcutsEnabled = true
			};

			DividerName = new Telerik.WinControls.UI.RadSeparator
			{
				Height = 2,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				Margin = new System.Windows.Forms.Padding(5, 0, 5, 5),
				ThemeName = "Priberix"
			};

			ModelPageLayoutPanel = new System.Windows.Forms.TableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 4,
				RowCount = 5
			};
			ModelPageLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ModelPageLayoutPanel.Controls.Add(SaveModelObjectCheck, 1, 0);
			ModelPageLayoutPanel.Controls.Add(DividerName, 0, 1);
			ModelPageLayoutPanel.Controls.Add(NameLabel, 0, 2);
			ModelPageLayoutPanel.Controls.Add(NameBox, 1, 2);
			ModelPageLayoutPanel.Controls.Add(TitleLabel, 0, 3);
			ModelPageLayoutPanel.Controls.Add(TitleBox, 1, 3);

			ModelPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			ModelPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4f));
			ModelPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			ModelPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			ModelPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10f));

			ModelPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));
			ModelPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));
			ModelPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));
			ModelPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10));

			ModelPageLayoutPanel.SetColumnSpan(SaveModelObjectCheck, 2);
			ModelPageLayoutPanel.SetColumnSpan(NameBox, 2);
			ModelPageLayoutPanel.SetColumnSpan(TitleBox, 2);
			ModelPageLayoutPanel.SetColumnSpan(DividerName, 4);

			ModelPageLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;


			ModelPageViewPage = new Telerik.WinControls.UI.RadPageViewPage
			{
				Text = " Model",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = System.Windows.Forms.DockStyle.Fill,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft,
			};
			ModelPageViewPage.Controls.Add(ModelPageLayoutPanel);
			ModelPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ModelPageViewPage.SuspendLayout();

			SavePreview = new UI.CheckBox
			{
				Text = "Save Thumbnail",
				Margin = new System.Windows.Forms.Padding(0, 2, 0, 0),
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				ToggleState = Telerik.WinControls.Enumerations.ToggleState.On
			};
			SavePreview.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(SavePreview_ToggleStateChanged);

			WidthLabel = new UI.TextLabel
			{
				Text = Resources.Localization.Width,
				Enabled = SavePreview.Checked,
				Margin = new System.Windows.Forms.Padding(0, 2, 0, 1),
				Anchor = System.Windows.Forms.AnchorStyles.Right
			};

			WidthEditBox = new UI.IntegerEditBox
			{
				Value = OptionsForm.widthEditBox_int,
				Minimum = 0,
				Enabled = SavePreview.Checked,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				ThemeName = "Priberix",
				ShortcutsEnabled = true,
			};

			HeightLabel = new UI.TextLabel
			{
				Text = Resources.Localization.Height,
				Enabled = SavePreview.Checked,
				Margin = new System.Windows.Forms.Padding(0, 1, 0, 1),
				Anchor = System.Windows.Forms.AnchorStyles.Right
			};

			HeightEditBox = new UI.IntegerEditBox
			{
				Value = OptionsForm.heightEditBox_int,
				Minimum = 0,
				Enabled = SavePreview.Checked,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				ThemeName = "Priberix",
				ShortcutsEnabled = true,
			};

			DividerImageSettings = new Telerik.WinControls.UI.RadSeparator
			{
				Height = 2,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				Margin = new System.Windows.Forms.Padding(5, 5, 5, 0),
				ThemeName = "Priberix"
			};

			PreviewPageLayoutPanel = new System.Windows.Forms.TableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 5,
				RowCount = 5
			};
			PreviewPageLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			PreviewPageLayoutPanel.Controls.Add(SavePreview, 2, 0);
			PreviewPageLayoutPanel.Controls.Add(DividerImageSettings, 0, 1);
			PreviewPageLayoutPanel.Controls.Add(new UI.TextLabel
			{
				Text = "Image Size",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f, System.Drawing.FontStyle.Bold),
				Margin = new System.Windows.Forms.Padding(0, 5, 0, 2),
				Anchor = System.Windows.Forms.AnchorStyles.Left
			}, 0, 2);

			PreviewPageLayoutPanel.Controls.Add(WidthLabel, 0, 3);
			PreviewPageLayoutPanel.Controls.Add(WidthEditBox, 1, 3);
			PreviewPageLayoutPanel.Controls.Add(HeightLabel, 2, 3);
			PreviewPageLayoutPanel.Controls.Add(HeightEditBox, 3, 3);

			PreviewPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			PreviewPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4f));
			PreviewPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			PreviewPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			PreviewPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10f));

			PreviewPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			PreviewPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			PreviewPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			PreviewPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			PreviewPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10));

			PreviewPageLayoutPanel.SetColumnSpan(SavePreview, 2);
			PreviewPageLayoutPanel.SetColumnSpan(DividerImageSettings, 5);

			PreviewPageViewPage = new Telerik.WinControls.UI.RadPageViewPage
			{
				Text = " Thumbnail",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = System.Windows.Forms.DockStyle.Fill,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft,

			};
			PreviewPageViewPage.Controls.Add(PreviewPageLayoutPanel);
			PreviewPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			PreviewPageViewPage.SuspendLayout();

			CheckSaveWebPage = new UI.CheckBox
			{
				Text = "Save Web Page",
				ToggleState = Telerik.WinControls.Enumerations.ToggleState.On,
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Margin = new System.Windows.Forms.Padding(0, 0, 0, 0),
				Anchor = System.Windows.Forms.AnchorStyles.Right,
			};

			#region WebPage
			TollsLabel = new UI.TextLabel
			{
				Text = "Elements",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f, System.Drawing.FontStyle.Bold),
			};

			DefaultTool = new UI.TextLabel
			{
				Text = "Default tool",
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Margin = new System.Windows.Forms.Padding(0, 0, 0, 0)
			};
			DefaultToolBox = new Telerik.WinControls.UI.RadComboBox
			{
				Text = OptionsForm.defaultToolBox_string,
				MinimumSize = new System.Drawing.Size(20, 0),
				ThemeName = "Priberix",
				Dock = System.Windows.Forms.DockStyle.Fill,
				AutoSize = true
			};
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Null", Name = "Null" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Orbit Center", Name = "Orbit Center" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Orbit", Name = "Orbit" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Rotate", Name = "Rotate" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Pan", Name = "Pan" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Natural Move", Name = "Natural Move" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Walk", Name = "Walk" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Instance Rotate", Name = "Instance Rotate" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Move Horizontal", Name = "Move Horizontal" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Move Vertical", Name = "Move Vertical" });
			DefaultToolBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Size", Name = "Size" });

			DefaultShading = new UI.TextLabel
			{
				Text = "Default Shading Mode",
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Margin = new System.Windows.Forms.Padding(0, 0, 0, 0)
			};
			DefaultShadingBox = new Telerik.WinControls.UI.RadComboBox
			{
				Text = OptionsForm.defaultShadingBox_string,
				MinimumSize = new System.Drawing.Size(20, 0),
				ThemeName = "Priberix",
				Dock = System.Windows.Forms.DockStyle.Fill,
				AutoSize = true
			};
			DefaultShadingBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Realistic", Name = "Realistic" });
			DefaultShadingBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Wireframe", Name = "Wireframe" });
			DefaultShadingBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Solid", Name = "Solid" });
			DefaultShadingBox.Items.Add(new Telerik.WinControls.UI.RadComboBoxItem() { Text = "Textured", Name = "Textured" });

			ViewSize = new Telerik.WinControls.UI.RadRadioButton
			{
				Text = "Use View settings",
				ForeColor = System.Drawing.Color.Black,
				RadioCheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				TextAlignment = System.Drawing.ContentAlignment.MiddleLeft,
				AutoSize = true
			};
			ViewSize.ButtonElement.TextElement.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);

			PlayerSize = new Telerik.WinControls.UI.RadRadioButton
			{
				Text = "Set Player size",
				ForeColor = System.Drawing.Color.Black,
				RadioCheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				TextAlignment = System.Drawing.ContentAlignment.MiddleLeft,
				AutoSize = true
			};
			PlayerSize.ButtonElement.TextElement.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);

			WebWidthLabel = new UI.TextLabel
			{
				Text = Resources.Localization.Width,
				Margin = new System.Windows.Forms.Padding(0, 1, 0, 0),
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Enabled = PlayerSize.IsChecked
			};

			WidthBox = new UI.IntegerEditBox
			{
				Minimum = 10,
				Maximum = 2000,
				Value = OptionsForm.widthSize_int,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				ThemeName = "Priberix",
				ShortcutsEnabled = true,
				Enabled = PlayerSize.IsChecked
			};
			WidthBox.ValueChanged += Size_ValueChanged;

			WebHeightLabel = new UI.TextLabel
			{
				Text = Resources.Localization.Height,
				Margin = new System.Windows.Forms.Padding(0, 1, 0, 0),
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Enabled = PlayerSize.IsChecked
			};

			HeightBox = new UI.IntegerEditBox
			{
				Minimum = 10,
				Maximum = 2000,
				Value = OptionsForm.heightSize_int,
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				ThemeName = "Priberix",
				ShortcutsEnabled = true,
				Enabled = PlayerSize.IsChecked
			};
			HeightBox.ValueChanged += Size_ValueChanged;

			IncludeTools = new UI.CheckBox
			{
				Text = "Include Tools",
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Checked = true
			};

			IncludeCommands = new UI.CheckBox
			{
				Text = "Include Commands",
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Checked = true
			};

			IncludeShadings = new UI.CheckBox
			{
				Text = "Include Shading Modes",
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				Checked = true
			};

			CatalogueLabel = new UI.CheckBox
			{
				Text = "Include Catalogues",
				Anchor = System.Windows.Forms.AnchorStyles.Right,
				CheckAlignment = System.Drawing.ContentAlignment.MiddleRight,
				Checked = true
			};

			CataloguesButton = new Telerik.WinControls.UI.RadButton
			{
				AutoSize = true,
				MinimumSize = new System.Drawing.Size(84, 24),
				Text = "Catalogues",
				ThemeName = "Priberix",
				Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right
			};
			CataloguesButton.Click +=CataloguesButton_Click;

			DividerTools = new Telerik.WinControls.UI.RadSeparator
			{
				Height = 2,
				Dock = System.Windows.Forms.DockStyle.Fill,
				Margin = new System.Windows.Forms.Padding(5, 5, 5, 0),
				ThemeName = "Priberix"
			};

			DividerCommands = new Telerik.WinControls.UI.RadSeparator
			{
				Height = 2,
				Dock = System.Windows.Forms.DockStyle.Fill,
				Margin = new System.Windows.Forms.Padding(5, 5, 5, 0),
				ThemeName = "Priberix"
			};

			WebPageLayoutPanel = new System.Windows.Forms.TableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 5,
				RowCount = 16,
			};
			WebPageLayoutPanel.Controls.Add(CheckSaveWebPage, 2, 0);
			WebPageLayoutPanel.Controls.Add(DividerTools, 0, 1);
			WebPageLayoutPanel.Controls.Add(new UI.TextLabel
			{
				Text = "Player Size",
				Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f, System.Drawing.FontStyle.Bold),
				Anchor = System.Windows.Forms.AnchorStyles.Left
			}, 0, 2);
			WebPageLayoutPanel.Controls.Add(ViewSize, 2, 3);
			WebPageLayoutPanel.Controls.Add(PlayerSize, 2, 4);

			WebPageLayoutPanel.Controls.Add(WebWidthLabel, 0, 5);
			WebPageLayoutPanel.Controls.Add(WidthBox, 1, 5);
			WebPageLayoutPanel.Controls.Add(WebHeightLabel, 2, 5);
			WebPageLayoutPanel.Controls.Add(HeightBox, 3, 5);

			WebPageLayoutPanel.Controls.Add(DividerCommands, 0, 6);

			WebPageLayoutPanel.Controls.Add(TollsLabel, 0, 7);
			WebPageLayoutPanel.Controls.Add(IncludeTools, 2, 8);
			WebPageLayoutPanel.Controls.Add(IncludeCommands, 2, 9);
			WebPageLayoutPanel.Controls.Add(IncludeShadings, 2, 10);

			WebPageLayoutPanel.Controls.Add(DefaultTool, 1, 11);
			WebPageLayoutPanel.Controls.Add(DefaultToolBox, 2, 11);
			WebPageLayoutPanel.Controls.Add(DefaultShading, 0, 12);
			WebPageLayoutPanel.Controls.Add(DefaultShadingBox, 2, 12);

			WebPageLayoutPanel.Controls.Add(CatalogueLabel, 2, 13);
			WebPageLayoutPanel.Controls.Add(CataloguesButton, 2, 14);

			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25f));
			WebPageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10f));


			WebPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			WebPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			WebPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			WebPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25));
			WebPageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10));

			WebPageLayoutPanel.SetColumnSpan(CheckSaveWebPage, 2);
			WebPageLayoutPanel.SetColumnSpan(ViewSize, 2);
			WebPageLayoutPanel.SetColumnSpan(PlayerSize, 2);
			WebPageLayoutPanel.SetColumnSpan(DividerTools, 5);
			WebPageLayoutPanel.SetColumnSpan(DividerCommands, 5);
			WebPageLayoutPanel.SetColumnSpan(IncludeTools, 2);
			WebPageLayoutPanel.SetColumnSpan(IncludeCommands, 2);
			WebPageLayoutPanel.SetColumnSpan(IncludeShadings, 2);
			WebPageLayoutPanel.SetColumnSpan(DefaultToolBox, 2);
			WebPageLayoutPanel.SetColumnSpan(DefaultShadingBox, 2);
			WebPageLayoutPanel.SetColumnSpan(DefaultShading, 2);
			WebPageLayoutPanel.SetColumnSpan(CatalogueLabel, 2);
			WebPageLayoutPanel.SetColumnSpan(CataloguesButton, 2);

			WebPageViewPage = new Telerik.WinControls.UI.RadPageViewPage
			{
				Text = " Web Page",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = System.Windows.Forms.DockStyle.Fill,
				ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft,

			};
			WebPageViewPage.Controls.Add(WebPageLayoutPanel);
			WebPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			WebPageViewPage.SuspendLayout();

			#endregion

			#region Pages collapsable

			SaveToWebPageView = new Telerik.WinControls.UI.RadPageView
			{
				AutoSize = true,
				Dock = System.Windows.Forms.DockStyle.Fill,
				ThemeName = "Priberix",

				ViewMode = Telerik.WinControls.UI.PageViewMode.ExplorerBar,
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
			};

			SaveToWebPageView.ViewElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
			SaveToWebPageView.ViewElement.PositionOffset = new System.Drawing.SizeF(0F, 1F);
			((Telerik.WinControls.UI.RadPageViewExplorerBarElement)(SaveToWebPageView.GetChildAt(0))).ContentSizeMode = Telerik.WinControls.UI.ExplorerBarContentSizeMode.AutoSizeToBestFit;
			SaveToWebPageView.ViewElement.ItemSpacing = 2;
			SaveToWebPageView.SuspendLayout();

			SaveToWebPageView.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
			SaveToWebPageView.Pages.Add(WebPageViewPage);
			SaveToWebPageView.Pages.Add(PreviewPageViewPage);
			SaveToWebPageView.Pages.Add(ModelPageViewPage);

			SaveToWebPageView.PageCollapsed += SaveToWebPageView_PageCollapsed;
			SaveToWebPageView.PageExpanded += SaveToWebPageView_PageExpanded;
			#endregion
			#endregion

			#region two buttons panel
			buttonpanel = new UI.TablePanel
			{
				ColumnCount = 2,
				RowCount = 1,
				AutoSize = false,
				ThemeName = "Priberix",
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
				Dock = System.Windows.Forms.DockStyle.Fill,
			};
			buttonpanel.Controls.AddRange(new System.Windows.Forms.Control[] { refresh, save });
			this.Enter += new System.EventHandler(SaveToWebWindow_Enter);
			#endregion

			#region split settings/buttons and page
			topSplit = new Telerik.WinControls.UI.SplitPanel
			{
				AutoSize = true,
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
				Dock = System.Windows.Forms.DockStyle.Fill,
				MinimumSize = new System.Drawing.Size(0, 237),
			};
			topSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
			topSplit.SizeInfo.MinimumSize = new System.Drawing.Size(0, 237);
			topSplit.Controls.Add(top);
			topSplit.Controls.Add(middle);
			topSplit.Controls.Add(buttonpanel);
			#endregion

			#region
			topSplit.SizeChanged += middle_Resize;
			bottomSplit = new Telerik.WinControls.UI.SplitPanel
			{
				AutoSize = true,
				Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
				Dock = System.Windows.Forms.DockStyle.Fill,
			};
			bottomSplit.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
			bottomSplit.SizeInfo.SizeMode = Telerik.WinControls.UI.Docking.SplitPanelSizeMode.Fill;
			bottomSplit.Controls.Add(SaveToWebPageView);

			#endregion

			#region Whole Window split
			splitter = new Telerik.WinControls.UI.RadSplitContainer(System.Windows.Forms.Orientation.Horizontal);
			splitter.ThemeName = "Priberix";
			splitter.SplitPanelElement.Fill.BackColor = System.Drawing.Color.Gray;
			splitter.SplitterWidth = 1;
			splitter.Controls.Add(topSplit);
			splitter.Controls.Add(bottomSplit);
			this.Controls.Add(splitter);
			#endregion

			#endregion

			LastTool = Tools.CameraOrbitCenter;
			LastShadindMode = ShadingMode.Realistic;
			Loaded = false;
			RefreshModeChanged = false;

			DoubleBuffered = false;
			Disable();
		}
    }
}
