/*
 * Runs an options dialog. Each setting has a backing field, changes go to the active model as they
 * happen, and everything is written to the shared Options store on save. Toggle and value handlers
 * copy a control's new value into its field and, when Model.Active is not null, into the matching
 * model setting. save_Click copies the fields and a few control values into Options.Instance and
 * then calls Save once. Two color buttons open a restyled RadColorSelector in a modal dialog and
 * keep the pick as "R,G,B" text and as 0-to-1 vectors. A user close only hides the form, so the
 * fields keep their values between openings.
 */
namespace JallaLin 
{ 
	#region Using Directives

	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Telerik.WinControls.UI;

	#endregion

	partial class OptionsForm : RadForm
	{
		/// <summary>
		/// Opens a color dialog seeded from backColor. When the dialog returns OK, Yes or Cancel
		/// and the check below passes, the pick goes into BackColorBox as "R,G,B" text and into
		/// backColor as channels from 0 to 1.
		/// </summary>
		private void BackColorBox_Click(object sender, EventArgs e)
		{
			// The dialog is built fresh on each click and is themed "Priberix", with a fixed
			// border and no icon, help, minimize or maximize buttons; the selector is later sized
			// to fill it.
			RadForm form = new RadForm();
			RadColorSelector Pick = new RadColorSelector();
			form.ThemeName = "Priberix";
			form.Text = "Color";
			form.ShowIcon = false;
			form.FormBorderStyle = FormBorderStyle.Fixed3D;
			form.HelpButton = false;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.Size = new Size(500, 388);
	
			Pick.Size = form.Size;
			Pick.BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
			// The theme is applied to the whole selector tree first, and the per-child changes
			// below then set their own colors and visibility on top of it.
			Telerik.WinControls.ThemeResolutionService.ApplyThemeToControlTree(Pick, "Priberix");

			((RadColorPicker.CustomColors)Pick.Controls[0]).Visible = false;

			((Label)Pick.Controls[2]).ForeColor = System.Drawing.Color.Black;
			((RadButton)Pick.Controls[3]).Visible = false;

			((RadPageView)Pick.Controls[4]).BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
			((RadPageView)Pick.Controls[4]).Controls.RemoveAt(1);

			// These paths are resolved after the RemoveAt(1) above, so the page view's Controls[2]
			// is the child that sat at index 3 before the removal. Every cast and index here
			// depends on the selector's run-time child order, and an index out of range throws.
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[6].Visible = false;
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[7].Visible = false;

			// Only the direct children of the page view's first child are scanned, so radio
			// buttons nested deeper keep their themed color.
			foreach (Control _control in Pick.Controls[4].Controls[0].Controls)
			{
				if (_control is RadioButton) (_control as System.Windows.Forms.RadioButton).ForeColor = System.Drawing.Color.Black;
			}

			// Children 0 and 1 get a 30-pixel top margin, children 4 and 5 a 20-pixel bottom
			// margin, and the others listed are zeroed. Children 6 and 7, hidden above, are not
			// given margins.
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[0].Margin = new Padding(0, 30, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[1].Margin = new Padding(3, 30, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[2].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[3].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[4].Margin = new Padding(0, 0, 0, 20);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[5].Margin = new Padding(0, 0, 0, 20);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[8].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[9].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[10].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[11].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[12].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[13].Margin = new Padding(0, 0, 0, 0);

			((RadButton)Pick.Controls[6]).ThemeName = "Priberix";

			((Label)Pick.Controls[8]).ForeColor = System.Drawing.Color.Black;
			((Label)Pick.Controls[10]).ForeColor = System.Drawing.Color.Black;
			((RadButton)Pick.Controls[5]).Visible = false;
			((RadButton)Pick.Controls[6]).ThemeName = "Priberix";
			((RadButton)Pick.Controls[7]).Visible = false;

			form.Controls.Add(Pick);

			// backColor holds channels from 0 to 1, and the cast truncates. For example, (0.5,
			// 0.25, 1) becomes 127.5, 63.75 and 255, which gives the color (127, 63, 255). A
			// channel outside 0 to 1 makes FromArgb throw.
			Pick.SelectedColor = System.Drawing.Color.FromArgb((int)(backColor.X * 255), (int)(backColor.Y * 255), (int)(backColor.Z * 255));
			// Any result other than OK, Yes or Cancel falls through the switch with no case, so
			// backColor, BackColorBox and the dialog are left untouched.
			switch (form.ShowDialog())
			{
				case DialogResult.OK:
				case DialogResult.Yes:
				case DialogResult.Cancel:
					
					// The picked color is taken unless the text of the selector's child at index 1
					// is "0" or empty; in that case backColor and BackColorBox keep their old
					// values.
					if (!(Pick.Controls[1].Text == "0" || Pick.Controls[1].Text == ""))
					{
						// The text holds decimal bytes such as "127,63,255". save_Click later
						// parses this text into the BackColorValue option, so the stored value is
						// on the 0-to-255 scale, not the 0-to-1 scale of backColor.
						BackColorBox.QuietText = Pick.SelectedColor.R.ToString() + "," + Pick.SelectedColor.G.ToString() + "," + Pick.SelectedColor.B.ToString();
						// Each byte is converted to double through its string form and divided by
						// 255. A round trip is not exact: 127 comes back as about 0.498, not the
						// 0.5 the dialog was seeded with.
						backColor = new Vect3((double.Parse(Pick.SelectedColor.R.ToString()) / 255), (double.Parse(Pick.SelectedColor.G.ToString()) / 255), (double.Parse(Pick.SelectedColor.B.ToString()) / 255));
					}

					// The dialog is disposed only on this path, once the result has been read.
					form.Dispose();	
					break;
			}
		}
		/// <summary>
		/// This and the three text handlers below only copy the control value into a field, because
		/// save_Click reads the fields, not the controls.
		/// </summary>
		private void QualityEditBox_ValueChanged(object sender, System.EventArgs e)
		{
			QualityEditBox_int = QualityEditBox.Value;
		}
		private void CopyrightEditBox_TextChanged(object sender, System.EventArgs e)
		{
			CopyrightEditBox_text = CopyrightEditBox.Text;
		}
		private void CreatorEditBox_TextChanged(object sender, System.EventArgs e)
		{
			CreatorEditBox_text = CreatorEditBox.Text;
		}
		private void PublisherEditBox_TextChanged(object sender, System.EventArgs e)
		{
			PublisherEditBox_text = PublisherEditBox.Text;
		}
		/// <summary>
		/// Works like BackColorBox_Click, but for the selection tint. Besides the form field it
		/// also updates the active model's view, and the alpha always comes from the Transparency
		/// control.
		/// </summary>
		private void TintButton_Click(object sender, System.EventArgs e)
		{
			// The dialog setup through the button changes below matches BackColorBox_Click step
			// for step, so a layout change to one dialog needs the same change in the other.
			RadForm form = new RadForm();
			RadColorSelector Pick = new RadColorSelector();
			form.ThemeName = "Priberix";
			form.Text = "Color";
			form.ShowIcon = false;
			form.FormBorderStyle = FormBorderStyle.Fixed3D;
			form.HelpButton = false;
			form.MinimizeBox = false;
			form.MaximizeBox = false;
			form.Size = new Size(500, 388);
	
			Pick.Size = form.Size;
			Pick.BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
			Telerik.WinControls.ThemeResolutionService.ApplyThemeToControlTree(Pick, "Priberix");

			((RadColorPicker.CustomColors)Pick.Controls[0]).Visible = false;

			((Label)Pick.Controls[2]).ForeColor = System.Drawing.Color.Black;
			((RadButton)Pick.Controls[3]).Visible = false;

			((RadPageView)Pick.Controls[4]).BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
			((RadPageView)Pick.Controls[4]).Controls.RemoveAt(1);

			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[6].Visible = false;
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[7].Visible = false;

			foreach (Control _control in Pick.Controls[4].Controls[0].Controls)
			{
				if (_control is RadioButton) (_control as System.Windows.Forms.RadioButton).ForeColor = System.Drawing.Color.Black;
			}

			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[0].Margin = new Padding(0, 30, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[1].Margin = new Padding(3, 30, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[2].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[3].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[4].Margin = new Padding(0, 0, 0, 20);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[5].Margin = new Padding(0, 0, 0, 20);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[8].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[9].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[10].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[11].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[12].Margin = new Padding(0, 0, 0, 0);
			Pick.Controls[4].Controls[2].Controls[0].Controls[0].Controls[13].Margin = new Padding(0, 0, 0, 0);

			((RadButton)Pick.Controls[6]).ThemeName = "Priberix";

			((Label)Pick.Controls[8]).ForeColor = System.Drawing.Color.Black;
			((Label)Pick.Controls[10]).ForeColor = System.Drawing.Color.Black;
			((RadButton)Pick.Controls[5]).Visible = false;
			((RadButton)Pick.Controls[6]).ThemeName = "Priberix";
			((RadButton)Pick.Controls[7]).Visible = false;

			// Tint.A is passed without scaling, while the RGB channels are multiplied by 255.
			// System.Drawing.Color.FromArgb throws if any argument falls outside 0 to 255.
			Pick.SelectedColor = System.Drawing.Color.FromArgb((int)Tint.A, (int)(Tint.X * 255), (int)(Tint.Y * 255), (int)(Tint.Z * 255));
			// Here SelectedColor is set before the selector is added to the form, while
			// BackColorBox_Click adds it first.
			form.Controls.Add(Pick);
			switch (form.ShowDialog())
			{
				case DialogResult.OK:
				case DialogResult.Yes:
				case DialogResult.Cancel:
			
					// Same rule as the background dialog: the pick is ignored when the selector's
					// child at index 1 shows "0" or nothing.
					if (!(Pick.Controls[1].Text == "0" || Pick.Controls[1].Text == ""))
					{
						// SelectionTint text is what Transparency_ValueChanged and save_Click
						// later parse, so it has to stay three comma-separated integers.
						SelectionTint.QuietText = Pick.SelectedColor.R.ToString() + "," + Pick.SelectedColor.G.ToString() + "," + Pick.SelectedColor.B.ToString();
						// The fourth component is Transparency.Value, not the alpha of the picked
						// color, so any alpha chosen in the dialog is dropped.
						Tint = new Vect4((double.Parse(Pick.SelectedColor.R.ToString()) / 255), (double.Parse(Pick.SelectedColor.G.ToString()) / 255), (double.Parse(Pick.SelectedColor.B.ToString()) / 255), Transparency.Value);
						// The active model gets the same four values as Tint; with no active
						// model, only the form's fields change.
						if (Model.Active != null) Model.Active.View.SelectionTint = new Vect4((double.Parse(Pick.SelectedColor.R.ToString()) / 255), (double.Parse(Pick.SelectedColor.G.ToString()) / 255), (double.Parse(Pick.SelectedColor.B.ToString()) / 255), Transparency.Value);
					}

					form.Dispose();	
					break;
			}
		}
		/// <summary>
		/// Rebuilds the tint from the current SelectionTint text and the new transparency. For
		/// example, "200,100,50" with transparency t gives (0.784, 0.392, 0.196, t). The text must
		/// hold at least three numeric parts, or the index or the parse throws.
		/// </summary>
		private void Transparency_ValueChanged(object sender, System.EventArgs e)
		{
			string[] tint = SelectionTint.Text.Split(',');
			Tint = new Vect4(double.Parse(tint[0]) / 255, double.Parse(tint[1]) / 255, double.Parse(tint[2]) / 255, Transparency.Value);
			if (Model.Active != null) Model.Active.View.SelectionTint = new Vect4(double.Parse(tint[0]) / 255, double.Parse(tint[1]) / 255, double.Parse(tint[2]) / 255, Transparency.Value);
		}
		/// <summary>
		/// Expects the sender to be a Model; any other sender leaves _model null, and the
		/// ApplyOptions call then throws. The DebugExperiencing option must hold a boxed bool for
		/// the cast to succeed.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			Model _model = sender as Model;

			camera_FromCamera.Enabled = camera_global_bool;
			experiencingMode.ToggleState = (bool)Options.Instance["File", "DebugExperiencing"].Value ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			_model.ApplyOptions();
		}
		/// <summary>
		/// A close started by the user is cancelled and the form is hidden instead, so the same
		/// instance and its fields can be shown again. Closes for any other reason go ahead.
		/// </summary>
		private void event_FormClosing(object sender, FormClosingEventArgs args)
		{
			if (args.CloseReason == CloseReason.UserClosing)
			{
				Hide();
				args.Cancel = true;
			}
		}
		/// <summary>
		/// Copies each setting into Options.Instance under its section and key, and persists them
		/// all with the single Save call at the end. Most values come from the fields the handlers
		/// keep; SelectionTint, Transparency, WidthSize, HeightSize and the three back-color boxes
		/// are read straight from their controls.
		/// </summary>
		private void save_Click(object sender, EventArgs args)
		{

			// Levels is written only here, while undo_ValueChanged writes LevelsTemp as soon as
			// the editor changes.
			Options.Instance["Tracker", "Levels"].Value = undo_Int;
			
			Options.Instance["_3DSImporter", "AutoSmoothing"].Value = _3DSImporter_AutoSmoothing_bool;
			Options.Instance["_3DSImporter", "CenterScene"].Value = _3DSImporter_CenterScene_bool;
			Options.Instance["_3DSImporter", "FixBadParity"].Value = _3DSImporter_FixBadParity_bool;
			Options.Instance["_3DSImporter", "LightsSize"].Value = _3DSImporter_LightsSize_double;
			Options.Instance["_3DSImporter", "MergeTriangles"].Value = _3DSImporter_MergeTriangles_bool;
			Options.Instance["_3DSImporter", "SmoothingAngle"].Value = _3DSImporter_SmoothingAngle_double;
			Options.Instance["_3DSImporter", "TwoSidedFaces"].Value = _3DSImporter_TwoSidedFaces_bool;
			Options.Instance["_3DSImporter", "UnifyNormals"].Value = _3DSImporter_UnifyNormals_bool;

			Options.Instance["DXFImporter", "ArcsAngle"].Value = DXFImporter_ArcsAngle_double;
			Options.Instance["DXFImporter", "AutoSmoothing"].Value = DXFImporter_AutoSmoothing_bool;
			Options.Instance["DXFImporter", "CenterScene"].Value = DXFImporter_CenterScene_bool;
			Options.Instance["DXFImporter", "MergeTriangles"].Value = DXFImporter_MergeTriangles_bool;
			Options.Instance["DXFImporter", "SmoothingAngle"].Value = DXFImporter_SmoothingAngle_double;
			Options.Instance["DXFImporter", "TwoSidedFaces"].Value = DXFImporter_TwoSidedFaces_bool;
			Options.Instance["DXFImporter", "UnifyNormals"].Value = DXFImporter_UnifyNormals_bool;

			Options.Instance["Snapshot", "Dimensions"].Value = snapshot_Size;
			Options.Instance["Snapshot", "Quality"].Value = snapshot_Quality_int;

			Options.Instance["Camera", "GlobalDefaultPosition"].Value = camera_Global_bool;
			Options.Instance["Camera", "DefaultOrientation"].Value = camera_Orientation;
			Options.Instance["Camera", "DefaultPosition"].Value = camera_Position;

			Options.Instance["Player", "RefreshPeriod"].Value = player_RefreshPeriod_int;

			Options.Instance["ToolsPreferences", "DragDropDefaultPosition"].Value = toolsPreferences_DragDropDefaultPosition_bool;
			Options.Instance["ToolsPreferences", "SnapDistance"].Value = toolsPreferences_SnapDistance_double;
			Options.Instance["ToolsPreferences", "SnapDragDrop"].Value = toolsPreferences_SnapDragDrop_bool;
			Options.Instance["ToolsPreferences", "SnapMoves"].Value = toolsPreferences_SnapMoves_bool;

			// Builds the stored tint from text: the three SelectionTint bytes plus the
			// transparency times 255. A transparency of 0.5 gives a fourth part of 127.5, whereas
			// Tint and the view get the unscaled value.
			Options.Instance["View", "SelectionTint"].Value = new Vect4(SelectionTint.Text + "," + (Transparency.Value * 255).ToString());

			Options.Instance["ToolsPreferences", "AssignMaterialAutoOrientation"].Value = AssignMaterialAutoOrientation_bool;
			Options.Instance["ToolsPreferences", "AssignMaterialGlobalReference"].Value = AssignMaterialGlobalReference_bool;
			Options.Instance["ToolsPreferences", "WalkDistanceToGround"].Value = toolsPreferences_WalkDistanceToGround_double;
			Options.Instance["ToolsPreferences", "MaxWalkSpeed"].Value = toolsPreferences_MaxWalkSpeed_double;
			Options.Instance["ToolsPreferences", "PanoramaFixedsize"].Value = toolsPreferences_PanoramaFixedsize_bool;
			Options.Instance["ToolsPreferences", "PanoramaMaxQuality"].Value = toolsPreferences_PanoramaMaxQuality_bool;
			Options.Instance["ToolsPreferences", "PanoramaSize"].Value = toolsPreferences_PanoramaSize_int;

			Options.Instance["File", "DebugExperiencing"].Value = experiencingMode_bool;

			Options.Instance["Renderer", "Brightness"].Value = renderer_Brightness_double;
			Options.Instance["Renderer", "BumpMapping"].Value = renderer_BumpMapping_bool;
			Options.Instance["Renderer", "Gamma"].Value = renderer_Gamma_double;
			Options.Instance["Renderer", "MipmapsScaling"].Value = renderer_MipmapsScaling_double;
			Options.Instance["Renderer", "AntialiasingFilter"].Value = renderer_AntialiasingFilter_string;
			Options.Instance["Renderer", "AntialiasingFilterRadius"].Value = renderer_AntialiasingFilterRadius_double;
			Options.Instance["Renderer", "AntialiasingJitter"].Value = renderer_AntialiasingJitter_double;
			Options.Instance["Renderer", "AntialiasingMethod"].Value = renderer_AntialiasingMethod_string;
			Options.Instance["Renderer", "AntialiasingSensitivity"].Value = renderer_AntialiasingSensitivity_double;
			Options.Instance["Renderer", "Reflections"].Value = renderer_Reflections_bool;
			Options.Instance["Renderer", "SmoothShading"].Value = renderer_SmoothShading_bool;
			Options.Instance["Renderer", "SpecularLighting"].Value = renderer_SpecularLighting_bool;

			Options.Instance["File", "Colors"].Value = Colors_bool;
			Options.Instance["File", "Materials"].Value = Materials_bool;
			Options.Instance["File", "Pictures"].Value = Pictures_bool;
			Options.Instance["File", "Lightsources"].Value = LightSources_bool;
			Options.Instance["File", "SavePicturesQuality"].Value = SavePictureQualityBox_double;
			Options.Instance["File", "Attribute"].Value = AttributeBox_text;
			Options.Instance["File", "Width"].Value = WidthEditBox_int;
			Options.Instance["File", "Height"].Value = HeightEditBox_int;
			Options.Instance["File", "ImageFormat"].Value = ImageFormatBox_text;
			Options.Instance["File", "Quality"].Value = QualityEditBox_int;
			Options.Instance["File", "SetPassword"].Value = CheckPwd_bool;
			Options.Instance["File", "Password"].Value = Pwd_text;
			Options.Instance["File", "Copyright"].Value = CopyrightEditBox_text;
			Options.Instance["File", "Creator"].Value = CreatorEditBox_text;
			Options.Instance["File", "Publisher"].Value = PublisherEditBox_text;
			Options.Instance["File", "HTML_file_extension"].Value = HTMLextButton_text;
			Options.Instance["Directory", "DefaultFolder"].Value = directoryInput_text;
			Options.Instance["Layout", "Default"].Value = defaultLayout_text;

			Options.Instance["ToolsPreferences", "DragDropMode"].Value = toolsPreferences_dragDropModeBox_text;

			Options.Instance["File", "BackColor"].Value = BackColor_bool;
			// An empty box stores (-1, -1, -1) instead of a parsed color. Otherwise the "R,G,B"
			// text from BackColorBox_Click is parsed, keeping channels from 0 to 255.
			Options.Instance["File", "BackColorValue"].Value = BackColorBox.Text != "" ? new Vect3(BackColorBox.Text) : new Vect3(-1, -1, -1);
			Options.Instance["Web", "PlayerSize"].Value = PlayerSize_bool;
			// The web player size is taken from the editors' current values, with no backing
			// field.
			Options.Instance["Web", "Width"].Value = WidthSize.Value;
			Options.Instance["Web", "Height"].Value = HeightSize.Value;
			Options.Instance["Web", "Orbit"].Value = OrbitChk_bool;
			Options.Instance["Web", "OrbitCenter"].Value = OrbitCenterChk_bool;
			Options.Instance["Web", "Rotate"].Value = RotateChk_bool;
			Options.Instance["Web", "Pan"].Value = PanChk_bool;
			Options.Instance["Web", "NaturalMove"].Value = NaturalMoveChk_bool;
			Options.Instance["Web", "Walk"].Value = WalkChk_bool;
			Options.Instance["Web", "InstanceRotate"].Value = InstanceRotateChk_bool;
			Options.Instance["Web", "MoveHorizontalPlane"].Value = MoveHorizontalPlaneChk_bool;
			Options.Instance["Web", "MoveVertical"].Value = MoveVerticalChk_bool;
			Options.Instance["Web", "Size"].Value = SizeChk_bool;
			Options.Instance["Web", "DefaultTool"].Value = DefaultToolBox_string;
			Options.Instance["Web", "CameraDefault"].Value = CameraDefaultChk_bool;
			Options.Instance["Web", "WireFrame"].Value = CheckWireframe_bool;
			Options.Instance["Web", "Solid"].Value = CheckSolid_bool;
			Options.Instance["Web", "Textured"].Value = CheckTextured_bool;
			Options.Instance["Web", "Realistic"].Value = CheckRealistic_bool;
			Options.Instance["Web", "DefaultShading"].Value = DefaultShadingBox_string;
			
			Options.Instance["OG", "FileExtension"].Value = fileExtension_string;
			Options.Instance["OG", "SavePicturesQuality"].Value = SavePicturesQualityBoxOG_double;
			Options.Instance["OG", "Password"].Value = pwdBoxOG_string;
			Options.Instance["OG", "Copyright"].Value = copyrightsBoxOG_string;
			Options.Instance["OG", "Creator"].Value = creatorBoxOG_string;
			Options.Instance["OG", "ImageFormat"].Value = imageFormatBoxOG_string;
			Options.Instance["OG", "Quality"].Value = qualityBoxOG_int;
			Options.Instance["OG", "Width"].Value = widthBoxOG_int;
			Options.Instance["OG", "Height"].Value = heightBoxOG_int;
			Options.Instance["OG", "BackColor"].Value = checkBackColorOG_bool;
			// Same empty-text rule as the main back color, applied to the OG box.
			Options.Instance["OG", "BackColorValue"].Value = BackColorBoxOG.Text != "" ? new Vect3(BackColorBoxOG.Text) : new Vect3(-1, -1, -1);

			Options.Instance["MG", "FileExtension"].Value = fileExtensionMG_string;
			Options.Instance["MG", "SavePicturesQuality"].Value = SavePicturesQualityBoxMG_double;
			Options.Instance["MG", "Password"].Value = pwdBoxMG_string;
			Options.Instance["MG", "Copyright"].Value = copyrightsBoxMG_string;
			Options.Instance["MG", "Creator"].Value = creatorBoxMG_string;
			Options.Instance["MG", "ImageFormat"].Value = imageFormatBoxMG_string;
			Options.Instance["MG", "Quality"].Value = qualityBoxMG_int;
			Options.Instance["MG", "Width"].Value = widthBoxMG_int;
			Options.Instance["MG", "Height"].Value = heightBoxMG_int;
			Options.Instance["MG", "BackColor"].Value = checkBackColorMG_bool;
			// Same empty-text rule, applied to the MG box.
			Options.Instance["MG", "BackColorValue"].Value = BackColorBoxMG.Text != "" ? new Vect3(BackColorBoxMG.Text) : new Vect3(-1, -1, -1);

			// Nothing set above is persisted until this call. Closing with ok_Click or the
			// window's close button skips it, although changes already pushed to Model.Active stay
			// in effect.
			Options.Instance.Save();
		}

		/// <summary>
		/// Only hides the form; options are persisted only by save_Click.
		/// </summary>
		private void ok_Click(object sender, EventArgs args)
		{
			Hide();
		}
		/// <summary>
		/// Caches the layout path for save_Click; defaultLayoutButton_Click changes this text when
		/// a file is picked.
		/// </summary>
		private void defaultLayout_TextChanged(object sender, EventArgs e)
		{
			defaultLayout_text = defaultLayout.Text;
		}
		/// <summary>
		/// Caches the folder path for save_Click; directoryButton_Click changes this text when a
		/// folder is picked.
		/// </summary>
		private void directoryInput_TextChanged(object sender, EventArgs args)
		{
			directoryInput_text = directoryInput.Text;
		}
		/// <summary>
		/// Lets the user pick an XML file as the default layout, starting in the Layouts folder
		/// under the application's startup path.
		/// </summary>
		private void defaultLayoutButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog form = new OpenFileDialog();
			form.Filter = "XML files (*.xml)|*.xml";
			form.FilterIndex = 0;
			form.InitialDirectory = Application.StartupPath + "\\Layouts";
			
			// On any result but OK the current layout path is kept.
			if (form.ShowDialog() == DialogResult.OK)
			{
				defaultLayout.Text = form.FileName;
			}
		}
		/// <summary>
		/// The browser starts at the folder already typed in directoryInput, and cancelling leaves
		/// that text unchanged.
		/// </summary>
		private void directoryButton_Click(object sender, EventArgs args)
		{
			FolderBrowserDialog form = new System.Windows.Forms.FolderBrowserDialog();
			form.Description = "Select the dialogs' default folder";
			form.ShowNewFolderButton = true;
			form.SelectedPath = directoryInput.Text;
			
			if (form.ShowDialog() == DialogResult.OK)
			{
				directoryInput.Text = form.SelectedPath;
			}
		}
		/// <summary>
		/// Like the other toggle handlers, this one turns the toggle state into a bool that is true
		/// only for On. It stores the bool in the field save_Click reads and forwards it to the
		/// active model when one exists.
		/// </summary>
		private void AssignMaterialAutoOrientation_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool AssignMaterialAutoOrientation = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			AssignMaterialAutoOrientation_bool = AssignMaterialAutoOrientation;
			if (Model.Active != null) Model.Active.ToolsPreferences.AssignMaterialAutoOrientation = AssignMaterialAutoOrientation;
		}
		private void AssignMaterialGlobalReference_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool AssignMaterialGlobalReference = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			AssignMaterialGlobalReference_bool = AssignMaterialGlobalReference;
			if (Model.Active != null) Model.Active.ToolsPreferences.AssignMaterialGlobalReference = AssignMaterialGlobalReference;
		}
		private void experiencingMode_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool experiencingMode = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			experiencingMode_bool = experiencingMode;
			// The debug flag is passed to the active model by section and key name through Call,
			// not through a typed property.
			if (Model.Active != null) Model.Active.Call("ToolsPreferences", "DebugExperiencing", experiencingMode);
		}
		/// <summary>
		/// The temporary level count goes into Options.Instance at once, while undo_Int feeds the
		/// Levels key only on save.
		/// </summary>
		private void undo_ValueChanged(object sender, EventArgs args)
		{
			Options.Instance["Tracker", "LevelsTemp"].Value = undo.Value;
			undo_Int = undo.Value;
		}
		private void _3DSImporter_AutoSmoothing_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool autoSmoothing = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			// _3DSImporter_autoSmoothing_bool, with a lower-case a, is the property over
			// _3DSImporter_AutoSmoothing_bool, the field that save_Click reads.
			_3DSImporter_autoSmoothing_bool = autoSmoothing;
			// The toggle is set back to the received state, and the angle label and editor are
			// enabled only while auto smoothing is on.
			_3DSImporter_AutoSmoothing.QuietToggleState = autoSmoothing ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			_3DSImporter_SmoothingAngleLabel.Enabled = autoSmoothing;
			_3DSImporter_SmoothingAngle.Enabled = autoSmoothing;
			if (Model.Active != null) Model.Active._3DSImporter.AutoSmoothing = autoSmoothing;
		}
		private void _3DSImporter_CenterScene_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool _3DSImporter_CenterScene = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			_3DSImporter_CenterScene_bool = _3DSImporter_CenterScene;
			if (Model.Active != null) Model.Active._3DSImporter.CenterScene = _3DSImporter_CenterScene;
		}
		private void _3DSImporter_FixBadParity_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool _3DSImporter_FixBadParity = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			_3DSImporter_FixBadParity_bool = _3DSImporter_FixBadParity;
			if (Model.Active != null) Model.Active._3DSImporter.FixBadParity = _3DSImporter_FixBadParity;
		}
		/// <summary>
		/// With an active model, the editor value is pushed to the importer and then read back into
		/// the editor, so the editor shows whatever value the importer kept. Without one, only the
		/// field is updated.
		/// </summary>
		private void _3DSImporter_LightsSize_ValueChanged(object sender, EventArgs args)
		{
			if (Model.Active != null)
			{
				Model.Active._3DSImporter.LightsSize = _3DSImporter_LightsSize.Value;
				_3DSImporter_LightsSize.Value = Model.Active._3DSImporter.LightsSize;
			}
			// The field is read from the editor after the read-back, so save_Click stores the
			// value the model accepted.
			_3DSImporter_LightsSize_double = _3DSImporter_LightsSize.Value;
		}
		private void _3DSImporter_MergeTriangles_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool _3DSImporter_MergeTriangles = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			_3DSImporter_MergeTriangles_bool = _3DSImporter_MergeTriangles;
			if (Model.Active != null) Model.Active._3DSImporter.MergeTriangles = _3DSImporter_MergeTriangles;
		}
		/// <summary>
		/// Same push-and-read-back order as LightsSize, applied to the smoothing angle.
		/// </summary>
		private void _3DSImporter_SmoothingAngle_ValueChanged(object sender, EventArgs args)
		{
			if (Model.Active != null)
			{
				Model.Active._3DSImporter.SmoothingAngle = _3DSImporter_SmoothingAngle.Value;
				_3DSImporter_SmoothingAngle.Value = Model.Active._3DSImporter.SmoothingAngle;
			}
			_3DSImporter_SmoothingAngle_double = _3DSImporter_SmoothingAngle.Value;
		}
		private void _3DSImporter_TwoSidedFaces_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool _3DSImporter_TwoSidedFaces = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			_3DSImporter_TwoSidedFaces_bool = _3DSImporter_TwoSidedFaces;
			if (Model.Active != null) Model.Active._3DSImporter.TwoSidedFaces = _3DSImporter_TwoSidedFaces;
		}
		private void _3DSImporter_UnifyNormals_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool _3DSImporter_UnifyNormals = (args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On);
			_3DSImporter_UnifyNormals_bool = _3DSImporter_UnifyNormals;
			if (Model.Active != null) Model.Active._3DSImporter.UnifyNormals = _3DSImporter_UnifyNormals;
		}
		/// <summary>
		/// Same push-and-read-back order, applied to the DXF importer's arcs angle.
		/// </summary>
		private void DXFImporter_ArcsAngle_ValueChanged(object sender, EventArgs args)
		{
			if (Model.Active != null)
			{
				Model.Active.DXFImporter.ArcsAngle = DXFImporter_ArcsAngle.Value;
				DXFImporter_ArcsAngle.Value = Model.Active.DXFImporter.ArcsAngle;
			}
			DXFImporter_ArcsAngle_double = DXFImporter_ArcsAngle.Value;
		}
	}
}
