/*
 * Declares the fields of an internal options dialog built on Telerik's RadForm, grouped by topic.
 * Most settings have a label, an editing control, and a static field whose type matches the value
 * edited: bool for check boxes, int for integer edit boxes, double for float and distance edit
 * boxes, and string for text and combo boxes. The instance fields hold control references, while
 * the statics are shared by every OptionsForm instance and are not cleared when one form is
 * disposed. Each group ends with its table layout panel, a RadPageViewPage and sometimes a
 * RadPageView. Three publishing TablePanels and a tree close the list.
 */
using System.Windows.Forms;
using JallaLin.UI;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Enumerations;
using System.Drawing;
using ListItem = Telerik.WinControls.UI.ListDataItem;
using XmlNode = System.Xml.XmlNode;

namespace JallaLin
{
    internal partial class OptionsForm : Telerik.WinControls.UI.RadForm
    {
        /// <summary>
        /// Every instance field in this class is readonly and private. A constructor or field
        /// initializer of this class must assign each one; any field left unassigned stays null.
        /// Readonly stops the reference from being replaced later, but the control it points to can
        /// still change its text, checked state or value.
        /// </summary>
        readonly private System.Windows.Forms.TableLayoutPanel root;
        readonly private System.Windows.Forms.FlowLayoutPanel lower;
        /// <summary>
        /// The ok and save buttons have no static fields of their own, unlike the setting controls
        /// below.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadButton ok;
        readonly private Telerik.WinControls.UI.RadButton save;
        readonly private Telerik.WinControls.UI.RadPanel left;

        /// <summary>
        /// Inside namespace JallaLin, the qualifier UI resolves to the JallaLin.UI namespace before
        /// any using directive is considered. So UI.TextLabel, UI.TextBox, UI.CheckBox and
        /// UI.TreeView name that namespace's types, not the Windows Forms or Telerik types. The
        /// qualifier also keeps the name TextBox from being ambiguous between the imported
        /// System.Windows.Forms and JallaLin.UI.
        /// </summary>
        readonly private UI.TextLabel directoryLabel;
        readonly private UI.TextBox directoryInput;
        /// <summary>
        /// This static string is null until code assigns it, so any reader of it must handle null.
        /// One copy exists for the whole process, not one per form.
        /// </summary>
        static string directoryInput_text;
        readonly private Telerik.WinControls.UI.RadButton directoryButton;
        readonly private System.Windows.Forms.TableLayoutPanel directoryPagePanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage directoryPageView;
        /// <summary>
        /// In Telerik, a RadPageView holds RadPageViewPage items. This one follows the directory
        /// page, and the undo page has no page view of its own.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadPageView directoryPage;


        readonly private UI.TextLabel undoLabel;
        readonly private UI.IntegerEditBox undo;
        /// <summary>
        /// This static is marked private explicitly, while the others are private by default; as a
        /// class member it starts at 0.
        /// </summary>
        private static int undo_Int;
        readonly private System.Windows.Forms.TableLayoutPanel undoPagePanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage undoPageView;

        /// <summary>
        /// The layout group repeats the directory group: a label, a UI.TextBox with a static
        /// string, a button, then a panel, a page and a page view.
        /// </summary>
        readonly private UI.TextLabel defaultLayoutLabel;
        readonly private UI.TextBox defaultLayout;
        static string defaultLayout_text;
        readonly private Telerik.WinControls.UI.RadButton defaultLayoutButton;
        readonly private System.Windows.Forms.TableLayoutPanel LayoutPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage LayoutPageView;
        readonly private Telerik.WinControls.UI.RadPageView LayoutPage;

        readonly private UI.TablePanel editorPanel;
        readonly private UI.TablePanel filePanel;

