/*
 * Collects a name and a path, and optionally an element type, in a modal form whose layout and
 * browse behaviour depend on which other dialogs are visible. The constructor builds the controls
 * and adds the extra type row only when the catalogue dialog is shown. Browse_Click opens a file
 * picker whose filter, starting folder and handling of the result depend on whether the layout
 * dialog or the catalogue dialog is visible. Callers read the results through SelectedName,
 * Filename and tag after ShowDialog, while the combo handler and browse handler also write the
 * form's own inherited Tag.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Telerik.WinControls.UI;
using JallaLin.UI;
using JallaLin.Resources;
using TextBox = JallaLin.UI.TextBox;

namespace JallaLin
{
	class FileNameDialog : Telerik.WinControls.UI.RadForm
	{
		readonly TextLabel nameLabel;
		readonly TextBox name;

		readonly RadButton ok, cancel, Browse;
		readonly TextBox fileName;
		readonly TextLabel Path;
		readonly TextLabel FileTypeLabel;
		readonly RadComboBox FileType;
		readonly FlowLayoutPanel bottom;
		readonly TablePanel root;

		public FileNameDialog()
		{
			nameLabel = new TextLabel() {Text = Localization.Name}; 
			name = new TextBox();


			ok = new RadButton() {AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.OK, ThemeName = "Priberix"};
			ok.Click += ok_Click;

			cancel = new RadButton() {Anchor = AnchorStyles.Right, AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Cancel, ThemeName = "Priberix"};
			cancel.Click += cancel_Click;

			Browse = new RadButton() { Anchor = AnchorStyles.Right, AutoSize = true, MinimumSize = new Size(22, 22), Text ="...", ThemeName = "Priberix" };
			Browse.Click += Browse_Click;
			fileName = new TextBox();

			Path = new TextLabel() { Text = "Path" };

			bottom = new FlowLayoutPanel() {Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0)};
			bottom.Controls.AddRange(new Control[] { cancel, ok});

			FileTypeLabel = new TextLabel() { Text = "Elements Type" };
			FileType = new RadComboBox() { MinimumSize = new Size(20, 0), ThemeName = "Priberix", AutoSize = true };
			FileType.Items.Add(new RadComboBoxItem() { Text = "Materials", Tag="Materials" });
			FileType.Items.Add(new RadComboBoxItem() { Text = "Objects", Tag = "Objects" });
			FileType.SelectedText = "Objects";
			FileType.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;

			FileType.SelectedIndexChanged += FileType_SelectedIndexChanged;


			// The row count and the control list must agree: the type label and combo are added,
			// and a fourth row reserved, only while CatalogueDialog.Instance is visible at
			// construction time, so this choice is fixed once and not re-evaluated on later shows.
			root = new TablePanel() { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = CatalogueDialog.Instance.Visible ? 4 : 3, AutoSize = true };
			if (!CatalogueDialog.Instance.Visible)
			{
				root.Controls.AddRange(new Control[] { nameLabel, name, Path, fileName, Browse, bottom });
			}
			else
			{
				root.Controls.AddRange(new Control[] { nameLabel, name, Path, fileName, Browse, FileTypeLabel, FileType, bottom });
			}
			root.SetColumnSpan(bottom, 2);
			root.SetColumnSpan(name, 2);
			
		
			Controls.Add(root);
		
			AcceptButton = ok;
			CancelButton = cancel;

			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Layout manager";
			ThemeName = "Dialog";
			DoubleBuffered = false;
		}

		/// <summary>
		/// Returns the base RadForm type name so the theme applies the styling registered for
		/// RadForm to this subclass.
		/// </summary>
		public override string ThemeClassName
		{
			get
			{
				return typeof(Telerik.WinControls.UI.RadForm).FullName;
			}
		}
		public string SelectedName
		{
			get
			{
				return name.Text;
			}
			set
			{
				name.Text = value;
			}
		}

		public string Filename
		{
			get
			{
				return fileName.Text;
			}
			set
			{
				fileName.Text = value;
			}
		}
		/// <summary>
		/// Reads the combo's displayed text but writes its SelectedText, and is separate from the
		/// form's inherited Tag, which the handlers below set.
		/// </summary>
		public string tag
		{
			get
			{
				return FileType.Text;
			}
			set
			{
				FileType.SelectedText = value;
			}
		}
		
		private void ok_Click(object sender, EventArgs args)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		void FileType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Mirrors the combo choice into the form's Tag: only the exact text "Materials" gives
			// "Materials", and any other text yields "Objects".
			if (FileType.Text == "Materials")
			{
				Tag = "Materials";

			}
			else
			{
				Tag = "Objects";
			}
			FileType.CloseDropDown();
		}
		void Browse_Click(object sender, EventArgs e)
		{
			// In layout mode the picked XML file is kept as a full path and its name without
			// extension becomes the name, e.g. Layouts\main.xml gives "main". Otherwise only the
			// folder is kept: picking D:\Lib\Chairs\a.obj gives Filename "D:\Lib\Chairs" and, for
			// Objects, the name "Chairs".
			OpenFileDialog openFileDialog = new OpenFileDialog();
			if (LayoutDialog.Instance.Visible)
			{
				openFileDialog.Filter = "XML files (*.xml)|*.xml";
				openFileDialog.FilterIndex = 0;
				openFileDialog.InitialDirectory = Application.StartupPath+"\\Layouts";
			}
			else
			{
				openFileDialog.Filter = "All files (*)|*";
				openFileDialog.FilterIndex = 0;
				if (CatalogueDialog.Instance.Visible)
				{
					openFileDialog.InitialDirectory = Designer.Instance.PriberixSettings.PathWeb != string.Empty ? Designer.Instance.PriberixSettings.PathWeb : Designer.Instance.PriberixSettings.Path;
				}
				else
				{
					// Falls back to OptionsForm.directoryinput_text when the saved path is empty
					// or no longer exists on disk.
					openFileDialog.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ? Directory.Exists(Designer.Instance.PriberixSettings.Path) ? Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text : OptionsForm.directoryinput_text;
				}
				
			}

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				Filename = LayoutDialog.Instance.Visible ? openFileDialog.FileName : System.IO.Path.GetDirectoryName(openFileDialog.FileName);
				if (LayoutDialog.Instance.Visible)
				{
					SelectedName = System.IO.Path.GetFileNameWithoutExtension(openFileDialog.FileName);
				}
				else
				{
					if (FileType.Text == "Materials")
					{
						SelectedName = "Materials";
						Tag = "Materials";
					}
					else
					{
						SelectedName = Directory.GetParent(openFileDialog.FileName).Name;
						Tag = "Objects";
					}

				}

				// Outside layout mode the chosen folder is written back to the shared settings, so
				// later browses that start from Path open there.
				if (!LayoutDialog.Instance.Visible)
				{
					Designer.Instance.PriberixSettings.Path = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
				}
			}
		}
		void cancel_Click(object sender, EventArgs args)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
