using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Cryptography;

using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.Styles;
using Telerik.WinControls.UI.Docking;
using PaintEventArgs = System.Windows.Forms.PaintEventArgs;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using Telerik.WinControls.Enumerations;




namespace JallaLin
{
    internal partial class OptionsForm : RadForm
    {
		#region static accessors
		public static string directoryinput_text
		{
			get { return directoryInput_text; }
			set { directoryInput_text = value; }
		}
		
		public static int undo_int
		{
			get { return undo_Int; }
			set { undo_Int = value; }
		}
		
		public static string defaultlayout_text
		{
			get { return defaultLayout_text; }
			set { defaultLayout_text = value; }
		}
		
		public static bool _3DSImporter_autoSmoothing_bool
		{
			get { return _3DSImporter_AutoSmoothing_bool; }
			set { _3DSImporter_AutoSmoothing_bool = value; }
		}
		
		public static bool _3DSImporter_centerScene_bool
		{
			get { return _3DSImporter_CenterScene_bool; }
			set { _3DSImporter_CenterScene_bool = value; }
		}
		
		public static bool _3DSImporter_fixBadParity_bool
		{
			get { return _3DSImporter_FixBadParity_bool; }
			set { _3DSImporter_FixBadParity_bool = value; }
		}
		
		public static double _3DSImporter_lightsSize_double
		{
			get { return _3DSImporter_LightsSize_double; }
			set { _3DSImporter_LightsSize_double = value; }
		}
		
		public static bool _3DSImporter_mergeTriangles_bool
		{
			get { return _3DSImporter_MergeTriangles_bool; }
			set { _3DSImporter_MergeTriangles_bool = value; }
		}
		
		public static double _3DSImporter_smoothingAngle_double
		{
			get { return _3DSImporter_SmoothingAngle_double; }
			set { _3DSImporter_SmoothingAngle_double = value; }
		}
		
		public static bool _3DSImporter_twoSidedFaces_bool
		{
			get { return _3DSImporter_TwoSidedFaces_bool; }
			set { _3DSImporter_TwoSidedFaces_bool = value; }
		}
		
		public static bool _3DSImporter_unifyNormals_bool
		{
			get { return _3DSImporter_UnifyNormals_bool; }
			set { _3DSImporter_UnifyNormals_bool = value; }
		}
		
		public static double DXFImporter_arcsAngle_double
		{
			get { return DXFImporter_ArcsAngle_double; }
			set { DXFImporter_ArcsAngle_double = value; }
		}
		
		public static bool DXFImporter_autoSmoothing_bool
		{
			get { return DXFImporter_AutoSmoothing_bool; }
			set { DXFImporter_AutoSmoothing_bool = value; }
		}
		
		public static bool DXFImporter_centerScene_bool
		{
			get { return DXFImporter_CenterScene_bool; }
			set { DXFImporter_CenterScene_bool = value; }
		}
		
		public static bool DXFImporter_mergeTriangles_bool
		{
			get { return DXFImporter_MergeTriangles_bool; }
			set { DXFImporter_MergeTriangles_bool = value; }
		}
		
		public static double DXFImporter_smoothingAngle_double
		{
			get { return DXFImporter_SmoothingAngle_double; }
			set { DXFImporter_SmoothingAngle_double = value; }
		}
		
		public static bool DXFImporter_twoSidedFaces_bool
		{
			get { return DXFImporter_TwoSidedFaces_bool; }
			set { DXFImporter_TwoSidedFaces_bool = value; }
		}

		public static bool DXFImporter_unifyNormals_bool
		{
			get { return DXFImporter_UnifyNormals_bool; }
			set { DXFImporter_UnifyNormals_bool = value; }
		}
		
		public static Size snapshot_size
		{
			get { return snapshot_Size; }
			set { snapshot_Size = value; }
		}
		
		public static int snapshot_quality_int
		{
			get { return snapshot_Quality_int; }
			set { snapshot_Quality_int = value; }
		}
		