        /// <summary>
        /// The check boxes in this group each have a static bool that starts false. The two float
        /// edit boxes each have a static double that starts at 0.0.
        /// </summary>
        readonly private UI.CheckBox _3DSImporter_AutoSmoothing;
        static bool _3DSImporter_AutoSmoothing_bool;
        readonly private UI.CheckBox _3DSImporter_CenterScene;
        static bool _3DSImporter_CenterScene_bool;
        readonly private UI.CheckBox _3DSImporter_FixBadParity;
        static bool _3DSImporter_FixBadParity_bool;
        /// <summary>
        /// The lights-size box has a label but is a FloatEditBox. Its value goes in the double
        /// below, not an int.
        /// </summary>
        readonly private UI.TextLabel _3DSImporter_LightsSizeLabel;
        readonly private UI.FloatEditBox _3DSImporter_LightsSize;
        static double _3DSImporter_LightsSize_double;
        readonly private UI.CheckBox _3DSImporter_MergeTriangles;
        static bool _3DSImporter_MergeTriangles_bool;
        readonly private UI.TextLabel _3DSImporter_SmoothingAngleLabel;
        readonly private UI.FloatEditBox _3DSImporter_SmoothingAngle;
        static double _3DSImporter_SmoothingAngle_double;
        readonly private UI.CheckBox _3DSImporter_TwoSidedFaces;
        static bool _3DSImporter_TwoSidedFaces_bool;
        readonly private UI.CheckBox _3DSImporter_UnifyNormals;
        static bool _3DSImporter_UnifyNormals_bool;
        readonly private System.Windows.Forms.TableLayoutPanel _3DSImporter_Panel;
        readonly private Telerik.WinControls.UI.RadPageViewPage _3DSImporter_PageView;
        readonly private Telerik.WinControls.UI.RadPageView _3DSImporter_Page;

        /// <summary>
        /// The DXF group has the same AutoSmoothing, CenterScene, MergeTriangles, SmoothingAngle,
        /// TwoSidedFaces and UnifyNormals members as the 3DS group. It adds ArcsAngle and has no
        /// FixBadParity or LightsSize. Its field names lack the underscore the 3DS names start
        /// with.
        /// </summary>
        readonly private UI.TextLabel DXFImporter_ArcsAngleLabel;
        readonly private UI.FloatEditBox DXFImporter_ArcsAngle;
        static double DXFImporter_ArcsAngle_double;
        readonly private UI.CheckBox DXFImporter_AutoSmoothing;
        static bool DXFImporter_AutoSmoothing_bool;
        readonly private UI.CheckBox DXFImporter_CenterScene;
        static bool DXFImporter_CenterScene_bool;
        readonly private UI.CheckBox DXFImporter_MergeTriangles;
        static bool DXFImporter_MergeTriangles_bool;
        readonly private UI.TextLabel DXFImporter_SmoothingAngleLabel;
        readonly private UI.FloatEditBox DXFImporter_SmoothingAngle;
        static double DXFImporter_SmoothingAngle_double;
        readonly private UI.CheckBox DXFImporter_TwoSidedFaces;
        static bool DXFImporter_TwoSidedFaces_bool;
        readonly private UI.CheckBox DXFImporter_UnifyNormals;
        static bool DXFImporter_UnifyNormals_bool;
        readonly private System.Windows.Forms.TableLayoutPanel DXFImporterPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage DXFImporterPageView;
        readonly private Telerik.WinControls.UI.RadPageView DXFImporterPage;

        /// <summary>
        /// The two import TablePanels follow the 3DS and DXF groups in the same order.
        /// </summary>
        readonly private UI.TablePanel importPanel3DS;
        readonly private UI.TablePanel importPanelDXF;

