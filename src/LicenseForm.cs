/*
 * Builds a fixed-size dialog that shows license text, a version block and two rights lines over a
 * centred background image, and closes when its continue button is clicked. All layout happens in
 * the constructor with absolute coordinates. Controls are created and wired to their handlers,
 * some are grouped into two panels, and then everything is added to the form in one AddRange call.
 * A single instance is created when the type is first used and is exposed through a static
 * property that can be reassigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using System.IO;

namespace JallaLin
{
    public class LicenseForm : RadForm
    {
        /// <summary>
        /// Created during type initialization, so the first access to Instance builds the whole
        /// form and reads the license file at that moment.
        /// </summary>
        static LicenseForm instance = new LicenseForm();

        /// <summary>
        /// Read once per instance from resources and copied into the link's LinkData below; the
        /// click handler opens that copy, not this field.
        /// </summary>
        string homepageURL = Localization.product_page;

        RichTextBox textLicense;
        RadButton radbtnContinue;
        Label lblZenvofen;
        Label lblRights;
        LinkLabel lblHomepage;
        TableLayoutPanel RightsPanel;
        RadLabel About_Line;

        Label lblVersion;
        Label lblEngine;
        Panel VersionPanel;

        public LicenseForm()
        {
            MaximizeBox = false;
            MinimizeBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // AutoSize is turned on below, so this MaximumSize caps any growth at the same 825x635
            // that Size sets, and FixedDialog stops the user from resizing.
            MaximumSize = new Size(825, 635);
            Size = new Size(825, 635);
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = " " + Localization.Krib3D_DesignerLicenseTerms;
            ThemeName = "Dialog";
            BackgroundImage = Icons.About;
            BackgroundImageLayout = ImageLayout.Center;
            AutoSize = true;

            // The box sits at x=340, right of the divider image placed at x=300, and is read-only
            // with only vertical scrolling.
            textLicense = new RichTextBox()
            {
                Font = new Font("Verdana", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                Location = new Point(340, 110),
                Multiline = true,
                ScrollBars = RichTextBoxScrollBars.Vertical,
                ReadOnly = true,
                Size = new Size(470, 344),
                BackColor = System.Drawing.Color.FromArgb(238, 238, 238),
                BorderStyle = BorderStyle.None
            };
            // The license file is optional: if license.rtf is missing from the startup folder,
            // nothing is loaded and the box stays empty. LoadFile(string) reads the file as RTF
            // and throws if its content is not valid RTF.
            if (File.Exists(Application.StartupPath + "\\license.rtf"))
            {
                textLicense.LoadFile(Application.StartupPath + "\\license.rtf");
            }
            radbtnContinue = new RadButton()
            {
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                Size = new Size(90, 25),
                Location = new Point(708, 566),
                Text = Localization.Continue,
                ThemeName = "Priberix"
            };
            radbtnContinue.Click += new EventHandler(radbtnContinue_Click);
            lblZenvofen = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                Text = "\u00a9 2010-2012 Zenvofen SA. All rights reserved",
                TextAlign = ContentAlignment.MiddleLeft
            };
            lblRights = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                Text = "Zenvofen and Priberix 3D are trademarks of Zenvofen SA.",
                TextAlign = ContentAlignment.MiddleLeft
            };
            lblHomepage = new LinkLabel()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                LinkBehavior = LinkBehavior.HoverUnderline,
                Text = "Priberix 3D Designer Home Page",
                TextAlign = ContentAlignment.MiddleLeft
            };
            // The link area covers the whole label text, so any part of it is clickable. Links[0]
            // is the link created for that area, and storing the URL there lets the click handler
            // read it back.
            lblHomepage.LinkArea = new LinkArea(0, lblHomepage.Text.Length);
            lblHomepage.Links[0].LinkData = homepageURL;
            lblHomepage.Click += new EventHandler(lblHomepage_Click);

            // Two absolute 18-pixel rows fill the panel's 36-pixel height exactly. They stack the
            // two text lines at y=495, just below the license box, which ends at y=454.
            RightsPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 1,
                RowCount = 2,
                Location = new Point(340, 495),
                Size = new Size(350, 36)
            };
            RightsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 18));
            RightsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 18));
            RightsPanel.Controls.Add(lblZenvofen, 0, 0);
            RightsPanel.Controls.Add(lblRights, 0, 1);

            // The version number is read at run time from the application's product version, and a
            // fixed bitness suffix is appended to it.
            lblVersion = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                Location = new Point(3, 0),
                Text = "Version " +
                Application.ProductVersion + " 64-bit"
            };

            lblEngine = new Label()
            {
                AutoSize = true,
                Font = new Font("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0))),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                Location = new Point(3, 19),
				Text = "Engine library v.3.11 64-bit"
            };
            // Holds the version and engine lines at (80,483), to the left of the rights panel.
            VersionPanel = new TableLayoutPanel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Location = new Point(80, 483),
                Size = new Size(215, 39)
            };
            VersionPanel.Controls.AddRange(new Control[] { lblVersion, lblEngine });

            About_Line = new RadLabel()
            {
                BackColor = System.Drawing.Color.Transparent,
                Image = Icons.About_line_Low,
                Location = new Point(300, 110)
            };
            // The version and rights labels reach the form only through their panels; only these
            // five controls are added to the form directly.
            Controls.AddRange(new Control[] { About_Line, textLicense, radbtnContinue, VersionPanel, RightsPanel });
        }

        /// <summary>
        /// The setter lets callers replace the shared form held in the static field.
        /// </summary>
        public static LicenseForm Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        /// <summary>
        /// The button only closes the form; no DialogResult or acceptance flag is set.
        /// </summary>
        private void radbtnContinue_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Process.Start on a URL string relies on the shell to open it with the default handler.
        /// The cast expects LinkData to still be the string set in the constructor.
        /// </summary>
        private void lblHomepage_Click(object sender, EventArgs args)
        {
            System.Diagnostics.Process.Start((string)lblHomepage.Links[0].LinkData);
        }
    }

}
