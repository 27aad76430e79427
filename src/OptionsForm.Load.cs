/*
 * Fills the options dialog from stored settings when it loads, then copies later edits from its
 * controls into backing fields of the form. OptionsForm_Load reads some values from
 * Options.Instance by section and key and others from fields of the partial class. After setting
 * each toggle it sets the Enabled state of the controls that depend on it. The file, OG and MG
 * password groups all go through changePassword_function, which recolours their labels and stores
 * a confirmed password through a ref field. Most other handlers copy one control's state into one
 * field, while the background-colour box parses its text into backColor on a 0 to 1 scale.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JallaLin;
using JallaLin.UI;
using JallaLin.Resources;
using Telerik.WinControls.Themes;

namespace JallaLin
{
	partial class OptionsForm : Telerik.WinControls.UI.RadForm
	{
		/// <summary>
		/// Runs once when the form loads and sets every page's controls before the user sees them.
		/// Reads from Options.Instance use casts such as (int), (bool) and (double), which are
		/// unboxing conversions: the stored object must be exactly that type, so a boxed int under
		/// a double key, or a null Value, throws here and stops the rest of the load. The later
		/// Enabled assignments read the toggles set just above them, so the order of these groups
		/// matters.
		/// </summary>
		private void OptionsForm_Load(object sender, System.EventArgs e)
		{
			this.ThemeName = "Priberix";
            // Selects the first node of the page tree, so the tree must already hold at least one
            // node or the indexer throws.
            tree.SelectedNode = (tree.Nodes)[0];

			// Directory 
			directoryInput.QuietText = directoryInput_text;
			// ToString means any stored type is accepted for the default layout, but a null Value
			// throws.
			defaultLayout.QuietText = Options.Instance["Layout", "Default"].Value.ToString();

			//undo
			undo.QuietValue = (int)Options.Instance["Tracker", "Levels"].Value;

			//experiencing_mode
			experiencingMode.Checked = (bool)Options.Instance["File", "DebugExperiencing"].Value;      

			// Save Options 
			Colors.Checked      = (bool)Options.Instance["File", "Colors"       ].Value;
			Materials.Checked   = (bool)Options.Instance["File", "Materials"    ].Value;
			Pictures.Checked    = (bool)Options.Instance["File", "Pictures"     ].Value;
            LightSources.Checked = (bool)Options.Instance["File", "Lightsources"].Value;
            // The quality is unboxed as a double, unlike Width, Height and Quality below, which
            // are unboxed as int; each key must hold its own type.
            SavePictureQualityBox.Value = (double)Options.Instance["File", "SavePicturesQuality"].Value;

            // Xml options
            AttributeBox.Text = Options.Instance["File", "Attribute"].Value.ToString();

            // Picture options
            WidthEditBox.Value = (int)Options.Instance["File", "Width"].Value;
            HeightEditBox.Value = (int)Options.Instance["File", "Height"].Value;
            ImageFormatBox.Text = Options.Instance["File", "ImageFormat"].Value.ToString();
            QualityEditBox.Value = (int)Options.Instance["File", "Quality"].Value;

            // Set password
            CheckPwd.Checked = (bool)Options.Instance["File", "SetPassword"].Value;
            // The same stored password fills both the password box and its confirmation box, so
            // the pair starts out matching and a plain Set with no edits keeps the value.
            Pwd.Text = Options.Instance["File", "Password"].Value.ToString();
            RetypePwd.Text = Options.Instance["File", "Password"].Value.ToString();

            // External file options
            CopyrightEditBox.Text = Options.Instance["File", "Copyright"].Value.ToString();
            CreatorEditBox.Text = Options.Instance["File", "Creator"].Value.ToString();
            PublisherEditBox.Text = Options.Instance["File", "Publisher"].Value.ToString();
            HTMLextButton.Text = Options.Instance["File", "HTML_file_extension"].Value.ToString();
			// Unlike the Options reads around it, this value and most later ones come from fields
			// of the form itself.
			toolsPreferences_DragDropModeBox.Text                  = toolsPreferences_dragDropModeBox_text;
            // An existing stored password turns both password labels red. This is the same colour
            // changePassword_function uses after a non-empty password is confirmed, so the labels
            // look the same after a reload. The OG and MG password labels are not recoloured here.
            if (Pwd.Text != "")
            {
                PwdLabel.ForeColor           = System.Drawing.Color.FromArgb(255, 0, 0);
                RetypePwdLabel.ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
            }

            //View-Tint
			SelectionTint.QuietText             = ((Vect4)Options.Instance["View", "SelectionTint"        ].Value).X.ToString()+","+
																   				     ((Vect4)Options.Instance["View", "SelectionTint"        ].Value).Y.ToString()+","+
																   				     ((Vect4)Options.Instance["View", "SelectionTint"        ].Value).Z.ToString();
			Transparency.QuietValue             = ((Vect4)Options.Instance["View", "SelectionTint"        ].Value).A/255;

            // Importers (3ds)
            _3DSImporter_AutoSmoothing.ToggleState          = _3DSImporter_AutoSmoothing_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            // The smoothing angle and its label are usable only while automatic smoothing is On.
            // They are set from the control's ToggleState just assigned, not from the field, so
            // the two stay in step.
            _3DSImporter_SmoothingAngleLabel.Enabled        = _3DSImporter_AutoSmoothing.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            _3DSImporter_SmoothingAngle.Enabled             = _3DSImporter_AutoSmoothing.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            _3DSImporter_CenterScene.ToggleState            = _3DSImporter_centerScene_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            _3DSImporter_FixBadParity.ToggleState           = _3DSImporter_fixBadParity_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            _3DSImporter_LightsSize.QuietValue              = _3DSImporter_lightsSize_double;
            _3DSImporter_MergeTriangles.ToggleState         = _3DSImporter_mergeTriangles_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            _3DSImporter_SmoothingAngle.QuietValue          = _3DSImporter_smoothingAngle_double;
            _3DSImporter_TwoSidedFaces.ToggleState          = _3DSImporter_twoSidedFaces_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            _3DSImporter_UnifyNormals.ToggleState           = _3DSImporter_unifyNormals_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;

            // Importer (DXF)
            DXFImporter_ArcsAngle.QuietValue                = DXFImporter_arcsAngle_double;
            // The DXF importer follows the same rule as the 3DS group: its smoothing angle
            // controls are enabled only while its own automatic smoothing toggle is On.
            DXFImporter_AutoSmoothing.ToggleState           = DXFImporter_autoSmoothing_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DXFImporter_SmoothingAngleLabel.Enabled         = DXFImporter_AutoSmoothing.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            DXFImporter_SmoothingAngle.Enabled              = DXFImporter_AutoSmoothing.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            DXFImporter_CenterScene.ToggleState             = DXFImporter_centerScene_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DXFImporter_MergeTriangles.ToggleState          = DXFImporter_mergeTriangles_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DXFImporter_SmoothingAngle.QuietValue           = DXFImporter_smoothingAngle_double;
            DXFImporter_TwoSidedFaces.ToggleState           = DXFImporter_twoSidedFaces_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DXFImporter_UnifyNormals.ToggleState            = DXFImporter_unifyNormals_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;

			// Snapshots
			snapshot_Width.QuietValue           = snapshot_size.Width;
			snapshot_Height.QuietValue          = snapshot_size.Height;
			snapshot_Quality.QuietValue         = snapshot_quality_int;

			// Camera
			camera_Global.ToggleState           = camera_global_bool   ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			// The camera toggle's state is read back once and reused for all six position and
			// orientation fields and their labels, so they are enabled only while the global
			// camera option is On.
			bool camera_global_bool2            = camera_Global.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			camera_XLabel.Enabled = camera_global_bool2;
			camera_X.Enabled = camera_global_bool2;
			camera_YLabel.Enabled = camera_global_bool2;
			camera_Y.Enabled = camera_global_bool2;
			camera_ZLabel.Enabled = camera_global_bool2;
			camera_Z.Enabled = camera_global_bool2;
			camera_AlpLabel.Enabled = camera_global_bool2;
			camera_Alp.Enabled = camera_global_bool2;
			camera_BetLabel.Enabled = camera_global_bool2;
			camera_Bet.Enabled = camera_global_bool2;
			camera_GamLabel.Enabled = camera_global_bool2;
			camera_Gam.Enabled = camera_global_bool2;
			// Copying from the camera also needs an active model. With Model.Active null the
			// button stays disabled even when the global camera option is On.
			camera_FromCamera.Enabled = camera_global_bool2 && Model.Active != null;
			// The values are filled in even when the fields are disabled, so turning the option on
			// later shows the stored position and orientation.
			camera_X.QuietValue                 = camera_position.X;
			camera_Y.QuietValue                 = camera_position.Y;
			camera_Z.QuietValue                 = camera_position.Z;
			camera_Alp.QuietValue               = camera_orientation.X;
			camera_Bet.QuietValue               = camera_orientation.Y;
			camera_Gam.QuietValue               = camera_orientation.Z;

            // Player
            player_RefreshPeriod.QuietValue                        = player_refreshPeriod_int;

			// Preferences
            toolsPreferences_DragDropDefaultPosition.ToggleState   = toolsPreferences_dragDropDefaultPosition_bool   ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            toolsPreferences_SnapDistance.QuietValue               = toolsPreferences_snapDistance_double;
            toolsPreferences_SnapDragDrop.ToggleState              = toolsPreferences_snapDragDrop_bool         ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            toolsPreferences_SnapMoves.ToggleState                 = toolsPreferences_snapMoves_bool            ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            AssignMaterialAutoOrientation.ToggleState              = assignMaterialAutoOrientation_bool         ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            AssignMaterialGlobalReference.ToggleState              = assignMaterialGlobalReference_bool         ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			toolsPreferences_WalkDistanceToGround.QuietValue       = toolsPreferences_walkDistanceToGround_double;
            
            toolsPreferences_PanoramaFixedsize.ToggleState         = toolsPreferences_panoramaFixedsize_bool    ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;  
			// The panorama size and its label are enabled only when a fixed panorama size is
			// chosen. As with the other dependent controls, this reads the toggle just set.
			toolsPreferences_PanoramaSizeLabel.Enabled             = toolsPreferences_PanoramaFixedsize.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On;
            toolsPreferences_PanoramaSize.Enabled                  = toolsPreferences_PanoramaFixedsize.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On;
			toolsPreferences_PanoramaMaxQuality.ToggleState        = toolsPreferences_panoramaMaxQuality_bool   ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			toolsPreferences_PanoramaSize.QuietValue               = toolsPreferences_panoramaSize_int;

            // Renderer
			renderer_Brightness.QuietValue		        = renderer_brightness_double;
			renderer_BumpMapping.ToggleState	        = renderer_bumpMapping_bool             ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			renderer_Gamma.QuietValue		            = renderer_gamma_double;
			renderer_MipmapsScaling.QuietValue	        = renderer_mipmapsScaling_double;
			// The antialiasing filter and method are set as text. The checks at the end of this
			// method compare that text, so these assignments must come first.
			renderer_AntialiasingFilter.Text	        = renderer_antialiasingFilter_string;
			renderer_AntialiasingFilterRadius.Value	    = renderer_antialiasingFilterRadius_double;
			renderer_AntialiasingJitter.Value           = renderer_antialiasingJitter_double;
			renderer_AntialiasingMethod.Text            = renderer_antialiasingMethod_string;
			renderer_AntialiasingSensitivity.Value      = renderer_antialiasingSensitivity_double;
			renderer_Reflections.ToggleState	        = renderer_reflections_bool             ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			renderer_SmoothShading.ToggleState	        = renderer_smoothShading_bool           ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			renderer_SpecularLighting.ToggleState	    = renderer_specularLighting_bool        ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;

            //back color File
            ChkBackColor.ToggleState = backColor_bool? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            // A value of -1 in any channel of the stored colour leaves the box empty. Otherwise
            // the three stored numbers are joined with commas exactly as stored, for example (0,
            // 128, 255) is shown as "0,128,255". No scaling is applied here.
            BackColorBox.QuietText = ((Vect3)Options.Instance["File", "BackColorValue"].Value).X == -1 || ((Vect3)Options.Instance["File", "BackColorValue"].Value).Y == -1 || ((Vect3)Options.Instance["File", "BackColorValue"].Value).Z == -1 ? "" :
																		  ((Vect3)Options.Instance["File", "BackColorValue"].Value).X.ToString() + "," + 
																		  ((Vect3)Options.Instance["File", "BackColorValue"].Value).Y.ToString() + "," +
																		  ((Vect3)Options.Instance["File", "BackColorValue"].Value).Z.ToString();


            // Web
            ViewSize.ToggleState = playerSize_bool ? Telerik.WinControls.Enumerations.ToggleState.Off : Telerik.WinControls.Enumerations.ToggleState.On;
            PlayerSize.ToggleState = playerSize_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            WidthSize.QuietValue = (int)Options.Instance["Web", "Width"].Value;
            HeightSize.QuietValue = (int)Options.Instance["Web", "Height"].Value;

            // ViewControls
            OrbitChk.ToggleState                = orbitChk_bool                ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            OrbitCenterChk.ToggleState          = orbitCenterChk_bool          ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            RotateChk.ToggleState               = rotateChk_bool               ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            PanChk.ToggleState                  = panChk_bool                  ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            NaturalMoveChk.ToggleState          = naturalMoveChk_bool          ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            WalkChk.ToggleState                 = walkChk_bool                 ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            InstanceRotateChk.ToggleState       = instanceRotateChk_bool       ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            MoveHorizontalPlaneChk.ToggleState  = moveHorizontalPlaneChk_bool  ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            MoveVerticalChk.ToggleState         = moveVerticalChk_bool         ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            SizeChk.ToggleState                 = sizeChk_bool                 ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DefaultToolBox.Text                 = defaultToolBox_string;

            // ViewMode
            CameraDefaultChk.ToggleState        = cameraDefaultChk_bool        ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;            
            CheckWireframe.ToggleState          = checkWireframe_bool          ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            CheckSolid.ToggleState              = checkSolid_bool              ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            CheckTextured.ToggleState           = checkTextured_bool           ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            CheckRealistic.ToggleState          = checkRealistic_bool          ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            DefaultShadingBox.Text              = defaultShadingBox_string;


            //OGImStructure
            FileExtensionBoxOG.QuietText        = fileExtension_string;
            SavePicturesQualityBoxOG.Value      = savePicturesQualityBoxOG_double;
            CopyrightsBoxOG.QuietText           = copyrightsBoxOG_string;
            CreatorBoxOG.QuietText              = creatorBoxOG_string;
            CheckPWDOG.ToggleState              = checkPWDOG_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            PWDBoxOG.QuietText                  = PWDBoxOG_string;
            ConfirmPWDBoxOG.QuietText           = PWDBoxOG_string;

            //OGImVisuals
            ImageFormatBoxOG.Text               = ImageFormatBoxOG_string;
            QualityBoxOG.Value                  = QualityBoxOG_int;
            WidthBoxOG.Value                    = WidthBoxOG_int;
            HeightBoxOG.Value                   = HeightBoxOG_int;

            //OGBackColor
            CheckBackColorOG.ToggleState        = checkBackColorOG_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            // The OG background colour uses the same -1 rule as the file background colour: any
            // channel at -1 gives an empty box, otherwise the raw channels are joined with commas.
            BackColorBoxOG.QuietText            = ((Vect3)Options.Instance["OG", "BackColorValue"].Value).X == -1 || ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Y == -1 || ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Z == -1 ? "" :
													                                 ((Vect3)Options.Instance["OG", "BackColorValue"].Value).X.ToString() + "," +
                                                                                     ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Y.ToString() + "," +
											                                         ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Z.ToString();

            //MeshGeneratorStructure
            FileExtensionBoxMG.QuietText        = fileExtensionMG_string;
            SavePicturesQualityBoxMG.Value      = savePicturesQualityBoxMG_double;
            CopyrightsBoxMG.QuietText           = copyrightsBoxMG_string;
            CreatorBoxMG.QuietText              = creatorBoxMG_string;
            CheckPWDMG.ToggleState              = checkPWDMG_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            PWDBoxMG.QuietText                  = PWDBoxMG_string;
            ConfirmPWDBoxMG.QuietText           = PWDBoxMG_string;

            //MeshGeneratorVisuals
            ImageFormatBoxMG.Text               = ImageFormatBoxMG_string;
            QualityBoxMG.Value                  = QualityBoxMG_int;
            WidthBoxMG.Value                    = WidthBoxMG_int;
            HeightBoxMG.Value                   = HeightBoxMG_int;

            //MeshGeneratorBackColor
            CheckBackColorMG.ToggleState        = checkBackColorMG_bool ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
            // The MG background colour follows the same rule, read from the "MG" section.
            BackColorBoxMG.QuietText            = ((Vect3)Options.Instance["MG", "BackColorValue"].Value).X == -1 || ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Y == -1 || ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Z == -1 ? "" :
                                                                                     ((Vect3)Options.Instance["MG", "BackColorValue"].Value).X.ToString() + "," +
                                                                                     ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Y.ToString() + "," +
                                                                                     ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Z.ToString();

            // Reliability
            renderer_AntialiasingFilterRadius.Enabled = !(renderer_AntialiasingFilter.Text == "Box");
            renderer_AntialiasingSensitivity.Enabled = !(renderer_AntialiasingMethod.Text == "4x");
        }

        /// 
        /// File Options
        /// 
        private void CheckPwd_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            // Only On counts as enabled. Any other toggle state stores false.
            bool bEnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
            CheckPwd_bool = bEnableState;
        }

        /// <summary>
        /// Checks the file password pair and stores it in Pwd_text only if both boxes match.
        /// </summary>
        void SetPwd_Click(System.Object sender, EventArgs args)
        {
            changePassword_function(Pwd.Text, RetypePwd.Text, 
								    PwdLabel, RetypePwdLabel, 
								    SetPwd, 
								    ref Pwd_text);
        }

        /// <summary>
        /// Does the same for the OG password pair, storing the result in PWDBoxOG_string.
        /// </summary>
        void SetPWDOG_Click(Object sender, System.EventArgs e)
        {
            changePassword_function(PWDBoxOG.Text, ConfirmPWDBoxOG.Text,
                                    PWDLabelOG, ConfirmPWDLabelOG,
                                    SetPWDOG,
                                    ref PWDBoxOG_string);
        }

        /// <summary>
        /// Does the same for the MG password pair, storing the result in PWDBoxMG_string.
        /// </summary>
        void SetPWDMG_Click(Object sender, System.EventArgs e)
        {
            changePassword_function(PWDBoxMG.Text, ConfirmPWDBoxMG.Text,
                                    PWDLabelMG, ConfirmPWDLabelMG,
                                    SetPWDMG,
                                    ref PWDBoxMG_string);
        }

        /// <summary>
        /// Shared by the three Set and three Reset handlers. It takes the two typed strings, the
        /// two labels to recolour, the button whose caption reflects the state, and the field to
        /// update by ref. The ref field is written only when both strings match.
        /// </summary>
        private void changePassword_function(String pwd, String retypePWD,
                                             TextLabel PWDLabel, TextLabel RetypePWDLabel,
                                             Telerik.WinControls.UI.RadButton SetPWD, 
                                             ref String pwd_string )
        {
            // On a mismatch only the message box appears. The labels, the button caption and the
            // stored password all keep their previous values.
            if (pwd != retypePWD)
            {
                Telerik.WinControls.RadMessageBox.SetThemeName("Dialog");
                Telerik.WinControls.RadMessageBox.Show(Localization.Passwords_do_not_match,
				                                       Application.ProductName,
				                                       MessageBoxButtons.OK,
				                                       Telerik.WinControls.RadMessageIcon.Exclamation);
            }
            else
            {
                // An empty confirmed password means no password is set. The button offers to set
                // one, the labels go black, and the stored string becomes empty.
                if (pwd == "")
                {
                    SetPWD.Text                 = Localization.Set_PWD;
                    PWDLabel.ForeColor          = System.Drawing.Color.FromArgb(000, 000, 000);
                    RetypePWDLabel.ForeColor    = System.Drawing.Color.FromArgb(000, 000, 000);
                }
                else
                {
                    // A non-empty confirmed password switches the caption to the change wording
                    // and turns both labels red. This matches the red the load step gives a stored
                    // password.
                    SetPWD.Text                 = Localization.Change_password;
                    PWDLabel.ForeColor          = System.Drawing.Color.FromArgb(255, 000, 000);
                    RetypePWDLabel.ForeColor    = System.Drawing.Color.FromArgb(255, 000, 000);
                }
                // This is the only place a password field changes. Because of the ref parameter,
                // the caller's own field is updated.
                pwd_string = pwd;
            }
        }

        /// <summary>
        /// ResetText empties both boxes, so the two strings always match in
        /// changePassword_function. It then takes the empty branch, which clears Pwd_text, resets
        /// the caption and turns the labels black.
        /// </summary>
        void ResetPwd_Click(System.Object sender, EventArgs args)
        {
            Pwd.ResetText();
            RetypePwd.ResetText();
			changePassword_function(Pwd.Text, RetypePwd.Text, 
								    PwdLabel, RetypePwdLabel, 
								    SetPwd, 
								    ref Pwd_text);
        }

        /// <summary>
        /// Clears the OG password pair the same way, leaving PWDBoxOG_string empty.
        /// </summary>
        void ResetPWDOG_Click(Object sender, System.EventArgs e)
        {
            PWDBoxOG.ResetText();
            ConfirmPWDBoxOG.ResetText();
            changePassword_function(PWDBoxOG.Text, ConfirmPWDBoxOG.Text,
                                    PWDLabelOG, ConfirmPWDLabelOG,
                                    SetPWDOG,
                                    ref PWDBoxOG_string);
        }

        /// <summary>
        /// Clears the MG password pair the same way, leaving PWDBoxMG_string empty.
        /// </summary>
        void ResetPWDMG_Click(Object sender, System.EventArgs e)
        {
            PWDBoxMG.ResetText();
            ConfirmPWDBoxMG.ResetText();
            changePassword_function(PWDBoxMG.Text, ConfirmPWDBoxMG.Text,
                                    PWDLabelMG, ConfirmPWDLabelMG,
                                    SetPWDMG,
                                    ref PWDBoxMG_string);
        }

        /// <summary>
        /// This handler and the Materials, Pictures and LightSources handlers below each store true
        /// only for On, and false for every other state.
        /// </summary>
        private void Colors_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool bEnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			Colors_bool = bEnableState;
        }

        private void Materials_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool bEnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
            Materials_bool = bEnableState;
        }

        private void Pictures_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool bEnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
            Pictures_bool = bEnableState;
        }

        private void LightSources_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool bEnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
            LightSources_bool = bEnableState;
        }

        /// <summary>
        /// Each time the control's value changes, the current value is copied into the field. No
        /// range checks are made here.
        /// </summary>
        private void SavePictureQualityBox_ValueChanged(object sender, EventArgs e)
        {
            double newValue = SavePictureQualityBox.Value;
            SavePictureQualityBox_double = newValue;
        }

        /// <summary>
        /// Keeps AttributeBox_text equal to the box's text after every edit.
        /// </summary>
        private void AttributeBox_TextChanged(object sender, System.EventArgs e)
        {
            string newText = AttributeBox.Text;
            AttributeBox_text = newText;
        }

        /// <summary>
        /// Width and height are stored separately, each as soon as its own box changes.
        /// </summary>
        private void WidthEditBox_ValueChanged(object sender, System.EventArgs e)
        {
            int newValue = WidthEditBox.Value;
            WidthEditBox_int = newValue;
        }

        private void HeightEditBox_ValueChanged(object sender, System.EventArgs e)
        {
            int newValue = HeightEditBox.Value;
            HeightEditBox_int = newValue;
        }

        /// <summary>
        /// Stores the displayed format text, not the selected index, so the field holds whatever
        /// the box currently shows.
        /// </summary>
        private void ImageFormatBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string imageFormat = ImageFormatBox.Text;
            ImageFormatBox_text = imageFormat; 
       }

        /// <summary>
        /// The OG format box stores its text the same way, into ImageFormatBoxOG_string.
        /// </summary>
        private void ImageFormatBoxOG_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string imageFormat = ImageFormatBoxOG.Text;
            ImageFormatBoxOG_string = imageFormat;
        }

        /// <summary>
        /// Stores the displayed extension text of the HTML extension box into HTMLextButton_text.
        /// </summary>
        private void HTMLextButton_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string htmlext = HTMLextButton.Text;
            HTMLextButton_text = htmlext;
        }

        /// <summary>
        /// The label, box and button for the background colour are enabled together, following the
        /// toggle, and the same flag is stored in BackColor_bool.
        /// </summary>
        private void ChkBackColor_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            bool EnableState = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
            BackColorLabel.Enabled = EnableState;
            BackColorBox.Enabled = EnableState;
            BackColorButton.Enabled = EnableState;
            BackColor_bool = EnableState;
            // All three channels at -1 mean no colour has been chosen yet. Turning the option on
            // then fills the box with white and sets backColor to white as well, without raising
            // TextChanged.
            if (EnableState && backColor.X == -1 && backColor.Y == -1 && backColor.Z == -1)
            {
                // backColor holds channels from 0 to 1 while the box shows 0 to 255. So white is
                // stored as 1,1,1 and shown as 255,255,255.
                backColor = new Vect3(1, 1, 1);
                BackColorBox.QuietText = "255" + ',' +
                                         "255" + ',' +
                                         "255";
            }
            
        }

        /// <summary>
        /// Parses the box as three channels and, if all are valid, stores them in backColor scaled
        /// to 0 to 1. It then always rewrites the box from backColor, so invalid text is replaced
        /// by the last accepted colour.
        /// </summary>
        private void BackColorBox_TextChanged(object sender, System.EventArgs e)
        {
            // Both commas and dots separate channels, so "10.20.30" is read like "10,20,30". Text
            // with fewer or more than three parts, such as "10,20", skips the update.
            if (BackColorBox.Text.Split(new char[] { ',', '.' }).Length == 3)
            {
                // Every part must pass IsNumeric before int.Parse is used on it below.
                if (IsNumeric(BackColorBox.Text.Split(new char[] { ',', '.' })[0]) &&
                    IsNumeric(BackColorBox.Text.Split(new char[] { ',', '.' })[1]) &&
                    IsNumeric(BackColorBox.Text.Split(new char[] { ',', '.' })[2]))
                {
                    // Each channel must lie in 0 to 255. For example, "300,0,0" fails this check
                    // and leaves backColor as it was.
                    if (int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[0]) >= 0 &&
                        int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[0]) <= 255 &&
                        int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[1]) >= 0 &&
                        int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[1]) <= 255 &&
                        int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[2]) >= 0 &&
                        int.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[2]) <= 255 )
                    {
                        // Each channel is divided by 255, so "255,128,0" becomes (1, about 0.502,
                        // 0).
                        backColor = new Vect3(double.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[0]) / (double)255,
                                              double.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[1]) / (double)255,
                                              double.Parse(BackColorBox.Text.Split(new char[] { ',', '.' })[2]) / (double)255);
                    }
                    
                }
                
            }

            // Runs whether or not the parse succeeded. It multiplies each stored channel by 255,
            // so an accepted entry is shown again in 0 to 255 form and a rejected one is replaced
            // by the previous colour.
            BackColorBox.QuietText = (backColor.X * 255).ToString() + ',' +
                                     (backColor.Y * 255).ToString() + ',' +
                                     (backColor.Z * 255).ToString();
        }
    }
}