        readonly private UI.TextLabel snapshot_WidthLabel;
        readonly private UI.IntegerEditBox snapshot_Width;
        readonly private UI.TextLabel snapshot_HeightLabel;
        readonly private UI.IntegerEditBox snapshot_Height;
        /// <summary>
        /// The width and height boxes above have no static each; this single System.Drawing.Size
        /// follows them. Size is a struct, so it starts as Width 0 and Height 0, not null.
        /// </summary>
        static System.Drawing.Size snapshot_Size;
        readonly private UI.TextLabel snapshot_QualityLabel;
        readonly private UI.IntegerEditBox snapshot_Quality;
        /// <summary>
        /// The quality value is an int here, unlike the double kept for SavePictureQualityBox.
        /// </summary>
        static int snapshot_Quality_int;
        readonly private System.Windows.Forms.TableLayoutPanel snapshotPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage snapshotPageView;

        readonly private UI.CheckBox camera_Global;
        static bool camera_Global_bool;
        readonly private UI.TextLabel camera_AlpLabel;
        readonly private UI.FloatEditBox camera_Alp;
        readonly private UI.TextLabel camera_BetLabel;
        readonly private UI.FloatEditBox camera_Bet;
        readonly private UI.TextLabel camera_GamLabel;
        readonly private UI.FloatEditBox camera_Gam;
        /// <summary>
        /// Unlike most controls here, the three angle boxes above have no static each; this one
        /// Vect3 static follows them.
        /// </summary>
        static Vect3 camera_Orientation;
        readonly private UI.TextLabel camera_XLabel;
        readonly private UI.DistanceEditBox camera_X;
        readonly private UI.TextLabel camera_YLabel;
        readonly private UI.DistanceEditBox camera_Y;
        readonly private UI.TextLabel camera_ZLabel;
        readonly private UI.DistanceEditBox camera_Z;
        /// <summary>
        /// Same pattern as the orientation: the X, Y and Z distance boxes above share this single
        /// static. The boxes are DistanceEditBox controls, not FloatEditBox controls.
        /// </summary>
        static Vect3 camera_Position;
        /// <summary>
        /// This button has no static value; of the camera group, only the check box and the two
        /// Vect3 statics have stored values.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadButton camera_FromCamera;
        readonly private System.Windows.Forms.TableLayoutPanel cameraPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage cameraPageView;

        readonly private UI.TextLabel player_RefreshPeriodLabel;
        readonly private UI.IntegerEditBox player_RefreshPeriod;
        static int player_RefreshPeriod_int;

        readonly private UI.TextLabel SelectionTintLabel;
        readonly private UI.TextBox SelectionTint;
        readonly private Telerik.WinControls.UI.RadButton TintButton;

        readonly private UI.TextLabel TransparencyLabel;
        readonly private UI.FloatEditBox Transparency;
        /// <summary>
        /// The selection-tint text box and the transparency float box have no static each; this
        /// single Vect4 follows them.
        /// </summary>
        static Vect4 Tint;

        readonly private System.Windows.Forms.TableLayoutPanel displayPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage displayPageView;
        readonly private Telerik.WinControls.UI.RadPageView displayPage;

        /// <summary>
        /// The view TablePanel follows the snapshot, camera, player and display groups, which come
        /// before it in that order.
        /// </summary>
        readonly private UI.TablePanel viewPanel;

        readonly private UI.CheckBox toolsPreferences_DragDropDefaultPosition;
        static bool toolsPreferences_DragDropDefaultPosition_bool;
        readonly private UI.TextLabel toolsPreferences_SnapDistanceLabel;
        readonly private UI.DistanceEditBox toolsPreferences_SnapDistance;
        static double toolsPreferences_SnapDistance_double;
        readonly private UI.CheckBox toolsPreferences_SnapDragDrop;
        static bool toolsPreferences_SnapDragDrop_bool;
        readonly private UI.CheckBox toolsPreferences_SnapMoves;
        static bool toolsPreferences_SnapMoves_bool;
        readonly private UI.TextLabel toolsPreferences_DragDropMode;
        /// <summary>
        /// The combo box has a static string rather than an index. A default of null means no text
        /// has been stored yet.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadComboBox toolsPreferences_DragDropModeBox;
        static string toolsPreferences_DragDropModeBox_text;
        readonly private System.Windows.Forms.TableLayoutPanel dragDropPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage dragDropPageView;

