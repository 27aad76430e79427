/*
 * Event handlers for the material-gathering page of the options form copy each control's value
 * into a static OptionsForm field as soon as the value changes. The background colour is kept in
 * two forms: backColorBoxMG_Vect3 holds channels from 0 to 1, and BackColorBoxMG holds "R,G,B"
 * text from 0 to 255. The check box, the colour dialog and the text handler each update both
 * forms, and they write the text through QuietText so the text handler is not re-entered. The
 * remaining handlers enable saving, swap the visible settings panel when the tree selection
 * changes, and set the theme on show.
 */
using JallaLin.Resources;
using JallaLin.UI;
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
    partial class OptionsForm : RadForm
    {
        /// <summary>
        /// The fields are static, so the values are shared by every OptionsForm and change on each
        /// keystroke.
        /// </summary>
        private void FileExtensionBoxMG_TextChanged(object sender, EventArgs e)
        {
            string value = FileExtensionBoxMG.Text;
            OptionsForm.fileExtensionMG_string = value;
        }

        private void SavePicturesQualityBoxMG_ValueChanged(object sender, EventArgs e)
        {
            double value = SavePicturesQualityBoxMG.Value;
            OptionsForm.savePicturesQualityBoxMG_double = value;
        }

        private void CopyrightsBoxMG_TextChanged(object sender, EventArgs e)
        {
            string value = CopyrightsBoxMG.Text;
            OptionsForm.copyrightsBoxMG_string = value;
        }

        private void CreatorBoxMG_TextChanged(object sender, EventArgs e)
        {
            string value = CreatorBoxMG.Text;
            OptionsForm.creatorBoxMG_string = value;
        }

        /// <summary>
        /// Only ToggleState.On counts as checked; any other state stores false.
        /// </summary>
        private void CheckPWDMG_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool value = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
            OptionsForm.checkPWDMG_bool = value;
        }

        private void PWDBoxMG_TextAlignChanged(object sender, EventArgs e)
        {
            string value = PWDBoxMG.Text;
            OptionsForm.pwdBoxMG_string = value;
        }

        private void ConfirmPWDBoxMG_TextChanged(object sender, EventArgs e)
        {
            string value = ConfirmPWDBoxMG.Text;
            OptionsForm.confirmPWDBoxMG_string = value;
        }

        /// <summary>
        /// Quality, width and height are copied as ints on every change with no range check here.
        /// </summary>
        private void QualityBoxMG_ValueChanged(object sender, EventArgs e)
        {
            int value = QualityBoxMG.Value;
            OptionsForm.qualityBoxMG_int = value;
        }

        private void WidthBoxMG_ValueChanged(object sender, EventArgs e)
        {
            int value = WidthBoxMG.Value;
            OptionsForm.widthBoxMG_int = value;
        }

        private void HeightBoxMG_ValueChanged(object sender, EventArgs e)
        {
            int value = HeightBoxMG.Value;
            OptionsForm.heightBoxMG_int = value;
        }

        private void CheckBackColorMG_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            bool value = args.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;

            OptionsForm.checkBackColorMG_bool = value;
            // The label, box and button follow the check state, so the colour can be edited only
            // while the box is checked. Unchecking keeps the stored vector.
            BackColorLabelMG.Enabled = value;
            BackColorBoxMG.Enabled = value;
            BackColorButtonMG.Enabled = value;
            // A vector of (-1,-1,-1) means no colour has been chosen; the first enable shows and
            // keeps white (255,255,255) without raising TextChanged.
            if (value && backColorBoxMG_Vect3.X == -1 && backColorBoxMG_Vect3.Y == -1 && backColorBoxMG_Vect3.Z == -1)
            {
                backColorBoxMG_Vect3 = new Vect3(1, 1, 1);
                BackColorBoxMG.QuietText = (255).ToString() + "," + (255).ToString() + "," + (255).ToString();
            }
        }

        /// <summary>
        /// Builds a modal themed form holding a RadColorSelector and restyles or hides the
        /// selector's children by their position in its control collections. It seeds the selector
        /// with the stored colour and, on close, writes the chosen colour to both the text box and
        /// the vector. The child indices must match the selector's control order, or the casts and
        /// lookups fail.
        /// </summary>
        private void BackColorButtonMG_Click(object sender, EventArgs e)
        {
            RadForm colorChooserRadForm = new RadForm();
            RadColorSelector colorChooser = new RadColorSelector();

            colorChooserRadForm.ThemeName = "Priberix";
            colorChooserRadForm.Text = "Color";
            colorChooserRadForm.ShowIcon = false;
            colorChooserRadForm.FormBorderStyle = FormBorderStyle.Fixed3D;
            colorChooserRadForm.HelpButton = false;
            colorChooserRadForm.MinimizeBox = false;
            colorChooserRadForm.MaximizeBox = false;
            colorChooserRadForm.Size = new Size(500, 388);

            // The selector fills the whole dialog form.
            colorChooser.Size = colorChooserRadForm.Size;
            colorChooser.BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
            ThemeResolutionService.ApplyThemeToControlTree(colorChooser, "Priberix");

            ((RadColorPicker.CustomColors)colorChooser.Controls[0]).Visible = false;
            ((Label)colorChooser.Controls[2]).ForeColor = System.Drawing.Color.Black;
            ((RadButton)colorChooser.Controls[3]).Visible = false;

            ((RadPageView)colorChooser.Controls[4]).BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
            ((RadPageView)colorChooser.Controls[4]).Controls.RemoveAt(1);
            // These paths index the page view after its second child was removed, so Controls[2]
            // is the child that was at index 3 before the removal.
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[6].Visible = false;
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[7].Visible = false;
            // Only RadioButton children of the first page get black text; other control types keep
            // their colours.
            foreach (Control radPageViewPageChildren in colorChooser.Controls[4].Controls[0].Controls)
            {
                if (radPageViewPageChildren is RadioButton)
                    ((RadioButton)radPageViewPageChildren).ForeColor = System.Drawing.Color.Black;
            }
            // The margins space out the children of the nested panel and push the first two down
            // by 30 pixels.
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[0].Margin = new Padding(0, 30, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[1].Margin = new Padding(3, 30, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[2].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[3].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[4].Margin = new Padding(0, 0, 0, 20);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[5].Margin = new Padding(0, 0, 0, 20);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[8].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[9].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[10].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[11].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[12].Margin = new Padding(0, 0, 0, 0);
            colorChooser.Controls[4].Controls[2].Controls[0].Controls[0].Controls[13].Margin = new Padding(0, 0, 0, 0);

            ((RadButton)colorChooser.Controls[6]).ThemeName = "Priberix";
            ((Label)colorChooser.Controls[8]).ForeColor = System.Drawing.Color.Black;
            ((Label)colorChooser.Controls[10]).ForeColor = System.Drawing.Color.Black;
            ((RadButton)colorChooser.Controls[5]).Visible = false;
            ((RadButton)colorChooser.Controls[6]).ThemeName = "Priberix";
            ((RadButton)colorChooser.Controls[7]).Visible = false;

            // The stored vector holds 0..1 per channel and is scaled to 0..255 here, e.g. 0.5
            // gives 127 after truncation. The unset value -1 gives -255, which System.Drawing.Color.FromArgb
            // rejects with an ArgumentException.
            colorChooser.SelectedColor = System.Drawing.Color.FromArgb((int)(backColorBoxMG_Vect3.X * 255),
                                                        (int)(backColorBoxMG_Vect3.Y * 255),
                                                        (int)(backColorBoxMG_Vect3.Z * 255));

            // The selector must be added before ShowDialog so that it appears in the dialog.
            colorChooserRadForm.Controls.Add(colorChooser);

            // OK, Yes and Cancel all take the same path, so closing with Cancel still applies the
            // selection. Any other result leaves both the text box and the vector unchanged.
            switch (colorChooserRadForm.ShowDialog())
            {
                case DialogResult.OK:
                case DialogResult.Yes:
                case DialogResult.Cancel:
                    // The colour is taken only when the selector's second child control has text
                    // other than "0" or empty.
                    if (colorChooser.Controls[1].Text != "0" && colorChooser.Controls[1].Text != "")
                    {
                        // E.g. picking (255,128,0) writes the text "255,128,0" and the vector (1,
                        // 128/255, 0), about (1, 0.502, 0).
                        BackColorBoxMG.QuietText = colorChooser.SelectedColor.R.ToString() + ','
                                                 + colorChooser.SelectedColor.G.ToString() + ','
                                                 + colorChooser.SelectedColor.B.ToString();
                        backColorBoxMG_Vect3 = new Vect3(double.Parse(colorChooser.SelectedColor.R.ToString()) / 255,
                                                         double.Parse(colorChooser.SelectedColor.G.ToString()) / 255,
                                                         double.Parse(colorChooser.SelectedColor.B.ToString()) / 255);
                    }
                    colorChooserRadForm.Dispose();
                    break;
            }
        }
        /// <summary>
        /// Accepts the text only when it splits on ',' or '.' into exactly three parts, each an int
        /// from 0 to 255; "10.20.30" is read the same as "10,20,30". Anything else, such as "10,20"
        /// or "10,20,300", leaves the vector unchanged.
        /// </summary>
        private void BackColorBoxMG_TextChanged(object sender, EventArgs e)
        {
            if (BackColorBoxMG.Text.Split(',', '.').Length == 3)
            {
                if (IsNumeric(BackColorBoxMG.Text.Split(',', '.')[0]))
                {
                    if (IsNumeric(BackColorBoxMG.Text.Split(',', '.')[1]))
                    {
                        if (IsNumeric(BackColorBoxMG.Text.Split(',', '.')[2]))
                        {
                            // IsNumeric has parsed each part as an int, so these parses succeed.
                            if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[0]) >= 0)
                            {
                                if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[0]) <= 255)
                                {
                                    if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[1]) >= 0)
                                    {
                                        if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[1]) <= 255)
                                        {
                                            if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[2]) >= 0)
                                            {
                                                if (int.Parse(BackColorBoxMG.Text.Split(',', '.')[2]) <= 255)
                                                {
                                                    backColorBoxMG_Vect3 = new Vect3(double.Parse(BackColorBoxMG.Text.Split(',', '.')[0]) / 255,
                                                                                     double.Parse(BackColorBoxMG.Text.Split(',', '.')[1]) / 255,
                                                                                     double.Parse(BackColorBoxMG.Text.Split(',', '.')[2]) / 255);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The text is always rewritten from the vector, so rejected input reverts to the last
            // accepted colour. An unset vector of (-1,-1,-1) shows as "-255,-255,-255".
            BackColorBoxMG.QuietText = (backColorBoxMG_Vect3.X * 255).ToString() + ','
                                     + (backColorBoxMG_Vect3.Y * 255).ToString() + ','
                                     + (backColorBoxMG_Vect3.Z * 255).ToString();
        }

        /// <summary>
        /// The combo box's displayed text is stored, not its index.
        /// </summary>
        private void ImageFormatBoxMG_SelectedIndexChanged(object sender, EventArgs e)
        {
            string value = ImageFormatBoxMG.Text;
            OptionsForm.ImageFormatBoxMG_string = value;
        }

        /// <summary>
        /// A handler shared by the options: any change enables the save button.
        /// </summary>
        private void option_Changed(object sender, EventArgs args)
        {
            save.Enabled = true;
        }

        /// <summary>
        /// A tree node's Tag carries its settings panel, and nodes without a TablePanel leave the
        /// page as it is. The panel at index 2 of root is removed and the new one is placed in
        /// column 1, row 0. Since Add appends, the shown panel stays at index 2 only while root has
        /// exactly three children.
        /// </summary>
        private void list_SelectedValueChanged(object sender, EventArgs args)
        {
            TablePanel panel = tree.SelectedNode.Tag as TablePanel;
            if (panel != null)
            {
                panel.AutoScroll = true;
                root.Controls.RemoveAt(2);
                root.Controls.Add(panel, 1, 0);
            }
        }

        /// <summary>
        /// The Dialog theme is applied when the form is first shown.
        /// </summary>
        private void OptionsForm_Shown(object sender, EventArgs e)
        {
            this.ThemeName = "Dialog";
        }

        /// <summary>
        /// One static form is created when the type initialises.
        /// </summary>
        private static readonly OptionsForm instance = new OptionsForm();
    }
}
