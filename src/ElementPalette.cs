/*
 * A dockable tool window that lists one kind of element from the open model and lets the user add,
 * copy, delete and rename them. On model_Opened it gets the element list from the subclass through
 * GetElementList and subscribes to that list's change and current-item events, and optionally to
 * the model's object list. List changes keep the listbox rows in step with the elements.
 * Current-item changes refresh the buttons and parameter fields through UpdateControls, but only
 * while the window is floating or the active docked tab. Each add, copy, delete and rename is also
 * reported to Tracker.Instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Localization;
using Telerik.WinControls.UI.Docking;
using JallaLin.UI;
using TextBox = JallaLin.UI.TextBox;
using JallaLin.Resources;

namespace JallaLin
{
	/// <summary>
	/// Subclasses supply the element list by overriding GetElementList and may extend
	/// ResetParameters and UpdateParameters to fill the parameters table.
	/// </summary>
	abstract class ElementPalette<T> : CustomToolWindow where T : Element, new()
	{
		/// <summary>
		/// The three context-menu items use the same click handlers as the three buttons, so both
		/// routes do the same thing.
		/// </summary>
		readonly RadMenuItem medit = new RadMenuItem { Text = Localization.New };
		readonly RadMenuItem mcopy = new RadMenuItem { Text = Localization.Copy };
		readonly RadMenuItem mdelete = new RadMenuItem { Text = Localization.Delete };
		protected RadContextMenu menu;
		readonly PaletteListBox list;
		readonly RadPanel middle;
		readonly RadButton new_, copy, delete;
		readonly TablePanel buttons;
		readonly RadOffice2007ScreenTipElement New = new RadOffice2007ScreenTipElement();
		readonly RadOffice2007ScreenTipElement Copy = new RadOffice2007ScreenTipElement();
		readonly RadOffice2007ScreenTipElement Delete = new RadOffice2007ScreenTipElement();
		protected TextLabel nameLabel;
		protected TextBox name;
		protected TablePanel parameters;
		protected ElementList<T> elements;
		/// <summary>
		/// Assigned only when object_p is true; the palette then clears and disables itself
		/// whenever the model has no current object.
		/// </summary>
		ObjectList objects;
		readonly bool object_p;

		/// <summary>
		/// Only builds the controls; elements stays unassigned until model_Opened runs.
		/// </summary>
		public ElementPalette(bool object_p)
		{
			medit.Click += new_Click;
			mcopy.Click += copy_Click;
			mdelete.Click += delete_Click;
			menu = new RadContextMenu { ThemeName = "Priberix" };
			menu.Items.AddRange(medit, mcopy, mdelete);
			list = new PaletteListBox { Dock = DockStyle.Fill, ItemMenu = menu };
			list.SelectedIndexChanged += list_SelectedIndexChanged;
			middle = new RadPanel {
				AutoSize = true,
				Padding = new Padding(6),
				ThemeName = "Priberix"
			};
			middle.Controls.Add(list);
			New.CaptionLabel.Text = Localization.Bottom_Panel_New_title;
			New.MainTextLabel.Text = Localization.Bottom_Panel_New_text;
			Copy.CaptionLabel.Text = Localization.Bottom_Palette_copy_title;
			Copy.MainTextLabel.Text = Localization.Bottom_Palette_copy_text;
			Delete.CaptionLabel.Text = Localization.Bottom_Palette_delete_title;
			Delete.MainTextLabel.Text = Localization.Bottom_Palette_delete_text;
			new_ = new RadButton {
				Image = Icons.Element_New,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette",
				ButtonElement = { ScreenTip = New }
			};
			new_.Click += new_Click;
			copy = new RadButton {
				Image = Icons.Element_Copy,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette",
				ButtonElement = { ScreenTip = Copy }
			};
			copy.Click += copy_Click;
			delete = new RadButton {
				Image = Icons.Element_Delete,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				Size = new Size(24, 23),
				ThemeName = "Palette",
				ButtonElement = { ScreenTip = Delete }
			};
			delete.Click += delete_Click;
			buttons = new TablePanel { AutoSize = true, ColumnCount = 3, RowCount = 1 };
			buttons.Controls.AddRange(new Control[] { new_, copy, delete });
			nameLabel = new TextLabel {
				Text = Localization.Name,
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold)
			};
			name = new TextBox { Dock = DockStyle.Fill };
			name.Width = 150;
			name.Margin = new Padding(name.Left, name.Top, 8, name.Bottom);
			name.TextChanged += name_TextChanged;
			// Four columns: two outer columns fixed at 55 pixels and two middle columns that split
			// the rest equally, so a 400-pixel width gives each middle column 145 pixels.
			parameters = new TablePanel { AutoSize = true, ColumnCount = 4, RowCount = 3, Padding = new Padding(0) };
			parameters.panel.BackColor = System.Drawing.Color.FromArgb(105, 105, 105);
			parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55));
			parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			parameters.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 55));
			this.object_p = object_p;
			Controls.AddRange(new Control[] { middle, buttons, parameters });
			DoubleBuffered = false;
			// Entering the window refreshes it, because current-item events are ignored while it
			// is a hidden docked tab.
			this.Enter += ElementPalette_Enter;
		}

		private void ElementPalette_Enter(object sender, EventArgs e)
		{
			try
			{
				if (Model.Active != null)
				{
					UpdateControls(elements.Current);
				}
			}
			catch
			{
				// If the refresh throws while a model is active, the controls are disabled instead
				// of left half-updated.
				if (Model.Active != null)
                { Disable(); }
			}
		}

		public void model_Opened(object sender, EventArgs args)
		{
			// The sender has to be the Model being opened, or this cast throws.
			Model model = (Model)sender;
			elements = GetElementList(model);
			elements.ListChanged += event_ListChanged;
			elements.CurrentChanged += event_CurrentChanged;
			if (object_p)
			{
				objects = model.Objects;
				objects.CurrentChanged += objects_CurrentChanged;
			}
			ModelOpened(model);
			Enable();
		}

		public void model_Closed(object sender, EventArgs args)
		{
			list.Items.Clear();
			ResetParameters();
			Disable();
		}

		void event_ListChanged(object sender, ListChangedEventArgs args)
		{
			try
			{
				// Reset and ItemChanged rewrite every row's text; the selection and parameters are
				// refreshed only when the window is visible.
				if (args.ListChangedType == ListChangedType.Reset || args.ListChangedType == ListChangedType.ItemChanged)
				{
					UpdateList();
					if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
					{
						UpdateControls(elements[list.SelectedIndex]);
					}
				}
				else if (args.ListChangedType == ListChangedType.ItemAdded)
				{
					// Appends one row at the end, using the text of the element at NewIndex.
					list.Items.Add(new RadListBoxItem(elements[args.NewIndex].ToString()));
				}
				else if (args.ListChangedType == ListChangedType.ItemDeleted)
				{
					// Removes the row at the deleted index so rows keep matching element
					// positions; other change types are ignored and exceptions are swallowed.
					list.Items.RemoveAt(args.NewIndex);
				}
			}
			catch { }
		}

		void event_CurrentChanged(object sender, EventArgs args)
		{
			// Visible means floating, or docked and the active window of its tab strip.
			if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
			{
				if (elements.Current != null)
				{
					UpdateControls(elements.Current);
				}
			}
		}

		void objects_CurrentChanged(object sender, EventArgs args)
		{
			if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
			{
				// With no current object the palette is emptied and disabled; otherwise it is only
				// re-enabled and the rows are not rebuilt here.
				if (objects.Current == null)
				{
					list.Items.Clear();
					ResetParameters();
					Disable();
				}
				else
				{
					Enable();
				}
			}
		}

		void list_SelectedIndexChanged(object sender, EventArgs args)
		{
			// A cleared selection (-1) falls back to the first element when there is one, so
			// Current stays set while the list is not empty.
			if (list.SelectedIndex != -1)
            { elements.Current = elements[list.SelectedIndex]; }
			else if (elements.Count > 0)
            { elements.Current = elements[0]; }
		}

		void new_Click(object sender, EventArgs args)
		{
			// New may return null, in which case nothing is selected or recorded.
			T element = elements.New();
			if (element != null)
			{
				elements.Current = element;
				Tracker.Instance.RecordObjectAdd(elements, (T)element.Clone());
			}
		}

		void copy_Click(object sender, EventArgs args)
		{
			// Dispatches on the runtime type of the list to call that list's Copy. The first four
			// types are recorded with RecordObjectAdd and the two light lists with RecordAdd. Any
			// other list type copies nothing.
			object elementList = elements;
			object selected = elements[list.SelectedIndex];
			if (elementList is ChildHookList)
			{
				ChildHook element = ((ChildHookList)elementList).Copy((ChildHook)selected);
				Tracker.Instance.RecordObjectAdd((ChildHookList)elementList, (ChildHook)element.Clone());
			}
			else if (elementList is HotSegmentList)
			{
				HotSegment element = ((HotSegmentList)elementList).Copy((HotSegment)selected);
				Tracker.Instance.RecordObjectAdd((HotSegmentList)elementList, (HotSegment)element.Clone());
			}
			else if (elementList is HotSpotList)
			{
				HotSpot element = ((HotSpotList)elementList).Copy((HotSpot)selected);
				Tracker.Instance.RecordObjectAdd((HotSpotList)elementList, (HotSpot)element.Clone());
			}
			else if (elementList is ParentHookList)
			{
				ParentHook element = ((ParentHookList)elementList).Copy((ParentHook)selected);
				Tracker.Instance.RecordObjectAdd((ParentHookList)elementList, (ParentHook)element.Clone());
			}
			else if (elementList is RealisticLightList)
			{
				RealisticLight element = ((RealisticLightList)elementList).Copy((RealisticLight)selected);
				Tracker.Instance.RecordAdd((RealisticLightList)elementList, (RealisticLight)element.Clone());
			}
			else if (elementList is WorkLightList)
			{
				WorkLight element = ((WorkLightList)elementList).Copy((WorkLight)selected);
				Tracker.Instance.RecordAdd((WorkLightList)elementList, (WorkLight)element.Clone());
			}
		}

		void delete_Click(object sender, EventArgs args)
		{
			// The clone is taken before Delete. Current then becomes whichever element sits at the
			// selected index after the deletion, and the clone is recorded.
			T element = elements[list.SelectedIndex];
			T clone = (T)element.Clone();
			elements.Delete(elements[list.SelectedIndex]);
			elements.Current = elements[list.SelectedIndex];
			Tracker.Instance.RecordDelete(elements, clone);
		}

		void name_TextChanged(object sender, EventArgs args)
		{
			// Only ObjectElement instances can be renamed; for any other element, typing changes
			// nothing.
			object element = elements.Current;
			if (element is ObjectElement)
			{
				ObjectElement objectElement = (ObjectElement)element;
				string one = objectElement.Name;
				objectElement.Name = name.Text;
				// Writes back the name as the element holds it after assignment. The old and new
				// names are then recorded with the type name and index.
				name.Text = objectElement.Name;
				Tracker.Instance.RecordObject(element.GetType().Name, objectElement.Index, "Name", one, objectElement.Name);
			}
		}

		/// <summary>
		/// Called from model_Opened after the event subscriptions and before Enable.
		/// </summary>
		protected virtual void ModelOpened(Model model) { }

		/// <summary>
		/// model_Opened subscribes to events on the returned list, so an override has to return a
		/// list for the model.
		/// </summary>
		protected virtual ElementList<T> GetElementList(Model model)
		{
			return null;
		}

		/// <summary>
		/// Used when a model closes, when no object is current and when no element is current.
		/// </summary>
		protected virtual void ResetParameters()
		{
			nameLabel.Enabled = false;
			name.Enabled = false;
			name.QuietText = null;
		}

		protected virtual void UpdateParameters(T t)
		{
			nameLabel.Enabled = true;
			name.Enabled = true;
			// The name box shows the element's ToString text.
			name.QuietText = t.ToString();
		}

		void UpdateControls(T element)
		{
			if (element != null)
			{
				// Selects the row by element.Index, which relies on Index matching the element's
				// position in the list.
				list.SelectedIndex = element.Index;
				copy.Enabled = true;
				// Delete is offered only when the list reports the element as unused; copy is
				// allowed for any element.
				delete.Enabled = elements.Unused(element);
				UpdateParameters(element);
			}
			else
			{
				list.SelectedIndex = -1;
				copy.Enabled = false;
				delete.Enabled = false;
				ResetParameters();
			}
		}

		/// <summary>
		/// Grows or shrinks the rows to match the element count, then rewrites every row's text
		/// inside BeginUpdate/EndUpdate. With 3 rows and 5 elements, two blank rows are added and
		/// then all five texts are set.
		/// </summary>
		void UpdateList()
		{
			int count = elements.Count;
			list.BeginUpdate();
			while (list.Items.Count < count)
			{
				list.Items.Add(new RadListBoxItem());
			}
			while (list.Items.Count > count)
			{
				list.Items.RemoveAt(list.Items.Count - 1);
			}
			for (int i = 0; i < count; ++i)
			{
				RadItem item = list.Items[i];
				T t = elements[i];
				item.Text = t.ToString();
			}
			list.EndUpdate();
		}
	}
}