        /// <summary>
        /// These two check boxes have names without the toolsPreferences_ prefix that their
        /// neighbours in this section use.
        /// </summary>
        readonly private UI.CheckBox AssignMaterialAutoOrientation;
        static bool AssignMaterialAutoOrientation_bool;
        readonly private UI.CheckBox AssignMaterialGlobalReference;
        static bool AssignMaterialGlobalReference_bool;
        readonly private System.Windows.Forms.TableLayoutPanel materialsPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage materialsPageView;

        readonly private UI.TextLabel toolsPreferences_WalkDistanceToGroundLabel;
        readonly private UI.DistanceEditBox toolsPreferences_WalkDistanceToGround;
        static double toolsPreferences_WalkDistanceToGround_double;
        readonly private UI.TextLabel toolsPreferences_MaxWalkSpeedLabel;
        readonly private UI.FloatEditBox toolsPreferences_MaxWalkSpeed;
        static double toolsPreferences_MaxWalkSpeed_double;
        readonly private System.Windows.Forms.TableLayoutPanel walkPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage walkPageView;

        readonly private UI.CheckBox toolsPreferences_PanoramaFixedsize;
        static bool toolsPreferences_PanoramaFixedsize_bool;
        readonly private UI.CheckBox toolsPreferences_PanoramaMaxQuality;
        static bool toolsPreferences_PanoramaMaxQuality_bool;
        readonly private UI.TextLabel toolsPreferences_PanoramaSizeLabel;
        readonly private UI.IntegerEditBox toolsPreferences_PanoramaSize;
        static int toolsPreferences_PanoramaSize_int;
        readonly private System.Windows.Forms.TableLayoutPanel panoramaPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage panoramaPageView;

        /// <summary>
        /// The experiencing check box is the only setting control in its group, yet the group has
        /// both a page and a RadPageView.
        /// </summary>
        readonly private UI.CheckBox experiencingMode;
        static bool experiencingMode_bool;
        readonly private System.Windows.Forms.TableLayoutPanel experiencingPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage experiencingPageView;
        readonly private Telerik.WinControls.UI.RadPageView experiencingPage;

        /// <summary>
        /// The tools-preferences TablePanel comes after the drag-drop, materials, walk, panorama
        /// and experiencing groups.
        /// </summary>
        readonly private UI.TablePanel toolsPreferencesPanel;

        readonly private UI.TextLabel renderer_BrightnessLabel;
        readonly private UI.FloatEditBox renderer_Brightness;
        static double renderer_Brightness_double;
        readonly private UI.CheckBox renderer_BumpMapping;
        static bool renderer_BumpMapping_bool;
        readonly private UI.TextLabel renderer_GammaLabel;
        readonly private UI.FloatEditBox renderer_Gamma;
        static double renderer_Gamma_double;
        readonly private UI.TextLabel renderer_MipmapsScalingLabel;
        readonly private UI.FloatEditBox renderer_MipmapsScaling;
        static double renderer_MipmapsScaling_double;
        readonly private UI.CheckBox renderer_Reflections;
        static bool renderer_Reflections_bool;
        readonly private UI.CheckBox renderer_SmoothShading;
        static bool renderer_SmoothShading_bool;
        readonly private UI.CheckBox renderer_SpecularLighting;
        static bool renderer_SpecularLighting_bool;

