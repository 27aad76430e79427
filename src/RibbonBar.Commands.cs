/*
 * Runs the ribbon's commands: file handling (new, open, add, save, save as), the recent-file list
 * in the start menu's right column, camera, tool, instance and object commands, help and license
 * dialogs, and the update notifier. File commands go through the static Model.Active, and
 * successful opens and saves feed add_RecentFile. Tool and display choices are kept in
 * LastToolSelected, LastShadingMode, LastAntialiasingMode and LastDisplayState, and model_Opened
 * reapplies them when a later model loads, with firstmodel choosing defaults or restored values.
 * Camera commands wrap their changes in one Tracker multi-step so each becomes a single undo
 * entry, and tracker_Changed rebuilds the undo and redo drop-downs so that clicking an item maps
 * back to a step count.
 */
namespace JallaLin
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Resources;
    using Telerik.WinControls;
    using Telerik.WinControls.Data;
    using Telerik.WinControls.Enumerations;
    using Telerik.WinControls.Primitives;
    using Telerik.WinControls.UI;
    using ToggleState = Telerik.WinControls.Enumerations.ToggleState;
    using TextBoxBase = Telerik.WinControls.UI.TextBoxBase;
    using JallaLin.UI;

    partial class RibbonBar : RadRibbonBar
    {
        /// <summary>
        /// Returns the static instance field, so handlers in other classes can reach this ribbon
        /// through RibbonBar.Instance.
        /// </summary>
        public static RibbonBar Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Reports the base RadRibbonBar type name as the theme class, so the theme's RadRibbonBar
        /// styles also apply to this subclass.
        /// </summary>
        public override string ThemeClassName
        {
            get { return typeof(RadRibbonBar).FullName; }
        }

        #region EVENT or DELEGATES CALLBACK

        #region BUTTON

        #region BUTTON BLEU

        #region RECENT FILE

        /// <summary>
        /// Rebuilds the right column of the start menu from the "File"/"RecentPathList" option: a
        /// localized header first, then one item per stored path in list order. When the stored
        /// list is empty the column is left as it was.
        /// </summary>
        private void event_FillRecentFileList(object sender, EventArgs e)
        {
            List<string> recentList = new List<string>();

            // The option value is cast straight to List<string>, so the option must hold that
            // type.
            recentList = (List<string>)Options.Instance["File", "RecentPathList"].Value;

            if (recentList.Count > 0)
            {
                RadMenuItem[] newItems = new RadMenuItem[recentList.Count];

                for (int i = 0; i < recentList.Count; i++)
                {
                    newItems[i] = new RadMenuItem();
                    // The full path is kept in the tooltip because menuItem_Click and
                    // add_RecentFile read it back from there; the visible text is only the file
                    // name, e.g. "C:\models\car.kmo" shows as "car.kmo".
                    newItems[i].ToolTipText = recentList[i];
                    newItems[i].Text = Path.GetFileName(recentList[i]);
                    newItems[i].Click += new EventHandler(menuItem_Click);
                }

                // The column is cleared before the header and items are added, so refilling never
                // leaves duplicates of the old entries.
                StartMenuRightColumnItems.Clear();
                StartMenuRightColumnItems.AddRange(new RadItem[] { new RadMenuHeaderItem() { Text = Localization.Recent_files } });
                StartMenuRightColumnItems.AddRange(newItems);
            }
        }

        /// <summary>
        /// Puts a path at the top of the recent list unless an item with the same full path,
        /// compared through ToolTipText, is already there.
        /// </summary>
        private void add_RecentFile(string fullfilename)
        {

            bool existed = false;

            // With one item or fewer the column holds at most the header, so no search is needed
            // and the path counts as new.
            if (StartMenuRightColumnItems.Count > 1)
            {
                foreach (RadItem item in StartMenuRightColumnItems)
                {
                    if (item is RadMenuItem && ((RadMenuItem)item).ToolTipText == fullfilename)
                    {
                        existed = true;
                        break;
                    }
                }
            }
            else
                existed = false;

            if (!existed)
            {
                // When Count has reached Capacity, the last entry is removed first, so inserting
                // the new entry does not make the column larger than that size.
                if (StartMenuRightColumnItems.Capacity == StartMenuRightColumnItems.Count)
                {
                    StartMenuRightColumnItems.Remove(StartMenuRightColumnItems.Last);
                }

                // The current items, header included, are copied out so the column can be rebuilt
                // with the new entry in front.
                RadItem[] oldRecentList = new RadItem[StartMenuRightColumnItems.Count];
                StartMenuRightColumnItems.CopyTo(oldRecentList, 0);

                // Reversing moves the old header, which was first, into the last slot, where the
                // next steps overwrite it with the new item.
                oldRecentList = oldRecentList.Reverse().ToArray();

                RadMenuItem newRecentitem = new RadMenuItem();
                newRecentitem.Text = Path.GetFileName(fullfilename);
                newRecentitem.ToolTipText = fullfilename;
                newRecentitem.Click += new EventHandler(menuItem_Click);

                // Example: [header, a, b] reversed is [b, a, header]; replacing the last slot
                // gives [b, a, new], and reversing back gives [new, a, b].
                oldRecentList[oldRecentList.Length - 1] = newRecentitem;

                oldRecentList = oldRecentList.Reverse().ToArray();

                StartMenuRightColumnItems.Clear();
                // A fresh header is added in front, so the final column reads header, new, a, b.
                StartMenuRightColumnItems.AddRange(new RadItem[] { new RadMenuHeaderItem(){Text=Localization.Recent_files}});
                StartMenuRightColumnItems.AddRange(oldRecentList);
            
            }

        }

        /// <summary>
        /// Opens a recent file when its menu item is clicked, with the full path taken from the
        /// item's tooltip.
        /// </summary>
        private void menuItem_Click(object sender, EventArgs e)
        {

            RadMenuItem addedItem = (RadMenuItem)sender;
            string fullfilename=addedItem.ToolTipText;

            if (File.Exists(fullfilename))
            {
                // If the clicked path matches the active model's path nothing is reopened; with no
                // active model the file is always opened.
                if(Model.Active!=null)
                {
                    if (fullfilename != Model.Active.Path)
                        Model.OpenPath(fullfilename);
                }
                else
                      Model.OpenPath(fullfilename);
            }
            else
            {
                // A missing file only shows a message; its entry stays in the recent list.
                RadMessageBox.SetThemeName("Dialog");
                RadMessageBox.Show(Localization.FileNotFound, Application.ProductName,
                        MessageBoxButtons.OK, RadMessageIcon.Exclamation);
            }
        }

        #endregion
        
        #region NEW
        /// <summary>
        /// Starts a new model by passing a null path; model_Opened leaves the recent list alone
        /// when the path is null.
        /// </summary>
        private void new_Click(object sender, EventArgs e)
        {

            Model.OpenPath(null);
        }
        #endregion

        #region OPEN
        private void open_Click(object sender, EventArgs e)
        {
            Open();
        }

        /// <summary>
        /// Shows the file dialog and opens the chosen file, adding it to the recent list only when
        /// the open actually replaced or cleared the active model.
        /// </summary>
        public void Open()
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "All known formats(.kmo;.3ds;.dxf;.kmo_b64)|*.kmo;*.3ds;*.dxf;*.kmo_b64|Priberix model(.kmo;.kmo_b64)|*.kmo;*.kmo_b64|3D studio (.3ds)|*.3ds|DXF(.dxf)|*.dxf";
            openFile.FilterIndex = 0;
            // Start folder: the saved settings path when it is non-empty and the folder exists,
            // otherwise OptionsForm.directoryinput_text. The same choice is repeated in add_Click
            // and both save-as handlers.
            openFile.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                // The chosen folder is stored back into the settings, so the next dialog starts
                // there.
                Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(openFile.FileName);
                // The old path is compared after OpenPath: reopening the same file leaves Path
                // unchanged and adds nothing, a different file changes Path and is listed, and no
                // active model afterward also lists it.
                if (Model.Active != null)
                {
                    string oldName = Model.Active.Path;
                    Model.OpenPath(openFile.FileName);
                    if (Model.Active == null)
                        add_RecentFile(openFile.FileName);
                    else if (Model.Active.Path != oldName)
                        add_RecentFile(openFile.FileName);

                }
                else
                {
                    Model.OpenPath(openFile.FileName);
                    add_RecentFile(openFile.FileName);
                }

            }
        }
        #endregion

        #region ADD
        /// <summary>
        /// Merges a chosen file into the active model through Model.Active.Add, asking again while
        /// a wrong password is reported; it does nothing when no model is active.
        /// </summary>
        private void add_Click(object sender, EventArgs e)
        {
            if (Model.Active != null)

            {
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Filter = "All known formats(.kmo;.3ds;.dxf;.kmo_b64)|*.kmo;*.3ds;*.dxf;*.kmo_b64|Priberix model(.kmo;.kmo_b64)|*.kmo;*.kmo_b64|3D studio (.3ds)|*.3ds|DXF(.dxf)|*.dxf";
                openFile.FilterIndex = 0;
                openFile.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;
                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    // firstmodel is set false so that the model_Opened fired for this load
                    // restores the last tool and display states instead of the first-model
                    // defaults.
                    added = true;
                    Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(openFile.FileName);
                    firstmodel = false;
                    Instance.exitFlag = true;
                    OpenModelStatus sta;
                    // Add is retried for as long as it returns WrongPassword, and the loop ends
                    // once Model.canceloption is set; any other status ends it on the first pass.
                    do
                    {
                        sta=Model.Active.Add(openFile.FileName);
                    } while (sta == OpenModelStatus.WrongPassword && !Model.canceloption);
                }
                // These resets sit outside the dialog check, so they also run when the dialog is
                // cancelled, leaving firstopen true and canceloption false for the next open.
                Model.firstopen = true;
                Model.canceloption = false;
            }
        }

        #endregion

        #region SAVE

        /// <summary>
        /// Saves the active model to its own path and lists that path as recent; when Save returns
        /// false a memory-failure message is shown and the list is left unchanged.
        /// </summary>
        private void save_Click(object sender, EventArgs e)
        {

            if (Model.Active != null)
            {

                if (Model.Active.Save())
                    add_RecentFile(Model.Active.Path);
                else
                {
                    RadMessageBox.SetThemeName("Dialog");
                    RadMessageBox.Show("Contiguous system memory problems \n Lighten the project and try again",
                        "Saving failure", MessageBoxButtons.OK, RadMessageIcon.Error);
                }
            }
        }

        /// <summary>
        /// Saves the active model under a name picked in a save dialog.
        /// </summary>
        private void saveAsModel_Click(object sender, EventArgs e)
        {

            if (Model.Active != null)
            {

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Filter = @"KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*";
                saveFile.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;
                saveFile.FilterIndex = 0;
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(saveFile.FileName);
                    // The path is assigned before Save, so the model keeps the new name even when
                    // Save returns false.
                    Model.Active.Path = saveFile.FileName;
                    if (Model.Active.Save())
                        add_RecentFile(saveFile.FileName);
                    else
                    {
                        RadMessageBox.SetThemeName("Dialog");
                        RadMessageBox.Show("Contiguous system memory problems \n Lighten the project and try again",
                            "Saving failure", MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                }

            }
        }

        /// <summary>
        /// Saves only the model's current object to a chosen file; an exception from Save is
        /// caught, shown as the memory-failure message, and the file is not listed as recent.
        /// </summary>
        private void saveAsObject_Click(object sender, EventArgs e)
        {
            if (Model.Active != null)
            {

                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.Filter = @"KMO files (*.kmo)|*.kmo|Base64 string files (*.kmo_b64)|*.kmo_b64|All files (*.*)|*.*";
                saveFile.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;
                saveFile.FilterIndex = 0;
                if (saveFile.ShowDialog() == DialogResult.OK)
                {
                    Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(saveFile.FileName);
                    try
                    {
                        Model.Active.Objects.Current.Save(saveFile.FileName);
                        add_RecentFile(saveFile.FileName);
                    }
                    catch
                    {
                        RadMessageBox.SetThemeName("Dialog");
                        if (RadMessageBox.Show("Contiguous system memory problems \n Lighten the project and try again", "Saving failure", MessageBoxButtons.OK, RadMessageIcon.Error) == DialogResult.OK)
                            return;
                    }
                }
            }
        }
        #endregion

        #region UNDO & REDO

        /// <summary>
        /// Undoes as many steps as the clicked item's position: tracker_Changed adds the items in
        /// tracker order, so the item labelled "3: …" sits at index 2 and calls Undo(3).
        /// </summary>
        private void undo_Click(object sender, EventArgs e)
        {
            Tracker.Instance.Undo(undo.Items.IndexOf((RadMenuItem)sender) + 1);
        }

        /// <summary>
        /// Same mapping for redo: item index plus one is the number of steps redone.
        /// </summary>
        private void redo_Click(object sender, EventArgs e)
        {
            Tracker.Instance.Redo(redo.Items.IndexOf((RadMenuItem)sender) + 1);
        }

        #endregion

        #region CAMERAS

        /// <summary>
        /// Resets the first camera of the active model to its default view and records the change
        /// as one undo step.
        /// </summary>
        private void defaultView_Click(object sender, EventArgs e)
        {
            Camera camera = Model.Active.Cameras[0];
            Vect3 old_position = camera.Position;
            Vect3 old_direction = camera.Orientation;
            double old_fieldOView = camera.FieldOfView;


            // The old position, orientation and field of view are captured before BeginMulti, and
            // each is recorded with its new value after Update, so undo restores all three
            // together.
            Tracker.Instance.BeginMulti(Localization.Camera_default_view);
            // With the global default option set, the camera takes the position and orientation
            // from the options and is then fitted to the scene; otherwise the camera's own
            // DefaultView is used.
            if (OptionsForm.Instance.CameraGlobalDefault)
            {
                camera.Position = OptionsForm.Instance.CameraDefaultPosition;
                camera.Orientation = OptionsForm.Instance.CameraDefaultOrientation;
                camera.FitViewToScene();
            }
            else
                camera.DefaultView();
            camera.Update();

            Tracker.Instance.Record("Camera", "Position", old_position, camera.Position);
            Tracker.Instance.Record("Camera", "Orientation", old_direction, camera.Orientation);
            Tracker.Instance.Record("Camera", "FieldOfView", old_fieldOView, camera.FieldOfView);

            Tracker.Instance.EndMulti();
        }

        /// <summary>
        /// Fits the first camera to the scene, recording position, orientation and field of view as
        /// one undo step in the same way as defaultView_Click.
        /// </summary>
        private void fitViewToScene_Click(object sender, EventArgs e)
        {
            Camera camera = Model.Active.Cameras[0];
            Vect3 old_position = camera.Position;
            Vect3 old_direction = camera.Orientation;
            double old_fieldOView = camera.FieldOfView;

            Tracker.Instance.BeginMulti(Localization.Fit_View_To_Scene_command_title);
            camera.FitViewToScene();
            camera.Update();

            Tracker.Instance.Record("Camera", "Position", old_position, camera.Position);
            Tracker.Instance.Record("Camera", "Orientation", old_direction, camera.Orientation);
            Tracker.Instance.Record("Camera", "FieldOfView", old_fieldOView, camera.FieldOfView);
            Tracker.Instance.EndMulti();
        }

        #endregion

         #region  TOOLS
        /// <summary>
        /// Selects a tool from a split button's drop-down: every tool split button loses its local
        /// highlight, the owning split button is highlighted, and the tool in the item's Tag
        /// becomes current.
        /// </summary>
        private void toolSplit_Click(object sender, EventArgs e)
        {
            RadMenuItem menuItem = sender as RadMenuItem;
            RadSplitButtonElement splitButtonElement = menuItem.Owner as RadSplitButtonElement;

            object value = menuItem.Tag;
            Model m = Model.Active;

            // ResetValue with Local clears only colors set in code, so each button falls back to
            // its theme colors before the chosen one is highlighted.
            this.orbit.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.orbit.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.rotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.rotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.horizontalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.horizontalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.verticalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.verticalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.zoom.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.zoom.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instanceRotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instanceRotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instanceMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instanceMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            // The instance-size toggle is turned off, so it does not stay on while another tool is
            // chosen.
            this.instanceSize.ToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;

            // The clicked item becomes the split button's default, so clicking the button face
            // repeats the last tool picked from its list.
            splitButtonElement.DefaultItem = (RadItem)menuItem;
            splitButtonElement.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
            splitButtonElement.ActionButton.ButtonFillElement.GradientStyle = Telerik.WinControls.GradientStyles.Linear;

            splitButtonElement.ActionButton.ScreenTip = menuItem.ScreenTip;
            // A ToolAxis Tag sets both the axis and the tool; any other Tag must be a Tools value
            // for the cast. LastToolSelected is what model_Opened reapplies to later models.
            if (value is ToolAxis)
            {
                ToolAxis t = (ToolAxis)value;
                m.Tool.Axis = t.Axis; m.Tool.Current = t.Tool;
                this.LastToolSelected = t.Tool;
            }
            else
            {
                m.Tool.Current = (Tools)value;
                this.LastToolSelected = (Tools)value;
            }
        }


        /// <summary>
        /// Selects the tool stored in a toggle button's Tag and clears the code-set highlight of
        /// every tool split button, without highlighting a split button of its own.
        /// </summary>
        private void toolButton_Click(object sender, EventArgs e)
        {
            ToggleButtonElement btn = sender as ToggleButtonElement;
            Model.Active.Tool.Current = (Tools)btn.Tag;

            this.orbit.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.orbit.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.rotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.rotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.horizontalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.horizontalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.verticalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.verticalMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.zoom.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.zoom.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instanceRotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instanceRotate.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instanceMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instanceMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.VisualElement.BackColorProperty, Telerik.WinControls.ValueResetFlags.Local);
            this.instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(Telerik.WinControls.Primitives.FillPrimitive.GradientPercentageProperty, Telerik.WinControls.ValueResetFlags.Local);

            this.LastToolSelected = (Tools)btn.Tag;
        }

        #endregion

        #region INSTANCE

        /// <summary>
        /// Copies the model's current instance and records the copy as an added object so undo can
        /// remove it; with no current instance nothing is copied.
        /// </summary>
        private void instanceCopy_Click(object sender, EventArgs e)
        {
            Model m = Model.Active;
            Instance a = m.Instances.Current;

            // The args are built with ToggleState.On, so the first branch runs and the screen tip
            // becomes CameraIC.
            StateChangedEventArgs args = new StateChangedEventArgs(ToggleState.On);
            if (args.ToggleState == ToggleState.On)
                this.instanceCopy.ScreenTip = this.CameraIC;
            else
                this.instanceCopy.ScreenTip = this.CameraIC_not;

            if (a != null)
            {
                Instance created = m.Instances.Copy(a);
                Tracker.Instance.RecordObjectAdd<Instance>(m.Instances, created);
            }
        }

        /// <summary>
        /// Deletes the model's current instance and records a clone of it, so undo can put it back.
        /// </summary>
        private void instanceDelete_Click(object sender, EventArgs e)
        {
            Model m = Model.Active;
            Instance a = m.Instances.Current;

            StateChangedEventArgs args = new StateChangedEventArgs(ToggleState.On);
            if (args.ToggleState == ToggleState.On)
                this.instanceDelete.ScreenTip = this.CameraID;
            else
                this.instanceDelete.ScreenTip = this.CameraID_not;

            // Nothing is deleted when the model has no current instance.
            if (a != null)
            {
                a.Frozen = false;
                Instance clone = (Instance)a.Clone();
                // The absolute position and orientation are read while the instance is still in
                // the model and stored on the clone, so undo restores it where it stood.
                clone.Position = Model.Active.CallVect3("Instance", a.Index, "GetAbsolutePosition");
                clone.Orientation = Model.Active.CallVect3("Instance", a.Index, "GetAbsoluteOrientation");
                m.Instances.Delete(a);
                Tracker.Instance.RecordObjectDelete<Instance>(m.Instances, clone);
            }
        }

        #endregion

        #region OBJECT

        /// <summary>
        /// Runs a named object command: the item's Tag string is passed to Model.Call under
        /// "Object", and the item becomes the split button's default so the button face repeats it.
        /// </summary>
        private void object_Click(object sender, EventArgs e)
        {
            RadMenuItem menuItem = sender as RadMenuItem;
            RadSplitButtonElement splitButton = menuItem.Owner as RadSplitButtonElement;

            string value = menuItem.Tag as string;
            Model m = Model.Active;

            splitButton.DefaultItem = (RadItem)menuItem;
            splitButton.ActionButton.ScreenTip = menuItem.ScreenTip;
            m.Call("Object", value);
        }
        #endregion

        #region CAMERAS

        /// <summary>
        /// Makes the current instance's object the current object and fits the first camera to the
        /// scene; a current instance is required.
        /// </summary>
        private void instanceObject_Click(object sender, EventArgs e)
        {
            Model.Active.Objects.Current = Model.Active.Instances.Current.Object_;
            Model.Active.Cameras[0].FitViewToScene();

            StateChangedEventArgs args = new StateChangedEventArgs(ToggleState.On);
            if (args.ToggleState == ToggleState.On)
                this.instanceObject.ScreenTip = this.CameraIA;
            else
                this.instanceObject.ScreenTip = this.CameraIA_not;

        }

        #endregion

        #region HELP & ABOUT APP & MENU

        /// <summary>
        /// Opens the help file by name through Windows Forms Help, relative to the process's
        /// working folder.
        /// </summary>
        private void helpButton_Click(object sender, System.EventArgs e)
        {
            Help.ShowHelp(this, "Priberix 3D Designer 2.0 Help EN.chm");
        }

        /// <summary>
        /// A new AboutForm replaces AboutForm.Instance on every click; the license is checked
        /// before the form is shown modally.
        /// </summary>
        private void Resources_about_Click(object sender, EventArgs e)
        {
           
            AboutForm.Instance = new AboutForm();
            AboutForm.Instance.StartPosition = FormStartPosition.CenterParent;
            AboutForm.Instance.CheckLicense();
            AboutForm.Instance.ShowDialog();
        }

        private void Resources_GettingStarted_Click(object sender, EventArgs e)
        {
           
            GettinStarted.Instance = new GettinStarted();
            GettinStarted.Instance.StartPosition = FormStartPosition.CenterParent;
            GettinStarted.Instance.ShowDialog();
        }


        /// <summary>
        /// Sets the two license menu items when the mouse rests on the group: activation is enabled
        /// for an invalid or a trial license, deactivation only otherwise. Example: a valid trial
        /// license enables activation and disables deactivation.
        /// </summary>
        private void Resources_group_MouseHover(object sender, EventArgs e)
        {
            Resources_activation.Enabled=!Designer.Instance.validLicense || Designer.Instance.trialLicense;
            Resources_deactivation.Enabled = !Resources_activation.Enabled;
        }

        /// <summary>
        /// Opens a new AboutForm switched to its activation style.
        /// </summary>
        private void Resources_activation_Click(object sender, EventArgs e)
        {

            AboutForm.Instance = new AboutForm();
            AboutForm.Instance.StartPosition = FormStartPosition.CenterParent;

            AboutForm.Instance.SetStyleForm(AboutForm.StyleForm.activation);

            AboutForm.Instance.ShowDialog();
        }

        /// <summary>
        /// Opens a new deactivation dialog, modal and centered on the parent.
        /// </summary>
        private void Resources_deactivation_Click(object sender, EventArgs e)
        {
           
            DeactivationForm.Instance = new DeactivationForm();
            DeactivationForm.Instance.StartPosition = FormStartPosition.CenterParent;
            DeactivationForm.Instance.ShowDialog();
        }

        /// <summary>
        /// Opens a new license dialog, modal and centered on the parent.
        /// </summary>
        private void Resources_license_Click(object sender, EventArgs e)
        {

            LicenseForm.Instance = new LicenseForm();
            LicenseForm.Instance.StartPosition = FormStartPosition.CenterParent;
            LicenseForm.Instance.ShowDialog();
        }

        #endregion

        #region APPLICATION QUICK NOTIFY BUTTON

        /// <summary>
        /// Opens the update window unless one is already shown, then clears the code-set colors on
        /// the notify button; any exception is shown as a connection error.
        /// </summary>
        private void QuickNotifyUpdatebutton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A null or hidden window is replaced with a new one, so clicking again while it
                // is visible does nothing.
                if (web == null || web.Visible == false)
                {
                    web = new WebUpdate();
                    // Designer.Instance is set as owner, so the update window stays in front of
                    // the main form.
                    web.Owner = (Form)Designer.Instance;
                    web.Show();
                    QuickNotifyUpdatebutton.ButtonFillElement.ResetValue(VisualElement.BackColorProperty, ValueResetFlags.Local);
                    QuickNotifyUpdatebutton.ButtonFillElement.ResetValue(FillPrimitive.BackColor2Property, ValueResetFlags.Local);
                    QuickNotifyUpdatebutton.ButtonFillElement.ResetValue(FillPrimitive.BackColor3Property, ValueResetFlags.Local);
                    QuickNotifyUpdatebutton.ButtonFillElement.ResetValue(FillPrimitive.BackColor4Property, ValueResetFlags.Local);   
                }
            }
            catch (Exception ex)
            {
                RadMessageBox.SetThemeName("Dialog");
                RadMessageBox.Show(ex.Message, "Error Connection",
                        MessageBoxButtons.OK, RadMessageIcon.Error);
            }
        }

        #endregion

        #endregion

        #region RESOURCES SETTINGS

        #region CLOSE

        /// <summary>
        /// Each tick sets exitFlag; the timer is started in model_Opened and stopped in
        /// model_Closed.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            exitFlag = true;
        }

        #endregion

        #endregion

        #region MODEL

        #region OPENED
        /// <summary>
        /// Applies tool, rendering and display settings to a model that has just loaded, using
        /// defaults for the first model and the remembered settings for later ones, then lists the
        /// first model's file as recent.
        /// </summary>
        public void model_Opened(object sender, EventArgs args)
        {
            Model m = sender as Model;
            // Experiencing follows the scripts toggle; when it is on and the model has an
            // "OnLoadScript" (CallIndex not -1), both settings branches below are skipped.
            m.ToolsPreferences.Experiencing = scripts.ToggleState == ToggleState.On;
            // First model: orbit tool, textured shading and automatic antialiasing are set, the
            // orbit button is highlighted, and these values are stored as the "last" ones for the
            // next model.
            if (firstmodel == true)
            {
                if (m.ToolsPreferences.Experiencing == false || m.CallIndex("Model","OnLoadScript") == -1)
                {

                    m.Tool.Current = Tools.CameraOrbit;
                    m.Renderer.Shading = ShadingMode.Textured;
                    m.Renderer.Antialiasing = AntialiasingMode.Auto;

                    orbit.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                    orbit.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                    LastToolSelected = Tools.CameraOrbit;
                    LastAntialiasingMode = AntialiasingMode.Auto;
                    LastShadingMode = ShadingMode.Textured;
                }
            }

            // Later models take back the last tool, shading and antialiasing, and the seven
            // display toggles from LastDisplayState indices 0 to 6.
            if (firstmodel == false)
            {
                if (m.ToolsPreferences.Experiencing==false || m.CallIndex("Model", "OnLoadScript") == -1)
                {

                    // With no tool remembered, orbit is used and remembered.
                    if (LastToolSelected != null)
                    {
                        m.Tool.Current = (Tools)LastToolSelected;
                    }
                    else
                    {
                        m.Tool.Current = Tools.CameraOrbit;
                        LastToolSelected = Tools.CameraOrbit;
                    }

                    axes.ToggleState = LastDisplayState[0];
                    selection.ToggleState = LastDisplayState[1];
                    lights.ToggleState = LastDisplayState[2];

                    m.Renderer.Shading = LastShadingMode;
                    m.Renderer.Antialiasing = LastAntialiasingMode;

                    parentHooksVisible.ToggleState = LastDisplayState[3];
                    childHooksVisible.ToggleState = LastDisplayState[4];
                    hotSpotsVisible.ToggleState = LastDisplayState[5];
                    hotSegmentsVisible.ToggleState = LastDisplayState[6];
                }

            }
            // Debug mode and selection tint come from the options on every load, whatever branch
            // ran above.
            m.ToolsPreferences.DebugExperiencing = OptionsForm.experiencingmode_bool;
            m.View.SelectionTint = new Vect4(OptionsForm.tint.X, OptionsForm.tint.Y, OptionsForm.tint.Z, OptionsForm.tint.A);

            // LastTool is synchronized with LastToolSelected before the timer starts.
            LastTool = LastToolSelected;
            this.timer.Start();
            // Only the first model sets the working directory and enters the recent list here; a
            // new model has no file to list.
            if (firstmodel == true && m.Path != null)
            {

                Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(
                    m.Path);

                add_RecentFile(m.Path);
              
            }
        }



        /// <summary>
        /// Refreshes the ribbon's contents from the model that raised the event.
        /// </summary>
        public void model_Refreshed(object sender, EventArgs args)
        {
            UpdateContents((Model)sender);
        }

        /// <summary>
        /// Stops the timer, sets exitFlag and disables the ribbon's contents once the model closes.
        /// </summary>
        public void model_Closed(object sender, EventArgs args)
        {
            this.timer.Stop();
            exitFlag = true;
            DisableContents();
        }

        #endregion

        #endregion

      

        #region TRACKER
        /// <summary>
        /// Rebuilds the undo and redo drop-downs from the tracker whenever it changes, labelling
        /// items "1: action", "2: action" so the number shown is the step count undo_Click and
        /// redo_Click pass back.
        /// </summary>
        private void tracker_Changed(object sender, EventArgs args)
        {
            // The undo button is disabled when the tracker holds no undo steps.
            undo.Enabled = Tracker.Instance.UndoCount == 0 ? false : true;

            // The drop-down is closed before its items are cleared, so an open list is not left
            // showing items that are removed.
            undo.DropDownMenu.ClosePopup(RadPopupCloseReason.CloseCalled);
            undo.Items.Clear();

            RadMenuItem tmpitem;
            // Example: two undo steps give items "1: A" and "2: B", followed by a separator and a
            // header, four items in total.
            for (int i = 0; i < Tracker.Instance.UndoCount; i++)
            {
                tmpitem = new RadMenuItem();
                tmpitem.Text = (i+1).ToString()+": "+Tracker.Instance.GetUndoAction(i);
                tmpitem.Click += undo_Click;
                undo.Items.Add(tmpitem);
            }

            undo.Items.Add(new RadMenuSeparatorItem());
            undo.Items.Add(new RadMenuHeaderItem() { Text = Localization.Undo});
            // The first item becomes the default; with no undo steps that is the separator, and
            // the button is disabled anyway.
            undo.DefaultItem = undo.Items[0];

            // Ctrl+Z is attached to the newly created default item on every rebuild, since the old
            // items were cleared.
            undo.DefaultItem.Shortcuts.Add(new RadShortcut(Keys.Control, new Keys[]{
                                Keys.Z
                            }));

            // Redo is rebuilt in the same way, enabled only when the tracker holds redo steps.
            redo.Enabled = Tracker.Instance.RedoCount == 0 ? false : true;

            redo.DropDownMenu.ClosePopup(RadPopupCloseReason.CloseCalled);
            redo.Items.Clear();


            RadMenuItem tmpitem_;
            for (int j = 0; j < Tracker.Instance.RedoCount; j++)
            {
                tmpitem_ = new RadMenuItem();
                tmpitem_.Text = (j + 1).ToString() + ": " + Tracker.Instance.GetRedoAction(j);
                tmpitem_.Click += redo_Click;
                redo.Items.Add(tmpitem_);
            }

            redo.Items.Add(new RadMenuSeparatorItem());
            redo.Items.Add(new RadMenuHeaderItem() { Text=Localization.Redo });
            redo.DefaultItem = redo.Items[0];

            // Ctrl+Y is attached to the new default redo item after each rebuild.
            redo.DefaultItem.Shortcuts.Add(new RadShortcut(Keys.Control, new Keys[]{
                               Keys.Y
                           }));
        }
        #endregion
        #endregion
        #endregion

    }
}
