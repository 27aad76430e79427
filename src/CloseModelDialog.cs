/*
 * Asks whether to save a model before it is closed, offering save, don't save and cancel. The
 * caller sets Path so the prompt names the model, shows the form modally and then reads
 * DialogResult: OK means save, Ignore means don't save and Cancel means cancel. Each button
 * handler sets that result and closes the form. No saving happens in this class.
 */
namespace JallaLin
{
    using JallaLin.UI;
    using JallaLin.Resources;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.WinControls.UI;

    internal class CloseModelDialog : RadForm
    {
        private readonly RadLabel text;
        private readonly RadButton save;
        private readonly RadButton ignore;
        private readonly RadButton cancel;
        private readonly FlowLayoutPanel bottom;
        private readonly TablePanel root;
        /// <summary>
        /// Backing field for Path. It only feeds the label text and is returned unchanged.
        /// </summary>
        private string path;

        public CloseModelDialog()
        {
            // Starts with the bare prompt. The Path setter replaces it with one that names the
            // model.
            this.text = new RadLabel { Font = new Font("Microsoft Sans Serif", 11f), Text = Localization.Save_model, ThemeName = "Priberix" };

            this.save = new RadButton { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Save, ThemeName = "Priberix" };
            this.save.Click += new EventHandler(this.save_Click);
            this.ignore = new RadButton { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Dont_save, ThemeName = "Priberix" };
            this.ignore.Click += new EventHandler(this.ignore_Click);
            this.cancel = new RadButton { AutoSize = true, MinimumSize = new Size(64, 22), Text = Localization.Cancel, ThemeName = "Priberix" };
            this.cancel.Click += new EventHandler(this.cancel_Click);
            this.bottom = new FlowLayoutPanel { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlowDirection = FlowDirection.RightToLeft, Margin = new Padding(0) };
            // With right-to-left flow the first control added sits rightmost, so the buttons read
            // save, don't save, cancel from left to right.
            this.bottom.Controls.AddRange(new Control[] { this.cancel, this.ignore, this.save });

            this.root = new TablePanel { AutoSize = true, BackColor = System.Drawing.Color.FromArgb(197, 197, 197), ColumnCount = 1, Dock = DockStyle.Fill, RowCount = 2 };
            this.root.Controls.AddRange(new Control[] { this.text, this.bottom });

            this.Controls.Add(this.root);
            // Enter triggers save and Escape triggers cancel, so the keyboard gives the same
            // results as clicking the buttons.
            this.AcceptButton = this.save;
            this.CancelButton = this.cancel;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Localization.Save_model;
            this.ThemeName = "Dialog";
            this.DoubleBuffered = false;
        }

        /// <summary>
        /// Returning RadForm's type name makes the Telerik theme engine style this form with the
        /// RadForm theme entries, not entries looked up for the derived type.
        /// </summary>
        public override string ThemeClassName
        {
            get { return typeof(RadForm).FullName; }
        }

        public string Path
        {
            get { return this.path; }
            set 
            { 
                this.path = value;
                // Rebuilds the prompt on every set. A null path concatenates as empty, leaving the
                // prompt followed by a space and a question mark.
                this.text.Text = Localization.Save_model + " " + this.path + "?";
            }
        }

        private void save_Click(object sender, EventArgs args)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void ignore_Click(object sender, EventArgs args)
        {
            // Ignore marks "don't save", so the caller can tell it apart from OK and from Cancel.
            // Cancel also results from Escape through CancelButton.
            this.DialogResult = DialogResult.Ignore;
            this.Close();
        }

        private void cancel_Click(object sender, EventArgs args)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