        /// <summary>
        /// A RadSeparator is a line-drawing Telerik control; it splits the shading check boxes
        /// above from the antialiasing controls below.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadSeparator renderer_separator;
        readonly private UI.TextLabel renderer_AntialiasingFilterLabel;
        readonly private Telerik.WinControls.UI.RadComboBox renderer_AntialiasingFilter;
        /// <summary>
        /// Both antialiasing combo boxes have static strings, while the filter radius, jitter and
        /// sensitivity boxes have doubles.
        /// </summary>
        static string renderer_AntialiasingFilter_string;
        readonly private UI.TextLabel renderer_AntialiasingFilterRadiusLabel;
        readonly private UI.FloatEditBox renderer_AntialiasingFilterRadius;
        static double renderer_AntialiasingFilterRadius_double;
        readonly private UI.TextLabel renderer_AntialiasingJitterLabel;
        readonly private UI.FloatEditBox renderer_AntialiasingJitter;
        static double renderer_AntialiasingJitter_double;
        readonly private UI.TextLabel renderer_AntialiasingMethodLabel;
        readonly private Telerik.WinControls.UI.RadComboBox renderer_AntialiasingMethod;
        static string renderer_AntialiasingMethod_string;
        readonly private UI.TextLabel renderer_AntialiasingSensitivityLabel;
        readonly private UI.FloatEditBox renderer_AntialiasingSensitivity;
        static double renderer_AntialiasingSensitivity_double;
        readonly private System.Windows.Forms.TableLayoutPanel rendererLayoutPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage rendererPageView;
        readonly private Telerik.WinControls.UI.RadPageView rendererPage;

        readonly private UI.TablePanel rendererPanel;

        /// <summary>
        /// From here down to ThumbnailView the settings have names without a suffix. The OG and MG
        /// groups further down have parallel members with suffixes.
        /// </summary>
        readonly private UI.TextLabel AttributeLabel;
        readonly private UI.TextBox AttributeBox;
        static string AttributeBox_text;

        readonly private Telerik.WinControls.UI.RadSeparator divider1;

        readonly private UI.CheckBox Colors;
        static bool Colors_bool;

        readonly private UI.CheckBox Materials;
        static bool Materials_bool;

        readonly private UI.CheckBox Pictures;
        static bool Pictures_bool;

        readonly private UI.CheckBox LightSources;
        static bool LightSources_bool;

        readonly private UI.TextLabel SavePictureQualityLabel;
        readonly private UI.FloatEditBox SavePictureQualityBox;
        /// <summary>
        /// This quality static is a double taken from a FloatEditBox, while QualityEditBox further
        /// down has an int.
        /// </summary>
        static double SavePictureQualityBox_double;

        readonly private Telerik.WinControls.UI.RadSeparator divider2;

        readonly private UI.CheckBox CheckPwd;
        static bool CheckPwd_bool;

        readonly private UI.TextLabel PwdLabel;
        readonly private UI.TextBox Pwd;
        static string Pwd_text;

        readonly private UI.TextLabel RetypePwdLabel;
        readonly private UI.TextBox RetypePwd;
        static string RetypePwd_text;

        /// <summary>
        /// The SetPwd and ResetPwd buttons have no static value; only the check box and the two
        /// text boxes above have stored values.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadButton SetPwd;
        readonly private Telerik.WinControls.UI.RadButton ResetPwd;

        readonly private UI.TextLabel CopyrightLabel;
        readonly private UI.TextBox CopyrightEditBox;
        static string CopyrightEditBox_text;

        readonly private UI.TextLabel CreatorLabel;
        readonly private UI.TextBox CreatorEditBox;
        static string CreatorEditBox_text;

        readonly private UI.TextBox PublisherEditBox;
        static string PublisherEditBox_text;

        readonly private System.Windows.Forms.TableLayoutPanel ModelInfoPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage ModelInfoView;

        readonly private UI.TextLabel WidthLabel;
        readonly private UI.IntegerEditBox WidthEditBox;
        static int WidthEditBox_int;

        readonly private UI.TextLabel HeightLabel;
        readonly private UI.IntegerEditBox HeightEditBox;
        static int HeightEditBox_int;

        readonly private UI.TextLabel ImageFormatLabel;
        /// <summary>
        /// The combo box is typed with Picture items, but its selection is stored as a string in
        /// the static below.
        /// </summary>
        readonly private UI.DropComboBox<Picture> ImageFormatBox;
        static string ImageFormatBox_text;

