/*
 * Provides the singleton palette window for editing a model's hot segments. It lays out edit boxes
 * for an integer class and for start and end X/Y/Z coordinates in one table, places that table in
 * a single explorer-bar page, and puts the page into the base palette's parameters panel. When the
 * base palette selects a segment, UpdateParameters fills the boxes through QuietValue, and
 * ResetParameters zeroes them and disables the page. A user edit runs a ValueChanged handler,
 * which writes to elements.Current, reads the stored value back into the boxes and records the old
 * and new values with Tracker.
 */
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls.UI;

namespace JallaLin
{
	using System.Windows.Forms;
	using System.Drawing;

	/// <summary>
	/// Edits HotSegment elements; the base palette, built with true, supplies nameLabel, name,
	/// parameters, elements and Filler, which the constructor uses.
	/// </summary>
	internal class HotSegmentsWindow : ElementPalette<HotSegment>
	{
		// Class parameters
		private readonly TextLabel classLabel;
		/// <summary>
		/// Named with a trailing underscore because class is a C# keyword.
		/// </summary>
		private readonly IntegerEditBox class_;

		// X-start parameters
		private readonly TextLabel xStartLabel;
		private readonly DistanceEditBox xStart;

		// Y-start parameters
		private readonly TextLabel yStartLabel;
		private readonly DistanceEditBox yStart;

		// Z-start parameters
		private readonly TextLabel zStartLabel;
		private readonly DistanceEditBox zStart;

		// X-end parameters
		private readonly TextLabel xEndLabel;
		private readonly DistanceEditBox xEnd;

		// Y-end parameters
		private readonly TextLabel yEndLabel;
		private readonly DistanceEditBox yEnd;

		// Z-end parameters
		private readonly TextLabel zEndLabel;
		private readonly DistanceEditBox zEnd;

		// Collapsing panels
		private readonly RadPageView HotSegmentsWindowPage;
		/// <summary>
		/// The only public control field; every other control here is private and readonly.
		/// </summary>
		public RadPageViewPage BasicParametersPageViewPage;
		private readonly TableLayoutPanel BasicParametersLayoutPanel;

		// Panel dividers
		private readonly RadSeparator divider1;
		private readonly RadSeparator divider2;

		// The singleton instance
		private static readonly HotSegmentsWindow instance = new HotSegmentsWindow
		{
			Name = "hot segments",
			Text = Localization.Hot_segments
		};

		public HotSegmentsWindow() : base(true)
		{
            #region Basic Panels

            //#############################################
            // Optional section
            //#############################################
            this.classLabel = new TextLabel
            {
                Text = Localization.Class,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8F)
            };
            // Raises the upper limit to the full int range, so a class number is not capped below
            // int.MaxValue.
            this.class_ = new IntegerEditBox { Maximum = int.MaxValue };
			class_.Width = 90;
            // Keeps the default left and bottom margins, sets the top margin to 2 and removes the
            // right margin.
            this.class_.Margin = new Padding(class_.Margin.Left, 2, 0, class_.Margin.Bottom);
			this.class_.Dock = DockStyle.Fill;
			this.class_.ValueChanged += this.class_ValueChanged;