		public static bool camera_global_bool
		{
			get { return camera_Global_bool; }
			set { camera_Global_bool = value; }
		}
		
		public static Vect3 camera_orientation
		{
			get { return camera_Orientation; }
			set { camera_Orientation = value; }
		}
		
		public static Vect3 camera_position
		{
			get { return camera_Position; }
			set { camera_Position = value; }
		}
		
		public static int player_refreshPeriod_int
		{
			get { return player_RefreshPeriod_int; }
			set { player_RefreshPeriod_int = value; }
		}
		
		
		public static Vect4 tint
		{
			get { return Tint; }
			set { Tint = value; }
		}
		
		public static bool toolsPreferences_dragDropDefaultPosition_bool
		{
			get { return toolsPreferences_DragDropDefaultPosition_bool; }
			set { toolsPreferences_DragDropDefaultPosition_bool = value; }
		}
		
		public static double toolsPreferences_snapDistance_double
		{
			get { return toolsPreferences_SnapDistance_double; }
			set { toolsPreferences_SnapDistance_double = value; }
		}
		
		public static bool toolsPreferences_snapDragDrop_bool
		{
			get { return toolsPreferences_SnapDragDrop_bool; }
			set { toolsPreferences_SnapDragDrop_bool = value; }
		}
		
		public static bool toolsPreferences_snapMoves_bool
		{
			get { return toolsPreferences_SnapMoves_bool; }
			set { toolsPreferences_SnapMoves_bool = value; }
		}
		
		public static string toolsPreferences_dragDropModeBox_text
		{
			get { return toolsPreferences_DragDropModeBox_text; }
			set { toolsPreferences_DragDropModeBox_text = value; }
		}
		
		public static bool assignMaterialAutoOrientation_bool
		{
			get { return AssignMaterialAutoOrientation_bool; }
			set { AssignMaterialAutoOrientation_bool = value; }
		}
		
		public static bool assignMaterialGlobalReference_bool
		{
			get { return AssignMaterialGlobalReference_bool; }
			set { AssignMaterialGlobalReference_bool = value; }
		}
		
		public static double toolsPreferences_walkDistanceToGround_double
		{
			get { return toolsPreferences_WalkDistanceToGround_double; }
			set { toolsPreferences_WalkDistanceToGround_double = value; }
		}
		
		public static double toolsPreferences_maxWalkSpeed_double
		{
			get { return toolsPreferences_MaxWalkSpeed_double; }
			set { toolsPreferences_MaxWalkSpeed_double = value; }
		}
		
		public static bool toolsPreferences_panoramaFixedsize_bool
		{
			get { return toolsPreferences_PanoramaFixedsize_bool; }
			set { toolsPreferences_PanoramaFixedsize_bool = value; }
		}
		
		public static bool toolsPreferences_panoramaMaxQuality_bool
		{
			get { return toolsPreferences_PanoramaMaxQuality_bool; }
			set { toolsPreferences_PanoramaMaxQuality_bool = value; }
		}
		
		public static int toolsPreferences_panoramaSize_int
		{
			get { return toolsPreferences_PanoramaSize_int; }
			set { toolsPreferences_PanoramaSize_int = value; }
		}
		
		public static bool experiencingmode_bool
		{
			get { return experiencingMode_bool; }
			set { experiencingMode_bool = value; }
		}
		
		public static double renderer_brightness_double
		{
			get { return renderer_Brightness_double; }
			set { renderer_Brightness_double = value; }
		}
		
		public static bool renderer_bumpMapping_bool
		{
			get { return renderer_BumpMapping_bool; }
			set { renderer_BumpMapping_bool = value; }
		}
		
		public static double renderer_gamma_double
		{
			get { return renderer_Gamma_double; }
			set { renderer_Gamma_double = value; }
		}
		