        readonly private UI.TextLabel QualityLabel;
        readonly private UI.IntegerEditBox QualityEditBox;
        static int QualityEditBox_int;

        /// <summary>
        /// The background-colour check box has its bool declared last in this cluster, after the
        /// button. BackColorValue holds the colour as a Vect3, not as text.
        /// </summary>
        readonly private UI.CheckBox ChkBackColor;
        readonly private UI.TextLabel BackColorLabel;
        readonly private UI.TextBox BackColorBox;
        static Vect3 BackColorValue;
        readonly private Telerik.WinControls.UI.RadButton BackColorButton;
        static bool BackColor_bool;

        readonly private System.Windows.Forms.TableLayoutPanel ThumbnailPanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage ThumbnailView;

        readonly private UI.TextLabel HTMLextLabel;
        readonly private Telerik.WinControls.UI.RadComboBox HTMLextButton;
        static string HTMLextButton_text;

        readonly private Telerik.WinControls.UI.RadSeparator divider3;

        /// <summary>
        /// The two radio buttons share one static bool; ViewSize has none of its own.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadRadioButton ViewSize;
        readonly private Telerik.WinControls.UI.RadRadioButton PlayerSize;
        static bool PlayerSize_bool;

        readonly private UI.TextLabel WidthSizeLabel;
        readonly private UI.IntegerEditBox WidthSize;
        static int WidthSize_int;
        readonly private UI.TextLabel HeightSizeLabel;
        readonly private UI.IntegerEditBox HeightSize;
        static int HeightSize_int;

        readonly private Telerik.WinControls.UI.RadSeparator divider4;

        /// <summary>
        /// The ten check boxes from OrbitChk to SizeChk each have a static bool. They are followed
        /// by a combo box with a static string.
        /// </summary>
        readonly private UI.CheckBox OrbitChk;
        static bool OrbitChk_bool;

        readonly private UI.CheckBox OrbitCenterChk;
        static bool OrbitCenterChk_bool;

        readonly private UI.CheckBox RotateChk;
        static bool RotateChk_bool;

        readonly private UI.CheckBox PanChk;
        static bool PanChk_bool;

        readonly private UI.CheckBox NaturalMoveChk;
        static bool NaturalMoveChk_bool;

        readonly private UI.CheckBox WalkChk;
        static bool WalkChk_bool;

        readonly private UI.CheckBox InstanceRotateChk;
        static bool InstanceRotateChk_bool;

        readonly private UI.CheckBox MoveHorizontalPlaneChk;
        static bool MoveHorizontalPlaneChk_bool;

        readonly private UI.CheckBox MoveVerticalChk;
        static bool MoveVerticalChk_bool;

        readonly private UI.CheckBox SizeChk;
        static bool SizeChk_bool;

        readonly private UI.TextLabel DefaultTool;
        readonly private Telerik.WinControls.UI.RadComboBox DefaultToolBox;
        static string DefaultToolBox_string;

        readonly private Telerik.WinControls.UI.RadSeparator divider5;

        /// <summary>
        /// The five shading check boxes each have a static bool. The combo box after them has a
        /// string, like DefaultToolBox above.
        /// </summary>
        readonly private UI.CheckBox CameraDefaultChk;
        static bool CameraDefaultChk_bool;

        readonly private UI.CheckBox CheckWireframe;
        static bool CheckWireframe_bool;

        readonly private UI.CheckBox CheckSolid;
        static bool CheckSolid_bool;

        readonly private UI.CheckBox CheckTextured;
        static bool CheckTextured_bool;

        readonly private UI.CheckBox CheckRealistic;
        static bool CheckRealistic_bool;

        readonly private UI.TextLabel DefaultShading;
        readonly private Telerik.WinControls.UI.RadComboBox DefaultShadingBox;
        static string DefaultShadingBox_string;


