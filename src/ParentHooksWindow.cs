/*
 * Provides a single shared palette window for editing parent hooks, built on ElementPalette
 * specialised to ParentHook. The constructor places a class box, three position boxes and three
 * orientation boxes in a table on a collapsible explorer-bar page, then wires each box to a
 * handler. When the user edits a box, the handler writes the new value into the active model's
 * current hook, copies the stored value back into the boxes, and records the old and new values
 * with Tracker under the "ParentHook" key and the hook's index. In the other direction,
 * ResetParameters and UpdateParameters fill the boxes through QuietValue, either with zeros or
 * with the given hook's values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls;
using Telerik.WinControls.UI;


namespace JallaLin
{
	class ParentHooksWindow : ElementPalette<ParentHook>
	{
		#region Global parent hooks window

		/// <summary>
		/// Created once during type initialisation; the window is reached only through Instance,
		/// because the constructor also runs that way here.
		/// </summary>
		private static readonly ParentHooksWindow instance = new ParentHooksWindow
		{
			Name = "parent_hooks",
			Text = Localization.Parent_hooks
		};

		/// <summary>
		/// Static instance for the parent hooks window
		/// </summary>
		public static ParentHooksWindow Instance
		{
			get { return instance; }
		}

		#endregion

		#region Window content

		/// <summary>
		/// Preferred size for this puller / palette, depending on the sub-arrays of element
		/// </summary>
		public override Size RecomendedSize
		{
			// Fixed at 310 by 333 whatever the current element holds.
			get { return new Size(310, 333); }
		}

		// Basic parameters UI elements

		private readonly TextLabel classLabel = new TextLabel()
		{
			Text = Localization.Class,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		/// <summary>
		/// Only the upper bound is set here; the lower bound is left to IntegerEditBox's own
		/// default.
		/// </summary>
		private readonly IntegerEditBox class_ = new IntegerEditBox
		{
			Maximum = int.MaxValue, Width=90
		};

		// Position and Orientation UI elements

		private readonly TextLabel xLabel = new TextLabel()
		{
			Text = Localization.X,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		/// <summary>
		/// The x, y and z boxes fill their table cells, so the 25% column width controls their size
		/// more than Width does.
		/// </summary>
		private readonly DistanceEditBox x = new DistanceEditBox { Width=105, Dock=DockStyle.Fill };
		private readonly TextLabel yLabel = new TextLabel()
		{
			Text = Localization.Y,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		private readonly DistanceEditBox y = new DistanceEditBox { Width = 105, Dock = DockStyle.Fill };
		private readonly TextLabel zLabel = new TextLabel()
		{
			Text = Localization.Z,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		private readonly DistanceEditBox z = new DistanceEditBox { Width=105, Dock=DockStyle.Fill };

		private readonly TextLabel alpLabel = new TextLabel()
		{
			Text = Localization.Yaw,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		/// <summary>
		/// The alp, bet and gam boxes are labelled yaw, pitch and roll and map to Orientation.X, .Y
		/// and .Z in that order.
		/// </summary>
		private readonly FloatEditBox alp = new FloatEditBox { Suffix = "°", Width = 105, Dock = DockStyle.Fill };
		private readonly TextLabel betLabel = new TextLabel()
		{
			Text = Localization.Pitch,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		private readonly FloatEditBox bet = new FloatEditBox { Suffix = "°", Width = 105, Dock = DockStyle.Fill };
		private readonly TextLabel gamLabel = new TextLabel()
		{
			Text = Localization.Roll,
			Anchor = AnchorStyles.Right,
			Font = new Font(FontFamily.GenericSansSerif, 8)
		};
		private readonly FloatEditBox gam = new FloatEditBox { Suffix = "°", Width = 105, Dock = DockStyle.Fill };

		// UI Containers

		private readonly RadPageView ParentHooksWindowPage = new RadPageView
		{
			AutoSize = true,
			Margin = new Padding(0, 0, 0, 0),
			ThemeName = "Priberix",
			ViewMode = PageViewMode.ExplorerBar,
			Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
		};

		public RadPageViewPage BasicParametersPageViewPage;
		private readonly TableLayoutPanel BasicParametersLayoutPanel;

		/// <summary>
		/// Both dividers span all four columns and sit in 4-pixel rows, separating the name row,
		/// the class row and the position block.
		/// </summary>
		private readonly RadSeparator divider1 = new RadSeparator
		{
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 0, 5, 0),
			ThemeName = "Priberix"
		};
		private readonly RadSeparator divider2 = new RadSeparator
		{
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 5, 5, 0),
			ThemeName = "Priberix"
		};

		/// <summary>
		/// Build the Edit panel interface
		/// </summary>
		public ParentHooksWindow() : base(true)
		{
			// Edit boxes margins and callbacks
			class_.Margin = new Padding(class_.Margin.Left, 2, 0, class_.Margin.Bottom);
			class_.Dock = DockStyle.Fill;
			// All three position boxes share one handler, as do all three orientation boxes,
			// because each handler rebuilds the whole vector from every box at once.
			class_.ValueChanged += class_ValueChanged;
			x.Margin = new Padding(x.Margin.Left, x.Margin.Top, 0, x.Margin.Bottom);
			x.ValueChanged += position_ValueChanged;
			y.Margin = new Padding(y.Margin.Left, y.Margin.Top, 0, y.Margin.Bottom);
			y.ValueChanged += position_ValueChanged;
			z.Margin = new Padding(z.Margin.Left, z.Margin.Top, 0, z.Margin.Bottom);
			z.ValueChanged += position_ValueChanged;
			alp.Margin = new Padding(alp.Margin.Left, alp.Margin.Top, 8, alp.Margin.Bottom);
			alp.ValueChanged += orientation_ValueChanged;
			bet.Margin = new Padding(bet.Margin.Left, bet.Margin.Top, 8, bet.Margin.Bottom);
			bet.ValueChanged += orientation_ValueChanged;
			gam.Margin = new Padding(gam.Margin.Left, gam.Margin.Top, 8, gam.Margin.Bottom);
			gam.ValueChanged += orientation_ValueChanged;

			// The rows are: 0 name, 1 divider, 2 class, 3 divider, 4 heading, 5 to 7 position
			// beside orientation, and 8 a trailing spacer.
			BasicParametersLayoutPanel = new TableLayoutPanel
			{
				AutoSize = true,
				ColumnCount = 4,
				RowCount = 9,
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
			};
			BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
			BasicParametersLayoutPanel.Controls.Add(name, 1, 0);
			BasicParametersLayoutPanel.Controls.Add(divider1, 0, 1);
			BasicParametersLayoutPanel.Controls.Add(classLabel, 0, 2);
			BasicParametersLayoutPanel.Controls.Add(class_, 1, 2);
			BasicParametersLayoutPanel.Controls.Add(divider2, 0, 3);
			BasicParametersLayoutPanel.Controls.Add(new RadLabel
			{
				Text = "Position/Orientation",
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
				Anchor = AnchorStyles.Left
			}, 0, 4);
			BasicParametersLayoutPanel.Controls.Add(xLabel, 0, 5);
			BasicParametersLayoutPanel.Controls.Add(x, 1, 5);
			BasicParametersLayoutPanel.Controls.Add(alpLabel, 2, 5);
			BasicParametersLayoutPanel.Controls.Add(alp, 3, 5);
			BasicParametersLayoutPanel.Controls.Add(yLabel, 0, 6);
			BasicParametersLayoutPanel.Controls.Add(y, 1, 6);
			BasicParametersLayoutPanel.Controls.Add(betLabel, 2, 6);
			BasicParametersLayoutPanel.Controls.Add(bet, 3, 6);
			BasicParametersLayoutPanel.Controls.Add(zLabel, 0, 7);
			BasicParametersLayoutPanel.Controls.Add(z, 1, 7);
			BasicParametersLayoutPanel.Controls.Add(gamLabel, 2, 7);
			BasicParametersLayoutPanel.Controls.Add(gam, 3, 7);
			// Row styles are applied in index order, so this list must match the row numbers used
			// above; the heights 22+4+22+4+22+22+22+22+10 add up to 150 pixels.
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));
			// Four equal 25% columns hold label, box, label, box in the position and orientation
			// rows.
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			BasicParametersLayoutPanel.SetColumnSpan(divider1, 4);
			BasicParametersLayoutPanel.SetColumnSpan(divider2, 4);
			// The name box starts in column 1 and spans to column 3, taking up the rest of its
			// row.
			BasicParametersLayoutPanel.SetColumnSpan(name, 3);

			BasicParametersPageViewPage = new RadPageViewPage
			{
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				Margin = new Padding(0, 0, 0, 0),
				ImageAlignment = ContentAlignment.MiddleLeft
			};
			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
			BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

			// Configuration of the main panel
			ParentHooksWindowPage.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
			ParentHooksWindowPage.ViewElement.PositionOffset = new SizeF(1f, 0f);
			((RadPageViewExplorerBarElement)ParentHooksWindowPage.GetChildAt(0)).ContentSizeMode =
				ExplorerBarContentSizeMode.AutoSizeToBestFit;
			if (BasicParametersPageViewPage.IsContentVisible)
			{
				ParentHooksWindowPage.SuspendLayout();
			}
			// With the header collapsed, the page is shown without the explorer-bar tab strip
			// above it.
			ParentHooksWindowPage.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
			ParentHooksWindowPage.Pages.Add(BasicParametersPageViewPage);

			// Event assignment
			ParentHooksWindowPage.PageCollapsed += ParentHooksWindowPage_PageCollapsed;
			ParentHooksWindowPage.PageExpanded += ParentHooksWindowPage_PageExpanded;

			// External Layout configurations
			parameters.Controls.Add(ParentHooksWindowPage);
			// The page view takes four columns and three rows of the parameters table.
			parameters.SetColumnSpan(ParentHooksWindowPage, 4);
			parameters.SetRowSpan(ParentHooksWindowPage, 3);
			DoubleBuffered = false;
			Filler = parameters;
			Disable();
		}

		/// <summary>
		/// Triggered when the main panel is collapsed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ParentHooksWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			// A horizontal arrow is shown while the page is collapsed, and a vertical one (see
			// PageExpanded) while it is expanded.
			e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}

		/// <summary>
		/// Triggered when the main panel is expanded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ParentHooksWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_vertical;
			ParentHooksWindowPage.SuspendLayout();
		}


		#endregion


		#region Input


		/// <summary>
		/// Reads the model's current hook without a null check, assigns the box value, writes the
		/// stored value back to the box, then records the old and new class.
		/// </summary>
		private void class_ValueChanged(object sender, System.EventArgs e)
		{
			ParentHook cur = Model.Active.ParentHooks.Current;
			int frameOld = cur.Class;
			cur.Class = class_.Value;
			// Copies back whatever Class holds after the assignment, so the box shows the model's
			// value rather than the raw input.
			class_.Value = cur.Class; // For Update
			Tracker.Instance.RecordObject("ParentHook",
				cur.Index, "Class", frameOld, cur.Class);
		}


		/// <summary>
		/// Callback when Position is modified, update model and GUI
		/// </summary>
		private void position_ValueChanged(object sender, System.EventArgs e)
		{
			// The handler does nothing when no hook is current.
			if (Model.Active.ParentHooks.Current != null)
			{
				ParentHook cur = Model.Active.ParentHooks.Current;
				Vect3 pointOld = cur.Position;
				// Builds the vector from all three boxes, so editing only y still writes x and z
				// again; for example, boxes reading 1, 5, 3 store (1, 5, 3).
				cur.Position = new Vect3(x.Value, y.Value, z.Value);
				Vect3 value = cur.Position;
				// The boxes are refreshed from the stored Position, so they match the model after
				// the assignment.
				x.Value = value.X;
				y.Value = value.Y;
				z.Value = value.Z;
				// The Position as it was before the edit is recorded together with the new one.
				Tracker.Instance.RecordObject("ParentHook",
					cur.Index, "Position", pointOld, cur.Position);
			}
		}

		/// <summary>
		/// Callback when orientation is modified, update model and GUI
		/// </summary>
		private void orientation_ValueChanged(object sender, System.EventArgs e)
		{
			ParentHook cur = Model.Active.ParentHooks.Current;
			Vect3 vectorOld = cur.Orientation;
			// Yaw, pitch and roll go into X, Y and Z; a yaw of 90 with the others at 0 gives (90,
			// 0, 0).
			cur.Orientation = new Vect3(alp.Value, bet.Value, gam.Value);
			Vect3 value = cur.Orientation;
			alp.Value = value.X;
			bet.Value = value.Y;
			gam.Value = value.Z;
			Tracker.Instance.RecordObject("ParentHook",
				cur.Index, "Orientation", vectorOld, cur.Orientation);
		}


		#endregion


		/// <summary>
		/// Tells the base palette that its elements are the model's parent hook list.
		/// </summary>
		protected override ElementList<ParentHook> GetElementList(Model model)
		{
			return model.ParentHooks;
		}

		/// <summary>
		/// Clears the window when there is no hook to show: it disables the class controls and the
		/// page and zeroes every box through QuietValue.
		/// </summary>
		protected override void ResetParameters()
		{
			// The base reset runs before the hook-specific controls are cleared.
			base.ResetParameters();

			classLabel.Enabled = false;
			class_.Enabled = false;
			class_.QuietValue = 0;

			ParentHooksWindowPage.Enabled = false;
			x.QuietValue = 0;
			y.QuietValue = 0;
			z.QuietValue = 0;
			alp.QuietValue = 0;
			bet.QuietValue = 0;
			gam.QuietValue = 0;
		}

		/// <summary>
		/// Fills the boxes from the given hook through QuietValue and enables the class controls
		/// and the page, undoing ResetParameters.
		/// </summary>
		protected override void UpdateParameters(ParentHook hook)
		{
			base.UpdateParameters(hook);

			classLabel.Enabled = true;
			class_.Enabled = true;
			class_.QuietValue = hook.Class;

			ParentHooksWindowPage.Enabled = true;
			// Position and orientation are each read once into a local, and its X, Y and Z go to
			// the three matching boxes.
			Vect3 pos = hook.Position;
			x.QuietValue = pos.X;
			y.QuietValue = pos.Y;
			z.QuietValue = pos.Z;
			Vect3 ori = hook.Orientation;
			alp.QuietValue = ori.X;
			bet.QuietValue = ori.Y;
			gam.QuietValue = ori.Z;
		}
	}
}
