/*
 * Borderless, centred splash window sized to its background image, showing version text, a gear
 * image and a loading message. Callers keep the instance in the static splashForm property and
 * later call CloseSplash, which runs the close on the form's own thread.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Telerik.WinControls.UI;

#endregion

namespace JallaLin
{
    /// <summary>
    /// Summary description for Splash.
    /// </summary>
    public class SplashForm : RadForm
    {
        #region Static Fields

        private static SplashForm ms_frmSplash;

        #endregion

        #region Private Fields

        private Label lblVersion,lblEngine,lblEdition,img;
        private Panel VersionPanel;
        private Panel pnlStatus;

        #endregion
        #region Constructors and Destructors

        public SplashForm()
        {
            InitializeComponent();
            BackColor = System.Drawing.Color.FromArgb(0, System.Drawing.Color.Transparent);
            // VersionPanel's size was taken from its background image, so the client area matches
            // the splash image exactly.
            ClientSize = VersionPanel.Size;
            ShowInTaskbar = false;
        }

        #endregion

        #region Public Properties

        public static SplashForm splashForm
        {
            get { return ms_frmSplash; }
            set { ms_frmSplash = value; }
        }

        #endregion

        #region Methods

        private void InitializeComponent()
        {
            #region Status
            pnlStatus = new Panel();

            SuspendLayout();
            
            //
            // pnlStatus
            //
            this.pnlStatus.BackColor = System.Drawing.Color.Transparent;
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.AutoSize = true;
            this.pnlStatus.TabIndex = 1;
            #endregion

            #region Version Panel and Label
            lblVersion = new Label
            {
                AutoSize                    = true,
                Font                        = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor                   = System.Drawing.Color.Black,
                BackColor                   = System.Drawing.Color.Transparent,
                Location                    = new Point(345, 113),
                Text						= "Version " +Application.ProductVersion + " 64-bit",
            };
            
            lblEngine = new Label
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor = System.Drawing.Color.Black,
                BackColor = System.Drawing.Color.Transparent,
                Location = new Point(345, 132),
                Text = "Engine library v.3.11 64-bit"
            };
            
            #endregion
            
            #region Edition
            //
            // lblEdition
            //
            lblEdition = new Label
            {
                AutoSize                = true,
                ForeColor               = System.Drawing.Color.Black,
                Font                    = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                BackColor               = System.Drawing.Color.Transparent,
                Location                = new Point(288, 265),
                Text                    = "© 2010-2012 Zenvofen SA. All rights reserved"
            };
            #endregion

            #region Gear
            img = new Label()
            {
                Image = Resources.Icons.ingranaggi,
                Location = new Point(282, 172),
                ImageAlign = System.Drawing.ContentAlignment.MiddleCenter,
                ForeColor = System.Drawing.Color.Transparent,
                BackColor = System.Drawing.Color.Transparent,
                Size = new Size(46,43)
            };
            #endregion

            #region Labels
            this.pnlStatus.Controls.AddRange(new Control[]
                {
                    lblVersion, lblEngine, lblEdition,
                    new Label
                    {
                        AutoSize = true,
                        Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel,   0),
                        BackColor = System.Drawing.Color.Transparent,
                        ForeColor = System.Drawing.Color.Black,
                        Location = new Point(345, 185),
                        Text = "Loading application ..."
                    },
                    img
                });

            #endregion

            VersionPanel = new TableLayoutPanel
            {
                BackColor = System.Drawing.Color.Transparent,
                Size = new Size(555, 350)
            };
            VersionPanel.Controls.Add(pnlStatus);
            
            VersionPanel.BackgroundImage = Resources.Icons.Splash;
            VersionPanel.Size = VersionPanel.BackgroundImage.Size;
            Controls.Add(VersionPanel);

            //
            // SplashForm
            //
            FormBorderStyle = FormBorderStyle.None;
            Name = "SplashScreen";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SplashScreen";
        }

        public void CloseSplash()
        {
            // Invoke runs the close on the thread that created the form and blocks the caller
            // until it finishes, so a loader thread can call this safely.
            Invoke(new MethodInvoker(() =>
                                              {
                                                  Close();
                                                  Dispose();
                                              }));
        }
        #endregion

    }
}