		public static double renderer_mipmapsScaling_double
		{
			get { return renderer_MipmapsScaling_double; }
			set { renderer_MipmapsScaling_double = value; }
		}
		
		public static bool renderer_reflections_bool
		{
			get { return renderer_Reflections_bool; }
			set { renderer_Reflections_bool = value; }
		}
		
		public static bool renderer_smoothShading_bool
		{
			get { return renderer_SmoothShading_bool; }
			set { renderer_SmoothShading_bool = value; }
		}
		
		public static bool renderer_specularLighting_bool
		{
			get { return renderer_SpecularLighting_bool; }
			set { renderer_SpecularLighting_bool = value; }
		}
		
		public static string renderer_antialiasingFilter_string
		{
			get { return renderer_AntialiasingFilter_string; }
			set { renderer_AntialiasingFilter_string = value; }
		}
		
		public static double renderer_antialiasingFilterRadius_double
		{
			get { return renderer_AntialiasingFilterRadius_double; }
			set { renderer_AntialiasingFilterRadius_double = value; }
		}
		
		public static double renderer_antialiasingJitter_double
		{
			get { return renderer_AntialiasingJitter_double; }
			set { renderer_AntialiasingJitter_double = value; }
		}
		
		public static string renderer_antialiasingMethod_string
		{
			get { return renderer_AntialiasingMethod_string; }
			set { renderer_AntialiasingMethod_string = value; }
		}
		
		public static double renderer_antialiasingSensitivity_double
		{
			get { return renderer_AntialiasingSensitivity_double; }
			set { renderer_AntialiasingSensitivity_double = value; }
		}
		
		
		public static string attributeBox_text
		{
			get { return AttributeBox_text; }
			set { AttributeBox_text = value; }
		}
		
		public static bool colors_bool
		{
			get { return Colors_bool; }
			set { Colors_bool = value; }
		}
		
		public static bool materials_bool
		{
			get { return Materials_bool; }
			set { Materials_bool = value; }
		}
		
		public static bool pictures_bool
		{
			get { return Pictures_bool; }
			set { Pictures_bool = value; }
		}
		
		public static bool lightSources_bool
		{
			get { return LightSources_bool; }
			set { LightSources_bool = value; }
		}
		
		public static double savePictureQualityBox_double
		{
			get { return SavePictureQualityBox_double; }
			set { SavePictureQualityBox_double = value; }
		}
		
		
		/// <summary>
		/// The password and its retyped copy are stored as separate strings; nothing here checks
		/// that they match.
		/// </summary>
		public static bool checkPwd_bool
		{
			get { return CheckPwd_bool; }
			set { CheckPwd_bool = value; }
		}
		
		public static string pwd_text
		{
			get { return Pwd_text; }
			set { Pwd_text = value; }
		}
		
		public static string retypePwd_text
		{
			get { return RetypePwd_text; }
			set { RetypePwd_text = value; }
		}
		
		public static string copyrightEditBox_text
		{
			get { return CopyrightEditBox_text; }
			set { CopyrightEditBox_text = value; }
		}
		
		public static string creatorEditBox_text
		{
			get { return CreatorEditBox_text; }
			set { CreatorEditBox_text = value; }
		}
		
		public static string publisherEditBox_text
		{
			get { return PublisherEditBox_text; }
			set { PublisherEditBox_text = value; }
		}
		
		public static int widthEditBox_int
		{
			get { return WidthEditBox_int; }
			set { WidthEditBox_int = value; }
		}
		
		public static int heightEditBox_int
		{
			get { return HeightEditBox_int; }
			set { HeightEditBox_int = value; }
		}
		
		public static string imageFormatBox_text
		{
			get { return ImageFormatBox_text; }
			set { ImageFormatBox_text = value; }
		}
		
		public static int qualityEditBox_int
		{
			get { return QualityEditBox_int; }
			set { QualityEditBox_int = value; }
		}
		
		
		public static bool backColor_bool
		{
			get { return BackColor_bool; }
			set { BackColor_bool = value; }
		}
		
