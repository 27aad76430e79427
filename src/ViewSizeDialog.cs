/*
 * Edits the list of available view sizes through one shared form instance. SelectedList loads
 * sizes into the list box and reads them back in order. New and Modify open a SizeDialog and
 * refuse sizes already listed, Delete removes the selection, and Reset reloads the default list
 * from Options. Delete and Modify are enabled only while an item is selected.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.UI;
using JallaLin.Resources;

namespace JallaLin
{
	class ViewSizeDialog : Telerik.WinControls.UI.RadForm
	{
		/// <summary>
		/// Created once with the class; the constructor is private, so Instance is the only way to
		/// reach this form.
		/// </summary>
		static readonly ViewSizeDialog instance = new ViewSizeDialog();

		readonly RadListBox list;

		readonly RadButton new_, delete, modify, reset;
		readonly RadButton ok, cancel;
		readonly FlowLayoutPanel bottom;
		readonly TablePanel root;

		ViewSizeDialog()
		{

			list = new RadListBox() { Dock = DockStyle.Fill, ThemeName = "Priberix"};
			list.SelectedIndexChanged += list_SelectedIndexChanged;

			reset = new RadButton() {AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Reset, ThemeName = "Priberix"};
			reset.Click += reset_Click;

			ok = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22),  Text = Localization.OK, ThemeName = "Priberix" };
			ok.Click += ok_Click;

			cancel = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22),  Text = Localization.Cancel, ThemeName = "Priberix" };
			cancel.Click += cancel_Click;

			bottom = new FlowLayoutPanel() {Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0)};
			bottom.Controls.AddRange(new Control[] {cancel, ok });

			new_ = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.New, ThemeName = "Priberix" };
			new_.Click += new_Click;
			delete = new RadButton() { AutoSize = true, Enabled = false , MinimumSize = new Size(64, 22),  Text = Localization.Delete, ThemeName = "Priberix" };
			delete.Click += delete_Click;
			modify = new RadButton() { Anchor = AnchorStyles.Bottom, AutoSize = true, Enabled = false, MinimumSize = new Size(64, 22), Text = Localization.Modify, ThemeName = "Priberix"  };
			modify.Click += modify_Click;

			// Column 1 and row 2 use percentage sizing, so they absorb extra space when the form
			// is resized; the other rows size to content. The list spans three columns and three
			// rows, and bottom is pinned to column 1 of the last row, spanning the rest.
			root = new TablePanel() { ColumnCount = 4, Dock = DockStyle.Fill, RowCount = 4 };
			root.ColumnStyles.Add(new ColumnStyle());
			root.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 1));
			root.ColumnStyles.Add(new ColumnStyle());
			root.ColumnStyles.Add(new ColumnStyle());
			root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			root.RowStyles.Add(new RowStyle(SizeType.Percent, 1));
			root.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			root.Controls.Add(list);
			root.SetColumnSpan(list, 3);
			root.SetRowSpan(list, 3);
			root.Controls.AddRange(new Control[] {new_, delete, modify, reset, bottom});
			root.SetColumn(bottom, 1);
			root.SetColumnSpan(bottom, 3);
			root.SetRow(bottom, 3);
			
			Controls.Add(root);

			// Unlike the other dialogs this form is not AutoSize, so resizing is bounded below by
			// 240×180.
			MinimumSize = new Size(240, 180);

			AcceptButton = ok;
			CancelButton = cancel;

			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Localization.View_size_list;
			ThemeName = "Dialog";
			DoubleBuffered = false;
		}

		public static ViewSizeDialog Instance
		{
			get
			{
				return instance;
			}
		}
		public override string ThemeClassName
		{
			get
			{
				return typeof(Telerik.WinControls.UI.RadForm).FullName;
			}
		}
		public List<Size> SelectedList
		{
			get
			{
				// Each item's Value holds the Size itself, and its text is only for display, so
				// reading ignores the text.
				var list = new List<Size>(this.list.Items.Count);
				foreach (RadListBoxItem item in this.list.Items)
				{
					list.Add((Size) item.Value);
				}
				return list;
			}
			set
			{
				// Replaces all items inside SuspendUpdate/ResumeUpdate, each shown as
				// "width×height", e.g. 1024×768. The buttons are disabled afterwards because the
				// old selection is gone.
				list.SuspendUpdate();
				list.Items.Clear();
				foreach (var item in value)
				{
					var node = new RadListBoxItem() {Text = item.Width + "×" + item.Height, Value = item};
					list.Items.Add(node);
				}
				list.ResumeUpdate();

				modify.Enabled = false;
				delete.Enabled = false;
			}
		}

		void list_SelectedIndexChanged(object sender, EventArgs args)
		{
			if (list.SelectedIndex == -1)
			{
				delete.Enabled = false;
				modify.Enabled = false;
			}
			else
			{
				delete.Enabled = true;
				modify.Enabled = true;
			}
		}
		void reset_Click(object sender, EventArgs args)
		{
			// Casts the option's default to List<Size> and routes it through SelectedList, so the
			// buttons are reset as well.
			SelectedList = (List<Size>) Options.Instance["View", "SizeList"].Default;
		}
		void ok_Click(object sender, EventArgs args)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		void cancel_Click(object sender, EventArgs args)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		void new_Click(object sender, EventArgs args)
		{
			var dialog = new SizeDialog();
			dialog.ShowDialog();
			if (dialog.DialogResult == DialogResult.OK)
			{
				var size = dialog.SelectedSize;
				// A size equal to an existing one is dropped silently: with 640×480 already
				// listed, entering 640×480 adds nothing.
				foreach (RadListBoxItem item in list.Items)
				{
					if ((Size) item.Value == size)
					{
						return;
					}
				}
				var node = new RadListBoxItem() {Text = size.Width + "×" + size.Height, Value = size};
				list.Items.Add(node);
			}
		}
		void delete_Click(object sender, EventArgs args)
		{
			// Removes the selected item; the buttons are disabled only if no item is selected
			// afterwards.
			list.Items.RemoveAt(list.SelectedIndex);
			if (list.SelectedIndex == -1)
			{
				delete.Enabled = false;
				modify.Enabled = false;
			}
		}
		void modify_Click(object sender, EventArgs args)
		{
			var dialog = new SizeDialog();
			dialog.SelectedSize = (Size) list.SelectedValue;
			dialog.ShowDialog();
			if (dialog.DialogResult == DialogResult.OK)
			{
				var size = dialog.SelectedSize;
				// The duplicate check includes the item being edited, so confirming it unchanged,
				// or changing 800×600 to a size already listed, leaves the list untouched.
				foreach (RadListBoxItem item in list.Items)
				{
					if ((Size) item.Value == size)
					{
						return;
					}
				}
				RadListBoxItem node = (RadListBoxItem) list.SelectedItem;
				node.Text = size.Width + "×" + size.Height;
				node.Value = size;
			}
		}
	}
}