        /// <summary>
        /// The web-page panel, page and RadPageView are declared after all of the settings above,
        /// which run from AttributeLabel down.
        /// </summary>
        readonly private System.Windows.Forms.TableLayoutPanel WebPagePanel;
        readonly private Telerik.WinControls.UI.RadPageViewPage WebPageView;

        readonly private Telerik.WinControls.UI.RadPageView WebPage;

        /// <summary>
        /// The OG group from here to ObjectPageOG has the same fields, in the same order, as the MG
        /// group after it, with OG or MG at the end of each name. One exception: the file-extension
        /// static here is FileExtension_string, with no OG.
        /// </summary>
        readonly private UI.TextLabel FilesExtensionLabelOG;
        readonly private UI.TextBox FileExtensionBoxOG;
        static string FileExtension_string;

        readonly private Telerik.WinControls.UI.RadSeparator dividerOG1;

        readonly private UI.TextLabel SavePicturesQualityLabelOG;
        readonly private UI.FloatEditBox SavePicturesQualityBoxOG;
        static double SavePicturesQualityBoxOG_double;

        readonly private Telerik.WinControls.UI.RadSeparator dividerOG2;

        readonly private UI.TextLabel CopyrightsLabelOG;
        readonly private UI.TextBox CopyrightsBoxOG;
        static string CopyrightsBoxOG_string;

        readonly private UI.TextLabel CreatorLabelOG;
        readonly private UI.TextBox CreatorBoxOG;
        static string CreatorBoxOG_string;

        readonly private UI.CheckBox CheckPWDOG;
        static bool CheckPWDOG_bool;

        readonly private UI.TextLabel PWDLabelOG;
        readonly private UI.TextBox PWDBoxOG;
        static string PWDBoxOG_string;

        readonly private UI.TextLabel ConfirmPWDLabelOG;
        readonly private UI.TextBox ConfirmPWDBoxOG;
        static string ConfirmPWDBoxOG_string;

        readonly private Telerik.WinControls.UI.RadButton ResetPWDOG;
        readonly private Telerik.WinControls.UI.RadButton SetPWDOG;

        readonly private System.Windows.Forms.TableLayoutPanel ObjectPanelOG;
        readonly private Telerik.WinControls.UI.RadPageViewPage ObjectPageViewOG;

        readonly private UI.TextLabel ImageFormatLabelOG;
        /// <summary>
        /// As in the group without a suffix, the image format has a string static, and quality,
        /// width and height have int statics.
        /// </summary>
        readonly private UI.DropComboBox<Picture> ImageFormatBoxOG;
        static string ImageFormatBoxOG_string;

        readonly private UI.TextLabel QualityLabelOG;
        readonly private UI.IntegerEditBox QualityBoxOG;
        static int QualityBoxOG_int;

        readonly private UI.TextLabel WidthLabelOG;
        readonly private UI.IntegerEditBox WidthBoxOG;
        static int WidthBoxOG_int;

        readonly private UI.TextLabel HeightLabelOG;
        readonly private UI.IntegerEditBox HeightBoxOG;
        static int HeightBoxOG_int;

        readonly private UI.CheckBox CheckBackColorOG;
        static bool CheckBackColorOG_bool;

        readonly private UI.TextLabel BackColorLabelOG;
        readonly private UI.TextBox BackColorBoxOG;
        /// <summary>
        /// This group keeps the background colour as a Vect3 static whose name ends in _Vect3. The
        /// group without a suffix uses BackColorValue instead.
        /// </summary>
        static Vect3 BackColorBoxOG_Vect3;
        readonly private Telerik.WinControls.UI.RadButton BackColorButtonOG;

        readonly private System.Windows.Forms.TableLayoutPanel ThumbnailPanelOG;
        readonly private Telerik.WinControls.UI.RadPageViewPage ThumbnailPageViewOG;

        /// <summary>
        /// ObjectPageOG is the RadPageView declared after the OG object and thumbnail pages, and it
        /// closes the OG group.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadPageView ObjectPageOG;

