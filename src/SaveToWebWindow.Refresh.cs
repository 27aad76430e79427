/*
 * Keeps a second model, SaveToWebModel, in step with the active model to serve as a web-export
 * preview. SaveToWebModel_Ready opens the model from the SaveToWebString file path.
 * SaveToWebModel_Opened then sets the tool, shading, camera, current object and background,
 * deletes that file, and records Loaded and the active model's version. Refreshing compares that
 * version, CurrentObject and RefreshModeChanged with the active model to decide between a full
 * Load and just reselecting the matching object. It then copies the camera and background again.
 * model_Closed clears this state, and the nested layout engine stacks the window's panels.
 */
using JallaLin;
using JallaLin.Resources;
using JallaLin.UI;

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using Telerik.WinControls;
using Telerik.WinControls.Docking;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Telerik.WinControls.Enumerations;

using MenuStrip=System.Windows.Forms.MenuStrip;

namespace JallaLin
{
	internal partial class SaveToWebWindow : CustomToolWindow
	{

		#region Statics

		/// <summary>
		/// One shared instance of the nested layout engine; its Layout method casts the container
		/// to SaveToWebWindow.
		/// </summary>
		private static readonly SaveToWebWindow.SaveToWebLayoutEngine savetowebLayoutEngine = new SaveToWebWindow.SaveToWebLayoutEngine();
		/// <summary>
		/// The single window instance, created when the type initializes, with a fixed name and a
		/// localized caption.
		/// </summary>
		private static readonly SaveToWebWindow instance = new SaveToWebWindow() {Name = "Savetoweb", Text = Localization.SaveToWeb};

		#endregion Statics


		#region Functions

		#region Remove

		/// <summary>
		/// Sets the preview background to a plain color. Any existing picture is dropped first, and
		/// in both branches the color is created through the preview model's color list. Any
		/// exception is swallowed and only clears RefreshModeChanged.
		/// </summary>
		private void Background_redraw(System.Drawing.Color color)
		{
			try
			{
				// CallIndex returns -1 when the background has no picture, so a picture is cleared
				// only if one is set.
				if (this.SaveToWebModel.CallIndex("Background", "Picture") != -1)
				{
					this.SaveToWebModel.Background.Picture = null;
				}

				if (this.SaveToWebModel.CallIndex("Background", "Color") != -1)
				{
					this.SaveToWebModel.Background.Color = this.SaveToWebModel.Colors.New(color);
				}
				else
				{
					this.SaveToWebModel.Background.Color = new JallaLin.Color();
					this.SaveToWebModel.Background.Color = this.SaveToWebModel.Colors.New(color);
				}
			}
			catch
			{
				this.RefreshModeChanged = false;
			}
		}

		#endregion Remove

		#region Auto Update

		private void refresh_Click(object sender, EventArgs e)
		{
			this.Refreshing();
		}

