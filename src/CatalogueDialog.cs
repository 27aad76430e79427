/*
 * Shows a modal list of catalogue entries that a caller fills and reads back through SelectedList
 * as strings of the form value;name;tag. One shared instance is built by the static initializer
 * and handed out by Instance. New and Modify open a FileNameDialog to get an entry's name, value
 * and tag, and Delete removes the selected row. The selection handler enables Delete and Modify
 * only while a row is selected. OK and Cancel set DialogResult and close the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

namespace JallaLin
{
	internal class CatalogueDialog: RadForm
	{
		public static CatalogueDialog Instance
		{
			get { return instance; }
		}
		/// <summary>
		/// Created once when the type is initialised, so every caller of Instance works with this
		/// same form and the same list contents.
		/// </summary>
		static readonly CatalogueDialog instance = new CatalogueDialog();
		public RadListBox list;
		readonly RadButton new_;
		readonly RadButton delete;
		readonly RadButton modify;
		readonly RadButton ok;
		readonly RadButton cancel;
		readonly FlowLayoutPanel bottom;
		readonly TablePanel root;
		CatalogueDialog()
		{
			list = new RadListBox
			{
				Dock = DockStyle.Fill,
				ThemeName = "Priberix"
			};
			list.SelectedIndexChanged += list_SelectedIndexChanged;

			ok = new RadButton
			{
				AutoSize = true,
				MinimumSize = new Size(64, 22),
				Text = Localization.OK,
				ThemeName = "Priberix"
			};
			ok.Click += ok_Click;

			cancel = new RadButton
			{
				AutoSize = true,
				MinimumSize = new Size(64, 22),
				Text = Localization.Cancel,
				ThemeName = "Priberix"
			};
			cancel.Click += cancel_Click;

			bottom = new FlowLayoutPanel
			{
				Anchor = AnchorStyles.Right | AnchorStyles.Bottom,
				AutoSize = true,
				AutoSizeMode = AutoSizeMode.GrowAndShrink,
				FlowDirection = FlowDirection.RightToLeft,
				Margin = new Padding(0)
			};
			bottom.Controls.AddRange(new Control[] { cancel, ok });

			new_ = new RadButton
			{
				AutoSize = true,
				MinimumSize = new Size(64, 22),
				Text = Localization.New,
				ThemeName = "Priberix"
			};
			new_.Click += new_Click;
			
			delete = new RadButton
			{
				AutoSize = true,
				Enabled = false,
				MinimumSize = new Size(64, 22),
				Text = Localization.Delete,
				ThemeName = "Priberix"
			};
			delete.Click += delete_Click;

			modify = new RadButton
			{
				Anchor = AnchorStyles.Bottom,
				AutoSize = true,
				Enabled = false,
				MinimumSize = new Size(64, 22),
				Text = Localization.Modify,
				ThemeName = "Priberix"
			};
			modify.Click += modify_Click;

			// Column 1 and row 2 take the spare space and the other tracks size to their content.
			// The list spans three columns and three rows, and the OK/Cancel panel sits in row 3,
			// starting at column 1 and spanning three columns.
			root = new TablePanel
			{
				ColumnCount = 4,
				Dock = DockStyle.Fill,
				RowCount = 4
			};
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

			root.Controls.AddRange(new Control[] { new_, delete, modify, bottom });
			root.SetColumn(bottom, 1);
			root.SetColumnSpan(bottom, 3);
			root.SetRow(bottom, 3);

			Controls.Add(root);

			AcceptButton = ok;
			CancelButton = cancel;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(240, 180);
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Catalogue list";
			ThemeName = "Dialog";
            DoubleBuffered = false;
		}
		/// <summary>
		/// Reports RadForm's type name so the theme styles this subclass as a plain RadForm.
		/// </summary>
		public override string ThemeClassName
		{
			get { return typeof (RadForm).FullName; }
		}
		public List<string> SelectedList
		{
			get
			{
				// Each item is joined as value;name;tag, so value A01, text Chairs and tag x give
				// "A01;Chairs;x".
				List<string> codes = new List<string>(list.Items.Count);
				foreach(RadListBoxItem item in list.Items)
				{
					codes.Add((string) item.Value + ';' + item.Text + ';' + (string) item.Tag);
				}
				return codes;
			}
			set
			{
				// Each string must split on ';' into at least three parts or t[2] throws. A field
				// that itself holds ';' shifts the later fields. Delete and Modify are switched
				// off after the rebuild until the user picks a row again.
				list.SuspendUpdate();
				list.Items.Clear();
				foreach(string code in value)
				{
					string[] t = code.Split(';');
					var item = new RadListBoxItem { Tag = t[2], Text = t[1], Value = t[0] };
					list.Items.Add(item);
				}
				list.ResumeUpdate();
				modify.Enabled = false;
				delete.Enabled = false;
			}
		}
		void list_SelectedIndexChanged(object sender, EventArgs args)
		{
			// delete_Click and modify_Click index the list by SelectedIndex, so they depend on
			// these buttons being enabled only when the index is not -1.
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
			FileNameDialog dialog = new FileNameDialog();
			dialog.Text = "Catalogue manager";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				string newCode = dialog.Filename;
				// An empty value adds nothing. A value equal to the first ';' part of an existing
				// item's value counts as already present, so an existing A01 blocks a new A01
				// without any message.
				if (newCode == "") { return; }
				foreach(RadListBoxItem item in list.Items)
				{
					if (((string)item.Value).Split(';')[0] == newCode) return; // has been added
				}
				var newitem = new RadListBoxItem { Text = dialog.SelectedName, Value = dialog.Filename, Tag = dialog.tag};
				list.Items.Add(newitem);
			}
		}
		void delete_Click(object sender, EventArgs args)
		{
			// SelectedIndex is valid here because Delete is enabled only while a row is selected.
			// If nothing is selected after the removal, both buttons are switched off.
			list.Items.RemoveAt(list.SelectedIndex);
			if (list.SelectedIndex == -1)
			{
				delete.Enabled = false;
				modify.Enabled = false;
			}
		}
		void modify_Click(object sender, EventArgs args)
		{
			FileNameDialog dialog = new FileNameDialog();

			// The dialog opens with the selected row's name, value and tag, so the user edits them
			// instead of retyping them.
			dialog.SelectedName = list.SelectedText;
			dialog.Filename = list.SelectedValue.ToString();
			dialog.tag = (string) list.Items[list.SelectedIndex].Tag;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				var item = new RadListBoxItem { Text = dialog.SelectedName, Value = dialog.Filename, Tag = dialog.tag};
				// The selected item's fields are overwritten in place, which keeps its position in
				// the list.
				RadListBoxItem current = (RadListBoxItem)list.SelectedItem;
				current.Text = item.Text;
				current.Value = item.Value;
				current.Tag = item.Tag;
			}
		}
	}
}
