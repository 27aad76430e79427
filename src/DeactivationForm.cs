/*
 * Shows a fixed-size dialog that releases this computer's product license. The constructor builds
 * every control and places them in absolute-sized table panels over a centered background image.
 * The deactivation button first checks the connection. It then asks the license service to release
 * the key stored on Designer.Instance and, on success, switches the shared Designer state to trial
 * and deletes the local keys. The Continue button reads that same state to decide between closing
 * only this dialog and closing the whole Designer. The Load handler resets the message and button,
 * so a reused instance starts clean.
 */
namespace JallaLin
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using JallaLin.Resources;
    using Telerik.WinControls.UI;
    
    
    /// <summary>
    /// Class that contains the information of the license of the product
    /// </summary>
    class DeactivationForm : RadForm
    {
        /// <summary>
        /// Created when the class is first used, so callers share one dialog; the public setter
        /// lets other code replace that shared instance.
        /// </summary>
        private static DeactivationForm instance = new DeactivationForm();

        public static DeactivationForm Instance { get { return instance; } set { instance = value; } }

        private readonly Label lblWarning;
        private readonly Label lblDeactivation1;
        private readonly Label lblDeactivation2;
        private readonly Label lblMessage;
        private readonly RadButton radbtnDeactivation;
        private readonly Label lblCopyright;
        private readonly RadButton radbtnContinue;
        /// <summary>
        /// Created once in the constructor; it supplies both the connection check and the license
        /// object that the deactivation handler releases the key through.
        /// </summary>
        private readonly LicenseValidator lv;
        
        #region Panel contenido

        private readonly TableLayoutPanel DeactivationPanel;
        private readonly Label lblZenvofen;
        private readonly Label lblRights;
        private readonly LinkLabel lblHomepage;
        private readonly TableLayoutPanel RightsPanel;
        private readonly Label deactivation_warning;
        private readonly RadLabel About_Line;
        private readonly RadLabel Product_Deactivation;

        #endregion

        #region Panel Version

        private readonly Label lblVersion;
        private readonly Label lblEngine;
        private readonly Panel VersionPanel;

        #endregion

        private readonly string homepageURL = Localization.product_page;
        /// <summary>
        /// Read once when the form is built and passed to ReleaseLicense as the computer identifier
        /// for the key being released.
        /// </summary>
        private readonly string ComputerID = System.Environment.MachineName;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeactivationForm"/> class.
        /// </summary>
        public DeactivationForm()
        {
            #region Inicialitzación de la form
            
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            // MaximumSize equals Size, and the border is fixed with no maximize box, so the dialog
            // stays at 825 by 635 pixels even though AutoSize is on.
            this.MaximumSize = new Size(825, 635);
            this.Size = new Size(825, 635);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = " " + Localization.Deactivation_Product;
            this.ThemeName = "Dialog";
            // Every label and panel below uses a transparent back color so this centered
            // background image shows through them.
            this.BackgroundImage = Icons.About;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.AutoSize = true;

            #endregion

            this.lv = new LicenseValidator();

            // Hooked before the controls exist; Load fires only when the form is shown, after the
            // constructor has finished.
            this.Load += new EventHandler(this.event_Load);

            // The Location values on labels that go into DeactivationPanel have no effect, because
            // the table positions each child by its cell; the fixed row heights clip the 304-pixel
            // height.
            this.lblWarning = new Label
            {
                Font = new Font("Verdana", 14F, FontStyle.Bold, GraphicsUnit.Pixel, 0),
                Location = new Point(340, 110),
                Size = new Size(405, 304),
                BackColor = System.Drawing.Color.Transparent,
                BorderStyle = BorderStyle.None,
                Text = Localization.deactivation_warning
            };

            this.lblDeactivation1 = new Label
            {
                Font = new Font("Verdana", 14F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Location = new Point(15 , 110),
                Size = new Size(405, 304),
                BackColor = System.Drawing.Color.Transparent,
                BorderStyle = BorderStyle.None,
                Text = Localization.deactivation_message
            };

            this.lblDeactivation2 = new Label
            {
                Font = new Font("Verdana", 14F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Location = new Point(15, 110),
                Size = new Size(405, 304),
                BackColor = System.Drawing.Color.Transparent,
                BorderStyle = BorderStyle.None,
                Text = Localization.deactivation_requires
            };
            
            // Starts empty; the deactivation handler fills it with a red connection error or with
            // the result text from the license service.
            this.lblMessage = new Label()
            {
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Location = new Point(340, 110),
                Size = new Size(405, 304),
                BackColor = System.Drawing.Color.Transparent,
                BorderStyle = BorderStyle.None,
            };

            this.radbtnDeactivation = new RadButton()
            {
                Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right)),
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Size = new Size(90, 25),
                Margin = new Padding(0, 0, 50, 0),
                Text = "Deactivates",
                ThemeName = "Priberix",
            };

            // This handler performs the whole release, so it is the only place that changes the
            // license state from this dialog.
            this.radbtnDeactivation.Click += new System.EventHandler(this.radbtnDeactivation_Click);

            this.radbtnContinue = new RadButton()
                {
                    Anchor = AnchorStyles.Right,
                    Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                    Size = new Size(90, 25),
                    Margin = new Padding(0, 0, 15, 0),
                    Text = Localization.Continue,
                    ThemeName = "Priberix",
                };

            this.radbtnContinue.Click += new System.EventHandler(this.radbtnContinue_Click);
            
            this.lblCopyright = new Label()
                {
                    AutoSize = false,
                    Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                    ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                    Text = Localization.Copyright,
                    Size = new Size(420, 82 ),
                };


            // One 475-pixel column and eight fixed rows: 50 × 5 + 70 + 80 + 33 = 433 pixels, which
            // fits inside the 440-pixel height.
            this.DeactivationPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 1,
                RowCount = 8,
                Location = new Point(340, 160),
                Size = new Size(475, 440)
            };

            this.DeactivationPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 475F));

            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 70F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 80F));
            this.DeactivationPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));

            // Each control gets its own row. Row 6 is never filled, which leaves an 80-pixel gap
            // above the Continue button in row 7.
            this.DeactivationPanel.Controls.Add(this.lblDeactivation1, 0, 0);
            this.DeactivationPanel.Controls.Add(this.lblWarning, 0, 1);
            this.DeactivationPanel.Controls.Add(this.lblDeactivation2, 0, 2);
            this.DeactivationPanel.Controls.Add(this.radbtnDeactivation, 0, 3);
            this.DeactivationPanel.Controls.Add(this.lblMessage, 0, 4);
            this.DeactivationPanel.Controls.Add(this.lblCopyright, 0, 5);
            this.DeactivationPanel.Controls.Add(this.radbtnContinue, 0, 7);

            this.lblZenvofen = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Text = "© 2010-2012 Zenvofen SA. All rights reserved",
                TextAlign = ContentAlignment.MiddleLeft
            };

            this.lblRights = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Text = "Zenvofen and Priberix 3D are trademarks of Zenvofen SA.",
                TextAlign = ContentAlignment.MiddleLeft
            };

            this.lblHomepage = new LinkLabel()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                LinkBehavior = LinkBehavior.HoverUnderline,
                Text = "Priberix 3D Designer Home Page",
                TextAlign = ContentAlignment.MiddleLeft
            };

            // Making the link area span the whole text makes every character clickable. It also
            // creates Links[0], whose LinkData holds the address that lblHomepage_Click opens.
            this.lblHomepage.LinkArea = new LinkArea(0, this.lblHomepage.Text.Length);
            this.lblHomepage.Links[0].LinkData = this.homepageURL;
            this.lblHomepage.Click += new System.EventHandler(this.lblHomepage_Click);
            // Two 18-pixel rows add up to exactly the panel's 36-pixel height.
            this.RightsPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 1,
                RowCount = 2,
                Location = new Point(340, 495),
                Size = new Size(350,36)
            };
            this.RightsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));
            this.RightsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 18F));

            this.RightsPanel.Controls.Add(this.lblZenvofen, 0, 0);
            this.RightsPanel.Controls.Add(this.lblRights, 0, 1);

            this.lblVersion = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                Location = new Point(3, 0),
                Text = "Version " + Application.ProductVersion + " 64-bit",
            };

            this.lblEngine = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                Location = new Point(3, 19),
                Text = "Engine library v.3.11 64-bit",
            };

            this.VersionPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Location = new Point(80, 483),
                Size = new Size(215, 39)
            };

            // Added without cell coordinates, so the table places the two labels in its next free
            // cells in list order.
            this.VersionPanel.Controls.AddRange(new Control[] { this.lblVersion, this.lblEngine });
            
            this.About_Line = new RadLabel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Image = Icons.About_line_Low,
                Location = new Point(300, 110)
            };

            this.deactivation_warning = new Label()
            {
                Image = Icons.DeActivation_Caution,
                Size = new Size(76, 74),
                Location = new Point(700, 165),
                BackColor = System.Drawing.Color.Transparent
            };

            this.Product_Deactivation = new RadLabel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Image = Icons.About_Title_Product_Deactivation,
                Location = new Point(340, 110)
            };

            // In WinForms the first control in a collection is at the front of the z-order, so
            // RightsPanel draws above the other controls and DeactivationPanel draws behind them.
            this.Controls.AddRange(new Control[] { this.RightsPanel, this.Product_Deactivation, this.About_Line, this.VersionPanel, this.deactivation_warning, this.DeactivationPanel });
        }

        /// <summary>
        /// Button to deactive the license 
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event args</param>
        private void radbtnDeactivation_Click(object sender, EventArgs e)
        {
            // With no valid license there is nothing to release, so the click does nothing and
            // leaves the message and button as they are.
            if (!Designer.Instance.validLicense)
            {
                return;
            }

            // Anything other than Accessible stops the release. NotConnected gets its own message
            // and every other status shows the site-unavailable message. The button is then hidden
            // until event_Load shows it again.
            int statusCode = this.lv.CheckConnection();
            if (statusCode != (int)StatusConnection.Accessible)
            {
                if (statusCode == (int)StatusConnection.NotConnected)
                {
                    this.lblMessage.Text = Localization.unable_to_connect;
                }
                else
                {
                    this.lblMessage.Text = Localization.activation_site_is_unavailable;
                }

                this.lblMessage.ForeColor = System.Drawing.Color.Red;
                this.radbtnDeactivation.Visible = false;
                return;
            }

            // The release runs synchronously on the UI thread, so the wait cursor is the only sign
            // of progress until it is reset below.
            Cursor.Current = Cursors.WaitCursor;
            string pResults = string.Empty;
            string errorString = string.Empty;
            QlmLicenseLib.ILicenseInfo pLicenseInfo = new QlmLicenseLib.LicenseInfo();

            // Deactivamos la licencia
            this.lv.QlmLicense.ReleaseLicense(this.lv.QlmLicense.DefaultWebServiceUrl, Designer.Instance.LicenseActivationKey, this.ComputerID, ref pResults);

            // ReleaseLicense writes the server reply into pResults. ParseResults decides success
            // and fills errorString, which is shown in both branches.
            if (this.lv.QlmLicense.ParseResults(pResults, ref pLicenseInfo, ref errorString))
            {
                // Write the result in the label
                this.lblMessage.Text = errorString;
                // Once these flags change, later clicks stop at the first check, and Continue
                // closes the Designer instead of just this dialog.
                Designer.Instance.validLicense = false;
                Designer.Instance.trialLicense = true;
                Designer.Instance.TypeOfLicense = 1;
                this.radbtnDeactivation.Enabled = false;

                // Removemos los archivos de las licencias
                this.lv.QlmLicense.DeleteKeys();

            }
            else
            {
                this.lblMessage.Text = errorString;
            }

            // Resets the color to near-black, because an earlier failed connection check may have
            // left it red.
            this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(5, 5, 5);
            // Set after every attempt that reaches the server, whether the release succeeded or
            // not.
            Designer.Instance.PriberixSettings.StartupMessage = true;
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Boton para continuar en la Deactivation form
        /// </summary>
        /// <param name="sender">El objeto que llama al metodo</param>
        /// <param name="e">Argumentos</param>
        private void radbtnContinue_Click(object sender, EventArgs e)
        {
            // With a valid license, Continue only closes the dialog. Otherwise it closes the
            // Designer, the form passed to Application.Run in Program.Main, which ends the message
            // loop and the application.
            if (Designer.Instance.validLicense)
            {
                this.Close();
                return;
            }

            Designer.Instance.Close();
        }

        /// <summary>
        /// Enlace de la pagina del producto
        /// </summary>
        /// <param name="sender">El objeto que llama al metodo</param>
        /// <param name="args">Argumentos</param>
        private void lblHomepage_Click(object sender, EventArgs args)
        {
            // The cast assumes LinkData holds the string the constructor stored; the address is
            // opened through the shell.
            Process.Start((string)this.lblHomepage.Links[0].LinkData);
        }

        /// <summary>
        /// Reinicia el mensaje y muestra el boton de desactivacion al cargar la form
        /// </summary>
        /// <param name="sender">El objeto que llama al metodo</param>
        /// <param name="args">Argumentos</param>
        private void event_Load(object sender, EventArgs args)
        {
             // Clears the text and color left by an earlier attempt and shows the button again,
             // because the handler hides it after a failed connection check.
             this.lblMessage.Text = "";
             this.lblMessage.ForeColor = System.Drawing.Color.FromArgb(5, 5, 5);
             this.radbtnDeactivation.Visible = true;
        }

    }
}
