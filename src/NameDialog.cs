/*
 * Prompts for a name in a single text box with OK and Cancel buttons. The caller can prefill
 * SelectedName, show the form modally and read SelectedName back when DialogResult is OK. The text
 * comes back as typed, with no check for empty input. The button handlers only set the result and
 * close the form.
 */
namespace JallaLin
{
    using JallaLin.UI;
    using JallaLin.Resources;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;

    internal class NameDialog : RadForm
    {
        private readonly TextLabel nameLabel;
        private readonly UI.TextBox name;
        private readonly RadButton ok;
        private readonly RadButton cancel;
        private readonly FlowLayoutPanel bottom;
        private readonly TablePanel root;

        public NameDialog()
        {
            this.nameLabel = new TextLabel { Text = Localization.Name };
            this.name = new UI.TextBox();

            this.ok = new RadButton { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.OK, ThemeName = "Priberix" };
            this.ok.Click += new EventHandler(this.ok_Click);
            this.cancel = new RadButton { Anchor = AnchorStyles.Right, AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Cancel, ThemeName = "Priberix" };
            this.cancel.Click += new EventHandler(this.cancel_Click);
            this.bottom = new FlowLayoutPanel { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0) };
            // Right-to-left flow puts cancel, which is added first, at the right edge, with ok to
            // its left.
            this.bottom.Controls.AddRange(new Control[] { this.cancel, this.ok });

            // Two columns hold the label and text box side by side. The button row goes on the
            // second row.
            this.root = new TablePanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill, RowCount = 2 };
            this.root.Controls.AddRange(new Control[] { this.nameLabel, this.name, this.bottom });
            // Spanning both columns lets the right-anchored button row line up with the right edge
            // of the whole table instead of being confined to one column.
            this.root.SetColumnSpan(this.bottom, 2);

            this.Controls.Add(this.root);
            // Enter confirms through ok and Escape cancels through cancel.
            this.AcceptButton = this.ok;
            this.CancelButton = this.cancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Localization.Size_dialog;
            this.ThemeName = "Dialog";
            this.DoubleBuffered = false;
        }

        /// <summary>
        /// Makes the Telerik theme engine use RadForm's theme entries for this derived form.
        /// </summary>
        public override string ThemeClassName
        {
            get { return typeof(RadForm).FullName; }
        }

        /// <summary>
        /// Reads and writes the text box directly, so the value holds whatever the user typed, even
        /// after Cancel.
        /// </summary>
        public string SelectedName
        {
            get { return this.name.Text; }
            set { this.name.Text = value; }
        }

        private void ok_Click(object sender, EventArgs args)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void cancel_Click(object sender, EventArgs args)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
