/*
 * Builds and runs the main ribbon window of a 3D model designer, restoring saved window, option
 * and panel state when it loads and writing that state back when it closes. The constructor loads
 * the themes, builds a small off-screen thumbnail model, wires the form events and keeps a model
 * path from the command line. The Load handler copies stored options into static fields of the
 * options form, restores ribbon and panel layout, then asks a web service whether an update
 * exists. The Shown handler checks the license, shows a startup dialog and only then opens the
 * path. The static Instance must be assigned before Load fires, because Load reads settings
 * through it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;


using System.Windows.Forms;


using Telerik.WinControls.UI;
using Telerik.WinControls;
using Telerik.WinControls.Primitives;
using JallaLin.Properties;

namespace JallaLin
{
	/// <summary>
	/// Main application window, hosting the ribbon, the docking area and the status strip. Most
	/// collaborators are reached through their own static Instance properties rather than being
	/// created here.
	/// </summary>
	class Designer : Telerik.WinControls.UI.RadRibbonForm
	{
		/// <summary>
		/// One context menu manager shared by every caller through MenuManager; it is created once
		/// when the class is first used.
		/// </summary>
		static readonly RadContextMenuManager contextMenuManager = new RadContextMenuManager();
		/// <summary>
		/// Backing field for Instance. The constructor does not set it, so whoever builds the form
		/// must assign it before the Load event runs.
		/// </summary>
		static Designer instance;

		/// <summary>
		/// Ribbon, dock, status strip and options form are all shared singletons, fetched in the
		/// constructor and never replaced.
		/// </summary>
		readonly RibbonBar ribbon;
		readonly Dock dock;
		readonly StatusStrip status;
        readonly OptionsForm options;
		/// <summary>
		/// Hidden 32x32 label that gives the thumbnail model a control to render into.
		/// </summary>
		readonly RadLabel label;
		/// <summary>
		/// Off-screen model used for 32x32 snapshots; it is set up by the two thumbnail handlers
		/// below.
		/// </summary>
		readonly Model thumbnail;
		/// <summary>
		/// Model file named on the command line, or null. It is set only for a first argument
		/// ending in .kmo or .kmo_b64.
		/// </summary>
		readonly string path;
        /// <summary>
        /// Persisted user settings: window bounds, quick access items and which panel pages are
        /// expanded. Load reads them and FormClosing writes them back and saves them.
        /// </summary>
        public Settings PriberixSettings = new Settings();
        public string LicenseActivationKey = String.Empty;
        public string LicenseComputerKey = String.Empty;
        public string FullNamelicense = String.Empty;
        public string Emaillicense = String.Empty;
        /// <summary>
        /// Filled by reference from the update service call in event_Load; it stays 0 if that call
        /// fails.
        /// </summary>
        public long revision = 0;
        public int TypeOfLicense = 0;
        /// <summary>
        /// Result of the license check in event_Shown; the command-line model is opened only when
        /// it is true.
        /// </summary>
        public bool validLicense = false;
        public bool trialLicense = false;
        /// <summary>
        /// Web service client for the update check. It stays null until event_Load creates it
        /// inside the try block.
        /// </summary>
        public JallaLin.WebUpdating.NewsUpdateSoapClient needUpdate = null;
        
		/// <summary>
		/// Sets up the form, the thumbnail model and the event wiring; window size and position are
		/// replaced later by event_Load from saved settings.
		/// </summary>
		public Designer(string[] args)
		{
            // Themes are registered before any control is created or added to this form.
            LoadTheme();
            Icon = Resources.Icons.executableIcon;
            // The label is fixed at 32x32 with AutoSize off, which matches the snapshot size set
            // in thumbnail_Opened.
            label = new RadLabel
			{
				AutoSize = false,
				Size = new Size (32, 32)
			};
			// Both handlers are attached right after the model is built, so Ready and Opened
			// raised from here on are caught.
			thumbnail = new Model (label);
			thumbnail.Ready += thumbnail_Ready;
			thumbnail.Opened += thumbnail_Opened;

			// Forces the label's underlying control to be created now, even though the label is
			// never added to a visible parent.
			label.CreateControl ();

            ribbon = JallaLin.RibbonBar.Instance;
			dock = JallaLin.Dock.Instance;
			status = StatusStrip.Instance;
            options = OptionsForm.Instance;
	
			// Adds the three shared singletons as child controls of the form.
			Controls.AddRange (new RadControl[] { dock, status, ribbon });

			// KeyPreview lets the form see key events before the focused child control does.
			KeyPreview = true;

			// FormClosing saves state, Load restores it, and Shown handles licensing and opens the
			// startup file.
			FormClosing += event_FormClosing;
			Load += event_Load;
			Shown += event_Shown;

			// properties
			ThemeName = "Priberix";
			// Default size and a centered position; event_Load replaces both with the saved
			// values.
			Size = new Size (1024, 768);
			MinimumSize = new Size (640, 480);

			AllowAero = false;

			CenterToScreen ();

			// Starts with the bare product name as the title, since no model is open yet.
			UpdateTitle (null);

			BackColor = System.Drawing.Color.FromArgb (151, 151, 151);

			// parse command line
			if (args.Length != 0)
				if (args [0].EndsWith (".kmo", StringComparison.OrdinalIgnoreCase) || args [0].EndsWith (".kmo_b64", StringComparison.OrdinalIgnoreCase))
					path = args [0];

            // The splash is closed only after the theme, controls and properties are all set up.
            Program.CloseSplash();

            Program.th = null;
            // TopMost is set here and cleared again in event_Shown, so the window stays on top
            // until it is first displayed.
            TopMost = true;
		}

		/// <summary>
		/// Shared access to the single main window. The setter has no checks, so any caller can
		/// replace it.
		/// </summary>
		public static Designer Instance
		{
			get { return instance; }
			set { instance = value; }
		}

		/// <summary>
		/// Exposes the static context menu manager shared by the whole application.
		/// </summary>
		public static RadContextMenuManager MenuManager
		{
			get { return contextMenuManager; }
		}

		/// <summary>
		/// Read-only access to the off-screen thumbnail model built in the constructor.
		/// </summary>
		public Model Thumbnail
		{
			get { return thumbnail; }
		}

		/// <summary>
		/// Handler for a model's Opened event; sender must be a Model because it is cast directly.
		/// </summary>
		public void model_Opened (object sender, EventArgs args)
		{
			UpdateTitle ((Model)sender);
		}

		/// <summary>
		/// After a model closes, the title goes back to the product name and a full garbage
		/// collection is requested.
		/// </summary>
		public void model_Closed (object sender, EventArgs args)
		{
			UpdateTitle (null);
			GC.Collect ();
		}

		/// <summary>
		/// Keeps the title in step when a model's file path changes, for example after a save under
		/// a new name.
		/// </summary>
		public void model_PathChanged (object sender, EventArgs args)
		{
			UpdateTitle ((Model)sender);
		}

		/// <summary>
		/// Once the thumbnail model is ready, it is named and loaded from the embedded sphere
		/// resource; that load in turn raises Opened.
		/// </summary>
		void thumbnail_Ready (object sender, EventArgs e)
		{
			Model model = (Model)sender;

			model.Player.Name = "thumbnail";
            model.OpenFromString(Resources.Models.sphere);
		}

		/// <summary>
		/// Sets up the loaded sphere for snapshots: no active tool, no live display refresh, full
		/// quality at 32x32, and a plain background.
		/// </summary>
		void thumbnail_Opened (object sender, EventArgs e)
		{
			thumbnail.Tool.Current = Tools.None;
			thumbnail.Player.RefreshDisplay = false;
			thumbnail.Player.Name = "thumbnail";

			thumbnail.Snapshot.Quality = 100;
			thumbnail.Snapshot.Size = new Size (32, 32);

			thumbnail.Background.Style = Background.Styles.PlainColor;
			// Indexing expects the loaded model to have at least three colors and two objects; the
			// third color becomes the background and the second object is selected.
			thumbnail.Background.Color = thumbnail.Colors [2];
			thumbnail.Objects.Current = thumbnail.Objects [1];
		}
        /// <summary>
        /// Parent folder of the per-user local application data path. For a path such as
        /// "C:\Data\App\V" the part after the last separator is cut off, giving "C:\Data\App".
        /// </summary>
        public static string UserPath
        {
            get
            {
                string Setupexedirectory = Application.LocalUserAppDataPath;
                // LastIndexOf finds the final directory separator, and Substring keeps everything
                // before it, without the trailing separator.
                return Setupexedirectory.Substring(0, Setupexedirectory.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
            }
        }
		/// <summary>
		/// Restores saved state once the form loads, then runs the update check. The dock stays
		/// hidden until the finally block at the end.
		/// </summary>
		void event_Load (object sender, EventArgs args)
		{
            // The options store must be loaded before any of the indexed reads below.
            Options.Instance.Load();

            // Saved size and location are applied before the window state, so a window restored
            // from maximized returns to those bounds.
            this.Size = new Size(PriberixSettings.SizeX, PriberixSettings.SizeY);
			this.Location = new Point(PriberixSettings.LocationX, PriberixSettings.LocationY);
			
            if (PriberixSettings.Maximized == true)
				this.WindowState = FormWindowState.Maximized;
			else
				this.WindowState = FormWindowState.Normal;
            
            // The dock is hidden while the panels and layout are configured, and shown again in
            // the finally block.
            dock.Visible = false;

            // Each option is read by (section, key) and stored in a static field of OptionsForm.
            // Casts such as (bool) or (double) unbox, so the stored value must be exactly that
            // type or the cast throws.
            OptionsForm.defaultlayout_text = Options.Instance["Layout", "Default"].Value.ToString();
            OptionsForm.directoryinput_text = Options.Instance["Directory", "DefaultFolder"].Value.ToString();
            // Stored tint channels run from 0 to 255 and are scaled to 0..1 by dividing each by
            // 255; a channel of 51 becomes 0.2 and 255 becomes 1.0.
            OptionsForm.tint = new Vect4((((Vect4)Options.Instance["View", "SelectionTint"].Value).X) / 255d, (((Vect4)Options.Instance["View", "SelectionTint"].Value).Y) / 255d, (((Vect4)Options.Instance["View", "SelectionTint"].Value).Z) / 255d, (((Vect4)Options.Instance["View", "SelectionTint"].Value).A) / 255d);
            OptionsForm._3DSImporter_autoSmoothing_bool = (bool)Options.Instance["_3DSImporter", "AutoSmoothing"].Value;
            OptionsForm._3DSImporter_centerScene_bool = (bool)Options.Instance["_3DSImporter", "CenterScene"].Value;
            OptionsForm._3DSImporter_fixBadParity_bool = (bool)Options.Instance["_3DSImporter", "FixBadParity"].Value;
            OptionsForm._3DSImporter_lightsSize_double = (double)Options.Instance["_3DSImporter", "LightsSize"].Value;
            OptionsForm._3DSImporter_mergeTriangles_bool = (bool)Options.Instance["_3DSImporter", "MergeTriangles"].Value;
            OptionsForm._3DSImporter_smoothingAngle_double = (double)Options.Instance["_3DSImporter", "SmoothingAngle"].Value;
            OptionsForm._3DSImporter_twoSidedFaces_bool = (bool)Options.Instance["_3DSImporter", "TwoSidedFaces"].Value;
            OptionsForm._3DSImporter_unifyNormals_bool = (bool)Options.Instance["_3DSImporter", "UnifyNormals"].Value;
            OptionsForm.DXFImporter_arcsAngle_double = (double)Options.Instance["DXFImporter", "ArcsAngle"].Value;
            OptionsForm.DXFImporter_autoSmoothing_bool = (bool)Options.Instance["DXFImporter", "AutoSmoothing"].Value;
            OptionsForm.DXFImporter_centerScene_bool = (bool)Options.Instance["DXFImporter", "CenterScene"].Value;
            OptionsForm.DXFImporter_mergeTriangles_bool = (bool)Options.Instance["DXFImporter", "MergeTriangles"].Value;
            OptionsForm.DXFImporter_smoothingAngle_double = (double)Options.Instance["DXFImporter", "SmoothingAngle"].Value;
            OptionsForm.DXFImporter_twoSidedFaces_bool = (bool)Options.Instance["DXFImporter", "TwoSidedFaces"].Value;
            OptionsForm.DXFImporter_unifyNormals_bool = (bool)Options.Instance["DXFImporter", "UnifyNormals"].Value;
            OptionsForm.snapshot_size = (Size)Options.Instance["Snapshot", "Dimensions"].Value;
            OptionsForm.snapshot_quality_int = (int)Options.Instance["Snapshot", "Quality"].Value;
            OptionsForm.camera_global_bool = (bool)Options.Instance["Camera", "GlobalDefaultPosition"].Value;
            OptionsForm.camera_orientation = (Vect3)Options.Instance["Camera", "DefaultOrientation"].Value;
            OptionsForm.camera_position = (Vect3)Options.Instance["Camera", "DefaultPosition"].Value;
            OptionsForm.player_refreshPeriod_int = (int)Options.Instance["Player", "RefreshPeriod"].Value;
            OptionsForm.toolsPreferences_dragDropDefaultPosition_bool = (bool)Options.Instance["ToolsPreferences", "DragDropDefaultPosition"].Value;
            OptionsForm.toolsPreferences_snapDistance_double = (double)Options.Instance["ToolsPreferences", "SnapDistance"].Value;
            OptionsForm.toolsPreferences_snapDragDrop_bool = (bool)Options.Instance["ToolsPreferences", "SnapDragDrop"].Value;
            OptionsForm.toolsPreferences_snapMoves_bool = (bool)Options.Instance["ToolsPreferences", "SnapMoves"].Value;
            OptionsForm.toolsPreferences_dragDropModeBox_text = Options.Instance["ToolsPreferences", "DragDropMode"].Value.ToString();
            OptionsForm.assignMaterialAutoOrientation_bool = (bool)Options.Instance["ToolsPreferences", "AssignMaterialAutoOrientation"].Value;
            OptionsForm.assignMaterialGlobalReference_bool = (bool)Options.Instance["ToolsPreferences", "AssignMaterialGlobalReference"].Value;
            OptionsForm.toolsPreferences_walkDistanceToGround_double = (double)Options.Instance["ToolsPreferences", "WalkDistanceToGround"].Value;
            OptionsForm.toolsPreferences_maxWalkSpeed_double = (double)Options.Instance["ToolsPreferences", "MaxWalkSpeed"].Value;
            OptionsForm.toolsPreferences_panoramaFixedsize_bool = (bool)Options.Instance["ToolsPreferences", "PanoramaFixedsize"].Value;
            OptionsForm.toolsPreferences_panoramaMaxQuality_bool = (bool)Options.Instance["ToolsPreferences", "PanoramaMaxQuality"].Value;
            OptionsForm.toolsPreferences_panoramaSize_int = (int)Options.Instance["ToolsPreferences", "PanoramaSize"].Value;
            OptionsForm.experiencingmode_bool = (bool)Options.Instance["File", "DebugExperiencing"].Value;
            OptionsForm.renderer_brightness_double = (double)Options.Instance["Renderer", "Brightness"].Value;
            OptionsForm.renderer_bumpMapping_bool = (bool)Options.Instance["Renderer", "BumpMapping"].Value;
            OptionsForm.renderer_gamma_double = (double)Options.Instance["Renderer", "Gamma"].Value;
            OptionsForm.renderer_mipmapsScaling_double = (double)Options.Instance["Renderer", "MipmapsScaling"].Value;
            OptionsForm.renderer_antialiasingFilter_string = Options.Instance["Renderer", "AntialiasingFilter"].Value.ToString();
            OptionsForm.renderer_antialiasingFilterRadius_double = (double)Options.Instance["Renderer", "AntialiasingFilterRadius"].Value;
            OptionsForm.renderer_antialiasingJitter_double = (double)Options.Instance["Renderer", "AntialiasingJitter"].Value;
            OptionsForm.renderer_antialiasingMethod_string = Options.Instance["Renderer", "AntialiasingMethod"].Value.ToString();
            OptionsForm.renderer_antialiasingSensitivity_double = (double)Options.Instance["Renderer", "AntialiasingSensitivity"].Value;
            OptionsForm.renderer_reflections_bool = (bool)Options.Instance["Renderer", "Reflections"].Value;
            OptionsForm.renderer_smoothShading_bool = (bool)Options.Instance["Renderer", "SmoothShading"].Value;
            OptionsForm.renderer_specularLighting_bool = (bool)Options.Instance["Renderer", "SpecularLighting"].Value;
            OptionsForm.undo_int = (int)Options.Instance["Tracker", "Levels"].Value;
            OptionsForm.colors_bool = (bool)Options.Instance["File", "Colors"].Value;
            OptionsForm.materials_bool = (bool)Options.Instance["File", "Materials"].Value;
            OptionsForm.pictures_bool = (bool)Options.Instance["File", "Pictures"].Value;
            OptionsForm.lightSources_bool = (bool)Options.Instance["File", "Lightsources"].Value;
            OptionsForm.savePictureQualityBox_double = (double)Options.Instance["File", "SavePicturesQuality"].Value;
            OptionsForm.attributeBox_text = Options.Instance["File", "Attribute"].Value.ToString();
            OptionsForm.widthEditBox_int = (int)Options.Instance["File", "Width"].Value;
            OptionsForm.heightEditBox_int = (int)Options.Instance["File", "Height"].Value;
            OptionsForm.imageFormatBox_text = Options.Instance["File", "ImageFormat"].Value.ToString();
            OptionsForm.qualityEditBox_int = (int)Options.Instance["File", "Quality"].Value;
            OptionsForm.checkPwd_bool = (bool)Options.Instance["File", "SetPassword"].Value;
            // The same stored password fills both the password and retype fields, so they match
            // when the options form first opens.
            OptionsForm.pwd_text = Options.Instance["File", "Password"].Value.ToString();
            OptionsForm.retypePwd_text = Options.Instance["File", "Password"].Value.ToString();
            OptionsForm.copyrightEditBox_text = Options.Instance["File", "Copyright"].Value.ToString();
            OptionsForm.creatorEditBox_text = Options.Instance["File", "Creator"].Value.ToString();
            OptionsForm.publisherEditBox_text = Options.Instance["File", "Publisher"].Value.ToString();
            OptionsForm.htmlextButton_text = Options.Instance["File", "HTML_file_extension"].Value.ToString();
            OptionsForm.backColor_bool = (bool)Options.Instance["File", "BackColor"].Value;
            // A component of -1 marks "no back color". Only when all three components differ from
            // -1 is each scaled by 1/255, so (255, 0, 51) becomes (1, 0, 0.2); if any is -1 the
            // result is (-1, -1, -1).
            OptionsForm.backColor = ((Vect3)Options.Instance["File", "BackColorValue"].Value).X != -1 && ((Vect3)Options.Instance["File", "BackColorValue"].Value).Y != -1 && ((Vect3)Options.Instance["File", "BackColorValue"].Value).Z != -1 ? new Vect3((((Vect3)Options.Instance["File", "BackColorValue"].Value).X) / 255d, (((Vect3)Options.Instance["File", "BackColorValue"].Value).Y) / 255d, (((Vect3)Options.Instance["File", "BackColorValue"].Value).Z) / 255d) : new Vect3(-1, -1, -1);
            OptionsForm.playerSize_bool = (bool)Options.Instance["Web", "PlayerSize"].Value;
            OptionsForm.widthSize_int = (int)Options.Instance["Web", "Width"].Value;
            OptionsForm.heightSize_int = (int)Options.Instance["Web", "Height"].Value;
            OptionsForm.orbitChk_bool = (bool)Options.Instance["Web", "Orbit"].Value;
            OptionsForm.orbitCenterChk_bool = (bool)Options.Instance["Web", "OrbitCenter"].Value;
            OptionsForm.rotateChk_bool = (bool)Options.Instance["Web", "Rotate"].Value;
            OptionsForm.panChk_bool = (bool)Options.Instance["Web", "Pan"].Value;
            OptionsForm.naturalMoveChk_bool = (bool)Options.Instance["Web", "NaturalMove"].Value;
            OptionsForm.walkChk_bool = (bool)Options.Instance["Web", "Walk"].Value;
            OptionsForm.instanceRotateChk_bool = (bool)Options.Instance["Web", "InstanceRotate"].Value;
            OptionsForm.moveHorizontalPlaneChk_bool = (bool)Options.Instance["Web", "MoveHorizontalPlane"].Value;
            OptionsForm.moveVerticalChk_bool = (bool)Options.Instance["Web", "MoveVertical"].Value;
            OptionsForm.sizeChk_bool = (bool)Options.Instance["Web", "Size"].Value;
            OptionsForm.defaultToolBox_string = Options.Instance["Web", "DefaultTool"].Value.ToString();
            OptionsForm.cameraDefaultChk_bool = (bool)Options.Instance["Web", "CameraDefault"].Value;
            OptionsForm.checkWireframe_bool = (bool)Options.Instance["Web", "WireFrame"].Value;
            OptionsForm.checkSolid_bool = (bool)Options.Instance["Web", "Solid"].Value;
            OptionsForm.checkTextured_bool = (bool)Options.Instance["Web", "Textured"].Value;
            OptionsForm.checkRealistic_bool = (bool)Options.Instance["Web", "Realistic"].Value;
            OptionsForm.defaultShadingBox_string = Options.Instance["Web", "DefaultShading"].Value.ToString();
            OptionsForm.fileExtension_string = Options.Instance["OG", "FileExtension"].Value.ToString();
            OptionsForm.savePicturesQualityBoxOG_double = (double)Options.Instance["OG", "SavePicturesQuality"].Value;
            OptionsForm.checkPWDOG_bool = (bool)Options.Instance["OG", "SetPassword"].Value;
            OptionsForm.pwdBoxOG_string = Options.Instance["OG", "Password"].Value.ToString();
            OptionsForm.copyrightsBoxOG_string = Options.Instance["OG", "Copyright"].Value.ToString();
            OptionsForm.creatorBoxOG_string = Options.Instance["OG", "Creator"].Value.ToString();
            OptionsForm.imageFormatBoxOG_string = Options.Instance["OG", "ImageFormat"].Value.ToString();
            OptionsForm.qualityBoxOG_int = (int)Options.Instance["OG", "Quality"].Value;
            OptionsForm.widthBoxOG_int = (int)Options.Instance["OG", "Width"].Value;
            OptionsForm.heightBoxOG_int = (int)Options.Instance["OG", "Height"].Value;
            OptionsForm.checkBackColorOG_bool = (bool)Options.Instance["OG", "BackColor"].Value;
            // Same rule as the file back color: all three components must differ from -1 for the
            // 0..255 to 0..1 scaling, otherwise the -1 marker is kept.
            OptionsForm.backColorBoxOG_Vect3 = ((Vect3)Options.Instance["OG", "BackColorValue"].Value).X != -1 && ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Y != -1 && ((Vect3)Options.Instance["OG", "BackColorValue"].Value).Z != -1 ? new Vect3((((Vect3)Options.Instance["OG", "BackColorValue"].Value).X) / 255d, (((Vect3)Options.Instance["OG", "BackColorValue"].Value).Y) / 255d, (((Vect3)Options.Instance["OG", "BackColorValue"].Value).Z) / 255d) : new Vect3(-1, -1, -1);
            OptionsForm.fileExtensionMG_string = Options.Instance["MG", "FileExtension"].Value.ToString();
            OptionsForm.savePicturesQualityBoxMG_double = (double)Options.Instance["MG", "SavePicturesQuality"].Value;
            OptionsForm.checkPWDMG_bool = (bool)Options.Instance["MG", "SetPassword"].Value;
            OptionsForm.pwdBoxMG_string = Options.Instance["MG", "Password"].Value.ToString();
            OptionsForm.copyrightsBoxMG_string = Options.Instance["MG", "Copyright"].Value.ToString();
            OptionsForm.creatorBoxMG_string = Options.Instance["MG", "Creator"].Value.ToString();
            OptionsForm.imageFormatBoxMG_string = Options.Instance["MG", "ImageFormat"].Value.ToString();
            OptionsForm.qualityBoxMG_int = (int)Options.Instance["MG", "Quality"].Value;
            OptionsForm.widthBoxMG_int = (int)Options.Instance["MG", "Width"].Value;
            OptionsForm.heightBoxMG_int = (int)Options.Instance["MG", "Height"].Value;
            OptionsForm.checkBackColorMG_bool = (bool)Options.Instance["MG", "BackColor"].Value;
            // Same scaling and -1 marker rule, applied to the third back-color option.
            OptionsForm.backColorBoxMG_Vect3 = ((Vect3)Options.Instance["MG", "BackColorValue"].Value).X != -1 && ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Y != -1 && ((Vect3)Options.Instance["MG", "BackColorValue"].Value).Z != -1 ? new Vect3((((Vect3)Options.Instance["MG", "BackColorValue"].Value).X) / 255d, (((Vect3)Options.Instance["MG", "BackColorValue"].Value).Y) / 255d, (((Vect3)Options.Instance["MG", "BackColorValue"].Value).Z) / 255d) : new Vect3(-1, -1, -1);

            // Quick access items 0 to 8 map to fixed settings flags; FormClosing reads the same
            // indices back, so the two mappings must stay in step if items are added or reordered.
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[0], Designer.Instance.PriberixSettings.Undo);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[1], Designer.Instance.PriberixSettings.Redo);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[2], Designer.Instance.PriberixSettings.Quicknew);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[3], Designer.Instance.PriberixSettings.Quickopen);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[4], Designer.Instance.PriberixSettings.Quickadd);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[5], Designer.Instance.PriberixSettings.Quicksave);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[6], Designer.Instance.PriberixSettings.QuicksaveAsModel);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[7], Designer.Instance.PriberixSettings.QuicksaveAsObject);
            ribbon.RibbonBarElement.QuickAccessToolBar.SetItemVisibility(RibbonBar.RibbonBarElement.QuickAccessMenuItems[8], Designer.Instance.PriberixSettings.QuickNotifyUpdatebutton);

            // Restores whether the quick access bar sits below the ribbon and whether the ribbon
            // is minimized.
            ribbon.RibbonBarElement.QuickAccessToolbarBelowRibbon = Designer.Instance.PriberixSettings.QuickMenuDown;
            ribbon.RibbonBarElement.QuickAccessToolBar.MinimizeRibonMenuItem.Selected = Designer.Instance.PriberixSettings.QuickRibbonMinimized;

            // For each collapsible page, the saved flag sets whether its content is expanded. The
            // arrow icon follows the flag: vertical when expanded, horizontal when collapsed.
            LightSourceWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsLightSourceWindowContentVisible;
            LightSourceWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsLightSourceWindowContentVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            LightSourceWindow.Instance.AttenuationPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsLightSourceWindowAttenuationVisible;
            LightSourceWindow.Instance.AttenuationPageViewPage.Image = Designer.Instance.PriberixSettings.IsLightSourceWindowAttenuationVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal; 
            MaterialWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsMaterialWindowContentVisibleBasicParams;
            MaterialWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsMaterialWindowContentVisibleBasicParams ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            MaterialWindow.Instance.MapsPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsMaterialWindowContentVisibleMaps;
            MaterialWindow.Instance.MapsPageViewPage.Image = Designer.Instance.PriberixSettings.IsMaterialWindowContentVisibleMaps ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            SaveToWebWindow.Instance.ModelPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsModelPageViewPageContentVisible;
            SaveToWebWindow.Instance.ModelPageViewPage.Image = Designer.Instance.PriberixSettings.IsModelPageViewPageContentVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            SaveToWebWindow.Instance.PreviewPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsPreviewPageViewPageContentVisible;
            SaveToWebWindow.Instance.PreviewPageViewPage.Image = Designer.Instance.PriberixSettings.IsPreviewPageViewPageContentVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            SaveToWebWindow.Instance.WebPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsWebPageViewPageContentVisible;
            SaveToWebWindow.Instance.WebPageViewPage.Image = Designer.Instance.PriberixSettings.IsWebPageViewPageContentVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            InstanceWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsInstanceWindowBasicParamsVisible;
            InstanceWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsInstanceWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            InstanceWindow.Instance.MaterialsPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsInstanceWindowMaterialVisible;
            InstanceWindow.Instance.MaterialsPageViewPage.Image = Designer.Instance.PriberixSettings.IsInstanceWindowMaterialVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            InstanceWindow.Instance.BehaviourPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsInstanceWindowBehaviourVisible;
            InstanceWindow.Instance.BehaviourPageViewPage.Image = Designer.Instance.PriberixSettings.IsInstanceWindowBehaviourVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            // All three flags are set first and then the three icons, but each icon still uses its
            // own page's flag.
            ModelInfoWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsModelInfoBasicParamsVisible;
            ModelInfoWindow.Instance.SecurityPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsModelInfoSecurityVisible;
            ModelInfoWindow.Instance.BehaviourPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsModelInfoBehaviourVisible;
            ModelInfoWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsModelInfoBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ModelInfoWindow.Instance.SecurityPageViewPage.Image = Designer.Instance.PriberixSettings.IsModelInfoSecurityVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ModelInfoWindow.Instance.BehaviourPageViewPage.Image = Designer.Instance.PriberixSettings.IsModelInfoBehaviourVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            CameraWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsCameraWindowBasicParamsVisible;
            CameraWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsCameraWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ObjectWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsObjectWindowBasicParamsVisible;
            ObjectWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsObjectWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            LightingWindow.Instance.WorkLightingPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsLightingWindowWorkLightsVisible; 
            LightingWindow.Instance.RealisticLightingPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsLightingWindowRealisticLightsVisible;
            LightingWindow.Instance.WorkLightingPageViewPage.Image = Designer.Instance.PriberixSettings.IsLightingWindowWorkLightsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            LightingWindow.Instance.RealisticLightingPageViewPage.Image = Designer.Instance.PriberixSettings.IsLightingWindowRealisticLightsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            WorkLightsWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsWorksLightsWindowBasicParamsVisible;
            WorkLightsWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsWorksLightsWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            RealisticLightsWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsRealisticLightsWindowBasicParamsVisible;
            RealisticLightsWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsRealisticLightsWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ParentHooksWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsParentHooksWindowBasicParamsVisible;
            ParentHooksWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsParentHooksWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ChildHooksWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsChildHooksWindowBasicParamsVisible;
            ChildHooksWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsChildHooksWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            HotSpotsWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsHotSpotsWindowBasicParamsVisible;
            HotSpotsWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsHotSpotsWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            HotSegmentsWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsHotSegmentsWindowBasicParamsVisible;
            HotSegmentsWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsHotSegmentsWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            // The gathering windows' pages are restored here, but FormClosing does not write their
            // flags back.
            ObjectGatheringWindow.Instance.ObjectPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsObjectGatheringWindowObjectPageVisible;
            ObjectGatheringWindow.Instance.ObjectPageViewPage.Image = Designer.Instance.PriberixSettings.IsObjectGatheringWindowObjectPageVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            ObjectGatheringWindow.Instance.PreviewPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsObjectGatheringWindowThumbnailPAgeVisible;
            ObjectGatheringWindow.Instance.PreviewPageViewPage.Image = Designer.Instance.PriberixSettings.IsObjectGatheringWindowThumbnailPAgeVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            MaterialGatheringWindow.Instance.MaterialPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsMaterialGatheringWindowObjectPageVisible;
            MaterialGatheringWindow.Instance.MaterialPageViewPage.Image = Designer.Instance.PriberixSettings.IsMaterialGatheringWindowObjectPageVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            MaterialGatheringWindow.Instance.PreviewPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsMaterialGatheringWindowThumbnailPAgeVisible;
            MaterialGatheringWindow.Instance.PreviewPageViewPage.Image = Designer.Instance.PriberixSettings.IsMaterialGatheringWindowThumbnailPAgeVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            BackgroundWindow.Instance.BasicParametersPageViewPage.IsContentVisible = Designer.Instance.PriberixSettings.IsBackgroundWindowBasicParamsVisible;
            BackgroundWindow.Instance.BasicParametersPageViewPage.Image = Designer.Instance.PriberixSettings.IsBackgroundWindowBasicParamsVisible ? Resources.Icons.Pannel_Arrow_vertical : Resources.Icons.Pannel_Arrow_horizontal;
            // The dock layout is loaded only after every panel page has been set up, using the
            // layout name from the options store.
            JallaLin.Dock.Instance.LoadLayout(Options.Instance["Layout", "Default"].Value.ToString());

            try
            {
                // Any exception from creating the client or calling it, including missing network,
                // falls through to the catch block below, which marks the update button
                // unavailable.
                needUpdate = new JallaLin.WebUpdating.NewsUpdateSoapClient();
                string note_support = string.Empty;
                // The service credentials are passed encrypted by this helper, not as plain text.
                CryptographySystem.RijndaelCrypt crypt = new CryptographySystem.RijndaelCrypt();
                
                bool needupdate_result = needUpdate.needUpdatebyCredential(crypt.Encrypt("UPDATE_SERVICE_USER"), crypt.Encrypt("UPDATE_SERVICE_PASSWORD"), "", int.Parse(Application.ProductVersion.Split('.')[3]), ref note_support, ref revision);
                if (needupdate_result == true)
                {
                    // When an update exists, the returned note becomes the button text and all
                    // four fill colors turn green, so the whole fill shows green.
                    ribbon.QuickNotifyUpdatebutton.Children.Add(new TextPrimitive()
                    {
                        Text = note_support
                    });

                    ribbon.QuickNotifyUpdatebutton.ButtonFillElement.BackColor = System.Drawing.Color.Green;
                    ribbon.QuickNotifyUpdatebutton.ButtonFillElement.BackColor2 = System.Drawing.Color.Green;
                    ribbon.QuickNotifyUpdatebutton.ButtonFillElement.BackColor3 = System.Drawing.Color.Green;
                    ribbon.QuickNotifyUpdatebutton.ButtonFillElement.BackColor4 = System.Drawing.Color.Green;
                }
                else
                {
                    // With no update, the returned note is shown if there is one, otherwise the
                    // text "Updated".
                    ribbon.QuickNotifyUpdatebutton.Children.Add(new TextPrimitive()
                    {
                        Text = note_support == string.Empty ? "Updated" : note_support
                    });

                }
            }
            catch
            {
                // On failure the button shows "Not Available", is disabled, and gets a screen tip
                // asking the user to check the internet connection.
                ribbon.QuickNotifyUpdatebutton.Children.Add(new TextPrimitive()
                {
                    Text = "Not Available"
                });
                ribbon.QuickNotifyUpdatebutton.Enabled = false;
                RadOffice2007ScreenTipElement screenTipElement1 = new RadOffice2007ScreenTipElement();
                screenTipElement1.CaptionLabel.Text = "Service not available";
                screenTipElement1.MainTextLabel.Text = "Make sure that your computer is connected to the internet.";
                ribbon.QuickNotifyUpdatebutton.ScreenTip = screenTipElement1;
            }
            finally
            {
                // The loop does nothing but repeat until IsInitialized is true; only then is the
                // dock made visible. This runs whether the update check succeeded or failed.
                while (!IsInitialized)
                {
                }
                dock.Visible = true;
            }
		}
       
		/// <summary>
		/// Saves recent files, options, window bounds and panel flags, then tries to close the
		/// active model. If that model refuses to close, the form's close is cancelled.
		/// </summary>
		void event_FormClosing (object sender, FormClosingEventArgs args)
		{
			try
			{
                // Layout is suspended before the state is read back and windows are closed; it is
                // not resumed here.
                this.SuspendLayout();
                List<string> filenames = new List<string>();
                // The right column is scanned only when it holds more than one item; with zero or
                // one item the saved list is empty.
                if (ribbon.StartMenuRightColumnItems.Count > 1)
                    for (int i = 0; i < ribbon.StartMenuRightColumnItems.Count; i++)
                    {
                        // Only menu items count; other entries such as separators are skipped.
                        // Each item's ToolTipText is what gets stored.
                        if (ribbon.StartMenuRightColumnItems[i] is RadMenuItem)
                        {
                            filenames.Add(ribbon.StartMenuRightColumnItems[i].ToolTipText);
                        }
                    }
                // The list is written into the options store and saved before the window state is
                // handled.
                Options.Instance["File", "RecentPathList"].Value = filenames;
                Options.Instance.Save();

				// A maximized window saves only the flag, which keeps the earlier normal bounds
				// for the next start.
				if (this.WindowState == FormWindowState.Maximized)
					PriberixSettings.Maximized = true;
				else
				{
					PriberixSettings.Maximized = false;
					// A minimized window saves neither location nor size, so the last saved bounds
					// stay in use.
					if (this.WindowState != FormWindowState.Minimized)
                    {
						PriberixSettings.LocationX = this.Location.X;
                        PriberixSettings.LocationY = this.Location.Y;
						PriberixSettings.SizeX = this.Size.Width;
						PriberixSettings.SizeY = this.Size.Height;
					}
				}

                // Reads back quick access items 0 to 8 at the same indices event_Load used to set
                // them.
                PriberixSettings.Undo = RibbonBar.RibbonBarElement.QuickAccessMenuItems[0].IsElementVisible;
                PriberixSettings.Redo = RibbonBar.RibbonBarElement.QuickAccessMenuItems[1].IsElementVisible;
                PriberixSettings.Quicknew = RibbonBar.RibbonBarElement.QuickAccessMenuItems[2].IsElementVisible;
                PriberixSettings.Quickopen = RibbonBar.RibbonBarElement.QuickAccessMenuItems[3].IsElementVisible;
                PriberixSettings.Quickadd = RibbonBar.RibbonBarElement.QuickAccessMenuItems[4].IsElementVisible;
                PriberixSettings.Quicksave = RibbonBar.RibbonBarElement.QuickAccessMenuItems[5].IsElementVisible;
                PriberixSettings.QuicksaveAsModel = RibbonBar.RibbonBarElement.QuickAccessMenuItems[6].IsElementVisible;
                PriberixSettings.QuicksaveAsObject = RibbonBar.RibbonBarElement.QuickAccessMenuItems[7].IsElementVisible;
                PriberixSettings.QuickNotifyUpdatebutton = RibbonBar.RibbonBarElement.QuickAccessMenuItems[8].IsElementVisible;
                PriberixSettings.QuickMenuDown = RibbonBar.RibbonBarElement.QuickAccessToolbarBelowRibbon;
                PriberixSettings.QuickRibbonMinimized = RibbonBar.RibbonBarElement.QuickAccessToolBar.MinimizeRibonMenuItem.Selected;
                PriberixSettings.IsLightSourceWindowContentVisible = LightSourceWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsLightSourceWindowAttenuationVisible = LightSourceWindow.Instance.AttenuationPageViewPage.IsContentVisible;
                PriberixSettings.IsMaterialWindowContentVisibleBasicParams = MaterialWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsMaterialWindowContentVisibleMaps = MaterialWindow.Instance.MapsPageViewPage.IsContentVisible;
                PriberixSettings.IsModelPageViewPageContentVisible = SaveToWebWindow.Instance.ModelPageViewPage.IsContentVisible;
                PriberixSettings.IsPreviewPageViewPageContentVisible = SaveToWebWindow.Instance.PreviewPageViewPage.IsContentVisible;
                PriberixSettings.IsWebPageViewPageContentVisible = SaveToWebWindow.Instance.WebPageViewPage.IsContentVisible;
                PriberixSettings.IsInstanceWindowBasicParamsVisible = InstanceWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsInstanceWindowMaterialVisible = InstanceWindow.Instance.MaterialsPageViewPage.IsContentVisible;
                PriberixSettings.IsInstanceWindowBehaviourVisible = InstanceWindow.Instance.BehaviourPageViewPage.IsContentVisible;
                PriberixSettings.IsModelInfoBasicParamsVisible = ModelInfoWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsModelInfoSecurityVisible = ModelInfoWindow.Instance.SecurityPageViewPage.IsContentVisible;
                PriberixSettings.IsModelInfoBehaviourVisible = ModelInfoWindow.Instance.BehaviourPageViewPage.IsContentVisible;
                PriberixSettings.IsCameraWindowBasicParamsVisible = CameraWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsObjectWindowBasicParamsVisible = ObjectWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsLightingWindowRealisticLightsVisible = LightingWindow.Instance.RealisticLightingPageViewPage.IsContentVisible;
                PriberixSettings.IsLightingWindowWorkLightsVisible = LightingWindow.Instance.WorkLightingPageViewPage.IsContentVisible;
                PriberixSettings.IsWorksLightsWindowBasicParamsVisible = WorkLightsWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsRealisticLightsWindowBasicParamsVisible = RealisticLightsWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsParentHooksWindowBasicParamsVisible = ParentHooksWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsChildHooksWindowBasicParamsVisible = ChildHooksWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsHotSpotsWindowBasicParamsVisible = HotSpotsWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsHotSegmentsWindowBasicParamsVisible = HotSegmentsWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                PriberixSettings.IsBackgroundWindowBasicParamsVisible = BackgroundWindow.Instance.BasicParametersPageViewPage.IsContentVisible;
                // The settings are saved before the active model is asked to close, so they are
                // kept even if that close is cancelled.
                PriberixSettings.Save();
                                
				Model model = Model.Active;

				// Only the active model is closed here; if there is none, the form closes with no
				// prompt.
				if (model != null)
				{
					// Close returning false keeps the model open and cancels the form's close
					// through args.Cancel.
					if (model.Close ())
					{
                        ((ModelToolWindow)model.Control).InteractiveClose = false;
                        // InteractiveClose is turned off before the model's tool window is closed
                        // through the dock.
                        dock.CloseWindow((ModelToolWindow)model.Control);
					}
					else
						args.Cancel = true;
				}
			}
			catch {
                
            }
		}
        
        /// <summary>
        /// Runs once the window first appears: it drops TopMost, creates the dialogs, checks the
        /// license and opens the command-line model.
        /// </summary>
        void event_Shown (object sender, EventArgs args)
		{ 
            TopMost = false;

            // A new AboutForm is created each time Shown runs and stored in its static Instance
            // before the license check uses it.
            AboutForm.Instance = new AboutForm();
			AboutForm.Instance.StartPosition = FormStartPosition.CenterParent;

            GettinStarted.Instance = new GettinStarted();
            // The checks run in priority order and at most one dialog is shown: an invalid license
            // shows the about form in options style, else the startup message setting shows the
            // plain about form, else the getting-started setting shows that dialog.
            validLicense = AboutForm.Instance.CheckLicense();
            if (validLicense == false)
            {
                AboutForm.Instance.SetStyleForm( AboutForm.StyleForm.options);
                AboutForm.Instance.ShowDialog();
            }
            else if ((bool)PriberixSettings.StartupMessage == true)
            {
                AboutForm.Instance.ShowDialog();
            }
            else if ((bool) PriberixSettings.GettingStarted == true)
            { 
                GettinStarted.Instance.StartPosition = FormStartPosition.CenterParent;
                GettinStarted.Instance.ShowDialog();
            }
                
			// The command-line model is opened only with a valid license and a path kept by the
			// constructor. This check reads validLicense after the dialogs close, so a change made
			// while the dialog is open is honoured.
			if (validLicense == true && path != null)
				Model.OpenPath (path);
		}
        
		/// <summary>
		/// Registers each embedded theme file with a temporary theme manager; the manager is
		/// disposed once all of them are added.
		/// </summary>
		void LoadTheme ()
		{
            Telerik.WinControls.RadThemeManager radThemeManager = new RadThemeManager();

            // Names of embedded resources: one repository file per group plus a file for each
            // control type styled in that group.
            string[] resources = new string [] 
            {
			"JallaLin.themes.Dialog_Repository.xml",              
			"JallaLin.themes.Dialog_Telerik_WinControls_UI_RadButton.xml",              
			"JallaLin.themes.Dialog_Telerik_WinControls_UI_RadForm.xml",              
			"JallaLin.themes.Dialog_Telerik_WinControls_UI_RadTitleBar.xml",              
			"JallaLin.themes.Priberix_Repository.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_Docking_DocumentContainer.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_Docking_DocumentTabStrip.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_Docking_FloatingWindow.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_Docking_RadDock.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_Docking_ToolTabStrip.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadButton.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadCheckBox.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadComboBox.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadDropDownButton.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadDropDownMenu.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadForm.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadListBox.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadPanel.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadRadioButton.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadRibbonForm.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadScrollablePanel.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadScrollBar.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadSizablePopupControl.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadSpinEditor.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadSplitContainer.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadTabStrip.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadTextBox.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadTitleBar.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadToggleButton.xml",              
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadTreeView.xml",              
			"JallaLin.themes.Options_Repository.xml",              
			"JallaLin.themes.Options_Telerik_WinControls_UI_RadListBox.xml",              
			"JallaLin.themes.Options_RadPageView_Telerik_WinControls_UI_RadPageViewExplorerBarElement.xml",              
			"JallaLin.themes.Options_Telerik_WinControls_UI_RadScrollBar.xml",              
			"JallaLin.themes.Palette_Repository.xml",              
			"JallaLin.themes.Palette_Telerik_WinControls_UI_RadButton.xml",              
			"JallaLin.themes.Palette_Telerik_WinControls_UI_RadDropDownButton.xml",              
			"JallaLin.themes.Palette_Telerik_WinControls_UI_RadDropDownMenu.xml",              
			"JallaLin.themes.Palette_Telerik_WinControls_UI_RadLabel.xml",              
			"JallaLin.themes.Ribbon_Repository.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadApplicationMenu.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadApplicationMenuDropDown.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadButton.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadDropDownButton.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadDropDownMenu.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadRibbonBar.xml",              
			"JallaLin.themes.Ribbon_Telerik_WinControls_UI_RadToggleButton.xml",              
			"JallaLin.themes.StatusStrip_Repository.xml",              
			"JallaLin.themes.StatusStrip_Telerik_WinControls_UI_RadDropDownButton.xml",              
			"JallaLin.themes.StatusStrip_Telerik_WinControls_UI_RadDropDownMenu.xml",              
			"JallaLin.themes.StatusStrip_Telerik_WinControls_UI_RadStatusStrip.xml",
			"JallaLin.themes.Priberix_RadPageView_Telerik_WinControls_UI_RadPageViewStackElement.xml",              
			"JallaLin.themes.Priberix_RadPageView_Telerik_WinControls_UI_RadPageViewExplorerBarElement.xml",              
			"JallaLin.themes.Priberix_RadPageView_Telerik_WinControls_UI_RadPageViewStripElement.xml",
            "JallaLin.themes.Priberix_Telerik_WinControls_UI_RadSeparator.xml",
            "JallaLin.themes.Priberix_Telerik_WinControls_UI_RadListControl.xml",
			"JallaLin.themes.Priberix_Telerik_WinControls_UI_RadProgressBar.xml"
            };

            foreach (string res in resources)
            {
                // Each source is marked as stored in a resource, given the resource name as its
                // location, and added to the loaded themes.
                ThemeSource themeSource = new ThemeSource();
                themeSource.StorageType = ThemeStorageType.Resource;
                themeSource.ThemeLocation = res;

                radThemeManager.LoadedThemes.Add(themeSource);
                themeSource.Dispose();
            }
            
            resources = null;
            radThemeManager.Dispose();    
		}

		/// <summary>
		/// Sets the window text from the model: with no model or no path it is just the product
		/// name, otherwise the file name is put in front, so "C:\m\house.kmo" gives "house.kmo - "
		/// followed by the product name.
		/// </summary>
		void UpdateTitle (Model model)
		{
			string title = Application.ProductName;

			if (model == null || model.Path == null)
                this.Text = title;
			else
                this.Text = Path.GetFileName(model.Path) + " - " + title;
		}
	}
}