			//#############################################
			//# Position parameters
			//#############################################
			this.xStartLabel = new TextLabel
			{
				Text = Localization.X,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.xStart = new DistanceEditBox();
			xStart.Width = 105;
			this.xStart.Dock = DockStyle.Fill;
            // Start boxes sit in column 1, next to the end labels, so they get no right margin.
            this.xStart.Margin = new Padding(xStart.Margin.Left, xStart.Margin.Top, 0, xStart.Margin.Bottom);
            // All three start boxes share one handler, so a change to any single coordinate
            // rebuilds the whole Start vector from all three boxes.
            this.xStart.ValueChanged += this.startPosition_ValueChanged;

			this.yStartLabel = new TextLabel
			{
				Text = Localization.Y,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.yStart = new DistanceEditBox();
			yStart.Width = 105;
			this.yStart.Dock = DockStyle.Fill;
			this.yStart.Margin = new Padding(yStart.Margin.Left, yStart.Margin.Top, 0, yStart.Margin.Bottom);
			this.yStart.ValueChanged += this.startPosition_ValueChanged;

			this.zStartLabel = new TextLabel
			{
				Text = Localization.Z,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.zStart = new DistanceEditBox();
			zStart.Width = 105;
			this.zStart.Dock = DockStyle.Fill;
			this.zStart.Margin = new Padding(zStart.Margin.Left, zStart.Margin.Top, 0, zStart.Margin.Bottom);
			this.zStart.ValueChanged += this.startPosition_ValueChanged;


			this.xEndLabel = new TextLabel
			{
				Text = Localization.X,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.xEnd = new DistanceEditBox();
			xEnd.Width = 105;
			this.xEnd.Dock = DockStyle.Fill;
			// End boxes sit in the rightmost column, and the right margin of 8 keeps them off the
			// panel edge.
			this.xEnd.Margin = new Padding(xEnd.Margin.Left, xEnd.Margin.Top, 8, xEnd.Margin.Bottom);
			// As with Start, any one end coordinate change rebuilds End from all three end boxes.
			this.xEnd.ValueChanged += this.endPosition_ValueChanged;

			this.yEndLabel = new TextLabel
			{
				Text = Localization.Y,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.yEnd = new DistanceEditBox();
			yEnd.Width = 105;
			this.yEnd.Dock = DockStyle.Fill;
			this.yEnd.Margin = new Padding(yEnd.Margin.Left, yEnd.Margin.Top, 8, yEnd.Margin.Bottom);
			this.yEnd.ValueChanged += this.endPosition_ValueChanged;

			this.zEndLabel = new TextLabel
			{
				Text = Localization.Z,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8F)
			};
			this.zEnd = new DistanceEditBox();
			zEnd.Width = 105;
			this.zEnd.Dock = DockStyle.Fill;
			this.zEnd.Margin = new Padding(zEnd.Margin.Left, zEnd.Margin.Top, 8, zEnd.Margin.Bottom);
			this.zEnd.ValueChanged += this.endPosition_ValueChanged;
            #endregion
			//#############################################
			// Arrange Dividers
			//#############################################
			divider1 = new RadSeparator
			{
				Height = 1,
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Margin = new Padding(5, 0, 5, 0),

				ThemeName = "Priberix"
			};

			divider2 = new RadSeparator
			{
				Height = 1,
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Margin = new Padding(5, 5, 5, 0),

				ThemeName = "Priberix"
			};

			//#############################################
			// 1st Optional section (basic tab page)
			//#############################################
			this.BasicParametersLayoutPanel = new TableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 4,
				RowCount = 9,

				Anchor =AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
			};


			// nameLabel and name are not declared here, so they come from the base palette; they
			// fill row 0.
			BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
			BasicParametersLayoutPanel.Controls.Add(name, 1, 0);

			// Rows: 0 name, 1 divider, 2 class, 3 divider, 4 heading, 5 to 7 X/Y/Z with start in
			// columns 0 and 1 and end in columns 2 and 3, and 8 an empty spacer.
			BasicParametersLayoutPanel.Controls.Add(divider1, 0, 1);
			BasicParametersLayoutPanel.Controls.Add(classLabel, 0, 2);
			BasicParametersLayoutPanel.Controls.Add(class_, 1, 2);
			BasicParametersLayoutPanel.Controls.Add(divider2, 0, 3);

			// The heading stays in column 0 with no column span, anchored left.
			BasicParametersLayoutPanel.Controls.Add(new RadLabel { Text = "Start/End", Font = new Font(FontFamily.GenericSansSerif, 8F, FontStyle.Bold), Anchor = AnchorStyles.Left }, 0, 4);



			BasicParametersLayoutPanel.Controls.Add(xStartLabel, 0, 5);
			BasicParametersLayoutPanel.Controls.Add(xStart, 1, 5);

			BasicParametersLayoutPanel.Controls.Add(xEndLabel, 2, 5);
			BasicParametersLayoutPanel.Controls.Add(xEnd, 3, 5);


			BasicParametersLayoutPanel.Controls.Add(yStartLabel, 0, 6);
			BasicParametersLayoutPanel.Controls.Add(yStart, 1, 6);

			BasicParametersLayoutPanel.Controls.Add(yEndLabel, 2, 6);
			BasicParametersLayoutPanel.Controls.Add(yEnd, 3, 6);


			BasicParametersLayoutPanel.Controls.Add(zStartLabel, 0, 7);
			BasicParametersLayoutPanel.Controls.Add(zStart, 1, 7);

			BasicParametersLayoutPanel.Controls.Add(zEndLabel, 2, 7);
			BasicParametersLayoutPanel.Controls.Add(zEnd, 3, 7);


			// RowStyles apply by position, so these nine entries must keep the row order: 22 for
			// name, 4 for the divider, 22 for class, 4 for the divider, 22 for the heading, three
			// rows of 22 for X/Y/Z and 10 for the spacer.
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4F));

			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));

			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));

			// Four equal columns of 25% hold a label, a box, a label and a box.
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

			// The dividers span all four columns, so each draws a full-width line.
			BasicParametersLayoutPanel.SetColumnSpan(divider1, 4);
			BasicParametersLayoutPanel.SetColumnSpan(divider2, 4);

			// The name box spans columns 1 to 3, so it is as wide as a start box, an end label and
			// an end box together.
			BasicParametersLayoutPanel.SetColumnSpan(name, 3);



			//#############################################
			// Add layout panels in page views
			//#############################################
			//Mandatory tab page with opened views
			BasicParametersPageViewPage = new RadPageViewPage
			{
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				Margin = new Padding(0,0,0,0),

				ImageAlignment = ContentAlignment.MiddleLeft
			};
			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
			BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

			// ALl collapsable pages are situated in under HotSegmentsWindowPage RadPageView 
			HotSegmentsWindowPage = new RadPageView
			{
				AutoSize = true,

				Margin = new Padding(0,0,0,0),
				Dock = DockStyle.Fill,

				ThemeName = "Priberix",
				ViewMode = PageViewMode.ExplorerBar
			};
			// The page view wraps around its children, so its size follows the table inside the
			// page.
			HotSegmentsWindowPage.ViewElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
			HotSegmentsWindowPage.ViewElement.PositionOffset = new System.Drawing.SizeF(1F, 0F);
			(HotSegmentsWindowPage.GetChildAt(0) as RadPageViewExplorerBarElement).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
			if (BasicParametersPageViewPage.IsContentVisible)
			{
				HotSegmentsWindowPage.SuspendLayout();
			}


			// Hides the view element's header, leaving only the page itself visible.
			HotSegmentsWindowPage.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

			// Add tabPages
			HotSegmentsWindowPage.Pages.Add(BasicParametersPageViewPage);

			// The handlers change the page's arrow icon when the page collapses or expands.
			this.HotSegmentsWindowPage.PageCollapsed += this.HotSegmentsWindowPage_PageCollapsed;
			this.HotSegmentsWindowPage.PageExpanded += this.HotSegmentsWindowPage_PageExpanded;

			// Spans four columns and three rows of the base parameters panel.
			parameters.Controls.Add(this.HotSegmentsWindowPage);
			parameters.SetColumnSpan(HotSegmentsWindowPage, 4);
			parameters.SetRowSpan(HotSegmentsWindowPage, 3);

			this.DoubleBuffered = false;

			// Set filler
			this.Filler = parameters;
			// Disabled last, after every control is attached and Filler is set.
			this.Disable();
		}

		public override Size RecomendedSize
		{
			get
			{
				// Fixed recommended size of 310 by 333.
				return new Size(310, 333);
			}
		}
		public static HotSegmentsWindow Instance
		{
			// Returns the one static instance that was created with the name "hot segments" and
			// the localized title.
			get { return instance; }
		}

		private void HotSegmentsWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			// A collapsed page shows the horizontal arrow, and an expanded page shows the vertical
			// arrow.
			e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}

		private void HotSegmentsWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_vertical;
			HotSegmentsWindowPage.SuspendLayout();
		}

		private void class_ValueChanged(object sender, System.EventArgs e)
		{
			// The old class is taken before assignment so Tracker gets the value from before the
			// edit.
			var current = this.elements.Current;
			var old = current.Class;


			current.Class = this.class_.Value;
			// Writing the stored value back makes the box show what the segment holds after the
			// setter ran, not just what was typed.
			this.class_.Value = current.Class;

			// Records the element kind, the segment index, the property name and the old and new
			// values.
			Tracker.Instance.RecordObject("HotSegment", current.Index, "Class", old, current.Class);
		}

		private void startPosition_ValueChanged(object sender, System.EventArgs e)
		{
			// The handler does nothing when no segment is selected.
			if (this.elements.Current != null)
			{
				var current = this.elements.Current;
				var oldPosition = current.Start;
				// For example, boxes holding 1, 2 and 3 give Start = (1, 2, 3), even if only the Z
				// box changed.
				current.Start = new Vect3(xStart.Value, yStart.Value, zStart.Value);

				var newPosition = current.Start;
				// Reading Start back after the assignment keeps the three boxes equal to the
				// stored vector.
				this.xStart.Value = newPosition.X;
				this.yStart.Value = newPosition.Y;
				this.zStart.Value = newPosition.Z;

				// The old and new Start vectors are both recorded with the segment index.
				Tracker.Instance.RecordObject("HotSegment", current.Index, "Start", oldPosition, newPosition);
			}
		}

		private void endPosition_ValueChanged(object sender, System.EventArgs e)
		{
			if (this.elements.Current != null)
			{
				var current = this.elements.Current;
				var oldPosition = current.End;

				// Same path as Start: build the vector from the three end boxes, store it, then
				// read it back.
				current.End = new Vect3(xEnd.Value, yEnd.Value, zEnd.Value);

				var newPosition = current.End;
				this.xEnd.Value = newPosition.X;
				this.yEnd.Value = newPosition.Y;
				this.zEnd.Value = newPosition.Z;

				// Records under the property name "End".
				Tracker.Instance.RecordObject("HotSegment", current.Index, "End", oldPosition, newPosition);
			}
		}

		protected override ElementList<HotSegment> GetElementList(Model model)
		{
			// The base palette uses this list as the source of the elements it manages.
			return model.HotSegments;
		}

		protected override void ResetParameters()
		{
			// Base reset runs first, and then this window's own controls are cleared.
			base.ResetParameters();

			//#############################################
			// Position
			//#############################################
			this.classLabel.Enabled = false;
			// Uses QuietValue rather than Value, because the ValueChanged handlers react to Value.
			this.class_.QuietValue = 0;
			this.class_.Enabled = false;


			xStart.QuietValue = 0.0;
			yStart.QuietValue = 0.0;
			zStart.QuietValue = 0.0;
			// Disabling the page view covers the whole table that sits inside it.
			HotSegmentsWindowPage.Enabled = false; 
			xEnd.QuietValue = 0.0;
			yEnd.QuietValue = 0.0;
			zEnd.QuietValue = 0.0;
		}

		protected override void UpdateParameters(HotSegment segment)
		{
			// The base update runs first, and then the class and coordinates are copied from the
			// given segment.
			base.UpdateParameters(segment);

			this.classLabel.Enabled = true;
			this.class_.QuietValue = segment.Class;
			this.class_.Enabled = true;
			// One variable holds Start first and End later, so X/Y/Z of each vector go to the
			// matching boxes.
			var position = segment.Start;
			this.xStart.QuietValue = position.X;
			this.yStart.QuietValue = position.Y;
			this.zStart.QuietValue = position.Z;

			// The page view is enabled again here, undoing the disable from ResetParameters.
			this.HotSegmentsWindowPage.Enabled = true;
			position = segment.End;
			this.xEnd.QuietValue = position.X;
			this.yEnd.QuietValue = position.Y;
			this.zEnd.QuietValue = position.Z;
		}
	}
}
