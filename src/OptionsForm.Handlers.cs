/*
 * Event handlers for the options form copy each control's new value into a form-level backing
 * field. For importer, snapshot, player, tool and renderer settings they also push the value into
 * the matching part of Model.Active whenever a model is loaded. Numeric handlers write to the
 * model first and then read the value back, so the spinner and the field end up holding whatever
 * the model kept. Checkboxes that govern other inputs enable or disable those controls together.
 * The later handlers, for the camera, mouse tools, display modes and output options, only record
 * values in fields. The background colour is stored as a Vect3 with components from 0 to 1 and
 * shown as 0–255 integers, and it can be edited by typing in the box or through a colour dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.UI;

namespace JallaLin
{
	partial class OptionsForm : RadForm
	{
		/// <summary>
		/// Records the auto-smoothing choice, redraws the checkbox, turns the smoothing-angle
		/// controls on or off to match, and passes the flag to the active model's DXF importer if a
		/// model is loaded.
		/// </summary>
		void DXFImporter_AutoSmoothing_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    // Only On counts as true. Off and any other toggle state, such as Indeterminate, give
    	    // false. Every toggle handler below converts its state the same way.
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    // The field is written before the model check, so the form keeps the choice even when
    	    // no model is loaded to receive it.
    	    DXFImporter_AutoSmoothing_bool=state;
    	    
    	    // Writes the checkbox back as strictly On or Off through its quiet setter, so a state
    	    // other than On is shown as Off and matches the stored flag.
    	    DXFImporter_AutoSmoothing.QuietToggleState=(state?Telerik.WinControls.Enumerations.ToggleState.On:Telerik.WinControls.Enumerations.ToggleState.Off);
    	    
    	    // The smoothing angle only applies while auto-smoothing is on, so the label and the
    	    // spinner follow the checkbox together.
    	    DXFImporter_SmoothingAngleLabel.Enabled=state;
    	    DXFImporter_SmoothingAngle.Enabled=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// With no model loaded, only the form field changes here.
    	    	Model.Active.DXFImporter.AutoSmoothing=state;
    	    }
		}
		
		/// <summary>
		/// Uses the same record-then-forward pattern as auto-smoothing, but has no dependent
		/// controls to enable or disable.
		/// </summary>
		void DXFImporter_CenterScene_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    DXFImporter_CenterScene_bool=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.DXFImporter.CenterScene=state;
    	    }
		}

		void DXFImporter_MergeTriangles_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    DXFImporter_MergeTriangles_bool=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.DXFImporter.MergeTriangles=state;
    	    }
		}

		/// <summary>
		/// Lets the model decide what angle is allowed. The spinner value goes in, and whatever the
		/// model keeps is shown again.
		/// </summary>
		void DXFImporter_SmoothingAngle_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.DXFImporter.SmoothingAngle=DXFImporter_SmoothingAngle.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	DXFImporter_SmoothingAngle.Value=Model.Active.DXFImporter.SmoothingAngle;
    	    }
    	    
    	    // With a model loaded, the field gets the model's possibly limited value. With no
    	    // model, it gets the spinner's raw value, which nothing here checks.
    	    DXFImporter_SmoothingAngle_double=DXFImporter_SmoothingAngle.Value;
		}
		
		void DXFImporter_TwoSidedFaces_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    DXFImporter_TwoSidedFaces_bool=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.DXFImporter.TwoSidedFaces=state;
    	    }
		}
		
		void DXFImporter_UnifyNormals_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    DXFImporter_UnifyNormals_bool=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.DXFImporter.UnifyNormals=state;
    	    }
		}
		
		/// <summary>
		/// Both the width and the height spinner can use this handler. It reads both values on
		/// every call, so a change to either one sends the complete size.
		/// </summary>
		void snapshot_ValueChanged(object sender, EventArgs args)
		{
			Size size=new Size(snapshot_Width.Value, snapshot_Height.Value);
			
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// The model may adjust the size it is given. The lines below read the adjusted
    	    	// size back and show it in both spinners.
    	    	Model.Active.Snapshot.Size=size;
    	    	
			    // Update dialog
			    size=Model.Active.Snapshot.Size;
			    snapshot_Width.Value=size.Width;
			    snapshot_Height.Value=size.Height;
    	    }
    	    
    	    // With no active model, the field holds the size exactly as typed. Otherwise it holds
    	    // the model's version.
    	    snapshot_Size=size;
		}
		
		/// <summary>
		/// Follows the same write-then-read-back order as the other numeric handlers, so the
		/// quality is limited by the model only while one is loaded.
		/// </summary>
		void snapshot_Quality_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Snapshot.Quality=snapshot_Quality.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	snapshot_Quality.Value=Model.Active.Snapshot.Quality;
    	    }
    	    
			snapshot_Quality_int=snapshot_Quality.Value;
		}
		
		/// <summary>
		/// Turns all six position and orientation spinners and their labels on or off as one group.
		/// Nothing is sent to the model here. Only the form field records the switch.
		/// </summary>
		void camera_Global_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);

    	    // Normalises the checkbox to On or Off, as the auto-smoothing handler does.
    	    camera_Global.QuietToggleState=(state?Telerik.WinControls.Enumerations.ToggleState.On:Telerik.WinControls.Enumerations.ToggleState.Off);

    	    camera_XLabel.Enabled=state;
    	    camera_X.Enabled=state;
    	    camera_YLabel.Enabled=state;
    	    camera_Y.Enabled=state;
    	    camera_ZLabel.Enabled=state;
    	    camera_Z.Enabled=state;

    	    camera_AlpLabel.Enabled=state;
    	    camera_Alp.Enabled=state;
    	    camera_BetLabel.Enabled=state;
    	    camera_Bet.Enabled=state;
    	    camera_GamLabel.Enabled=state;
    	    camera_Gam.Enabled=state;
    	    // The copy-from-camera button reads from the active model, so it is enabled only when
    	    // the switch is on and a model is active at the moment the switch changes.
    	    camera_FromCamera.Enabled=(state && Model.Active!=null);

    	    camera_Global_bool=state;
		}
		
		void camera_Position_ValueChanged(object sender, EventArgs args)
		{
    	    // Rebuilds the vector from all three spinners on each change, so the X, Y and Z
    	    // spinners can share this one handler. The model is not touched.
    	    camera_Position=new Vect3(camera_X.Value,camera_Y.Value,camera_Z.Value);
		}

		void camera_Orientation_ValueChanged(object sender, EventArgs args)
		{
    	    // Packs the Alp, Bet and Gam spinners into X, Y and Z of the vector, in that order.
    	    // The model is not touched.
    	    camera_Orientation=new Vect3(camera_Alp.Value,camera_Bet.Value,camera_Gam.Value);
		}
		
		/// <summary>
		/// Copies the first camera of the active model into the stored position and orientation,
		/// then into the six spinners. It reads Model.Active without a null check and relies on the
		/// button having been enabled only while a model was active.
		/// </summary>
		void camera_FromCamera_Click(object sender, EventArgs args)
		{
			Vect3 pos=Model.Active.Cameras[0].Position;
			Vect3 orient=Model.Active.Cameras[0].Orientation;

    	    camera_Position=pos;
    	    camera_Orientation=orient;
    	    // The spinners are filled from camera_position and camera_orientation after the two
    	    // assignments above. They use QuietValue rather than Value.
    	    camera_X.QuietValue=camera_position.X;
    	    camera_Y.QuietValue=camera_position.Y;
    	    camera_Z.QuietValue=camera_position.Z;
    	    
    	    camera_Alp.QuietValue=camera_orientation.X;
    	    camera_Bet.QuietValue=camera_orientation.Y;
    	    camera_Gam.QuietValue=camera_orientation.Z;
		}
		
		/// <summary>
		/// Follows the same write-then-read-back order, so the refresh period shown is the one the
		/// player accepted.
		/// </summary>
		void player_RefreshPeriod_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Player.RefreshPeriod=player_RefreshPeriod.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	player_RefreshPeriod.Value=Model.Active.Player.RefreshPeriod;
    	    }

			player_RefreshPeriod_int=player_RefreshPeriod.Value;
		}
		
		/// <summary>
		/// Records the flag and forwards it to the tool preferences when a model is loaded. No
		/// other controls depend on it.
		/// </summary>
		void toolsPreferences_DragDropDefaultPosition_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    toolsPreferences_DragDropDefaultPosition_bool=state;

    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.ToolsPreferences.DragDropDefaultPosition=state;
    	    }
		}

		/// <summary>
		/// Maps the combo's text to a drag-drop mode. Only the exact texts "Auto", "Hooks" and
		/// "Versatile" change the model. Any other text, including an empty one, leaves the model's
		/// mode as it was.
		/// </summary>
		void toolsPreferences_DragDropModeBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			String text=toolsPreferences_DragDropModeBox.Text;
			
			// The raw text is stored before the model check, so it is kept even when no model is
			// loaded or the text matches no mode.
			toolsPreferences_dragDropModeBox_text=text;
			
			// Update active model
			if(Model.Active!=null)
			{
			    // The three checks are independent, but at most one can match because the text can
			    // equal only one literal. The comparison is ordinal and case-sensitive.
			    if(text=="Auto") Model.Active.ToolsPreferences.DragdropMode=DragDropMode.Auto;
			    if(text=="Hooks") Model.Active.ToolsPreferences.DragdropMode=DragDropMode.Hooks;
			    if(text=="Versatile") Model.Active.ToolsPreferences.DragdropMode=DragDropMode.Versatile;
			}
		}
		
		/// <summary>
		/// The model may limit the snap distance. The spinner is reset to the kept value, and the
		/// field copies the spinner afterwards.
		/// </summary>
		void toolsPreferences_SnapDistance_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.ToolsPreferences.SnapDistance=toolsPreferences_SnapDistance.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	toolsPreferences_SnapDistance.Value=Model.Active.ToolsPreferences.SnapDistance;
    	    }
    	    
    	    toolsPreferences_SnapDistance_double=toolsPreferences_SnapDistance.Value;
		}
		
		/// <summary>
		/// Records the snap-on-drag-drop flag and forwards it to the tool preferences when a model
		/// is loaded.
		/// </summary>
		void toolsPreferences_SnapDragDrop_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    toolsPreferences_SnapDragDrop_bool=state;
    	   
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.ToolsPreferences.SnapDragDrop=state;
    	    }
		}
		
		void toolsPreferences_SnapMoves_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    toolsPreferences_SnapMoves_bool=state;

    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.ToolsPreferences.SnapMoves=state;
    	    }
		}

		/// <summary>
		/// Uses the same limited round trip as the other numeric handlers, applied to the maximum
		/// walking speed.
		/// </summary>
		void toolsPreferences_MaxWalkSpeed_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.ToolsPreferences.MaxWalkSpeed=toolsPreferences_MaxWalkSpeed.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	toolsPreferences_MaxWalkSpeed.Value=Model.Active.ToolsPreferences.MaxWalkSpeed;
    	    }
    	    
    	    toolsPreferences_MaxWalkSpeed_double=toolsPreferences_MaxWalkSpeed.Value;
		}

		/// <summary>
		/// Uses the same round trip for the walking height above ground. With no model loaded, the
		/// spinner's value is stored unchecked.
		/// </summary>
		void toolsPreferences_WalkDistanceToGround_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.ToolsPreferences.WalkDistanceToGround=toolsPreferences_WalkDistanceToGround.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	toolsPreferences_WalkDistanceToGround.Value=Model.Active.ToolsPreferences.WalkDistanceToGround;
    	    }
    	    
    	    toolsPreferences_WalkDistanceToGround_double=toolsPreferences_WalkDistanceToGround.Value;
		}

		/// <summary>
		/// Follows the auto-smoothing pattern. It normalises the checkbox and enables the panorama
		/// size label and spinner only while a fixed size is chosen.
		/// </summary>
		void toolsPreferences_PanoramaFixedsize_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    toolsPreferences_PanoramaFixedsize_bool=state;
    	    
    	    toolsPreferences_PanoramaFixedsize.QuietToggleState=(state?Telerik.WinControls.Enumerations.ToggleState.On:Telerik.WinControls.Enumerations.ToggleState.Off);
    	    
    	    toolsPreferences_PanoramaSizeLabel.Enabled=state;
    	    // The size spinner stays disabled while the fixed-size option is off, so its value can
    	    // only be edited while the option is on.
    	    toolsPreferences_PanoramaSize.Enabled=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.ToolsPreferences.PanoramaFixedsize=state;
    	    }
		}

		/// <summary>
		/// Records the maximum-quality flag and forwards it to the tool preferences. No other
		/// controls depend on it.
		/// </summary>
		void toolsPreferences_PanoramaMaxQuality_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    toolsPreferences_PanoramaMaxQuality_bool=state;
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.ToolsPreferences.PanoramaMaxQuality=state;
    	    }
		}

		/// <summary>
		/// The model may limit the panorama size, and the spinner shows the value the model kept.
		/// </summary>
		void toolsPreferences_PanoramaSize_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.ToolsPreferences.PanoramaSize=toolsPreferences_PanoramaSize.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	toolsPreferences_PanoramaSize.Value=Model.Active.ToolsPreferences.PanoramaSize;
    	    }
    	    
    	    toolsPreferences_PanoramaSize_int=toolsPreferences_PanoramaSize.Value;
		}
		
		/// <summary>
		/// Sends the chosen filter to the model, then shows the model's filter name in the combo.
		/// If the text matches no filter, the model keeps its previous filter and the combo goes
		/// back to that name.
		/// </summary>
		void renderer_AntialiasingFilter_SelectedIndexChanged(object sender, EventArgs e)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// The three literals equal the enum member names, so ToString in the write-back
    	    	// returns the same text the user picked.
    	    	if(renderer_AntialiasingFilter.Text=="Box")
    	    		Model.Active.Renderer.Antialiasingfilter=AntialiasingFilter.Box;
    	    	
    	    	if(renderer_AntialiasingFilter.Text=="Gaussian")
    	    		Model.Active.Renderer.Antialiasingfilter=AntialiasingFilter.Gaussian;
    	    	
    	    	if(renderer_AntialiasingFilter.Text=="RaisedCosine")
    	    		Model.Active.Renderer.Antialiasingfilter=AntialiasingFilter.RaisedCosine;
    	    	
    	    	// Update dialog
    	    	renderer_AntialiasingFilter.Text=Model.Active.Renderer.Antialiasingfilter.ToString();
    	    }

			// The stored string is read after the write-back. With a model loaded, it always names
			// the model's filter.
			renderer_AntialiasingFilter_string=renderer_AntialiasingFilter.Text;
    	    // The radius only applies to Gaussian and RaisedCosine, so Box disables it. The
    	    // sensitivity is disabled when the method is 4x. Both flags are recomputed here and in
    	    // the method handler, so they stay correct whichever combo changed last.
    	    renderer_AntialiasingFilterRadius.Enabled=(renderer_AntialiasingFilter.Text!="Box");
    	    renderer_AntialiasingSensitivity.Enabled=(renderer_AntialiasingMethod.Text!="4x");
		}
		
		/// <summary>
		/// Uses the same model-limited round trip, and is used only while the filter is not Box.
		/// </summary>
		void renderer_AntialiasingFilterRadius_ValueChanged(object sender, EventArgs e)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.AntialiasingFilterRadius=renderer_AntialiasingFilterRadius.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_AntialiasingFilterRadius.Value=Model.Active.Renderer.AntialiasingFilterRadius;
    	    }
    	    
			renderer_AntialiasingFilterRadius_double=renderer_AntialiasingFilterRadius.Value;
		}
		
		void renderer_AntialiasingJitter_ValueChanged(object sender, EventArgs e)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.AntialiasingJitter=renderer_AntialiasingJitter.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_AntialiasingJitter.Value=Model.Active.Renderer.AntialiasingJitter;
    	    }
    	    
			renderer_AntialiasingJitter_double=renderer_AntialiasingJitter.Value;
		}
		
		/// <summary>
		/// Uses the same round trip as the filter handler. The text "4x" maps to
		/// AntialiasingMethod.x4 because an enum member name cannot begin with a digit. "Adaptive"
		/// matches its member name directly. Unmatched text leaves the model's method unchanged.
		/// </summary>
		void renderer_AntialiasingMethod_SelectedIndexChanged(object sender, EventArgs e)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	if(renderer_AntialiasingMethod.Text=="4x")
    	    		Model.Active.Renderer.Antialiasingmethod=AntialiasingMethod.x4;
    	    	
    	    	if(renderer_AntialiasingMethod.Text=="Adaptive")
    	    		Model.Active.Renderer.Antialiasingmethod=AntialiasingMethod.Adaptive;
    	    	
    	    	// Update dialog: the enum member x4 is listed as "4x"
    	    	renderer_AntialiasingMethod.Text=Model.Active.Renderer.Antialiasingmethod==AntialiasingMethod.x4 ? "4x" : Model.Active.Renderer.Antialiasingmethod.ToString();
    	    }
    	    
			// Stored after the write-back, so "4x" is kept in its displayed form and not as the
			// enum's name.
			renderer_AntialiasingMethod_string=renderer_AntialiasingMethod.Text;
    	    // These are the same two enable rules as in the filter handler, evaluated on both
    	    // combos' current text.
    	    renderer_AntialiasingFilterRadius.Enabled=(renderer_AntialiasingFilter.Text!="Box");
    	    renderer_AntialiasingSensitivity.Enabled=(renderer_AntialiasingMethod.Text!="4x");
		}
		
		/// <summary>
		/// The model limits the sensitivity, and the spinner and field follow the model's kept
		/// value.
		/// </summary>
		void renderer_AntialiasingSensitivity_ValueChanged(object sender, EventArgs e)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.AntialiasingSensitivity=renderer_AntialiasingSensitivity.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_AntialiasingSensitivity.Value=Model.Active.Renderer.AntialiasingSensitivity;
    	    }
    	    
			renderer_AntialiasingSensitivity_double=renderer_AntialiasingSensitivity.Value;
		}
		
		/// <summary>
		/// Applies the model-limited round trip to brightness. Gamma and mipmap scaling below work
		/// the same way.
		/// </summary>
		void renderer_Brightness_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.Brightness=renderer_Brightness.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_Brightness.Value=Model.Active.Renderer.Brightness;
    	    }
    	    
    	    renderer_Brightness_double=renderer_Brightness.Value;
		}
		
		/// <summary>
		/// The renderer toggles write the model before the field. The order does not matter because
		/// the state comes from the event arguments.
		/// </summary>
		void renderer_BumpMapping_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.Renderer.BumpMapping=state;
    	    }
    	    
    	    renderer_BumpMapping_bool=state;
		}
		
		/// <summary>
		/// The spinner is reset to the model's gamma after the write, so an out-of-range entry is
		/// replaced at once while a model is loaded.
		/// </summary>
		void renderer_Gamma_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.Gamma=renderer_Gamma.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_Gamma.Value=Model.Active.Renderer.Gamma;
    	    }
    	    
    	    renderer_Gamma_double=renderer_Gamma.Value;
		}
		
		/// <summary>
		/// Follows the same pattern for mipmap scaling. The field takes the spinner's value after
		/// any reset.
		/// </summary>
		void renderer_MipmapsScaling_ValueChanged(object sender, EventArgs args)
		{
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	// First, set value
    	    	Model.Active.Renderer.MipmapsScaling=renderer_MipmapsScaling.Value;
    	    	// Then, reset value to model value, in case it has been limited
    	    	renderer_MipmapsScaling.Value=Model.Active.Renderer.MipmapsScaling;
    	    }
    	    
    	    renderer_MipmapsScaling_double=renderer_MipmapsScaling.Value;
		}
		
		/// <summary>
		/// Records the reflections flag and forwards it to the renderer when a model is active.
		/// </summary>
		void renderer_Reflections_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.Renderer.Reflections=state;
    	    }
    	    
    	    renderer_Reflections_bool=state;
		}
		
		/// <summary>
		/// Records the smooth-shading flag and forwards it to the renderer when a model is active.
		/// </summary>
		void renderer_SmoothShading_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.Renderer.SmoothShading=state;
    	    }
    	    
    	    renderer_SmoothShading_bool=state;
		}
		
		/// <summary>
		/// Records the specular-lighting flag and forwards it to the renderer when a model is
		/// active.
		/// </summary>
		void renderer_SpecularLighting_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
    	    bool state=(args.ToggleState==Telerik.WinControls.Enumerations.ToggleState.On);
    	    
    	    // Update active model
    	    if(Model.Active!=null)
    	    {
    	    	Model.Active.Renderer.SpecularLighting=state;
    	    }
    	    
    	    renderer_SpecularLighting_bool=state;
		}
		
		/// <summary>
		/// Turns the player's fixed size on or off. The width and height spinners and their labels
		/// are enabled only while the switch is on. Only the form field records the choice.
		/// </summary>
		void Size_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      playerSize_bool = boolCheck;
		      WidthSizeLabel.Enabled = boolCheck;
		      WidthSize.Enabled = boolCheck;
		      HeightSizeLabel.Enabled = boolCheck;
		      HeightSize.Enabled = boolCheck;
		  }

		  /// <summary>
		  /// Both size spinners can use this handler. It reads both each time, so a change to
		  /// either one refreshes both stored integers.
		  /// </summary>
		  void Size_ValueChanged(object sender, EventArgs e)
		  {
		      widthSize_int = WidthSize.Value;
		      heightSize_int = HeightSize.Value;
		  }
		
		  /// <summary>
		  /// From here on, each handler only copies its control's state into a form field. Nothing
		  /// is sent to Model.Active.
		  /// </summary>
		  void OrbitChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      orbitChk_bool = boolCheck;

		  }

		  void OrbitCenterChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      orbitCenterChk_bool = boolCheck;

		  }

		  void RotateChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      rotateChk_bool = boolCheck;
		      
		  }
			
		  void PanChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      panChk_bool = boolCheck;
		      
		  }

		  void NaturalMoveChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      naturalMoveChk_bool = boolCheck;
		      
		  }
		  
		  void WalkChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      walkChk_bool = boolCheck;
		      
		  }
		  
		  void InstanceRotateChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      instanceRotateChk_bool = boolCheck;
		      
		  }
		  
		  void MoveHorizontalPlaneChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      moveHorizontalPlaneChk_bool = boolCheck;
		      
		  }

		  void MoveVerticalChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      moveVerticalChk_bool = boolCheck;
		      
		  }

		  void SizeChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      sizeChk_bool = boolCheck;
		       
		  }
		  
		  /// <summary>
		  /// Stores the combo's text exactly as shown. It is not mapped to any mode here.
		  /// </summary>
		  void DefaultToolBox_SelectedIndexChanged(object sender, EventArgs e)
		  {
		      String text = DefaultToolBox.Text;
		      defaultToolBox_string = text;
		      
		  }

		  /// <summary>
		  /// Records whether the default camera option is checked. No other control is enabled or
		  /// disabled by it.
		  /// </summary>
		  void CameraDefaultChk_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      cameraDefaultChk_bool = boolCheck;
		      
		  }
			
		  /// <summary>
		  /// Each display-mode checkbox sets only its own flag. Nothing here keeps exactly one of
		  /// them checked.
		  /// </summary>
		  void CheckWireframe_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkWireframe_bool = boolCheck;
		      
		  }

		  void CheckSolid_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkSolid_bool = boolCheck;
		      
		  }
		  
		  void CheckTextured_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkTextured_bool = boolCheck;
		      
		  }

		  void CheckRealistic_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkRealistic_bool = boolCheck;
		      
		  }
		 
			/// <summary>
			/// Stores the default shading combo's text exactly as shown.
			/// </summary>
			void DefaultShadingBox_SelectedIndexChanged(object sender, EventArgs e)
			{
			    String text = DefaultShadingBox.Text;
			    defaultShadingBox_string = text;
			    
			}
		  /// <summary>
		  /// Copies the extension text exactly as typed on every text change, with no trimming or
		  /// checking.
		  /// </summary>
		  void FileExtensionBoxOG_TextChanged(object sender, EventArgs e)
		  {
		      String text = FileExtensionBoxOG.Text;
		      fileExtension_string = text;
		      
		  }
		  
		  /// <summary>
		  /// The spinner's value is converted to double before it is stored.
		  /// </summary>
		  void SavePicturesQualityBoxOG_ValueChanged(object sender, EventArgs e)
		  {
		      double max = (double)SavePicturesQualityBoxOG.Value;
		      savePicturesQualityBoxOG_double = max;
		      
		  }
		  
		  void CopyrightsBoxOG_TextChanged(object sender, EventArgs e){
		      String text = CopyrightsBoxOG.Text;
		      copyrightsBoxOG_string = text;
		      
		  }
		  void CreatorBoxOG_TextChanged(object sender, EventArgs e){
		      String text = CreatorBoxOG.Text;
		      creatorBoxOG_string = text;
		      
		  }
		  /// <summary>
		  /// Records whether the password option is checked. No password boxes are enabled or
		  /// disabled here.
		  /// </summary>
		  void CheckPWDOG_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkPWDOG_bool = boolCheck;
		      
		  }
		  
		  /// <summary>
		  /// Runs when the box's text alignment changes and copies whatever text the box holds at
		  /// that moment.
		  /// </summary>
		  void PWDBoxOG_TextAlignChanged(object sender, EventArgs e)
		  {
		      String text = PWDBoxOG.Text;
		      pwdBoxOG_string = text;
		      
		  }
		  /// <summary>
		  /// Copies the password text as typed. Nothing here compares it with the confirmation box.
		  /// </summary>
		  void Pwd_TextChanged(object sender, EventArgs e)
		  {
		      String text = Pwd.Text;
		      pwd_text = text;
		      
		  }
		  void ConfirmPWDBoxOG_TextChanged(object sender, EventArgs e)
		  {
		      String text = ConfirmPWDBoxOG.Text;
		      confirmPWDBoxOG_string = text;
		      
		  }
		  /// <summary>
		  /// Quality, width and height are each stored as the spinner's integer value, with no
		  /// limits applied here.
		  /// </summary>
		  void QualityBoxOG_ValueChanged(object sender, EventArgs e)
		  {
		      int value = QualityBoxOG.Value;
		      qualityBoxOG_int = value;
		      
		  }
		  
		  void WidthBoxOG_ValueChanged(object sender, EventArgs e)
		  {
		      int value = WidthBoxOG.Value;
		      widthBoxOG_int = value;
		      
		  }
		  void HeightBoxOG_ValueChanged(object sender, EventArgs e)
		  {
		      int value = HeightBoxOG.Value;
		      heightBoxOG_int = value;
		      
		  }
		  
		  /// <summary>
		  /// Enabling the colour with the -1,-1,-1 sentinel still stored puts "255,255,255" in the
		  /// box and white in the stored vector. QuietText means the TextChanged parser does not
		  /// run.
		  /// </summary>
		  void CheckBackColorOG_ToggleStateChanged(object sender, StateChangedEventArgs args)
		  {
		      bool boolCheck = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
		      checkBackColorOG_bool = boolCheck;
		      // The label, text box and picker button follow the checkbox together, so the colour
		      // can be edited only while it is enabled.
		      BackColorLabelOG.Enabled = boolCheck;
		      BackColorBoxOG.Enabled = boolCheck;
		      BackColorButtonOG.Enabled = boolCheck;
		     
		      // The check applies only when all three components equal -1. Any other stored
		      // colour, including one where only some components are -1, is kept as it is.
		      if(boolCheck && backColorBoxOG_Vect3.X==-1 && backColorBoxOG_Vect3.Y==-1 && backColorBoxOG_Vect3.Z==-1)
				{
					backColorBoxOG_Vect3=new Vect3(1, 1, 1);
					BackColorBoxOG.QuietText=255+","+255+","+255;
				}
		  }

		  /// <summary>
		  /// Parses "R,G,B" text with each part from 0 to 255 into a Vect3 with components from 0
		  /// to 1. Afterwards the box is always rewritten from the stored vector through QuietText.
		  /// Invalid or half-typed text is therefore replaced at once by the last valid colour, and
		  /// the rewrite does not run this handler again.
		  /// </summary>
		  void BackColorBoxOG_TextChanged(object sender, EventArgs e)
		  {
		      // Splits on both ',' and '.', so "10.20.30" is accepted as well as "10,20,30".
		      // "10,20" and "1,2,3,4" have the wrong number of parts and skip parsing.
		      if(BackColorBoxOG.Text.Split(',', '.').Length == 3)
				{
					// All three parts must pass IsNumeric before any part is parsed as an int
					// below.
					if(IsNumeric(BackColorBoxOG.Text.Split(',', '.')[0]) && IsNumeric(BackColorBoxOG.Text.Split(',', '.')[1]) && IsNumeric(BackColorBoxOG.Text.Split(',', '.')[2]))
					{
						// Each part must be an int from 0 to 255 inclusive. For example, "300,0,0"
						// fails this check and the previous colour stays.
						if(int.Parse(BackColorBoxOG.Text.Split(',', '.')[0])>=0 && int.Parse(BackColorBoxOG.Text.Split(',', '.')[0])<=255
							&& int.Parse(BackColorBoxOG.Text.Split(',', '.')[1])>=0 && int.Parse(BackColorBoxOG.Text.Split(',', '.')[1])<=255
						   && int.Parse(BackColorBoxOG.Text.Split(',', '.')[2])>=0 && int.Parse(BackColorBoxOG.Text.Split(',', '.')[2])<=255)
						{
							// Each part is divided by 255.0. For example, "128,64,255" gives
							// R≈0.502, G≈0.251 and B=1.0.
							double R=double.Parse(BackColorBoxOG.Text.Split(',', '.')[0])/255.0;
							double G=double.Parse(BackColorBoxOG.Text.Split(',', '.')[1])/255.0;
							double B=double.Parse(BackColorBoxOG.Text.Split(',', '.')[2])/255.0;

						    backColorBoxOG_Vect3 = new Vect3(R, G, B);
						}
					}
				}

				// Update dialog
				BackColorBoxOG.QuietText=(backColorBoxOG_Vect3.X*255)+","+(backColorBoxOG_Vect3.Y*255)+","+(backColorBoxOG_Vect3.Z*255);
		  }
		  
		  /// <summary>
		  /// Opens a modal colour picker seeded with the current background colour and copies the
		  /// chosen colour back. Seeding truncates with (int): a vector of (0.5, 0.25, 1.0) becomes
		  /// 127.5→127, 63.75→63 and 255.
		  /// </summary>
		  void BackColorButtonOG_Click(object sender, EventArgs e)
		  {
				// Create a new dialog
			    RadForm dialog=new RadForm();
			    // The selector's child controls are reached below by fixed index. This depends on
			    // the selector's internal child order. A different order would hide or restyle the
			    // wrong parts, or throw at the casts.
			    RadColorSelector colorSelector = new RadColorSelector();

			    //style of dialog
			    dialog.ThemeName="Priberix";
			    dialog.Text="Color";
			    dialog.ShowIcon=false;
			    dialog.FormBorderStyle=FormBorderStyle.Fixed3D;
			    dialog.HelpButton=false;
			    dialog.MinimizeBox=false;
			    dialog.MaximizeBox=false;
			    // The selector is sized to match the whole dialog so that it fills the window.
			    dialog.Size=new Size(500, 388);
			    colorSelector.Size=dialog.Size;
			    colorSelector.BackColor=System.Drawing.Color.FromArgb(197,197,197);

			    ThemeResolutionService.ApplyThemeToControlTree(colorSelector, "Priberix");

			    ((RadColorPicker.CustomColors)colorSelector.Controls[0]).Visible=false;
			    ((Label)colorSelector.Controls[2]).ForeColor=System.Drawing.Color.Black;
			    ((RadButton)colorSelector.Controls[3]).Visible=false;

			    ((RadPageView)colorSelector.Controls[4]).BackColor=System.Drawing.Color.FromArgb(197,197,197);
			    ((RadPageView)colorSelector.Controls[4]).Controls.RemoveAt(1);
			    // Hides the children at index 6 and 7 of the nested panel. Their neighbours get
			    // margins below.
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[6].Visible=false;
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[7].Visible=false;

			    // Only RadioButton children of the first page get black text. Other control types
			    // are skipped.
			    foreach(Control ctrl in colorSelector.Controls[4].Controls[0].Controls)
			    {
					if(ctrl is RadioButton)
				    	((RadioButton)ctrl).ForeColor=System.Drawing.Color.Black;
			    }

			    // These margins space the remaining children of the same nested panel. Index 6 and
			    // 7 are left out because they are hidden above.
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[0].Margin=new System.Windows.Forms.Padding(0, 30, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[1].Margin=new System.Windows.Forms.Padding(3, 30, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[2].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[3].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[4].Margin=new System.Windows.Forms.Padding(0, 0, 0, 20);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[5].Margin=new System.Windows.Forms.Padding(0, 0, 0, 20);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[8].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[9].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[10].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[11].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[12].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);
			    colorSelector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[13].Margin=new System.Windows.Forms.Padding(0, 0, 0, 0);

			    ((RadButton)colorSelector.Controls[6]).ThemeName="Priberix";
			    ((Label)colorSelector.Controls[8]).ForeColor=System.Drawing.Color.Black;
			    ((Label)colorSelector.Controls[10]).ForeColor=System.Drawing.Color.Black;

			    ((RadButton)colorSelector.Controls[5]).Visible=false; // show icon button
			    ((RadButton)colorSelector.Controls[6]).ThemeName="Priberix"; // OK button
			    ((RadButton)colorSelector.Controls[7]).Visible=false; // ? button


			    // Pass the background color to the color selector
			    colorSelector.SelectedColor=System.Drawing.Color.FromArgb((int) (backColorBoxOG_Vect3.X*255.0),(int) (backColorBoxOG_Vect3.Y*255.0),(int) (backColorBoxOG_Vect3.Z*255.0));

			    // Add the color selector to the dialog
			    dialog.Controls.Add(colorSelector);

			    // Show the dialog
			    DialogResult result=dialog.ShowDialog();
			    // OK, Yes and Cancel all lead to the copy step. Any other result leaves the box
			    // and the vector unchanged.
			    if(result==DialogResult.OK || result==DialogResult.Yes || result==DialogResult.Cancel)
			    {
				    // The copy happens only when the text of the selector's child at index 1 is
				    // neither "0" nor empty.
				    if(colorSelector.Controls[1].Text!="0" && colorSelector.Controls[1].Text!="")
				    {
						// The box gets the colour as plain integers through QuietText, so the
						// TextChanged parser does not run.
						BackColorBoxOG.QuietText=colorSelector.SelectedColor.R+","+colorSelector.SelectedColor.G+","+colorSelector.SelectedColor.B;
						byte R=colorSelector.SelectedColor.R;
						// Converting a byte to a string and parsing it back gives the same number,
						// so each component is simply byte/255.0. For example, R=128 gives
						// 0.50196.
						backColorBoxOG_Vect3 = new Vect3(double.Parse(R.ToString()) / 255.0, double.Parse(colorSelector.SelectedColor.G.ToString()) / 255.0, double.Parse(colorSelector.SelectedColor.B.ToString()) / 255.0);
				    }

				    // The dialog is disposed only on this path, after its values have been read.
				    dialog.Dispose();
				}
		  }
	}
}
