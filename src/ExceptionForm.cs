/*
 * Shows an error text in a fixed-size dialog with a read-only, scrollable box and a Yes/No
 * question. The constructor builds every control and lays them out in a three-by-three table. That
 * table is nested in a one-cell panel, which is the form's only control. Both buttons close the
 * form and do nothing else. Yes is the accept button, so Enter also closes the form.
 */
using System;
using System.Drawing;
using System.ServiceModel;
using System.Windows.Forms;
using JallaLin.UI;
using Telerik.WinControls.UI;

namespace JallaLin 
{
    public class ExceptionForm : Telerik.WinControls.UI.RadForm
    {
        private readonly TextLabel DescriptionLabel;
        private readonly RadTextBox DescriptionTextBox;
        private readonly RadButton YesButton;
        private readonly RadButton NoButton;
        private readonly System.Windows.Forms.TableLayoutPanel panel;
        private readonly TextLabel QuestionLabel;
        private readonly TablePanel top;
        /// <summary>
        /// str is shown as-is in the details box; the rest of the dialog's text is fixed.
        /// </summary>
        public ExceptionForm(string str)
        {
            DescriptionLabel = new TextLabel
                                 {
                                     ThemeName = "Priberix",
                                     AutoSize = true,
                                     Dock = System.Windows.Forms.DockStyle.Fill
                                 };
            DescriptionLabel.Text = "Details:";

            // AutoSize is off so the box takes the size of its table cell, and Multiline with
            // AutoScroll lets long error texts scroll inside it.
            DescriptionTextBox = new RadTextBox
                                   {
                                       ReadOnly = true,
                                       AutoScroll = true,
                                       AutoSize = false,
                                       ThemeName = "Priberix",
                                       Multiline = true,
                                       Dock = System.Windows.Forms.DockStyle.Fill,
                                       Margin = new System.Windows.Forms.Padding(2)
                                   };
            DescriptionTextBox.Text = str;

            QuestionLabel = new TextLabel
                              {
                                  ThemeName = "Priberix",
                                  AutoSize = true,
                                  Dock = System.Windows.Forms.DockStyle.Fill
                              };
            QuestionLabel.Text = "Send this text error to the developer ?";
            // Equal minimum and maximum sizes pin each button at 64 by 22 pixels, which fits the
            // 80-pixel button columns and the 25-pixel bottom row.
            YesButton = new RadButton
                          {
                              AutoSize = false,
                              Text = "Yes",
                              MinimumSize = new System.Drawing.Size(64, 22),
                              MaximumSize = new System.Drawing.Size(64, 22),
                              ThemeName = "Priberix"
                          };
            YesButton.Click += YesButton_Click;
            NoButton = new RadButton
                         {
                             AutoSize = false,
                             Text = "No",
                             MinimumSize = new System.Drawing.Size(64, 22),
                             MaximumSize = new System.Drawing.Size(64, 22),
                             ThemeName = "Priberix"
                         };
            NoButton.Click += NoButton_Click;

            // From top to bottom the rows hold the Details label, the text box, and the question
            // with its two buttons; the label and the question sit in the first column.
            panel = new System.Windows.Forms.TableLayoutPanel
                      {
                          ColumnCount = 3,
                          RowCount = 3,
                          AutoSize = true,
                          Dock = System.Windows.Forms.DockStyle.Fill,
                          Margin = new System.Windows.Forms.Padding(0)
                      };
            panel.Controls.Add(DescriptionLabel, 0, 0);
            panel.Controls.Add(DescriptionTextBox, 0, 1);
            panel.Controls.Add(QuestionLabel, 0, 2);
            panel.Controls.Add(YesButton, 1, 2);
            panel.Controls.Add(NoButton, 2, 2);
            // The first and last rows are fixed at 25 pixels and the middle row takes all
            // remaining height, so the text box gets every pixel the two fixed rows leave.
            panel.RowStyles.Add(new System.Windows.Forms.RowStyle
                                  {
                                      SizeType = System.Windows.Forms.SizeType.Absolute,
                                      Height = 25F
                                  });
            panel.RowStyles.Add(new System.Windows.Forms.RowStyle
            {
                SizeType = System.Windows.Forms.SizeType.Percent,
                Height = 100F
            });
            panel.RowStyles.Add(new System.Windows.Forms.RowStyle
            {
                SizeType = System.Windows.Forms.SizeType.Absolute,
                Height = 25F
            });
            // Column 0 takes whatever width the two fixed 80-pixel columns leave, at most 352 of
            // the form's 512 pixels, less borders and padding.
            panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle
                                  {
                                      SizeType = System.Windows.Forms.SizeType.Percent,
                                      Width = 100F
                                  });
            panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle
            {
                SizeType = System.Windows.Forms.SizeType.Absolute,
                Width = 80F
            });
            panel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle
            {
                SizeType = System.Windows.Forms.SizeType.Absolute,
                Width = 80F
            });
            // Spanning all three columns lets the text box use the full width instead of only
            // column 0.
            panel.SetColumnSpan(this.DescriptionTextBox, 3);

            top = new TablePanel
                    {
                        AutoSize = true,
                        ColumnCount = 1,
                        RowCount = 1,
                        Dock = System.Windows.Forms.DockStyle.Fill
                    };
            top.Controls.Add(panel, 0, 0);

            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // A fixed dialog border with no minimize box, maximize box, icon or taskbar entry
            // keeps the window at its 512 by 384 size.
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            DoubleBuffered = false;
            ShowIcon = false;
            Text = "Runtime Error";
            Size = new System.Drawing.Size(512, 384);
            ThemeName = "Dialog";
            Controls.Add(top);

            // Pressing Enter triggers the Yes button, which closes the form.
            AcceptButton = this.YesButton;
        }

        /// <summary>
        /// Only closes the form.
        /// </summary>
        private void NoButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Also only closes the form, the same as No.
        /// </summary>
        private void YesButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
