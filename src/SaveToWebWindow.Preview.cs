/*
 * Builds, sizes and refreshes a preview of the active model inside the save-to-web tool window.
 * When the window gains focus, Load writes the active model, or only its current object depending
 * on an option, to a .tmp file under the application's temp folder. The owner password is cleared
 * for that save and put back afterwards. OpenPreviewModel then shows the file in a second Model
 * hosted on a RadLabel inside the middle panel, and ModelLabelSize fits that label to the panel
 * while keeping the requested width-to-height ratio. Hiding the window disposes the label and
 * drops the preview so that the next Enter rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.Windows.Forms;


using JallaLin.UI;

using Telerik.WinControls.UI;

using Telerik.WinControls.UI.Docking;
using NotifyCollectionChangedEventArgs = System.Collections.Specialized.NotifyCollectionChangedEventArgs;
using System.Collections.Specialized;
using Control = System.Windows.Forms.Control;
using Telerik.WinControls.Keyboard;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Themes;

namespace JallaLin {
    internal partial class SaveToWebWindow : CustomToolWindow {

        /// <summary>
        /// Layout is delegated to the savetowebLayoutEngine field instead of the default engine.
        /// </summary>
        public override System.Windows.Forms.Layout.LayoutEngine LayoutEngine {
            get {
                return savetowebLayoutEngine;
            }
        }

        public override System.Drawing.Size RecomendedSize {
            get { return new Size(340, 600); }
        }

        public static SaveToWebWindow Instance {
            get { return instance; }
        }

        private void SaveToWebWindow_Enter (object sender, EventArgs e) {
            // Loaded is cleared when the window is hidden, so each show with an active model
            // triggers one reload.
            if (!this.Loaded && Model.Active != null) {
                if (CatalogueDialog.Instance != null) {
                    // The catalogue dialog's list is emptied and its current selection stored
                    // under Web/Catalogues before the preview is built.
                    CatalogueDialog.Instance.list.Items.Clear ();
                    Options.Instance["Web", "Catalogues"].Value = CatalogueDialog.Instance.SelectedList;
                    Options.Instance.Save ();
                }
                this.Load ();
            }
        }

        private void SaveToWebWindow_Leave (object sender, DockStateChangingEventArgs e) {
            // All four checks must hold: an active model, a window that hides rather than closes,
            // focus inside it, and a move to the Hidden state.
            if (Model.Active != null && this.CloseAction == DockWindowCloseAction.Hide && this.ContainsFocus && e.NewDockState == DockState.Hidden) {
                Loaded = false;
                // Dropping the label and model sends the next OpenPreviewModel call down its
                // first-time branch.
                SaveToWebModelLabel.Dispose ();
                SaveToWebModel = null;

                if (CatalogueDialog.Instance != null) {
                    CatalogueDialog.Instance.list.Items.Clear ();
                    Options.Instance["Web", "Catalogues"].Value = CatalogueDialog.Instance.SelectedList;
                    Options.Instance.Save ();
                }
            }
        }

        private void dropdownMenu_Click (object sender, EventArgs e) {
            bool ischecked = ((RadMenuItem)sender).IsChecked;

			// Setting this flag makes save_Click ask for confirmation before saving.
			if (((RadMenuItem)sender).Name == "Refreshing_only_current_Object") {
				RefreshModeChanged = true;
			}

			// The reset item returns before its checked state could be stored as an option.
			if (((RadMenuItem) sender).Name=="Reset_Values_to_default") {
                Reset ();
                return;
            }
			// Each other item's checked state is stored under File, keyed by the item's name; Load
			// reads Refreshing_only_current_Object this way.
			Options.Instance["File", ((RadMenuItem)sender).Name].Value = ischecked;
		}

        private void CataloguesButton_Click (object sender, EventArgs e) {
            // The dialog starts from the stored list, and its selection is written back only when
            // it closes with OK.
            CatalogueDialog.Instance.SelectedList = (List<String>)Options.Instance["Web", "Catalogues"].Value;
            CatalogueDialog.Instance.ShowDialog ();

            if (CatalogueDialog.Instance.DialogResult == DialogResult.OK) {
                Options.Instance["Web", "Catalogues"].Value = CatalogueDialog.Instance.SelectedList;
                Options.Instance.Save ();
            }
        }

        void Load () {
            if(Model.Active!=null) {
                try{
                // The hash is kept in TempPWD and the password cleared so the temp copy is saved
                // without it; every exit path below puts it back.
                if(Model.Active.GetOwnerPasswordHash () != "") {
                    TempPWD = Model.Active.GetOwnerPasswordHash ();
                    Model.Active.SetOwnerPassword ("");
                }
                if(!Directory.Exists (System.Windows.Forms.Application.StartupPath + "\\temp")) {
                    Directory.CreateDirectory (System.Windows.Forms.Application.StartupPath + "\\temp");
                }
                // For a model whose path ends in plane.abc, the copy goes to temp\plane.tmp under
                // the startup folder, so models sharing a file name share one temp file.
                SaveToWebString = System.Windows.Forms.Application.StartupPath + "\\temp\\" + Path.GetFileNameWithoutExtension (Model.Active.Path) + ".tmp";
				if ((bool)Options.Instance["File", "Refreshing_only_current_Object"].Value) {
					Model.Active.Objects.Current.Save (SaveToWebString);
				} else {
					// If the full save fails, the preview is torn down and the password is restored
					// before the method returns.
					if (Model.Active.CallBool("Model", "Save",SaveToWebString)==false) {
						SaveToWebModelLabel.Dispose();
						SaveToWebModel = null;
						Model.Active.SetOwnerPassword (TempPWD);
						TempPWD=string.Empty;
						return;
					}
				}
                Model.Active.SetOwnerPassword (TempPWD);
                TempPWD=string.Empty;
				// The active model is flagged modified after its copy has been written.
				Model.Active.CallBool ("Model", "SetModified",true);
                OpenPreviewModel ();
                } catch(Exception ex) {
                    // The password is restored only if one was stashed before the failure.
                    if(!string.IsNullOrEmpty (TempPWD)) {
                        Model.Active.SetOwnerPassword (TempPWD);
                        TempPWD=string.Empty;
                    }
                    Telerik.WinControls.RadMessageBox.Show (ex.Message);
                    if(SaveToWebModelLabel!=null) {
                        SaveToWebModelLabel.Dispose ();
                    }
                    SaveToWebModel = null;
                }
            }
        }
        void OpenPreviewModel () {
			// With no preview yet, the label and model are created; otherwise the existing preview
			// is resized and the temp file reopened.
			if (SaveToWebModel==null) {
				Reset ();

                // The label starts at zero size so that ModelLabelSize computes its size from the
                // panel alone.
                SaveToWebModelLabel = new RadLabel () { AutoSize = false,Size= new Size (0,0) };				
				if (OptionsForm.playerSize_bool) {
					ModelLabelSize (OptionsForm.widthSize_int, OptionsForm.heightSize_int);
				} else {
                    ModelLabelSize (Model.Active.Control.Width, Model.Active.Control.Height);
                }
                SaveToWebModel = new Model (SaveToWebModelLabel);
                SaveToWebModelLabel.CreateControl ();
                middle.Controls.Add (SaveToWebModelLabel);
                SaveToWebModel.SetOwnerPassword ("");
                SaveToWebModel.ToolsPreferences.Experiencing = false;
                SaveToWebModel.Ready += SaveToWebModel_Ready;
                SaveToWebModel.Opened += SaveToWebModel_Opened;
                // Handlers are attached only in this first-time branch, so reopening does not add
                // them again.
                PlayerSize.ToggleStateChanged += PlayerSize_ToggleStateChanged;
			}
			else {
				if (PlayerSize.IsChecked) {
					ModelLabelSize (WidthBox.Value, HeightBox.Value);
				} else {
					ModelLabelSize (Model.Active.Control.Width, Model.Active.Control.Height);
				}
				SaveToWebModel.SetOwnerPassword ("");
				// The temp path is passed wrapped in single quotes as the Open argument.
				SaveToWebModel.Call("Model","Open","'"+SaveToWebString+"'");
			}
		}

        /// <summary>
        /// Fits a width-by-height ratio into the middle panel, with integer arithmetic. For a
        /// 1920x1080 ratio in a 300x500 panel, the landscape branch first gives (500*1920/1080=888,
        /// 500). Because 888 exceeds 300, it then gives (300, 300*1080/1920=168).
        /// </summary>
        void ModelLabelSize (int width, int height) {
            SaveToWebModelLabel.Size = new Size (0, 0);
            #region Player Size
            if(height <= width) {
                #region Landscape
                if (SaveToWebModelLabel.Size.Height > middle.Height)
                    SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Height * width / height, middle.Height);
                if (SaveToWebModelLabel.Size.Width <= middle.Width) {
                    if (SaveToWebModelLabel.Size.Height <= middle.Height) {
                        SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Height * width / height, middle.Height);
                    }
                }
                if (SaveToWebModelLabel.Size.Width > middle.Width) {
                    if (SaveToWebModelLabel.Size.Height <= middle.Height) {
                        SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Width, middle.Width * height / width);
                    }
                }
                if (SaveToWebModelLabel.Size.Width < middle.Width) {
                    if (SaveToWebModelLabel.Size.Height < middle.Height) {
                        SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Height * width / height, middle.Height);
                    }
                }
                #endregion
            }
            else {
                #region Portrait
                // From zero size the label first fills the panel height. For 1080x1920 in a
                // 300x500 panel that is (281, 500), which already fits, so the later checks leave
                // it.
                if (SaveToWebModelLabel.Size.Width < middle.Width)
                    SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Height * width / height, middle.Height);
                if (SaveToWebModelLabel.Size.Width >= middle.Width) {
                    if (SaveToWebModelLabel.Size.Height >= middle.Height) {
                        SaveToWebModelLabel.Size = new Size (middle.Width, middle.Width * height / width);
                    }
                }
                if (SaveToWebModelLabel.Size.Height >= middle.Height) {
                    if (SaveToWebModelLabel.Size.Width <= middle.Width) {
                        SaveToWebModelLabel.Size = new Size (middle.Height * width / height, middle.Height);
                    }
                }
                if (SaveToWebModelLabel.Size.Height < middle.Height) {
                    if (SaveToWebModelLabel.Size.Width >= middle.Width) {
                        SaveToWebModelLabel.Size = new System.Drawing.Size (middle.Width, middle.Width * height / width);
                    }
                }
                #endregion
            }
#endregion

            LabelSize = SaveToWebModelLabel.Size;
            // Equal margins centre the label. In the 300x168 case above, the side margins are 0
            // and the top and bottom margins are (500-168)/2=166.
            SaveToWebModelLabel.Margin = new System.Windows.Forms.Padding ((middle.Width - LabelSize.Width) / 2, (middle.Height - LabelSize.Height) / 2,
                    (middle.Width - LabelSize.Width) / 2, (middle.Height - LabelSize.Height) / 2);
            SaveToWebModelLabel.Update ();
        }

        private void middle_Resize (object sender, EventArgs e) {            
			if(SaveToWebModel!=null) {
                // Resizing always uses the width and height boxes, whether or not PlayerSize is
                // checked.
                ModelLabelSize (WidthBox.Value, HeightBox.Value);
			}            
        }

        private void save_Click (object sender, EventArgs e) {
			// If the active model changed since ModelActiveVersion was taken, or the refresh mode
			// was changed, the user must confirm; answering No skips the save.
			if (ModelActiveVersion != Model.Active.GetVersion () || RefreshModeChanged) {
				Telerik.WinControls.RadMessageBox.SetThemeName ("Dialog");
				if (Telerik.WinControls.RadMessageBox.Show ("Save current object without refreshing?", "Saving web Elements", MessageBoxButtons.YesNo, Telerik.WinControls.RadMessageIcon.Question) == DialogResult.Yes) {
					saveWeb ();
				}
			} else {
				saveWeb ();
			}
		}
	}
}
