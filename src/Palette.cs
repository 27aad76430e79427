/*
 * Provides a generic tool window that shows one kind of model element, either as a flow of preview
 * labels inside a scrolling panel or as a list box. Buttons and a context menu rename, edit,
 * create, copy, delete and clean up unused elements. Subclasses supply the element list for a
 * model through GetElementList and hook creation and editing through NewElement and EditElement.
 * When a model opens, the window subscribes to the list's change and current-item events and
 * mirrors each change into both views, with script elements going into the list only. Edits made
 * here are recorded through Tracker.Instance, and closing the model clears both views and disables
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

namespace JallaLin
{
        internal abstract class Palette<T> : CustomToolWindow where T : ModelElement, new()
	{
		/// <summary>
		/// Null until model_Opened assigns it from the subclass's GetElementList; every handler
		/// below reads it.
		/// </summary>
		protected ModelElementList<T> elements;
		/// <summary>
		/// Remembers the highlighted label so UpdateControls can unhighlight it before highlighting
		/// the new current element.
		/// </summary>
		private PaletteLabel last = null;

		private RadMenuItem paletteItem;
		private RadMenuItem listItem;

		/// <summary>
		/// These values are stored in the Tag of the two option items; options_Click reads them
		/// back to decide which view to show.
		/// </summary>
		private enum PaletteMode { Palette, List };
		private PaletteMode mode;

	        protected RadDropDownButton options;

		protected TablePanel top;
		
		protected FlowLayoutPanel palette;
		protected RadScrollablePanel scroller;
		protected PaletteListBox list;
		protected RadPanel middle;

		private RadButton edit, new_, copy, delete, clean;
		protected TablePanel bottom;

		private RadMenuItem mrename, medit, mcopy, mdelete;
		protected RadContextMenu menu;
        
        private RadOffice2007ScreenTipElement PaletteEdit;
        private RadOffice2007ScreenTipElement PaletteNew;
        private RadOffice2007ScreenTipElement PaletteCopy;
        private RadOffice2007ScreenTipElement PaletteDelete;
        private RadOffice2007ScreenTipElement PaletteDeleteAllUnused;

		/// <summary>
		/// The window starts in Palette mode with only the scroller in the middle panel. The list
		/// box is built here but attached only when List mode is chosen. Edit, copy and delete
		/// start disabled until UpdateControls finds a current element.
		/// </summary>
		public Palette() : base()
		{

             PaletteEdit = new RadOffice2007ScreenTipElement();
             PaletteNew = new RadOffice2007ScreenTipElement();
             PaletteCopy = new RadOffice2007ScreenTipElement();
             PaletteDelete = new RadOffice2007ScreenTipElement();
             PaletteDeleteAllUnused = new RadOffice2007ScreenTipElement();

            PaletteNew.CaptionLabel.Text = Localization.Bottom_Panel_New_title;
            PaletteNew.MainTextLabel.Text = Localization.Bottom_Panel_New_text;

            PaletteEdit.CaptionLabel.Text = Localization.Bottom_Palette_Edit_title;
            PaletteEdit.MainTextLabel.Text = Localization.Bottom_Palette_Edit_text;

            PaletteCopy.CaptionLabel.Text = Localization.Bottom_Palette_copy_title;
            PaletteCopy.MainTextLabel.Text = Localization.Bottom_Palette_copy_text;

            PaletteDelete.CaptionLabel.Text = Localization.Bottom_Palette_delete_title;
            PaletteDelete.MainTextLabel.Text = Localization.Bottom_Palette_delete_text;

            PaletteDeleteAllUnused.CaptionLabel.Text = Localization.Bottom_Palette_CleanUp_title;
            PaletteDeleteAllUnused.MainTextLabel.Text = Localization.Bottom_Palette_CleanUp_text;

			mrename = new RadMenuItem() { Text = Localization.Rename };
			mrename.Click += new EventHandler(rename_Click);

			medit = new RadMenuItem() { Text = Localization.Edit };
			medit.Click += new EventHandler(edit_Click);

			mcopy = new RadMenuItem() { Text = Localization.Copy };
			mcopy.Click += new EventHandler(copy_Click);

			mdelete = new RadMenuItem() { Text = Localization.Delete };
			mdelete.Click += new EventHandler(delete_Click);

			menu = new RadContextMenu() { ThemeName = "Priberix" };
			menu.Items.AddRange(new RadItem[] {
				mrename, medit, mcopy, mdelete
			});
			
			paletteItem = new RadMenuItem() { Text = Localization.Palette, Tag = PaletteMode.Palette, IsChecked = true };
			listItem = new RadMenuItem() { Text = Localization.List, Tag = PaletteMode.List };
			
		        options = new RadDropDownButton {
                                Image = Icons.Element_Prefs,
                                ImageAlignment = ContentAlignment.MiddleCenter,
                                Margin = new Padding(1),
                                ShowArrow = false,
                                Size = new Size(24, 23),
                                ThemeName = "Palette",
                                Anchor = AnchorStyles.Right
			};
			
			// Both items share options_Click, which tells them apart by their Tag rather than by
			// which item was clicked.
			options.Items.AddRange(new RadItem[] {
				paletteItem, listItem
			});

			foreach (RadMenuItem item in options.Items)
			{
				item.Click += new EventHandler(options_Click);
			}

			top = new TablePanel() { AutoSize = true, ColumnCount = 1, RowCount = 1 };
			top.Controls.Add(options);

			palette = new FlowLayoutPanel() {AutoSize = true, Dock = DockStyle.Top };
            scroller = new RadScrollablePanel() { AutoScroll = true, BackColor = System.Drawing.Color.FromArgb(168, 168, 168), Dock = DockStyle.Fill, ThemeName = "Priberix", AutoSize = true };
			scroller.PanelContainer.Controls.Add(palette);

			// ItemMenu gives list rows the same context menu that label_Click shows for
			// right-clicked labels.
			list = new PaletteListBox() { Dock = DockStyle.Fill, ItemMenu = menu };
			list.SelectedIndexChanged += new EventHandler(list_SelectedIndexChanged);
			
			middle = new RadPanel() { AutoSize = true, Padding = new Padding(6), ThemeName = "Priberix" };			
			middle.Controls.Add(scroller);
			Filler = middle;

			edit = new RadButton() {Enabled = false, Image = Icons.Element_Edit, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), Size = new Size(24, 23), ThemeName = "Palette" };
			edit.Click += new EventHandler(edit_Click);
			edit.ButtonElement.ScreenTip = PaletteEdit;

			new_ = new RadButton() {Image = Icons.Element_New, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), Size = new Size(24, 23), ThemeName = "Palette" };
			new_.Click += new EventHandler(new_Click);
			new_.ButtonElement.ScreenTip = PaletteNew;
			copy = new RadButton() {Enabled = false, Image = Icons.Element_Copy, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), Size = new Size(24, 23), ThemeName = "Palette" };
			copy.Click += new EventHandler(copy_Click);
			copy.ButtonElement.ScreenTip = PaletteCopy;
			delete = new RadButton() {Enabled = false, Image = Icons.Element_Delete, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), Size = new Size(24, 23), ThemeName = "Palette" };
			delete.Click += new EventHandler(delete_Click);
			delete.ButtonElement.ScreenTip = PaletteDelete;
			clean = new RadButton() { Image = Icons.Element_Clean, ImageAlignment = ContentAlignment.MiddleCenter, Margin = new Padding(1), Size = new Size(24, 23), ThemeName = "Palette" };
			clean.Click += new EventHandler(clean_Click);
			clean.ButtonElement.ScreenTip = PaletteDeleteAllUnused;
			bottom = new TablePanel() { AutoSize = true, ColumnCount = 6, RowCount = 1 };
			bottom.Controls.AddRange(new Control[] {
				edit, new_, copy, delete, clean
			});
			
			Controls.AddRange(new Control[] { top, middle, bottom });
			
			mode = PaletteMode.Palette;

			DoubleBuffered = false;

			// Disabled until a model is open; model_Opened calls Enable once the list and its
			// events are in place.
			Disable();
		}
		
		public override Size RecomendedSize { get { return new Size(310, 300); } }

		/// <summary>
		/// The sender is cast to Model without a check. If GetElementList returns null, as the base
		/// version does, subscribing to its events throws NullReferenceException.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			elements = GetElementList((Model)sender);
			elements.ListChanged += new System.ComponentModel.ListChangedEventHandler(event_ListChanged);
			elements.CurrentChanged += new EventHandler(event_CurrentChanged);
            
			if (elements is PictureList)
			{
			  // The loop bound is asked from the model on every test rather than taken from
			  // elements.Count.
			  for (int i = 0; i < (sender as Model).CallIndex("Picture", "GetCount"); i++)
			  {
			    //sometimes the modle open happens after the palette update, when this call is made the picture element is not cashed, so stopping video not working
			    //thus doing this to problem.
			    if ((sender as Model).Pictures[i].GetIsVideo())
			    {
			      (sender as Model).CallBool("Picture", i, "StopVideo");
			    }  
			  }
			}
			Enable();
		}
		
		/// <summary>
		/// last is dropped because ResetContents removes its label from the flow panel.
		/// </summary>
		public void model_Closed(object sender, EventArgs args)
		{
			last = null;
			ResetContents();
			Disable();
		}
		
		/// <summary>
		/// Clicking the mode that is already active does nothing. Switching swaps which control
		/// sits in the middle panel, so only one view is attached at a time while both stay
		/// populated.
		/// </summary>
		private void options_Click(object sender, EventArgs args)
		{
			RadMenuItem item = sender as RadMenuItem;
			PaletteMode newMode = (PaletteMode)item.Tag;
			bool showList = newMode == PaletteMode.List;
			
			if (newMode != mode)
			{
				mode = newMode;
				
				paletteItem.IsChecked = !showList;
				listItem.IsChecked = showList;
				
				if (showList)
				{
					middle.Controls.Remove(scroller);
					middle.Controls.Add(list);
				}
				else
				{
					middle.Controls.Remove(list);
					middle.Controls.Add(scroller);
				}
			}
		}

		/// <summary>
		/// On Reset, both views are cleared only when either view's count differs from
		/// elements.Count, and UpdateContents then rebuilds them. For example, with 5 elements, 5
		/// rows and 5 labels, nothing is cleared and each item is refreshed in place. For an added,
		/// deleted or changed item, NewIndex gives its position in the list.
		/// </summary>
		private void event_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs args)
		{
			if (args.ListChangedType == System.ComponentModel.ListChangedType.Reset)
			{
				if (elements.Count != list.Items.Count || elements.Count != palette.Controls.Count)
				{
					list.SuspendLayout();
					palette.SuspendLayout();
					ResetContents();
				}
				
				UpdateContents();
				
				list.ResumeLayout();
				palette.ResumeLayout();
			}
			else if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded)
			{
				AddItem(args.NewIndex);
			}
			else if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted)
			{
				RemoveItem(args.NewIndex);
			}
			else if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged)
			{
				UpdateItem(args.NewIndex);
			}
			
			// This runs after every change type, including ones not handled above, so button state
			// and highlighting follow the list after any change.
			UpdateControls();
		}
		
		private void event_CurrentChanged(object sender, EventArgs args)
		{
			UpdateControls();
		}
		
		private void list_SelectedIndexChanged(object sender, EventArgs args)
		{
			// A negative index, such as the -1 that UpdateControls sets when nothing is current,
			// is ignored so Current is left unchanged.
			if (list.SelectedIndex < 0)
				return;
			elements.Current = elements[list.SelectedIndex];
		}
		
		/// <summary>
		/// Cancel leaves the name untouched. On OK, the old and new names are recorded together
		/// with the element's type name and index.
		/// </summary>
		private void rename_Click(object sender, EventArgs args)
		{
			NameDialog dialog = new NameDialog() { SelectedName = elements.Current.Name };
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				var current = elements.Current;
				string oldValue = current.Name;
				current.Name = dialog.SelectedName;

				Tracker.Instance.RecordModel(current.GetType().Name, current.Index, "Name", oldValue, current.Name);
			}
		}
		
		private void edit_Click(object sender, EventArgs args)
		{
			EditElement(elements.Current);
		}
		
		/// <summary>
		/// The new element is passed to the subclass hook before the views are synced. Pictures
		/// skip the extra Update calls, and the tracker receives a clone of the element.
		/// </summary>
		private void new_Click(object sender, EventArgs args)
		{
			T element = elements.New();
			NewElement(element);
			UpdateContents();

			if (!(element is Picture))
			{
				elements.Update();
				list.Update();
				palette.Update();
			}

			if (element != null)
				elements.Current = element;

			Tracker.Instance.RecordModelAdd(elements, (T)element.Clone());
		}
		
		/// <summary>
		/// Unlike new_Click, Current is not moved to the copy, and the copy itself is recorded
		/// rather than a clone of it.
		/// </summary>
		private void copy_Click(object sender, EventArgs args)
		{
			T copy = elements.Copy(elements.Current);
			UpdateContents();

			if (!(copy is Picture))
			{
				elements.Update();
				list.Update();
				palette.Update();
			}

			Tracker.Instance.RecordModelAdd(elements, copy);
		}
		
		/// <summary>
		/// The clone and the index are taken before Delete, because Current no longer refers to the
		/// deleted element afterwards. Selection then moves to whatever now sits at the same index;
		/// for example, deleting index 2 of 5 selects the element that was at index 3.
		/// </summary>
		private void delete_Click(object sender, EventArgs args)
		{
			T element = (T)elements.Current.Clone();
			int index = elements.Current.Index;
			elements.Delete(elements.Current);
			elements.Current = elements[index];
			elements.Update();

			Tracker.Instance.RecordModelDelete(elements, element);
		}
		
		/// <summary>
		/// Clones of every unused element are gathered before DeleteAllUnused removes them, so the
		/// tracker holds copies of what was removed. The wait cursor set here is cleared later by
		/// UpdateControls or UpdateContents.
		/// </summary>
		private void clean_Click(object sender, EventArgs args)
		{
			Application.UseWaitCursor = true;

			var list = new List<T>();
			for (int i = 0; i < elements.Count; i++)
			{
				if (elements.Unused(elements[i]))
				{
					list.Add((T)elements[i].Clone());
				}
				// Lets queued window messages run while each element is checked.
				Application.DoEvents();
			}

			elements.DeleteAllUnused();

			Tracker.Instance.RecordModelCleanUp(elements, list.ToArray());
		}
		
		/// <summary>
		/// The label's position in the flow panel is used as the element index. A right click
		/// selects the element first and then opens the menu at the click point.
		/// </summary>
		private void label_Click(object sender, EventArgs args)
		{
			PaletteLabel label = sender as PaletteLabel;
			MouseEventArgs evnt = (MouseEventArgs)args;
			// Setting Current here is the only selection step for labels; it does not go through
			// list_SelectedIndexChanged.
			elements.Current = elements[palette.Controls.IndexOf(label)];
			
			if (evnt.Button == MouseButtons.Right)
			{
				menu.Show(label, evnt.Location);
			}
		}
		
		private void label_DoubleClick(object sender, EventArgs args)
		{
			PaletteLabel label = sender as PaletteLabel;
			elements.Current = elements[palette.Controls.IndexOf(label)];
			
			EditElement(elements.Current);
		}
		
		/// <summary>
		/// The row's position in the list box is used as the element index before editing it.
		/// </summary>
		private void item_DoubleClick(object sender, EventArgs args)
		{
			RadListBoxItem item = sender as RadListBoxItem;
			elements.Current = elements[list.Items.IndexOf(item)];
			
			EditElement(elements.Current);
		}
		
		/// <summary>
		/// The base version returns null, so each subclass must override it to return the list for
		/// the given model.
		/// </summary>
		protected virtual ModelElementList<T> GetElementList(Model model)
		{
			return null;
		}
		
		protected virtual void NewElement(ModelElement element)
		{
		}
		
		protected virtual void EditElement(ModelElement element)
		{
		}
		
		/// <summary>
		/// Syncs the list selection, the label highlight and the button states with Current.
		/// Delete, as a button and as a menu item, is enabled only when Unused reports the current
		/// element unused. Scripts have no label, so no highlight is applied for them. Clean
		/// follows the parameterless Unused.
		/// </summary>
		protected virtual void UpdateControls()
		{
			scroller.SuspendLayout();
			
			T current = elements == null ? null : elements.Current;
		
			if (last != null)
				last.Highlight = false;
			
			if (current != null)
			{
				list.SelectedIndex = current.Index;
				
				edit.Enabled = true;
				copy.Enabled = true;
				
				bool unused = elements.Unused(current);
				delete.Enabled = unused;
				mdelete.Enabled = unused;
				
				if (list.SelectedIndex != -1)
				{
					if (!(elements.Current is Script))
					{
						// The list index is used as the label index, which relies on the two views
						// holding elements in the same order.
						PaletteLabel label = (PaletteLabel)palette.Controls[list.SelectedIndex];
						last = label;
						label.Highlight = true;
					}
                    edit.ButtonElement.ScreenTip = PaletteEdit;
				}
			}
			else
			{
				list.SelectedIndex = -1;
				
				edit.Enabled = false;
				copy.Enabled = false;
				delete.Enabled = false;
				
				last = null;
			}
			
			clean.Enabled = elements.Unused();
			
			scroller.ResumeLayout();

			// Clears the wait cursor that clean_Click turned on.
			Application.UseWaitCursor = false;
		}
		
		/// <summary>
		/// Each element becomes a list row, but only non-script elements get a label, so the flow
		/// panel can hold fewer controls than the list.
		/// </summary>
		private void AddItem(int index)
		{
			ModelElement element = (ModelElement)elements[index];
			
			PaletteListBoxItem item = new PaletteListBoxItem() { Value = element };
			item.DoubleClick += new EventHandler(item_DoubleClick);
			list.Items.Add(item);
			
			if (!(element is Script))
			{
				PaletteLabel label = new PaletteLabel() { Tag = element };
				label.Click += new EventHandler(label_Click);
				label.DoubleClick += new EventHandler(label_DoubleClick);
				
				palette.Controls.Add(label);
			}
		}
		
		private void RemoveItem(int index)
		{
			try
			{
				list.Items.RemoveAt(index);
				// The label at this index is removed only if the flow panel has that many
				// controls, since scripts add rows without labels.
				if (index < palette.Controls.Count)
				{
					palette.Controls.RemoveAt(index);

					palette.Update();
				}
				list.Update();
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// The name is always written to the list row. Description and preview image are set only
		/// for non-scripts, and for labels the name goes into the Tag of the root element's first
		/// child.
		/// </summary>
		private void UpdateItem(int index)
		{
			ModelElement element = (ModelElement)elements[index];
			
			string name = element.Name;
			string description = element.Description;
			Image image = element is Script ? null : element.Preview;
            if (!(element is Script))
			((PaletteListBoxItem)list.Items[index]).DescriptionText = description;
            if (!(element is Script))
			((PaletteListBoxItem)list.Items[index]).Image =  image;
			((PaletteListBoxItem)list.Items[index]).Text = name;
            if (!(element is Script))
			{
				((PaletteLabel)palette.Controls[index]).Image = image;
				((PaletteLabel)palette.Controls[index]).RootElement.Children[0].Tag = name;
			}
		}
		
		/// <summary>
		/// Public so the close handler and the Reset branch can empty both views in one call.
		/// </summary>
		public void ResetContents()
		{
			list.Items.Clear();
			palette.Controls.Clear();
		}
		
		/// <summary>
		/// The list is trimmed or grown to match the element count, and then every item is
		/// refreshed. For example, with 7 rows and 5 elements, RemoveItem(5) runs twice; with 3
		/// rows, AddItem(3) and AddItem(4) run. Labels are added and removed only as a side effect
		/// of those calls.
		/// </summary>
		private void UpdateContents()
		{
			int count = elements.Count;
			
			scroller.SuspendUpdate();
			list.SuspendUpdate();
			
			while (list.Items.Count > count)
			{
				RemoveItem(count);
			}
			
			while (list.Items.Count < count)
			{
				AddItem(list.Items.Count);
			}
			
			for (int i = 0; i < count; i++)
			{
				UpdateItem(i);
			}

			Application.UseWaitCursor = false;
			list.ResumeUpdate();
			scroller.ResumeUpdate();
		}
	}
}