		public static Vect3 backColor
		{
			get { return BackColorValue; }
			set { BackColorValue = value; }
		}
		
		
		public static string htmlextButton_text
		{
			get { return HTMLextButton_text; }
			set { HTMLextButton_text = value; }
		}
		
		
		public static bool playerSize_bool
		{
			get { return PlayerSize_bool; }
			set { PlayerSize_bool = value; }
		}
		
		public static int widthSize_int
		{
			get { return WidthSize_int; }
			set { WidthSize_int = value; }
		}
		
		public static int heightSize_int
		{
			get { return HeightSize_int; }
			set { HeightSize_int = value; }
		}
		
		
		public static bool orbitChk_bool
		{
			get { return OrbitChk_bool; }
			set { OrbitChk_bool = value; }
		}
		
		public static bool orbitCenterChk_bool
		{
			get { return OrbitCenterChk_bool; }
			set { OrbitCenterChk_bool = value; }
		}
		
		public static bool rotateChk_bool
		{
			get { return RotateChk_bool; }
			set { RotateChk_bool = value; }
		}
		
		public static bool panChk_bool
		{
			get { return PanChk_bool; }
			set { PanChk_bool = value; }
		}
		
		public static bool naturalMoveChk_bool
		{
			get { return NaturalMoveChk_bool; }
			set { NaturalMoveChk_bool = value; }
		}
		
		public static bool walkChk_bool
		{
			get { return WalkChk_bool; }
			set { WalkChk_bool = value; }
		}
		
		public static bool instanceRotateChk_bool
		{
			get { return InstanceRotateChk_bool; }
			set { InstanceRotateChk_bool = value; }
		}
		
		public static bool moveHorizontalPlaneChk_bool
		{
			get { return MoveHorizontalPlaneChk_bool; }
			set { MoveHorizontalPlaneChk_bool = value; }
		}
		
		public static bool moveVerticalChk_bool
		{
			get { return MoveVerticalChk_bool; }
			set { MoveVerticalChk_bool = value; }
		}
		
		public static bool sizeChk_bool
		{
			get { return SizeChk_bool; }
			set { SizeChk_bool = value; }
		}
		
		public static string defaultToolBox_string
		{
			get { return DefaultToolBox_string; }
			set { DefaultToolBox_string = value; }
		}
		
		public static bool cameraDefaultChk_bool
		{
			get { return CameraDefaultChk_bool; }
			set { CameraDefaultChk_bool = value; }
		}
		
		public static bool checkWireframe_bool
		{
			get { return CheckWireframe_bool; }
			set { CheckWireframe_bool = value; }
		}
		
		public static bool checkSolid_bool
		{
			get { return CheckSolid_bool; }
			set { CheckSolid_bool = value; }
		}
		
		public static bool checkTextured_bool
		{
			get { return CheckTextured_bool; }
			set { CheckTextured_bool = value; }
		}
		
		public static bool checkRealistic_bool
		{
			get { return CheckRealistic_bool; }
			set { CheckRealistic_bool = value; }
		}
		
		public static string defaultShadingBox_string
		{
			get { return DefaultShadingBox_string; }
			set { DefaultShadingBox_string = value; }
		}
		
		public static string fileExtension_string
		{
			get { return FileExtension_string; }
			set { FileExtension_string = value; }
		}
		
		public static double savePicturesQualityBoxOG_double
		{
			get { return SavePicturesQualityBoxOG_double; }
			set { SavePicturesQualityBoxOG_double = value; }
		}
		
		public static string copyrightsBoxOG_string
		{
			get { return CopyrightsBoxOG_string; }
			set { CopyrightsBoxOG_string = value; }
		}
		
		public static string creatorBoxOG_string
		{
			get { return CreatorBoxOG_string; }
			set { CreatorBoxOG_string = value; }
		}
		
