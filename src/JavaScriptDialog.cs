/*
 * Asks for a single object name in a modal OK/Cancel form; callers set or read it through
 * SelectedObject and check DialogResult after ShowDialog to tell confirm from cancel.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.UI;
using JallaLin.Resources;
using JallaLin.Properties;
using TextBox = JallaLin.UI.TextBox;

namespace JallaLin
{
	class JavaScriptDialog : Telerik.WinControls.UI.RadForm
	{

		readonly RadLabel nameLabel;
		readonly TextBox name;


		readonly RadButton ok, cancel;
		readonly FlowLayoutPanel bottom;
		readonly TablePanel root;

		public JavaScriptDialog()
		{
			nameLabel = new TextLabel() {Text = Localization.Object_name};
			name = new TextBox();

			ok = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.OK, ThemeName = "Priberix" };
			ok.Click += ok_Click;

			cancel = new RadButton() { Anchor = AnchorStyles.Right, AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Cancel, ThemeName = "Priberix" };
			cancel.Click += cancel_Click;


			bottom = new FlowLayoutPanel() {Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0)};
			bottom.Controls.AddRange(new Control[] {cancel, ok });

			// Two columns are used, and the button strip is given a span of both so it sits under
			// the label and text box.
			root = new TablePanel() {AutoSize = true, Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(3), RowCount = 2, ThemeName = "Priberix"};
			root.Controls.AddRange(new Control[] {nameLabel, name, bottom});
			root.SetColumnSpan(bottom, 2);

			Controls.Add(root);

			// Enter and Escape map to the OK and Cancel buttons, which run the same handlers as
			// clicking them.
			AcceptButton = ok;
			CancelButton = cancel;

			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = Localization.JavaScript_dialog;
			ThemeName = "Dialog";
			DoubleBuffered = false;
		}

		public override string ThemeClassName
		{
			get
			{
				return typeof(Telerik.WinControls.UI.RadForm).FullName;
			}
		}
		/// <summary>
		/// Plain pass-through to the text box with no trimming or validation, so an empty entry
		/// comes back as an empty string.
		/// </summary>
		public string SelectedObject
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
	
		void ok_Click(object sender, EventArgs args)
		{
			// The DialogResult set before Close is what ShowDialog returns to the caller;
			// cancel_Click sets Cancel the same way.
			DialogResult = DialogResult.OK;
			Close();
		}
		void cancel_Click(object sender, EventArgs args)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
