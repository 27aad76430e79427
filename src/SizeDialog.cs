/*
 * Edits one width and height pair in a modal OK/Cancel form, used by ViewSizeDialog to add or
 * change list entries. SelectedSize is set before ShowDialog to prefill the boxes, and it is read
 * afterwards when DialogResult is OK. The two handlers only set the result and close, and the
 * caller does all further work with the value.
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
	class SizeDialog : Telerik.WinControls.UI.RadForm
	{
		readonly RadLabel widthLabel;
		readonly IntegerEditBox width;

		readonly RadLabel heightLabel;
		readonly IntegerEditBox height;

		readonly RadButton ok, cancel;
		readonly FlowLayoutPanel bottom;
		readonly TablePanel root;

		public SizeDialog()
		{
			widthLabel = new TextLabel() {Text = Localization.Width};
			// Both boxes are given a Minimum of 1; without a prefill, a new dialog starts at
			// 640×480.
			width = new IntegerEditBox() {Minimum = 1, Value = 640};

			heightLabel = new TextLabel() {Text = Localization.Height};
			height = new IntegerEditBox() {Minimum = 1, Value = 480};


			ok = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.OK, ThemeName = "Priberix" };
			ok.Click += ok_Click;

			cancel = new RadButton() { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Cancel, ThemeName = "Priberix" };
			cancel.Click += cancel_Click;

			bottom = new FlowLayoutPanel() {Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0)};
			bottom.Controls.AddRange(new Control[] {cancel, ok });

			root = new TablePanel() { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, AutoSize = true };
			root.Controls.AddRange(new Control[] {widthLabel, width, heightLabel, height, bottom});
			root.SetColumnSpan(bottom, 2);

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
			Text = Localization.Size_dialog;
			ThemeName = "Dialog";
			DoubleBuffered = false;
		}
		/// <summary>
		/// Returns the base RadForm type name so the theme styles this subclass the same as a plain
		/// RadForm.
		/// </summary>
		public override string ThemeClassName
		{
			get
			{
				return typeof(Telerik.WinControls.UI.RadForm).FullName;
			}
		}

		public Size SelectedSize
		{
			get
			{
				// Builds a fresh Size from the current box values on each read, so reading it
				// after the form has closed still returns the last entered pair.
				return new Size(width.Value, height.Value);
			}
			set
			{
				// The setter writes QuietValue on each box, while the getter reads Value.
				width.QuietValue = value.Width;
				height.QuietValue = value.Height;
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
	}
}
