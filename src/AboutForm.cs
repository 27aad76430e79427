/*
 * Shows the product, version and licence state, and lets the user activate a key against the
 * licence server. The constructor builds a one-column, ten-row table and hides the activation
 * rows; SetStyleForm reveals them and picks the title image. CheckLicense validates the stored
 * keys through lv.QlmLicense and writes the outcome into Designer.Instance, and ShowLicense builds
 * the label from those Designer fields. ShowLicense runs on Load, so the Designer fields should
 * hold the current state before the form opens. An activation stores the new keys and reruns
 * CheckLicense, which refreshes both the Designer and the label.
 */
namespace JallaLin
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using JallaLin.Resources;
    using Telerik.WinControls.UI;

    /// <summary>
    /// The About dialog: the product, its version and the licence state. In its options and
    /// activation styles it also offers the activation of a key.
    /// </summary>
    class AboutForm : RadForm
    {
        /// <summary>
        /// The styles set by SetStyleForm; without a call the form only shows the product.
        /// </summary>
        public enum StyleForm
        {
            options,
            activation
        }

        public static AboutForm Instance { get; set; }

        /// <summary>
        /// The QlmLicense object reached through this validator serves every licence call here:
        /// reading, validating, activating and storing keys.
        /// </summary>
        private readonly LicenseValidator lv;
        /// <summary>
        /// The machine name is the computer identity passed to both ValidateLicense and
        /// ActivateLicense and shown in the Computer row, so all three use the same value.
        /// </summary>
        private readonly string ComputerID = System.Environment.MachineName;
        /// <summary>
        /// Error text from the last failed CheckLicense, which ShowLicense appends to the
        /// invalid-licence line; it is reset to empty when validation succeeds.
        /// </summary>
        private string licenseMessage = string.Empty;

        private readonly RadLabel Title;
        private readonly RadLabel About_Line;
        private readonly TableLayoutPanel AboutPanel;
        private readonly Label lblProduct;
        private readonly Label lblVersion;
        private readonly Label lblLicense;
        private readonly Label lblActivationKey;
        private readonly TextBox txtActivationKey;
        private readonly Label lblComputer;
        private readonly RadButton radbtnActivate;
        private readonly Label lblMessage;
        private readonly Label lblCopyright;
        private readonly RadButton radbtnContinue;

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutForm"/> class.
        /// </summary>
        public AboutForm()
        {
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // MaximumSize matches Size, so the AutoSize set below cannot grow the form past 825 by
            // 635.
            this.MaximumSize = new Size(825, 635);
            this.Size = new Size(825, 635);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = " " + Localization.About_Priberix3DDesigner;
            this.ThemeName = "Dialog";
            this.BackgroundImage = Icons.About;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.AutoSize = true;

            this.lv = new LicenseValidator();

            // ShowLicense runs from Load rather than from the constructor, so the label reflects
            // the Designer fields as they stand when the form is first shown.
            this.Load += new EventHandler(this.event_Load);

            this.Title = new RadLabel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Image = Icons.About_Title_Product_Info,
                Location = new Point(340, 110)
            };

            this.About_Line = new RadLabel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Image = Icons.About_line_Low,
                Location = new Point(300, 110)
            };

            this.lblProduct = this.NewLabel("Priberix 3D Designer", FontStyle.Bold);
            this.lblVersion = this.NewLabel("Version " + Application.ProductVersion, FontStyle.Regular);
            this.lblLicense = this.NewLabel(string.Empty, FontStyle.Regular);
            this.lblActivationKey = this.NewLabel("Activation key:", FontStyle.Regular);
            this.txtActivationKey = new TextBox()
            {
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Size = new Size(400, 22)
            };
            this.lblComputer = this.NewLabel("Computer: " + this.ComputerID, FontStyle.Regular);
            this.radbtnActivate = new RadButton()
            {
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Size = new Size(90, 25),
                Text = "Activate",
                ThemeName = "Priberix",
            };
            this.radbtnActivate.Click += new EventHandler(this.radbtnActivate_Click);
            this.lblMessage = this.NewLabel(string.Empty, FontStyle.Regular);
            this.lblCopyright = this.NewLabel(Localization.Copyright, FontStyle.Regular);
            this.radbtnContinue = new RadButton()
            {
                Anchor = AnchorStyles.Right,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Size = new Size(90, 25),
                Margin = new Padding(0, 0, 15, 0),
                Text = Localization.Continue,
                ThemeName = "Priberix",
            };
            this.radbtnContinue.Click += new EventHandler(this.radbtnContinue_Click);

            this.AboutPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 1,
                RowCount = 10,
                Location = new Point(340, 160),
                Size = new Size(475, 440)
            };
            this.AboutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 475F));
            // The heights follow rows 0 to 9 as used by Controls.Add below, and they sum to 433
            // pixels inside the 440-pixel panel. Adding a row needs a height here, a higher
            // RowCount and a matching row index.
            foreach (float height in new float[] { 30F, 25F, 50F, 25F, 30F, 25F, 35F, 70F, 110F, 33F })
            {
                this.AboutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, height));
            }
            this.AboutPanel.Controls.Add(this.lblProduct, 0, 0);
            this.AboutPanel.Controls.Add(this.lblVersion, 0, 1);
            this.AboutPanel.Controls.Add(this.lblLicense, 0, 2);
            this.AboutPanel.Controls.Add(this.lblActivationKey, 0, 3);
            this.AboutPanel.Controls.Add(this.txtActivationKey, 0, 4);
            this.AboutPanel.Controls.Add(this.lblComputer, 0, 5);
            this.AboutPanel.Controls.Add(this.radbtnActivate, 0, 6);
            this.AboutPanel.Controls.Add(this.lblMessage, 0, 7);
            this.AboutPanel.Controls.Add(this.lblCopyright, 0, 8);
            this.AboutPanel.Controls.Add(this.radbtnContinue, 0, 9);

            this.ShowActivation(false);

            // Title and About_Line go straight onto the form, outside the table, so they take no
            // part in its row layout.
            this.Controls.AddRange(new Control[] { this.Title, this.About_Line, this.AboutPanel });
        }

        /// <summary>
        /// Shows the activation fields; the activation style also shows its own title.
        /// </summary>
        public void SetStyleForm(StyleForm style)
        {
            // Any style other than activation gets the product-info title, and every style shows
            // the activation rows.
            this.Title.Image = style == StyleForm.activation ? Icons.About_Title_Product_Activation : Icons.About_Title_Product_Info;
            this.ShowActivation(true);
        }

        /// <summary>
        /// Validates the stored licence through the licensing library and writes the result to
        /// the licence fields of the Designer. Returns whether the licence is valid.
        /// </summary>
        public bool CheckLicense()
        {
            // Arguments passed by ref must be definitely assigned before the call, hence the empty
            // starting values and the fresh LicenseInfo.
            string activationKey = string.Empty;
            string computerKey = string.Empty;
            string errorMessage = string.Empty;
            QlmLicenseLib.ILicenseInfo licenseInfo = new QlmLicenseLib.LicenseInfo();

            // ReadKeys fills both stored keys. Only the computer key takes part in validation; the
            // activation key is kept for the Designer.
            this.lv.QlmLicense.ReadKeys(ref activationKey, ref computerKey);
            bool valid = this.lv.QlmLicense.ValidateLicense(computerKey, this.ComputerID, ref licenseInfo, ref errorMessage);

            // On an invalid licence every field is cleared to empty, 0 or false, so nothing from
            // an earlier valid check survives. trialLicense needs both a valid licence and the
            // trial flag.
            Designer.Instance.validLicense = valid;
            Designer.Instance.LicenseActivationKey = valid ? activationKey : string.Empty;
            Designer.Instance.LicenseComputerKey = valid ? computerKey : string.Empty;
            Designer.Instance.FullNamelicense = valid ? licenseInfo.FullName : string.Empty;
            Designer.Instance.Emaillicense = valid ? licenseInfo.Email : string.Empty;
            Designer.Instance.trialLicense = valid && licenseInfo.Trial;
            Designer.Instance.TypeOfLicense = valid ? licenseInfo.LicenseType : 0;
            // licenseMessage must be set before ShowLicense, which reads it.
            this.licenseMessage = valid ? string.Empty : errorMessage;
            this.ShowLicense();
            return valid;
        }

        /// <summary>
        /// With AutoSize off and Dock Fill, the label takes its whole table cell, so the row height
        /// decides how much text shows; the licence line, for example, gets 50 pixels.
        /// </summary>
        private Label NewLabel(string text, FontStyle style)
        {
            return new Label()
            {
                AutoSize = false,
                Font = new Font("Verdana", 12F, style, GraphicsUnit.Pixel, 0),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                BackColor = System.Drawing.Color.Transparent,
                Dock = DockStyle.Fill,
                Text = text
            };
        }

        private void ShowActivation(bool visible)
        {
            this.lblActivationKey.Visible = visible;
            this.txtActivationKey.Visible = visible;
            this.lblComputer.Visible = visible;
            this.radbtnActivate.Visible = visible;
            this.lblMessage.Visible = visible;
        }

        /// <summary>
        /// Writes the licence state from the licence fields of the Designer.
        /// </summary>
        private void ShowLicense()
        {
            if (Designer.Instance.validLicense)
            {
                // For a valid non-trial licence with name N and email E, the text becomes
                // "Licensed to N (E)".
                this.lblLicense.Text = (Designer.Instance.trialLicense ? "Trial licence of " : "Licensed to ") + Designer.Instance.FullNamelicense + " (" + Designer.Instance.Emaillicense + ")";
            }
            else
            {
                this.lblLicense.Text = "The licence is not valid. " + this.licenseMessage;
            }
        }

        /// <summary>
        /// Activates the typed key through the licence server; the server's answer is shown.
        /// </summary>
        private void radbtnActivate_Click(object sender, EventArgs e)
        {
            // Trimming makes a whitespace-only entry count as empty, which returns before the wait
            // cursor is set and before any server call.
            string activationKey = this.txtActivationKey.Text.Trim();
            if (activationKey == string.Empty)
            {
                this.lblMessage.Text = "Type the activation key.";
                this.lblMessage.ForeColor = System.Drawing.Color.Red;
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            string pResults = string.Empty;
            string errorString = string.Empty;
            QlmLicenseLib.ILicenseInfo pLicenseInfo = new QlmLicenseLib.LicenseInfo();

            // The server's reply comes back in pResults as text, which ParseResults turns into
            // licence info and an error string.
            this.lv.QlmLicense.ActivateLicense(this.lv.QlmLicense.DefaultWebServiceUrl, activationKey, this.ComputerID, ref pResults);
            // Only a successful parse stores the keys and revalidates; on failure nothing is
            // stored and the earlier licence state stays.
            if (this.lv.QlmLicense.ParseResults(pResults, ref pLicenseInfo, ref errorString))
            {
                this.lv.QlmLicense.StoreKeys(activationKey, pLicenseInfo.ComputerKey);
                this.CheckLicense();
            }

            this.lblMessage.Text = errorString;
            // The message is written on both paths, and its colour follows validLicense after any
            // revalidation, so a failed activation over an already valid licence shows dark text.
            this.lblMessage.ForeColor = Designer.Instance.validLicense ? System.Drawing.Color.FromArgb(5, 5, 5) : System.Drawing.Color.Red;
            Cursor.Current = Cursors.Default;
        }

        private void radbtnContinue_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void event_Load(object sender, EventArgs args)
        {
            this.ShowLicense();
        }
    }
}