		public static bool checkPWDOG_bool
		{
			get { return CheckPWDOG_bool; }
			set { CheckPWDOG_bool = value; }
		}
		
		public static string pwdBoxOG_string
		{
			get { return PWDBoxOG_string; }
			set { PWDBoxOG_string = value; }
		}
		
		public static string confirmPWDBoxOG_string
		{
			get { return ConfirmPWDBoxOG_string; }
			set { ConfirmPWDBoxOG_string = value; }
		}
		
		public static string imageFormatBoxOG_string
		{
			get { return ImageFormatBoxOG_string; }
			set { ImageFormatBoxOG_string = value; }
		}
		
		public static int qualityBoxOG_int
		{
			get { return QualityBoxOG_int; }
			set { QualityBoxOG_int = value; }
		}
		
		public static int widthBoxOG_int
		{
			get { return WidthBoxOG_int; }
			set { WidthBoxOG_int = value; }
		}
		
		public static int heightBoxOG_int
		{
			get { return HeightBoxOG_int; }
			set { HeightBoxOG_int = value; }
		}
		
		public static bool checkBackColorOG_bool
		{
			get { return CheckBackColorOG_bool; }
			set { CheckBackColorOG_bool = value; }
		}
		
		public static Vect3 backColorBoxOG_Vect3
		{
			get { return BackColorBoxOG_Vect3; }
			set { BackColorBoxOG_Vect3 = value; }
		}
		
		
		public static string fileExtensionMG_string
		{
			get { return FileExtensionMG_string; }
			set { FileExtensionMG_string = value; }
		}
		
		public static double savePicturesQualityBoxMG_double
		{
			get { return SavePicturesQualityBoxMG_double; }
			set { SavePicturesQualityBoxMG_double = value; }
		}
		
		public static string copyrightsBoxMG_string
		{
			get { return CopyrightsBoxMG_string; }
			set { CopyrightsBoxMG_string = value; }
		}
		
		public static string creatorBoxMG_string
		{
			get { return CreatorBoxMG_string; }
			set { CreatorBoxMG_string = value; }
		}
		
		public static bool checkPWDMG_bool
		{
			get { return CheckPWDMG_bool; }
			set { CheckPWDMG_bool = value; }
		}
		
		public static string pwdBoxMG_string
		{
			get { return PWDBoxMG_string; }
			set { PWDBoxMG_string = value; }
		}
		
		public static string confirmPWDBoxMG_string
		{
			get { return ConfirmPWDBoxMG_string; }
			set { ConfirmPWDBoxMG_string = value; }
		}
		
		public static string imageFormatBoxMG_string
		{
			get { return ImageFormatBoxMG_string; }
			set { ImageFormatBoxMG_string = value; }
		}
		
		public static int qualityBoxMG_int
		{
			get { return QualityBoxMG_int; }
			set { QualityBoxMG_int = value; }
		}
		
		public static int widthBoxMG_int
		{
			get { return WidthBoxMG_int; }
			set { WidthBoxMG_int = value; }
		}
		
		public static int heightBoxMG_int
		{
			get { return HeightBoxMG_int; }
			set { HeightBoxMG_int = value; }
		}
		
		public static bool checkBackColorMG_bool
		{
			get { return CheckBackColorMG_bool; }
			set { CheckBackColorMG_bool = value; }
		}
		
		public static Vect3 backColorBoxMG_Vect3
		{
			get { return BackColorBoxMG_Vect3; }
			set { BackColorBoxMG_Vect3 = value; }
		}

		#endregion
		
