/*
 * Builds the Getting Started dialog entirely in code as a fixed-size themed form. Version labels
 * sit at the lower left, a checkbox and Continue button fill a bottom strip, and a titled panel of
 * description labels and link labels fills the right side. The link handlers in
 * GettinStarted.Events.cs are attached here, along with Load and FormClosed. A single instance is
 * created when the type is first used and is exposed through the settable Instance property.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;

#endregion

namespace JallaLin
{
    /// <summary>
    /// Getting started dialog shown at startup.
    /// </summary>
    public partial class GettinStarted : RadForm
    {
        #region Private Fields

        #region Static Fields

        /// <summary>
        /// Initialised with the type, so the first touch of GettinStarted or Instance runs the
        /// whole constructor below, fonts and images included.
        /// </summary>
        private static GettinStarted instance = new GettinStarted();

        #endregion

        /// <summary>
        /// Readonly because the constructor is the only place these controls are created and
        /// placed.
        /// </summary>
        private readonly Label lblVersion, lblEngine;
        /// <summary>
        /// Declared as Panel but assigned a TableLayoutPanel, so its labels are placed in
        /// successive table cells rather than at the Location values they are given.
        /// </summary>
        private readonly Panel VersionPanel;
        private readonly TableLayoutPanel ContinuePanel;
        private readonly CheckBox checkBoxMessage;
        private readonly RadButton radbtnContinue2;
        private Panel MainPanel;
        private LinkLabel LinkLabelOpen;
        private Panel Getting_Line;
        private Panel Getting_Panel;
        private LinkLabel linkLabelManual;
        private LinkLabel linkLabelResources;
        private LinkLabel linkLabelFeature;
        private LinkLabel linkLabelHome;
        private LinkLabel linkLabelTutorial;
        private Label label3;
        private Label label2;
        private Label label1;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Each child control is created, configured and wired in order, and all of them are added
        /// to the form only by the final AddRange call.
        /// </summary>
        public GettinStarted()
        {
            MaximizeBox				= false;
            MinimizeBox				= false;
            FormBorderStyle			= FormBorderStyle.FixedDialog;
            // AutoSize below may grow the form to fit its children, but this MaximumSize caps it
            // at the starting size, so the dialog never exceeds 825 by 635.
            MaximumSize             = new Size(825, 635);
            Size					= new Size(825, 635);
            ShowIcon				= false;
            ShowInTaskbar			= false;
            Text					= " Getting Started";
            ThemeName = "Dialog";
            AutoSize				= true;
            
            // Load syncs the checkbox from settings. FormClosed disposes the form once the user
            // closes it.
            Load                    += event_Load;
            FormClosed              += event_FormClosed;

            #region Design

            // Every panel and label below uses a transparent back colour so this centred
            // background image shows through them.
            BackgroundImage = Icons.About;
            BackgroundImageLayout = ImageLayout.Center;
            
            #region Version Panel and Label

            // The fonts here use GraphicsUnit.Pixel, while the link and description labels further
            // down use points.
            lblVersion = new Label
                {
                AutoSize					= true,
                Font						= new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor					= System.Drawing.Color.FromArgb(5, 5, 5),
                Location					= new Point(3, 0),
                Text						= "Version " + Application.ProductVersion + " 64-bit",
            };
            
            lblEngine = new Label
            {
                AutoSize = true,
                Font = new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor = System.Drawing.Color.FromArgb(5, 5, 5),
                Location = new Point(3, 19),
                Text = "Engine library v.3.11 64-bit"
            };
            
            // At (80, 482) and 39 high, the panel ends at y 521, above the Continue strip that
            // starts at 562.
            VersionPanel = new TableLayoutPanel
            {
                BackColor = System.Drawing.Color.Transparent,
                Location = new Point(80, 482),
                Size = new Size(200, 39)
            };
            VersionPanel.Controls.AddRange(new Control[] { lblVersion, lblEngine });


            #endregion

            #region CheckBox Message
            // Starts checked, and the handler is attached only after the initializer, so this
            // default never writes to the settings. The Load handler then replaces it with the
            // stored value.
            checkBoxMessage = new CheckBox()
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
                AutoSize				= true,
                Checked					= true,
                CheckState				= CheckState.Checked,
                Font					= new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                ForeColor				= System.Drawing.Color.FromArgb(5, 5, 5),
                Text                    = Localization.Show_this_message_at_startup,
                Margin =new Padding(11,0,0,0),
            };
            // From here on, every toggle writes straight to the shared settings; there is no
            // separate save step in this dialog.
            checkBoxMessage.CheckedChanged += checkBoxMessage_CheckedChanged;
            #endregion

            #region Continue Button
            radbtnContinue2 = new RadButton()
            {
                Font					= new Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel, 0),
                Size                    = new Size(90, 23),
                Text				    = Localization.Continue,
                Anchor                  = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left,
                ThemeName = "Priberix"
            };
            radbtnContinue2.Click += radbtnContinue2_Click;
            #endregion

            // One row with two cells: the checkbox on the left, the Continue button on the right.
            // It is placed at y 562, so at 33 high it ends at 595.
            ContinuePanel = new TableLayoutPanel
            {
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 2,
                RowCount = 1,
                Location = new Point(0, 562),
                Size = new Size(816, 33)
            };
            // The absolute widths 706 plus 110 add up to the panel's 816, and the 33-pixel row
            // equals its height, so the cells exactly fill the strip.
            ContinuePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 706F));
            ContinuePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            ContinuePanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            // Both controls anchor top, bottom and left, so inside their cells they stretch to the
            // row height and stay at the left edge. The button's 90 width sits inside a 110
            // column.
            ContinuePanel.Controls.Add(checkBoxMessage, 0, 0);
            ContinuePanel.Controls.Add(radbtnContinue2, 1, 0);
            
            #region Getting_Label

            label3 = new Label();
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.ForeColor = System.Drawing.SystemColors.GrayText;
            label3.Location = new System.Drawing.Point(109, 257);
            label3.Name = "label3";
            // AutoSize is left off for this label and label2, so the fixed 370 by 32 box wraps the
            // long text onto about two lines instead of widening.
            label3.Size = new System.Drawing.Size(370, 32);
            label3.TabIndex = 8;
            label3.Text = "We strive to help you maximize the rich functionality of our products.";
            #endregion

            #region Getting_description2
            label2 = new Label();
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = System.Drawing.SystemColors.GrayText;
            label2.Location = new System.Drawing.Point(109, 135);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(370, 32);
            label2.TabIndex = 7;
            label2.Text = "Learn how to create a project with Priberix 3D Designer, and how to deploy the application on your website";
            #endregion

            #region Getting_description1
            label1 = new Label();
            // Unlike label2 and label3, this single-line label sizes itself to its text, so the
            // Size set below is replaced by the measured size.
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.SystemColors.GrayText;
            label1.Location = new System.Drawing.Point(109, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(262, 16);
            label1.TabIndex = 6;
            label1.Text = "Opens a new model with all its elements.";
            #endregion

            #region Resources
            linkLabelResources = new LinkLabel();
            linkLabelResources.AutoSize = true;
            linkLabelResources.BackColor = System.Drawing.Color.Transparent;
            linkLabelResources.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            linkLabelResources.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabelResources.LinkColor = System.Drawing.Color.RoyalBlue;
            linkLabelResources.Location = new System.Drawing.Point(121, 329);
            linkLabelResources.Name = "linkLabelResources";
            linkLabelResources.Size = new System.Drawing.Size(126, 16);
            // Tab indexes run 0 to 5 from the Open link through Manual, Tutorial, Home, Feature
            // and Resources. The description labels take 6 to 8 but are not tab stops.
            linkLabelResources.TabIndex = 5;
            linkLabelResources.TabStop = true;
            linkLabelResources.Text = "Resource center";
            linkLabelResources.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelResources_LinkClicked);
            #endregion

            #region Featured Lab
            linkLabelFeature = new LinkLabel();
            linkLabelFeature.AutoSize = true;
            linkLabelFeature.BackColor = System.Drawing.Color.Transparent;
            linkLabelFeature.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            linkLabelFeature.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabelFeature.LinkColor = System.Drawing.Color.RoyalBlue;
            linkLabelFeature.Location = new System.Drawing.Point(299, 299);
            linkLabelFeature.Name = "linkLabelFeature";
            linkLabelFeature.Size = new System.Drawing.Size(92, 16);
            linkLabelFeature.TabIndex = 4;
            linkLabelFeature.TabStop = true;
            linkLabelFeature.Text = "Feature Lab";
            linkLabelFeature.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFeature_LinkClicked);
            #endregion

            #region Home Page
            linkLabelHome = new LinkLabel();
            linkLabelHome.AutoSize = true;
            linkLabelHome.BackColor = System.Drawing.Color.Transparent;
            linkLabelHome.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            linkLabelHome.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabelHome.LinkColor = System.Drawing.Color.RoyalBlue;
            linkLabelHome.Location = new System.Drawing.Point(121, 299);
            linkLabelHome.Name = "linkLabelHome";
            linkLabelHome.Size = new System.Drawing.Size(145, 16);
            linkLabelHome.TabIndex = 3;
            linkLabelHome.TabStop = true;
            linkLabelHome.Text = "Product home page";
            linkLabelHome.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelHome_LinkClicked);
            #endregion

            #region Tutorial
            linkLabelTutorial = new LinkLabel();
            linkLabelTutorial.AutoSize = true;
            linkLabelTutorial.BackColor = System.Drawing.Color.Transparent;
            linkLabelTutorial.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            linkLabelTutorial.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabelTutorial.LinkColor = System.Drawing.Color.RoyalBlue;
            linkLabelTutorial.Location = new System.Drawing.Point(278, 179);
            linkLabelTutorial.Name = "linkLabelTutorial";
            linkLabelTutorial.Size = new System.Drawing.Size(165, 16);
            linkLabelTutorial.TabIndex = 2;
            linkLabelTutorial.TabStop = true;
            linkLabelTutorial.Text = "Let\'s Decorate Tutorial";
            linkLabelTutorial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelTutorial_LinkClicked);
            #endregion

            #region User Manual
            linkLabelManual = new LinkLabel();
            linkLabelManual.AutoSize = true;
            linkLabelManual.BackColor = System.Drawing.Color.Transparent;
            linkLabelManual.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            linkLabelManual.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            linkLabelManual.LinkColor = System.Drawing.Color.RoyalBlue;
            linkLabelManual.Location = new System.Drawing.Point(138, 179);
            linkLabelManual.Name = "linkLabelManual";
            linkLabelManual.Size = new System.Drawing.Size(96, 16);
            linkLabelManual.TabIndex = 1;
            linkLabelManual.TabStop = true;
            linkLabelManual.Text = "User Manual";
            linkLabelManual.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelManual_LinkClicked);
            #endregion

            #region LinkLabelOpen
            LinkLabelOpen = new LinkLabel();
            LinkLabelOpen.AutoSize = true;
            LinkLabelOpen.BackColor = System.Drawing.Color.Transparent;
            LinkLabelOpen.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            LinkLabelOpen.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            LinkLabelOpen.LinkColor = System.Drawing.Color.RoyalBlue;
            // Positions inside MainPanel are relative to it: this link at (121, 46) lands at (436,
            // 196) on the form, since MainPanel starts at (315, 150).
            LinkLabelOpen.Location = new System.Drawing.Point(121, 46);
            LinkLabelOpen.Name = "LinkLabelOpen";
            LinkLabelOpen.Size = new System.Drawing.Size(96, 16);
            LinkLabelOpen.TabIndex = 0;
            LinkLabelOpen.TabStop = true;
            LinkLabelOpen.Text = "Open files ...";
            LinkLabelOpen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelOpen_LinkClicked);
            #endregion

            #region Line
            Getting_Line = new Panel();
            Getting_Line.BackColor = System.Drawing.Color.Transparent;
            // A 17-pixel-wide stretched image from y 110 to 517 acts as a vertical divider. At x
            // 285 it sits between the version area and the right-hand panels.
            Getting_Line.Size = new System.Drawing.Size(17, 407);
            Getting_Line.BackgroundImage = JallaLin.Resources.Icons.About_line_high;
            Getting_Line.BackgroundImageLayout = ImageLayout.Stretch;
            Getting_Line.Location = new System.Drawing.Point(285, 110);
            Getting_Line.Name = "Getting_Line";
            Getting_Line.TabIndex = 1;
            #endregion

            #region Getting Panel
            Getting_Panel = new Panel();
            Getting_Panel.BackColor = System.Drawing.Color.Transparent;
            Getting_Panel.BackgroundImage = JallaLin.Resources.Icons.About_Title_Getting_Started;
            Getting_Panel.BackgroundImageLayout = ImageLayout.Center;
            // The title strip spans y 110 to 141, just above MainPanel at 150, and shares its left
            // edge at x 315.
            Getting_Panel.Location = new System.Drawing.Point(315, 110);
            Getting_Panel.Name = "Getting_Panel";
            Getting_Panel.Size = new System.Drawing.Size(234, 31);
            Getting_Panel.TabIndex = 2;
            #endregion

            #region Main Panel
            MainPanel = new Panel();
            MainPanel.BackColor = System.Drawing.Color.Transparent;
            MainPanel.BackgroundImage = JallaLin.Resources.Icons.About_Getting_Started_Background;
            MainPanel.BackgroundImageLayout = ImageLayout.Center;
            MainPanel.Controls.Add(label3);
            MainPanel.Controls.Add(label2);
            MainPanel.Controls.Add(label1);
            MainPanel.Controls.Add(linkLabelResources);
            MainPanel.Controls.Add(linkLabelFeature);
            MainPanel.Controls.Add(linkLabelHome);
            MainPanel.Controls.Add(linkLabelTutorial);
            MainPanel.Controls.Add(linkLabelManual);
            MainPanel.Controls.Add(LinkLabelOpen);
            MainPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            // MainPanel covers x 315 to 808 and y 150 to 519. It holds every description and link
            // label, so moving it moves them all together.
            MainPanel.Location = new System.Drawing.Point(315, 150);
            MainPanel.Name = "MainPanel";
            MainPanel.Size = new System.Drawing.Size(493, 369);
            MainPanel.TabIndex = 0;
            #endregion
            #endregion

            // These five containers are the form's only direct children; everything else reaches
            // the form through them.
            Controls.AddRange(new Control[]
                                  {
                                      VersionPanel, ContinuePanel, Getting_Panel, Getting_Line,
                                      MainPanel,
                                  });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The setter lets callers replace the shared dialog, for example with a new GettinStarted
        /// once the current one has been closed and disposed.
        /// </summary>
        public static GettinStarted Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        #endregion

        #region Public Methods



        #endregion


        /// <summary>
        /// Returning RadForm's full name makes the theme engine style this subclass with the
        /// RadForm theme, combined with the Dialog ThemeName set above.
        /// </summary>
        public override string ThemeClassName
        {
            get { return typeof(RadForm).FullName; }
        }
    }
}