        /// <summary>
        /// The MG group repeats the OG group member for member. Its file-extension static does
        /// carry the MG suffix: FileExtensionMG_string.
        /// </summary>
        readonly private UI.TextLabel FilesExtensionLabelMG;
        readonly private UI.TextBox FileExtensionBoxMG;
        static string FileExtensionMG_string;

        readonly private Telerik.WinControls.UI.RadSeparator dividerMG1;
        readonly private UI.TextLabel SavePicturesQualityLabelMG;
        readonly private UI.FloatEditBox SavePicturesQualityBoxMG;
        static double SavePicturesQualityBoxMG_double;

        readonly private Telerik.WinControls.UI.RadSeparator dividerMG2;

        readonly private UI.TextLabel CopyrightsLabelMG;
        readonly private UI.TextBox CopyrightsBoxMG;
        static string CopyrightsBoxMG_string;

        readonly private UI.TextLabel CreatorLabelMG;
        readonly private UI.TextBox CreatorBoxMG;
        static string CreatorBoxMG_string;

        readonly private UI.CheckBox CheckPWDMG;
        static bool CheckPWDMG_bool;

        readonly private UI.TextLabel PWDLabelMG;
        readonly private UI.TextBox PWDBoxMG;
        static string PWDBoxMG_string;

        readonly private UI.TextLabel ConfirmPWDLabelMG;
        readonly private UI.TextBox ConfirmPWDBoxMG;
        static string ConfirmPWDBoxMG_string;

        readonly private Telerik.WinControls.UI.RadButton ResetPWDMG;
        readonly private Telerik.WinControls.UI.RadButton SetPWDMG;

        readonly private System.Windows.Forms.TableLayoutPanel ObjectPanelMG;
        readonly private Telerik.WinControls.UI.RadPageViewPage ObjectPageViewMG;

        readonly private UI.TextLabel ImageFormatLabelMG;
        readonly private UI.DropComboBox<Picture> ImageFormatBoxMG;
        static string ImageFormatBoxMG_string;

        readonly private UI.TextLabel QualityLabelMG;
        readonly private UI.IntegerEditBox QualityBoxMG;
        static int QualityBoxMG_int;

        readonly private UI.TextLabel WidthLabelMG;
        readonly private UI.IntegerEditBox WidthBoxMG;
        static int WidthBoxMG_int;

        readonly private UI.TextLabel HeightLabelMG;
        readonly private UI.IntegerEditBox HeightBoxMG;
        static int HeightBoxMG_int;

        readonly private UI.CheckBox CheckBackColorMG;
        static bool CheckBackColorMG_bool;

        readonly private UI.TextLabel BackColorLabelMG;
        readonly private UI.TextBox BackColorBoxMG;
        static Vect3 BackColorBoxMG_Vect3;
        readonly private Telerik.WinControls.UI.RadButton BackColorButtonMG;

        readonly private System.Windows.Forms.TableLayoutPanel ThumbnailPanelMG;
        readonly private Telerik.WinControls.UI.RadPageViewPage ThumbnailPageViewMG;

        /// <summary>
        /// ObjectPageMG closes the MG group the same way ObjectPageOG closes the OG group.
        /// </summary>
        readonly private Telerik.WinControls.UI.RadPageView ObjectPageMG;

        /// <summary>
        /// The three publishing TablePanels use the suffixes STW, OG and MG in that order. Only OG
        /// and MG match suffixes on the groups above.
        /// </summary>
        readonly private UI.TablePanel publishPanelSTW;
        readonly private UI.TablePanel publishPanelOG;
        readonly private UI.TablePanel publishPanelMG;

        /// <summary>
        /// The tree is a JallaLin.UI.TreeView, because the UI qualifier resolves within namespace
        /// JallaLin. It is the last field and has no static value.
        /// </summary>
        readonly private UI.TreeView tree;
    }
}
