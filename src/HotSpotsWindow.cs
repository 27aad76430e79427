/*
 * Builds a side bar panel for editing the class and the X/Y/Z position of the current hot spot,
 * held in a single static instance. The constructor lays the editors out in one table, places it
 * in a collapsible explorer-bar page and adds that page to the base palette's parameters panel.
 * The base palette calls GetElementList to reach the model's hot spots, then calls ResetParameters
 * or UpdateParameters to clear or fill the editors. Edits flow back through the two ValueChanged
 * handlers, which write into the current hot spot and record the old and new values with the
 * Tracker.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using JallaLin.UI;
using JallaLin.Resources;
using Telerik.WinControls.UI;


namespace JallaLin
{
	/// <summary>
	/// Side bar window showing parameters of hot spot objects, including position.
	/// </summary>

	class HotSpotsWindow : ElementPalette<HotSpot>
	{
		/// <summary>
		/// Created when the type is first used and returned by Instance, so every caller shares
		/// this one window.
		/// </summary>
		private static readonly HotSpotsWindow instance = new HotSpotsWindow() {Name="hot spots", Text=Localization.Hot_spots};
		
		readonly TextLabel classLabel;
		/// <summary>
		/// Class editor; its upper bound is Int32.MaxValue, and its changes go to
		/// class_ValueChanged.
		/// </summary>
		readonly IntegerEditBox class_;
        readonly TextLabel xLabel;
        /// <summary>
        /// The three position boxes share one handler, so a change in any of them rewrites the
        /// whole position.
        /// </summary>
        readonly DistanceEditBox x;
		readonly TextLabel yLabel;
		readonly DistanceEditBox y;
		readonly TextLabel zLabel;
		readonly DistanceEditBox z;

		readonly RadPageView HotSpotsWindowPage;
		public RadPageViewPage BasicParametersPageViewPage;
		readonly TableLayoutPanel BasicParametersLayoutPanel;
		readonly RadSeparator divider1;
		readonly RadSeparator divider2;
		
		public HotSpotsWindow()
			: base(true)
		{	
			
			classLabel = new TextLabel() {
				Text = Localization.Class,
                Anchor = AnchorStyles.Right,
                Font=new Font(FontFamily.GenericSansSerif,8)
			};
			
			// Width 90 is set, but the Fill dock below then sizes the box to its cell.
			class_ = new IntegerEditBox()	{
				Maximum = Int32.MaxValue
		    };
			class_.Width = 90;
			// Top margin is 2 and right margin 0, so the box lines up with its label and reaches
			// the cell edge.
			class_.Margin = new Padding(class_.Margin.Left, 2, 0, class_.Margin.Bottom);
			class_.Dock = DockStyle.Fill;        
			class_.ValueChanged += 
				new EventHandler(this.class_ValueChanged);
			
			xLabel = new TextLabel() {
				Text = Localization.X,
                Anchor = AnchorStyles.Right,
				Font=new Font(FontFamily.GenericSansSerif,8)
			};
            this.x = new DistanceEditBox();
            x.Width = 105;
            this.x.Dock = DockStyle.Fill;
            this.x.Margin = new Padding(this.x.Margin.Left, this.x.Margin.Top, 0, this.x.Margin.Bottom);
			this.x.ValueChanged += 
                new System.EventHandler(this.position_ValueChanged);
			
			yLabel = new TextLabel() {
				Text = Localization.Y,
                Anchor = AnchorStyles.Right,
				Font=new Font(FontFamily.GenericSansSerif,8)
            };
            this.y = new DistanceEditBox();
            this.y.Width = 105;
            this.y.Dock = DockStyle.Fill;
            this.y.Margin = new Padding(this.y.Margin.Left, this.y.Margin.Top, 0, this.y.Margin.Bottom);
            this.y.ValueChanged += 
                new System.EventHandler(this.position_ValueChanged);
			
			zLabel = new TextLabel() {
				Text = Localization.Z,
                Anchor = AnchorStyles.Right,
				Font=new Font(FontFamily.GenericSansSerif,8)
			};
            this.z = new DistanceEditBox();
            this.z.Width = 105;
            this.z.Dock = DockStyle.Fill;
            this.z.Margin = new Padding(this.z.Margin.Left, this.z.Margin.Top, 0, this.z.Margin.Bottom);
            this.z.ValueChanged += 
                new System.EventHandler(this.position_ValueChanged);

			divider1 = new RadSeparator() {
				Height = 1,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 0, 5, 0),
				ThemeName = "Priberix"				
			};			
			divider2 = new RadSeparator() {
				Height = 1,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 5, 5, 0),
				ThemeName = "Priberix"			
			};
		
			// Nine rows and four columns; nameLabel and name are inherited from ElementPalette
			// rather than declared here.
			this.BasicParametersLayoutPanel = new TableLayoutPanel() {				
				AutoSize = true,
				ColumnCount = 4,
				RowCount = 9,
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
			};
			
			// Row 1
			this.BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
			this.BasicParametersLayoutPanel.Controls.Add(name, 1, 0);
			
			// Row 2
			this.BasicParametersLayoutPanel.Controls.Add(divider1, 0,1);
			
			// Row 3
			this.BasicParametersLayoutPanel.Controls.Add(classLabel, 0,2);
			this.BasicParametersLayoutPanel.Controls.Add(class_, 1,2);
			
			// Row 4
			this.BasicParametersLayoutPanel.Controls.Add(divider2, 0, 3);

			// Row 5
			this.BasicParametersLayoutPanel.Controls.Add(
				new Telerik.WinControls.UI.RadLabel() {
					Text = "Position",
					Font=new Font(FontFamily.GenericSansSerif,8,FontStyle.Bold),
                    Anchor = AnchorStyles.Left
				},
                0, 4);
			
			// Row 6
			this.BasicParametersLayoutPanel.Controls.Add(xLabel, 0, 5);
            this.BasicParametersLayoutPanel.Controls.Add(this.x, 1, 5);
			
			// Row 7
			this.BasicParametersLayoutPanel.Controls.Add(this.yLabel, 0, 6);
            BasicParametersLayoutPanel.Controls.Add(this.y, 1, 6);
			
			// Row 8
			this.BasicParametersLayoutPanel.Controls.Add(this.zLabel, 0, 7);
            BasicParametersLayoutPanel.Controls.Add(this.z, 1, 7);
                
                
			// One row style per row, in row order: name 22, divider 4, class 22, divider 4,
			// Position header 22, X 22, Y 22, Z 22, then a 10-pixel bottom gap with no control in
			// it. Adding or moving a row means adding or moving its style here too.
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					4F));
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					4F));
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));	
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));			
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					22F));		
			this.BasicParametersLayoutPanel.RowStyles.Add(
				new System.Windows.Forms.RowStyle(
                    System.Windows.Forms.SizeType.Absolute, 
					10F));
			
			// Four equal 25% columns; labels sit in column 0 and the editors in column 1.
			this.BasicParametersLayoutPanel.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(
                    System.Windows.Forms.SizeType.Percent, 
					25F));
			this.BasicParametersLayoutPanel.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(
                    System.Windows.Forms.SizeType.Percent, 
					25F));
			this.BasicParametersLayoutPanel.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(
                    System.Windows.Forms.SizeType.Percent, 
					25F));
			this.BasicParametersLayoutPanel.ColumnStyles.Add(
				new System.Windows.Forms.ColumnStyle(
                    System.Windows.Forms.SizeType.Percent, 
					25F));
			
			// Dividers span all four columns so they run the full width; the name box spans
			// columns 1 to 3.
			this.BasicParametersLayoutPanel.SetColumnSpan(this.divider1, 4);
			this.BasicParametersLayoutPanel.SetColumnSpan(this.divider2, 4);
			this.BasicParametersLayoutPanel.SetColumnSpan(this.name, 3);
			
			BasicParametersPageViewPage = new RadPageViewPage() {
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197,197,197),
				Dock = DockStyle.Fill,
				Margin = new Padding (0,0,0,0),
				ImageAlignment = ContentAlignment.MiddleLeft,
			};
			this.BasicParametersPageViewPage.Controls
                .Add(this.BasicParametersLayoutPanel);
			this.BasicParametersPageViewPage.AutoSizeMode = 
                System.Windows.Forms.AutoSizeMode.GrowAndShrink;

			this.HotSpotsWindowPage = new RadPageView() {
                AutoSize = true,
                Margin = new Padding(0, 0, 0, 0),
                Dock = System.Windows.Forms.DockStyle.Fill,
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
			};
                // The explorer-bar content is sized to fit its children, so the page grows to the
                // height of the table.
                this.HotSpotsWindowPage.ViewElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
				this.HotSpotsWindowPage.ViewElement.PositionOffset = new System.Drawing.SizeF(1F, 0F);
                ((RadPageViewExplorerBarElement)(this.HotSpotsWindowPage.GetChildAt(0))).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;

			if (BasicParametersPageViewPage.IsContentVisible) {
                this.HotSpotsWindowPage.SuspendLayout();
            }
            // The page view's header is collapsed, leaving only the page's own title bar with its
            // arrow image.
            this.HotSpotsWindowPage.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;
            this.HotSpotsWindowPage.Pages.Add(this.BasicParametersPageViewPage);
			
			// 
			// hotSpotsWindowPage
			// 
            
			this.HotSpotsWindowPage.PageCollapsed += 
                new EventHandler<RadPageViewEventArgs>(
                    this.HotSpotsWindowPage_PageCollapsed);
            this.HotSpotsWindowPage.PageExpanded += 
                new EventHandler<RadPageViewEventArgs>(
                    this.HotSpotsWindowPage_PageExpanded);

            // The page view fills four columns and three rows of the inherited parameters panel.
            parameters.Controls.Add(this.HotSpotsWindowPage);
			parameters.SetColumnSpan(this.HotSpotsWindowPage, 4);
			parameters.SetRowSpan(this.HotSpotsWindowPage, 3);
			
			// otherwise the titles aren't displayed
			DoubleBuffered = false;
			
			Filler = parameters;
			
			// Called last, once every control has been created and placed.
			Disable();
		}

		public override Size RecomendedSize
		{
			// Fixed 310 by 333 pixels, which the nine absolute row heights and the page chrome
			// must fit into.
			get { return new Size(310, 333); }
		}			
		public static HotSpotsWindow Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// Switches the image on the header of the collapsed paganview.
		/// </summary>
        private void HotSpotsWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
            // The horizontal arrow marks a collapsed page.
            e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}
		/// <summary>
		/// Switches the image on the header of the expanded paganview.
		/// </summary>
        private void HotSpotsWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			// The vertical arrow marks an expanded page.
			e.Page.Image = Icons.Pannel_Arrow_vertical;
            this.HotSpotsWindowPage.SuspendLayout();
		}

        /// <summary>
        /// Copies the box's value into the current hot spot's Class, then writes the stored Class
        /// back into the box, so the box shows whatever the setter kept. The value read before the
        /// write is recorded as the old value.
        /// </summary>
        private void class_ValueChanged(object sender, EventArgs e)
		{
			HotSpot hotSpot = elements.Current;
			
			int oldValue = hotSpot.Class;
			
			hotSpot.Class = class_.Value;
            this.class_.Value = hotSpot.Class;
			
			Tracker.Instance.RecordObject("HotSpot", hotSpot.Index, 
				"Class", oldValue, hotSpot.Class);
		}

        /// <summary>
        /// Runs only when a hot spot is current. For example, editing X to 1.5 while Y and Z read 2
        /// and 3 stores the position (1.5, 2, 3).
        /// </summary>
        private void position_ValueChanged(object sender, EventArgs e)
		{
            if (elements.Current != null)
			{
                HotSpot B = elements.Current;

                Vect3 oldValue = B.Position;

                B.Position =
                    new Vect3(
                        x.Value,
                        y.Value,
                        z.Value);

                // The stored position is read back and pushed into all three boxes, so they show
                // what the setter kept rather than what was typed.
                Vect3 newPos =
                    B.Position;

                x.Value = newPos.X;
                y.Value = newPos.Y;
                z.Value = newPos.Z;

				// The whole vector is recorded, not only the coordinate that changed.
				Tracker.Instance.RecordObject("HotSpot", B.Index,
				                              "Position", oldValue, B.Position);
			}
		}

		/// <summary>
		/// Tells the base palette which collection of the model it works on.
		/// </summary>
		protected override ElementList<HotSpot> GetElementList(Model model)
		{
			return model.HotSpots;
		}

		/// <summary>
		/// Clears the editors through QuietValue, while the handlers write through Value, and
		/// disables the class controls and the whole page view.
		/// </summary>
		protected override void ResetParameters()
		{			
			base.ResetParameters();

            classLabel.Enabled = false;
            
            this.class_.QuietValue = 0;
            class_.Enabled = false;

            this.x.QuietValue = 0d;
            this.y.QuietValue = 0d;
            this.z.QuietValue = 0d;
            
            this.HotSpotsWindowPage.Enabled = false;
		}
		
		/// <summary>
		/// Fills the editors from the given hot spot through QuietValue and enables the class
		/// controls and the page view, mirroring ResetParameters.
		/// </summary>
		protected override void UpdateParameters(HotSpot spot)
		{
			base.UpdateParameters(spot);

            classLabel.Enabled = true;
            
            this.class_.QuietValue = spot.Class;
            class_.Enabled = true;

            Vect3 B = spot.Position;

            this.x.QuietValue = B.X;
            this.y.QuietValue = B.Y;
            this.z.QuietValue = B.Z;
            
            this.HotSpotsWindowPage.Enabled = true;
		}
	}
}