		/// <summary>
		/// Brings the preview up to date with the active model. There are two camera policies. When
		/// "Refreshing_Camera_from_view" is checked, the active view is copied after the objects
		/// are synced. Otherwise the preview camera is captured before any Load and restored
		/// afterwards, so reloading keeps the preview's own view. Any failure sets CurrentObject to
		/// null and ModelActiveVersion to -1, so the next call sees a changed object and a version
		/// mismatch and reloads.
		/// </summary>
		private void Refreshing()
		{
			try
			{
				// ModelActiveVersion is set in SaveToWebModel_Opened, so a mismatch means the
				// active model changed after the preview was loaded.
				Boolean same_db = (this.ModelActiveVersion == Model.Active.GetVersion());
				if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
				{
					// With only the current object shown, any change of version, current object or
					// refresh mode forces a full Load.
					if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked)
					{
						if (!same_db || this.CurrentObject != Model.Active.Objects.Current || this.RefreshModeChanged)
						{
							this.Load();
							this.CurrentObject = Model.Active.Objects.Current;
						}
					}

					if (!((RadMenuItem)this.dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked)
					{
						if (this.CurrentObject != Model.Active.Objects.Current || !same_db || this.RefreshModeChanged)
						{
							// Only a version or mode change needs a full Load. A mere change of
							// current object just reselects the matching object in the preview.
							if (!same_db || this.RefreshModeChanged)
							{
								this.Load();
							}
							else
							{
								// Objects are matched by UID and the first match wins. For
								// example, if the active current object has UID 42 and preview
								// object 3 has UID 42, Objects[3] becomes current.
								for (int i = 0; i < this.SaveToWebModel.CallInt("Object", "GetCount"); i++)
								{
									if (Model.Active.CallInt("Object", Model.Active.CallIndex("Object", "GetCurrent"), "GetUID") == this.SaveToWebModel.CallInt("Object", i, "GetUID"))
									{
										this.SaveToWebModel.Call("Object", "SetCurrent", this.SaveToWebModel.Objects[i]);
										break;
									}
								}

								// If no preview object was made current, the active model's
								// current object is assigned directly.
								if (this.SaveToWebModel.Objects.Current == null)
								{
									this.SaveToWebModel.Objects.Current = Model.Active.Objects.Current;
								}
							}

							this.CurrentObject = Model.Active.Objects.Current;
						}
					}

					// Cameras are copied only when a preview model exists.
					if (this.SaveToWebModel != null)
					{
						this.Update_Cameras();
						if (((RadMenuItem) this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
						{
							this.Fit_View();
						}
					}
				}
				else
				{
					// Each setting is read from the preview camera, or from the active camera if
					// there is no preview model yet. These values are taken before the Load calls
					// below so they can be written back after the scene is replaced.
					double Eye_separation = this.SaveToWebModel != null ? this.SaveToWebModel.CallReal("Camera", "EyesSeparation") : Model.Active.CallReal("Camera", "EyesSeparation");
					double Field_of_view = this.SaveToWebModel != null ? this.SaveToWebModel.CallReal("Camera", "FieldOfView") : Model.Active.CallReal("Camera", "FieldOfView");
					double Front_clip_distance = this.SaveToWebModel != null ? this.SaveToWebModel.CallReal("Camera", "FrontClipDistance") : Model.Active.CallReal("Camera", "FrontClipDistance");
					bool Front_clip_plane = this.SaveToWebModel != null ? this.SaveToWebModel.CallBool("Camera", "FrontClipPlane") : Model.Active.CallBool("Camera", "FrontClipPlane");
					JallaLin.Vect3 Orientation = this.SaveToWebModel != null ? this.SaveToWebModel.CallVect3("Camera", "Orientation") : Model.Active.CallVect3("Camera", "Orientation");
					bool Perspective = this.SaveToWebModel != null ? this.SaveToWebModel.CallBool("Camera", "Perspective") : Model.Active.CallBool("Camera", "Perspective");
					JallaLin.Vect3 Position = this.SaveToWebModel != null ? this.SaveToWebModel.CallVect3("Camera", "Position") : Model.Active.CallVect3("Camera", "Position");
					double Scale = this.SaveToWebModel != null ? this.SaveToWebModel.CallReal("Camera", "Scale") : Model.Active.CallReal("Camera", "Scale");
					bool Stereo = this.SaveToWebModel != null ? this.SaveToWebModel.CallBool("Camera", "Stereo") : Model.Active.CallBool("Camera", "Stereo");

					if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked)
					{
						if (!same_db || this.CurrentObject != Model.Active.Objects.Current || this.RefreshModeChanged)
						{
							this.Load();
							this.CurrentObject = Model.Active.Objects.Current;
						}
					}
					
					if (!((RadMenuItem)this.dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked)
					{
						if (this.CurrentObject != Model.Active.Objects.Current || !same_db || this.RefreshModeChanged)
						{
							if (!same_db || this.RefreshModeChanged)
							{
								this.Load();
							}
							else
							{
								for (int i = 0; i < this.SaveToWebModel.CallInt("Object", "GetCount"); i++)
								{
									// In this branch objects are matched by Name instead of UID,
									// and the first object with an equal name becomes current.
									if (Model.Active.CallStr("Object", Model.Active.CallIndex("Object", "GetCurrent"), "Name") == this.SaveToWebModel.CallStr("Object", i, "Name"))
									{
										this.SaveToWebModel.Call("Object", "SetCurrent", this.SaveToWebModel.Objects[i]);
										break;
									}
								}

								if (this.SaveToWebModel.Objects.Current == null)
								{
									this.SaveToWebModel.Objects.Current = Model.Active.Objects.Current;
								}
							}

							this.CurrentObject = Model.Active.Objects.Current;
						}
					}

					// Writes the captured camera settings back into the preview's current camera,
					// undoing any change made by Load.
					if (this.SaveToWebModel != null)
					{
						this.SaveToWebModel.Cameras.Current.EyesSeparation = Eye_separation;
						this.SaveToWebModel.Cameras.Current.FieldOfView = Field_of_view;
						this.SaveToWebModel.Cameras.Current.FrontClipDistance = Front_clip_distance;
						this.SaveToWebModel.Cameras.Current.FrontClipPlane = Front_clip_plane;
						this.SaveToWebModel.Cameras.Current.Orientation = Orientation;
						this.SaveToWebModel.Cameras.Current.Perspective = Perspective;
						this.SaveToWebModel.Cameras.Current.Position = Position;
						this.SaveToWebModel.Cameras.Current.Scale = Scale;
						this.SaveToWebModel.Cameras.Current.Stereo = Stereo;

						if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
						{
							this.Fit_View();
						}
					}

				}
				
				// There are three background cases. The options override takes priority, then a
				// plain-color active background, and otherwise the active model's picture.
				// Override components lie in 0..1 and are scaled to 0..255 by truncation, so 0.5
				// gives 127. A -1 in any component means no color, and the background color is
				// cleared.
				if (OptionsForm.backColor_bool)
				{
					if (OptionsForm.backColor.X != -1d && OptionsForm.backColor.Y != -1d && OptionsForm.backColor.Z != -1d)
					{
						Background_redraw(System.Drawing.Color.FromArgb((int) (OptionsForm.backColor.X*255d), (int) (OptionsForm.backColor.Y*255d),
											   (int) (OptionsForm.backColor.Z*255d)));
					}
					else
					{
						SaveToWebModel.Background.Color = null;
					}
				}
				else if (Model.Active.Background.Style == Background.Styles.PlainColor && ModelColor != null)
				{
					// ModelColor and ModelPicture were captured from the active model in
					// SaveToWebModel_Opened.
					Background_redraw(ModelColor.RGB);
				}
				else
				{
					SaveToWebModel.Call("Background", "Picture", ModelPicture);
				}
				// Cleared only after every step succeeded, so a failed refresh leaves a pending
				// mode change to be retried.
				this.RefreshModeChanged = false;
			}
			catch
			{
				this.CurrentObject = null;
				this.ModelActiveVersion = -1;
			}
		}

		#endregion Auto Update

		#region Events

		/// <summary>
		/// The file path is wrapped in single quotes inside the Open command sent to the model.
		/// </summary>
		private void SaveToWebModel_Ready(object sender, EventArgs e)
		{
			((Model)sender).Call("Model", "Open", "'" + this.SaveToWebString + "'");
			this.DockManager.DockStateChanging += this.SaveToWebWindow_Leave;
		}

		public void model_Opened(object sender, EventArgs args)
		{
			this.Enable();
		}

		/// <summary>
		/// Empties the preview model and text boxes and deletes the temporary file. Loaded is
		/// cleared, so the next ObjectCurrent_Changed while visible triggers a Load rather than a
		/// refresh.
		/// </summary>
		public void model_Closed(object sender, EventArgs args)
		{
			if (this.SaveToWebModel != null)
			{
				this.SaveToWebModel.New();
			}
			this.NameBox.ResetText();
			this.TitleBox.ResetText();
			if (File.Exists(this.SaveToWebString))
			{
				File.Delete(this.SaveToWebString);
			}

			this.Loaded = false;
			Designer.Instance.PriberixSettings.PathWeb = string.Empty;
			this.Disable();
		}

		/// <summary>
		/// An automatic refresh needs the window visible, auto-refresh checked and a loaded
		/// preview. A visible but unloaded window with an active model gets a first Load instead.
		/// </summary>
		public void ObjectCurrent_Changed(object sender, EventArgs args)
		{
			if (this.DockState != DockState.Hidden && ((RadMenuItem)this.dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked && this.Loaded)
			{
				this.Refreshing();
			}
			else if (this.DockState != DockState.Hidden && !this.Loaded && Model.Active != null)
			{
				this.Load();
			}
		}

		#endregion Events

		/// <summary>
		/// Restores menu checks and size fields from stored options. Each Options value is cast to
		/// bool, so every "File" option read here must hold a bool. PlayerSize and ViewSize are set
		/// to opposite states. The player width and height boxes and their labels are enabled only
		/// when the player size is on.
		/// </summary>
		private void Reset()
		{
			((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked = (bool)Options.Instance["File", "Refreshing_Camera_from_view"].Value;
			((RadMenuItem)this.dropdownMenu.Items["Refreshing_only_current_Object"]).IsChecked = (bool)Options.Instance["File", "Refreshing_only_current_Object"].Value;
			((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked = (bool)Options.Instance["File", "Fit_View_on_Refresh"].Value;
			((RadMenuItem)this.dropdownMenu.Items["Auto_Refresh_on_Edit_Object"]).IsChecked = (bool)Options.Instance["File", "Auto_Refresh_on_Edit_Object"].Value;
			((RadMenuItem)this.dropdownMenu.Items["Get_name_from_Object"]).IsChecked = (bool)Options.Instance["File", "Get_name_from_Object"].Value;

			this.PlayerSize.ToggleState = OptionsForm.playerSize_bool ? ToggleState.On : ToggleState.Off;
			this.ViewSize.ToggleState = OptionsForm.playerSize_bool ? ToggleState.Off : ToggleState.On;
			this.WidthEditBox.QuietValue = OptionsForm.widthEditBox_int;
			this.HeightEditBox.QuietValue = OptionsForm.heightEditBox_int;
			this.WidthBox.QuietValue = OptionsForm.widthSize_int;
			this.WidthBox.Enabled = OptionsForm.playerSize_bool;
			this.WebWidthLabel.Enabled = OptionsForm.playerSize_bool;
			this.HeightBox.QuietValue = OptionsForm.heightSize_int;
			this.HeightBox.Enabled = OptionsForm.playerSize_bool;
			this.WebHeightLabel.Enabled = OptionsForm.playerSize_bool;
			this.DefaultToolBox.Text = OptionsForm.defaultToolBox_string;
			this.DefaultShadingBox.Text = OptionsForm.defaultShadingBox_string;

			this.TempPWD = string.Empty;
		}

		/// <summary>
		/// Runs after the preview model opens. It reapplies the last tool and shading, snapshots
		/// the active background, sets the camera and the current object by UID, and fits the view
		/// if asked. It then applies the background and records the picture list version, fills the
		/// name fields, and deletes the opened file. Finally it sets Loaded and records the version
		/// that Refreshing compares.
		/// </summary>
		private void  SaveToWebModel_Opened(object sender, EventArgs e)
		{
            Model model = ((Model)sender);

			model.Player.Name = "Web";
			model.Tool.Current = (Tools)this.LastTool;
			model.Renderer.Shading = this.LastShadindMode;

			// Snapshotted here so Refreshing can reapply the active background without reading it
			// again.
			this.ModelColor = Model.Active.Colors[Model.Active.CallIndex("Background", "Color")];
			this.ModelPicture = Model.Active.Pictures[Model.Active.CallIndex("Background", "Picture")];

            CameraList cameras = model.Cameras;
            // On a first load the camera is always polled, and copying the view may follow. On a
            // later load it is polled only when the view is not copied from the active model.
            if (!this.Loaded)
            {
                cameras.Current.Poll();
            }
            
			if (((RadMenuItem)this.dropdownMenu.Items["Refreshing_Camera_from_view"]).IsChecked)
			{
				this.Update_Cameras();
			}
            else if (this.Loaded)
            {
                cameras.Current.Poll();
            }

			for (int i = 0; i < this.SaveToWebModel.CallInt("Object", "GetCount"); i++)
			{
				if (Model.Active.CallInt("Object", Model.Active.CallIndex("Object", "GetCurrent"), "GetUID") == this.SaveToWebModel.CallInt("Object", i, "GetUID"))
				{
					this.SaveToWebModel.Call("Object", "SetCurrent", this.SaveToWebModel.Objects[i]);
					break;
				}
			}

			if (((RadMenuItem)this.dropdownMenu.Items["Fit_View_on_Refresh"]).IsChecked)
			{
				this.Fit_View();
			}

			if (OptionsForm.backColor_bool)
			{
				if (OptionsForm.backColor.X != -1d && OptionsForm.backColor.Y != -1d && OptionsForm.backColor.Z != -1d)
				{
					this.Background_redraw(System.Drawing.Color.FromArgb((int)(OptionsForm.backColor.X * 255d), (int)(OptionsForm.backColor.Y * 255d),
														  (int)(OptionsForm.backColor.Z * 255d)));
				}
				else
				{
					this.SaveToWebModel.Background.Color = null;
				}
			}
            else if (Model.Active.Background.Style == Background.Styles.PlainColor && ModelColor != null)
            {
                Background_redraw(ModelColor.RGB);
            }
            else
            {
                this.SaveToWebModel.Call("Background", "Picture", ModelPicture);
            }
			// Baseline for model_Refreshed, which acts only when the picture list version moves
			// away from this value.
			this.framecount = this.SaveToWebModel.Pictures.GetListVersion();

			// NameBox gets the object name plus the option suffix, so "Chair" with suffix "_web"
			// gives "Chair_web". TitleBox gets the bare name.
			if (((RadMenuItem)this.dropdownMenu.Items["Get_name_from_Object"]).IsChecked && Model.Active.Objects.Current != null)
			{
				this.NameBox.Text = Model.Active.Objects.Current.Name + OptionsForm.attributeBox_text;
				this.TitleBox.Text = Model.Active.Objects.Current.Name;
			}

			// The file was only needed by the Open command in SaveToWebModel_Ready, so it is
			// removed once the model has opened.
			if (File.Exists(this.SaveToWebString))
			{
				File.Delete(this.SaveToWebString);
			}

			this.Loaded = true;
			this.save.Enabled = true;
			this.ModelActiveVersion = Model.Active.GetVersion();
		}

		/// <summary>
		/// When the preview's picture list version has changed since the last call, every picture
		/// that is a video is stopped. The baseline is then updated, so the stop happens once per
		/// change.
		/// </summary>
		public void model_Refreshed(object sender, EventArgs e)
		{
			if (this.SaveToWebModel != null)
			{
				if (this.SaveToWebModel.Pictures.GetListVersion() != this.framecount)
				{
					for (int i = 0; i < this.SaveToWebModel.CallIndex("Picture", "GetCount"); i++)
					{
						if (this.SaveToWebModel.Pictures[i].GetIsVideo())
						{
							this.SaveToWebModel.CallBool("Picture", i, "StopVideo");
						}
					}
				}

				this.framecount = this.SaveToWebModel.Pictures.GetListVersion();
			}
		}

		#region Command_Text, Tool_Text and Copy View

		/// <summary>
		/// Acts on camera 0, not the current camera. The global option sets the position and
		/// orientation from the options and then fits the scene. Otherwise the camera's own default
		/// view is used, and Update applies either result.
		/// </summary>
		private void Camera_default_view_Click(object sender, EventArgs e)
		{
			Camera cam = this.SaveToWebModel.Cameras[0];
			if (OptionsForm.Instance.CameraGlobalDefault)
			{
				cam.Position = OptionsForm.Instance.CameraDefaultPosition;
				cam.Orientation = OptionsForm.Instance.CameraDefaultOrientation;
				cam.FitViewToScene();
			}
			else
			{
				cam.DefaultView();
			}
			cam.Update();
		}

		private void Fit_View_To_Scene_command_Click(object sender, EventArgs e)
		{
			this.Fit_View();
		}

		/// <summary>
		/// Shared by the menu command, Refreshing and SaveToWebModel_Opened when
		/// "Fit_View_on_Refresh" is checked.
		/// </summary>
		private void Fit_View()
		{
			Camera cam = this.SaveToWebModel.Cameras[0];
			cam.FitViewToScene();
			cam.Update();
		}


		/// <summary>
		/// The arrow image shows whether the page is expanded or collapsed.
		/// </summary>
		private void SaveToWebPageView_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_vertical;
		}

		private void SaveToWebPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}

		/// <summary>
		/// The item's Tag holds a Tools value, and LastTool keeps it so SaveToWebModel_Opened can
		/// reapply it after a reload. Tags are compared as object references, so only the clicked
		/// item keeps its check state.
		/// </summary>
		private void PreviewTool_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			object tool = item.Tag;
			this.SaveToWebModel.Tool.Current = (Tools)tool;
			this.LastTool = (Tools)tool;

			for (int i = 0; i < this.dropdownTools.Items.Count; i++)
			{
				if (this.dropdownTools.Items[i].Tag != item.Tag)
				{
					this.dropdownTools.Items[i].ResetValue(RadMenuItem.CheckStateProperty);
				}
			}
			item.ToggleState = ToggleState.On;
		}

		/// <summary>
		/// Same scheme as PreviewTool_Click for shading. The choice is kept in LastShadindMode, and
		/// the items in dropdownCommands are unchecked.
		/// </summary>
		private void PreviewShading_Click(object sender, EventArgs e)
		{
			RadMenuItem item = sender as RadMenuItem;
			object shading = item.Tag;
			this.SaveToWebModel.Renderer.Shading = (ShadingMode)shading;
			this.LastShadindMode = (ShadingMode)shading;

			for (int i = 0; i < this.dropdownCommands.Items.Count; i++)
			{
				if (this.dropdownCommands.Items[i].Tag != item.Tag)
				{
					this.dropdownCommands.Items[i].ResetValue(RadMenuItem.CheckStateProperty);
				}
			}
			item.ToggleState = ToggleState.On;
		}


		#endregion Command_Text, Tool_Text and Copy View

		#region Size Preview Box

		/// <summary>
		/// The preview width and height editors can be used only while this toggle is on.
		/// </summary>
		private void SavePreview_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool enable = args.ToggleState == ToggleState.On;

			this.WidthLabel.Enabled = enable;
			this.WidthEditBox.Enabled = enable;
			this.HeightLabel.Enabled = enable;
			this.HeightEditBox.Enabled = enable;
		}

		private void Copy_From_Current_View_Click(object sender, EventArgs e)
		{
			this.Update_Cameras();
		}	

		/// <summary>
		/// Copies the active model's camera 0 into the preview's current camera, one setting at a
		/// time. Nothing happens before a preview model exists.
		/// </summary>
		private void Update_Cameras()
		{
			if (this.SaveToWebModel != null)
			{
				this.SaveToWebModel.Cameras.Current.EyesSeparation = Model.Active.Cameras[0].EyesSeparation;
				this.SaveToWebModel.Cameras.Current.FieldOfView = Model.Active.Cameras[0].FieldOfView;
				this.SaveToWebModel.Cameras.Current.FrontClipDistance = Model.Active.Cameras[0].FrontClipDistance;
				this.SaveToWebModel.Cameras.Current.FrontClipPlane = Model.Active.Cameras[0].FrontClipPlane;
				this.SaveToWebModel.Cameras.Current.Orientation = Model.Active.Cameras[0].Orientation;
				this.SaveToWebModel.Cameras.Current.Perspective = Model.Active.Cameras[0].Perspective;
				this.SaveToWebModel.Cameras.Current.Position = Model.Active.Cameras[0].Position;
				this.SaveToWebModel.Cameras.Current.Scale = Model.Active.Cameras[0].Scale;
				this.SaveToWebModel.Cameras.Current.Stereo = Model.Active.Cameras[0].Stereo;
			}
		}
 
		private void Size_ValueChanged(object sender, EventArgs e)
		{
			this.ModelLabelSize(this.WidthBox.Value, this.HeightBox.Value);
		}
 
		/// <summary>
		/// When player size is off, the label shows the active model control's size instead of the
		/// width and height boxes.
		/// </summary>
		private void PlayerSize_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool enable = args.ToggleState == ToggleState.On;

			this.WebWidthLabel.Enabled = enable;
			this.WidthBox.Enabled = enable;
			this.WebHeightLabel.Enabled = enable;
			this.HeightBox.Enabled = enable;

			if (!enable)
			{
				ModelLabelSize(Model.Active.Control.Width, Model.Active.Control.Height);
			}
			else
			{
				ModelLabelSize(this.WidthBox.Value, this.HeightBox.Value);
			}
		}

		#endregion Size Preview Box

		public void Initialize()
		{
		}

		#endregion Functions


		#region Private_Class_SavetowebLayoutEngine_(EngineLayoutControl)

		/// <summary>
		/// Stacks the top, middle and button panels inside topSplit, with bottomSplit below. The
		/// button panel is 37 pixels high and the middle fills the rest. For example, with topSplit
		/// 400 high and top ending at 30, the middle starts at 29 and is 333 high, and the buttons
		/// start at 362.
		/// </summary>
		private class SaveToWebLayoutEngine : LayoutEngine
		{
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				SaveToWebWindow savetoweb = container as SaveToWebWindow;

				savetoweb.top.Height = savetoweb.top.GetPreferredSize(Size.Empty).Height;
				savetoweb.top.Width = savetoweb.Width;

				savetoweb.middle.Location = new Point(0, savetoweb.top.Bottom - 1);
				savetoweb.middle.Width = savetoweb.topSplit.Width;
				savetoweb.middle.Height = savetoweb.topSplit.Height - savetoweb.top.Bottom - 37;

				savetoweb.splitter.Location = new Point(0, 0);
				savetoweb.splitter.Width = savetoweb.Width;
				savetoweb.splitter.Height = savetoweb.Height;

				savetoweb.topSplit.Width = savetoweb.Width;

				savetoweb.bottomSplit.Location = new Point(0, (savetoweb.topSplit.Bottom - 1));
				savetoweb.bottomSplit.Width = savetoweb.Width;

				savetoweb.buttonpanel.Location = new Point(0, savetoweb.middle.Bottom);
				savetoweb.buttonpanel.Width = savetoweb.topSplit.Width;
				savetoweb.buttonpanel.Height = 37;

				savetoweb.SaveToWebPageView.Location = new Point(0, 0);
				savetoweb.SaveToWebPageView.Width = (savetoweb.Width);
				savetoweb.SaveToWebPageView.Height = (savetoweb.Height - savetoweb.topSplit.Height);
				savetoweb.ModelPageLayoutPanel.Width = (savetoweb.Width - savetoweb.VerticalScroll.LargeChange);
				savetoweb.PreviewPageLayoutPanel.Width = (savetoweb.Width - savetoweb.VerticalScroll.LargeChange);
				savetoweb.WebPageLayoutPanel.Width = (savetoweb.Width - savetoweb.VerticalScroll.LargeChange);

				// Returning false tells WinForms that the parent container does not need to lay
				// itself out again.
				return false;
			}
		}

		#endregion Private_Class_SavetowebLayoutEngine_(EngineLayoutControl)
	}
}