        /// <summary>
        /// Returns true only when the text parses as a 32-bit int with int.Parse, so "12" and " 12
        /// " pass but "1.5", "1e3", an empty string and a value past the int range, such as
        /// "3000000000", give false. A null argument throws ArgumentNullException, which reaches
        /// the caller.
        /// </summary>
        public static bool IsNumeric(string valore)
        {
            try
            {
                // The parsed value is discarded; only whether parsing succeeded matters.
                int i = int.Parse(valore);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
        }

        #region XML

        /// <summary>
        /// Settings file inside the per-user folder. It is rebuilt on every read, so a change to
        /// Designer.UserPath takes effect on the next access. The backslash is joined by plain
        /// concatenation, so a UserPath that already ends in a separator gives a doubled separator
        /// in the result.
        /// </summary>
        private static string Path
        {
            get { return Designer.UserPath + @"\options.xml"; }
        }

        #endregion

        /// <summary>
        /// An expanded page shows the vertical arrow and a collapsed page shows the horizontal one.
        /// These two handlers must stay paired so the icon always matches the page state.
        /// </summary>
        private void Page_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_vertical;
        }

        private void Page_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_horizontal;
        }

        /// <summary>
        /// Hover highlighting for tree nodes: the fill and border of a node's content element are
        /// shown while the mouse is over it and hidden when it leaves. The selected node always
        /// keeps its highlight, so the selection stays visible while the mouse moves over other
        /// nodes.
        /// </summary>
        private void tree_MouseMove(object sender, MouseEventArgs e)
        {
            // Hit-test in the tree's own client coordinates, which is what e.Location holds for
            // this control's event.
            RadElement element = tree.ElementTree.GetElementAtPoint(e.Location);

            TreeNodeElement currentElement = element as TreeNodeElement;

            // The point can fall on an expander, a scrollbar or empty space, which are not node
            // elements; those are left untouched.
            if (currentElement == null)
            {
                return;
            }

            // Only the node directly under the pointer is updated on each move. A node the pointer
            // has left is cleared only when a later move event lands on it while the mouse is no
            // longer over its content.
            if (currentElement.ContentElement.IsMouseOverElement == false)
            {
                // With a selection present, clearing is skipped for the selected node so its
                // highlight is not removed on hover-out.
                if (tree.SelectedNode != null)
                {
                    if (!currentElement.IsSelected)
                    {
                        currentElement.ContentElement.DrawFill = false;
                        currentElement.ContentElement.DrawBorder = false;
                    }
                }
                else
                {
                    currentElement.ContentElement.DrawFill = false;
                    currentElement.ContentElement.DrawBorder = false;
                }
            }
            else
            {
                // The mouse is over the content, so the highlight is shown, whether or not the
                // node is selected.
                currentElement.ContentElement.DrawFill = true;
                currentElement.ContentElement.DrawBorder = true;
            }
        }
		
        /// <summary>
        /// Shared form instance. It is only read here and can be null until the backing field is
        /// assigned.
        /// </summary>
        public static OptionsForm Instance
        {
            get { return instance; }
        }
		
		/// <summary>
		/// True only for ToggleState.On; Off and Indeterminate both count as not global.
		/// </summary>
		public bool CameraGlobalDefault
        {
            get { return camera_Global.ToggleState == ToggleState.On; }
        }

        /// <summary>
        /// Read live from the editor controls each time, so it reflects unsaved edits in the dialog
        /// and not the stored camera_position value.
        /// </summary>
        public Vect3 CameraDefaultPosition
        {
            get { return new Vect3(camera_X.Value, camera_Y.Value, camera_Z.Value); }
        }

        /// <summary>
        /// Built from the Alp, Bet and Gam editors in X, Y, Z order. Anything that uses this vector
        /// depends on that order.
        /// </summary>
        public Vect3 CameraDefaultOrientation
        {
            get { return new Vect3(camera_Alp.Value, camera_Bet.Value, camera_Gam.Value); }
        }

        /// <summary>
        /// Reports the base RadForm type name so the theme engine styles this subclass with the
        /// standard form theme instead of looking for a theme keyed to OptionsForm.
        /// </summary>
        public override string ThemeClassName
        {
            get { return typeof(RadForm).FullName; }
        }
    }
}
