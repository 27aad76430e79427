/*
 * Provides the single editor window for child hooks: a class number, a position, three angles
 * shown as yaw, pitch and roll, and two move checkboxes. The constructor lays these out in a
 * four-column grid on one collapsible page inside the inherited parameters panel, then starts
 * disabled. When an element is chosen, UpdateParameters fills the editors through their Quiet
 * setters; ResetParameters clears and disables them. Each edit handler takes the old value from
 * elements.Current, writes the new one, copies back what the hook stored into the editors, and
 * passes old and new values to Tracker.
 */
using System.Drawing;
using System.Windows.Forms;
using JallaLin.UI;
using JallaLin.Resources;
using Telerik.WinControls.UI;
using CheckBox = JallaLin.UI.CheckBox;

namespace JallaLin
{
	class ChildHooksWindow : ElementPalette<ChildHook>
	{
		/// <summary>
		/// Built once when the type is first used; Instance hands out this object, so all callers
		/// share one window and one set of editors.
		/// </summary>
		static readonly ChildHooksWindow instance = new ChildHooksWindow() { Name = "child_hooks", Text = Localization.Child_hooks};

		readonly TextLabel classLabel = new TextLabel() { Text = Localization.Class, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		/// <summary>
		/// Only the upper bound is raised, to int.MaxValue; the lower bound is whatever
		/// IntegerEditBox has by default.
		/// </summary>
		readonly IntegerEditBox class_ = new IntegerEditBox() {
			Maximum = int.MaxValue,
		};

		readonly TextLabel xLabel     = new TextLabel() { Text = Localization.X, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		readonly DistanceEditBox x = new DistanceEditBox();
		
		readonly TextLabel yLabel     = new TextLabel() { Text = Localization.Y, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		readonly DistanceEditBox y = new DistanceEditBox();
		
		readonly TextLabel zLabel     = new TextLabel() { Text = Localization.Z, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		readonly DistanceEditBox z = new DistanceEditBox();
		
		readonly TextLabel alpLabel = new TextLabel() { Text = Localization.Yaw, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		/// <summary>
		/// The angle boxes carry a degree suffix. Their values go into and come out of the X, Y and
		/// Z parts of the hook's Orientation vector.
		/// </summary>
		readonly FloatEditBox alp = new FloatEditBox { Suffix = "°" };
		
		readonly TextLabel betLabel = new TextLabel() { Text = Localization.Pitch, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		readonly FloatEditBox bet = new FloatEditBox { Suffix = "°" };
		
		readonly TextLabel gamLabel = new TextLabel() { Text = Localization.Roll, Anchor = AnchorStyles.Right, Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F) };
		readonly FloatEditBox gam = new FloatEditBox { Suffix = "°" };
		
		readonly CheckBox xMoves = new CheckBox() { Text = Localization.X_moves, CheckAlignment = ContentAlignment.MiddleRight };
		readonly CheckBox yMoves = new CheckBox() { Text = Localization.Y_moves, CheckAlignment = ContentAlignment.MiddleRight };
		
		/// <summary>
		/// Hosts the single Basic Parameters page and is added to the inherited parameters panel at
		/// the end of the constructor.
		/// </summary>
		readonly RadPageView ChildHooksWindowPage;
		public RadPageViewPage BasicParametersPageViewPage;
		readonly TableLayoutPanel BasicParametersLayoutPanel;
		/// <summary>
		/// All three dividers are later set to span all four grid columns. Only divider1 has a zero
		/// top margin; the other two keep 5 pixels above.
		/// </summary>
		readonly RadSeparator divider1 = new RadSeparator() { Height = 1, Anchor = (AnchorStyles.Left | AnchorStyles.Right), Margin=new System.Windows.Forms.Padding(5, 0, 5, 0), ThemeName = "Priberix" };
		readonly RadSeparator divider2 = new RadSeparator() { Height = 1, Anchor = (AnchorStyles.Left | AnchorStyles.Right), Margin=new System.Windows.Forms.Padding(5, 5, 5, 0), ThemeName = "Priberix" };
		readonly RadSeparator divider3 = new RadSeparator() { Height = 1, Anchor = (AnchorStyles.Left | AnchorStyles.Right), Margin=new System.Windows.Forms.Padding(5, 5, 5, 0), ThemeName = "Priberix" };

		public ChildHooksWindow() : base(true)
		{
			// --- options tab ---
			class_.ValueChanged += class_ValueChanged;
			class_.Width = 90;
			// The right margin is cleared so the class box fills its cell up to the next column.
			class_.Margin = new System.Windows.Forms.Padding(class_.Margin.Left, 2, 0, class_.Margin.Bottom);
			class_.Dock = DockStyle.Fill;
			x.ValueChanged += position_ValueChanged;
			x.Width = 105;
			x.Dock = DockStyle.Fill;
			x.Margin = new System.Windows.Forms.Padding(x.Margin.Left, x.Margin.Top, 0, x.Margin.Bottom);
			y.ValueChanged += position_ValueChanged;
			y.Width = 105;
			y.Dock = DockStyle.Fill;
			y.Margin = new System.Windows.Forms.Padding(y.Margin.Left, y.Margin.Top, 0, y.Margin.Bottom);
			z.ValueChanged += position_ValueChanged;
			z.Width = 105;
			z.Dock = DockStyle.Fill;
			z.Margin = new System.Windows.Forms.Padding(z.Margin.Left, z.Margin.Top, 0, z.Margin.Bottom);
			alp.ValueChanged += orientation_ValueChanged;
			alp.Width = 90;
			alp.Dock = DockStyle.Fill;
			// The angle boxes keep an 8-pixel right margin instead, because they sit in the last
			// column against the panel edge.
			alp.Margin = new System.Windows.Forms.Padding(alp.Margin.Left, alp.Margin.Top, 8, alp.Margin.Bottom);
			bet.ValueChanged += orientation_ValueChanged;
			bet.Width = 90;
			bet.Dock = DockStyle.Fill;
			bet.Margin = new System.Windows.Forms.Padding(bet.Margin.Left, bet.Margin.Top, 8, bet.Margin.Bottom);
			gam.ValueChanged += orientation_ValueChanged;
			gam.Width = 90;
			gam.Dock = DockStyle.Fill;
			gam.Margin = new System.Windows.Forms.Padding(gam.Margin.Left, gam.Margin.Top, 8, gam.Margin.Bottom);
			xMoves.ToggleStateChanged += xMoves_ToggleStateChanged;
			yMoves.ToggleStateChanged += yMoves_ToggleStateChanged;
			// Grid layout: column 0 holds labels, column 1 holds the name, class and position
			// boxes, column 2 holds the angle labels and column 3 the angle boxes. Rows 0 to 11
			// run top to bottom.
			BasicParametersLayoutPanel = new System.Windows.Forms.TableLayoutPanel()
			{
				AutoSize = true,
				ColumnCount = 4, RowCount = 12,
				Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
			};
			// nameLabel and name are not declared here; they are inherited and are placed in the
			// first row.
			BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
			BasicParametersLayoutPanel.Controls.Add(name, 1, 0);
			BasicParametersLayoutPanel.Controls.Add(divider1, 0, 1);
			BasicParametersLayoutPanel.Controls.Add(classLabel, 0, 2);
			BasicParametersLayoutPanel.Controls.Add(class_, 1, 2);
			BasicParametersLayoutPanel.Controls.Add(divider2, 0, 3);
			// Section headings go in column 0 and are not set to span, so their text must fit the
			// first column or the grid's sizing.
			BasicParametersLayoutPanel.Controls.Add(new RadLabel(){ Text = "Position/Orientation", Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F, FontStyle.Bold), Anchor = AnchorStyles.Left }, 0, 4);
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
			BasicParametersLayoutPanel.Controls.Add(divider3, 0, 8);
			BasicParametersLayoutPanel.Controls.Add(new RadLabel(){ Text = "Constraints", Font = new Font(System.Drawing.FontFamily.GenericSansSerif, 8F, FontStyle.Bold), Anchor = AnchorStyles.Left}, 0, 9);
			// The two constraint checkboxes share row 10, in columns 1 and 2, with their checks
			// aligned to the right.
			BasicParametersLayoutPanel.Controls.Add(xMoves, 1, 10);
			BasicParametersLayoutPanel.Controls.Add(yMoves, 2, 10);
			// The twelve row styles are applied in row order. Content rows get 22 pixels and
			// divider rows 1, 3 and 8 get 4 pixels. The last row, 11, gets 10 pixels and holds no
			// control, so it only adds bottom spacing.
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
			// Four equal 25 percent columns, so the label and box pairs share the width evenly.
			BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			BasicParametersLayoutPanel.SetColumnSpan(divider1, 4);
			BasicParametersLayoutPanel.SetColumnSpan(divider2, 4);
			BasicParametersLayoutPanel.SetColumnSpan(divider3, 4);
			// The name box spans columns 1 to 3, giving it the full width to the right of its
			// label.
			BasicParametersLayoutPanel.SetColumnSpan(name, 3);
			BasicParametersPageViewPage = new RadPageViewPage
			{
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				Margin = new System.Windows.Forms.Padding(0, 0,  0, 0),
				ImageAlignment = ContentAlignment.MiddleLeft,
			};
			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
			BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;


			// --- child hooks window ---
			ChildHooksWindowPage = new RadPageView()
			{
				AutoSize = true,
				Margin = new System.Windows.Forms.Padding(0, 0, 0, 0),
				Dock = DockStyle.Fill,
				ThemeName = "Priberix",
				ViewMode = PageViewMode.ExplorerBar
			};

			// The view element wraps its children, and the explorer bar below sizes content to
			// best fit, so the window height follows the page content.
			ChildHooksWindowPage.ViewElement.AutoSizeMode = Telerik.WinControls.RadAutoSizeMode.WrapAroundChildren;
			ChildHooksWindowPage.ViewElement.PositionOffset = new SizeF(1, 0);
			((RadPageViewExplorerBarElement)ChildHooksWindowPage.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;

			if (BasicParametersPageViewPage.IsContentVisible)
			{
				ChildHooksWindowPage.SuspendLayout();
			}
			// The header of the page view is collapsed.
			ChildHooksWindowPage.ViewElement.Header.Visibility = Telerik.WinControls.ElementVisibility.Collapsed;

			// --- add tabs ---
			ChildHooksWindowPage.Pages.Add(BasicParametersPageViewPage);

			// === interactions ===
			ChildHooksWindowPage.PageCollapsed += ChildHooksWindowPage_PageCollapsed;
			ChildHooksWindowPage.PageExpanded += ChildHooksWindowPage_PageExpanded;

			// The page view covers four columns and three rows of the inherited parameters table.
			parameters.Controls.Add(ChildHooksWindowPage);
			parameters.SetColumnSpan(ChildHooksWindowPage, 4);
			parameters.SetRowSpan(ChildHooksWindowPage, 3);
			DoubleBuffered = false;

			// The parameters panel is handed to the inherited Filler property.
			Filler = parameters;

			// Starts disabled; the editors come into use once an element is selected and
			// UpdateParameters runs.
			Disable();
		}

		public static ChildHooksWindow Instance
		{
			get { return instance; }
		}

		void ChildHooksWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			// Collapsing shows the horizontal arrow icon and expanding shows the vertical one, so
			// the icon tracks the page state.
			e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}

		void ChildHooksWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_vertical;
			ChildHooksWindowPage.SuspendLayout();
		}

		/// <summary>
		/// Fixed size of 310 by 381, returned through the inherited override.
		/// </summary>
		public override Size RecomendedSize { get { return new Size(310, 381); } }

		void class_ValueChanged(object sender, System.EventArgs e)
		{
			// Takes elements.Current without a null check; the old class is captured before the
			// write so the Tracker entry carries both values.
			var hook = elements.Current;

			var oldClass = hook.Class;
			hook.Class = class_.Value;
			// Copies back the value the hook actually kept, so the box shows the stored class
			// rather than the raw input.
			class_.Value = hook.Class;
			Tracker.Instance.RecordObject("ChildHook", hook.Index, "Class", oldClass, hook.Class);
		}

		void position_ValueChanged(object sender, System.EventArgs e)
		{
			// Does nothing when no element is current, for example when the box changes while the
			// editors are reset.
			if (elements.Current != null)
			{
				var hook = elements.Current;
				var oldPosition = hook.Position;
				// Builds the vector from all three boxes. Changing x to 5 while y and z show 1 and
				// 2 stores (5, 1, 2), even though only x was edited.
				hook.Position = new Vect3(x.Value, y.Value, z.Value);
				Vect3 p = hook.Position;
				// The boxes are refilled from the hook's stored Position, so they match what the
				// hook kept after its setter ran.
				x.Value = p.X;
				y.Value = p.Y;
				z.Value = p.Z;
				Tracker.Instance.RecordObject("ChildHook", hook.Index, "Position", oldPosition, hook.Position);
			}
		}

		void orientation_ValueChanged(object sender, System.EventArgs e)
		{
			var hook = elements.Current;
			var oldOrientation = hook.Orientation;
			// Yaw, pitch and roll go into the X, Y and Z parts of Orientation, in that order. The
			// vector read back below is both shown in the boxes and recorded as the new value.
			hook.Orientation = new Vect3(alp.Value, bet.Value, gam.Value);
			Vect3 o = hook.Orientation;
			alp.Value = o.X;
			bet.Value = o.Y;
			gam.Value = o.Z;
			Tracker.Instance.RecordObject("ChildHook", hook.Index, "Orientation", oldOrientation, o);
		}

		void xMoves_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs e)
		{
			var hook = elements.Current;

			var oldXMoves = hook.XMoves;
			// Only the On state counts as true; any other toggle state stores false.
			hook.XMoves = e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			// The checkbox is set back from the stored flag through QuietToggleState, the same
			// setter UpdateParameters uses.
			xMoves.QuietToggleState = hook.XMoves ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			Tracker.Instance.RecordObject("ChildHook", hook.Index, "XMoves", oldXMoves, hook.XMoves);
		}

		void yMoves_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs e)
		{
			var hook = elements.Current;

			var oldYMoves = hook.YMoves;
			// Same steps as the X handler, applied to YMoves.
			hook.YMoves = e.ToggleState == Telerik.WinControls.Enumerations.ToggleState.On;
			yMoves.QuietToggleState = hook.YMoves ? Telerik.WinControls.Enumerations.ToggleState.On : Telerik.WinControls.Enumerations.ToggleState.Off;
			Tracker.Instance.RecordObject("ChildHook", hook.Index, "YMoves", oldYMoves, hook.YMoves);
		}

		protected override ElementList<ChildHook> GetElementList(Model model)
		{
			// Supplies the model's child hook list as the collection this window edits.
			return model.ChildHooks;
		}

		protected override void ResetParameters()
		{
			// The base reset runs first. Then every editor here is zeroed or unchecked through its
			// Quiet setter, and the class box and page view are disabled.
			base.ResetParameters();
			classLabel.Enabled = false; class_.Enabled = false; class_.QuietValue = 0;
			ChildHooksWindowPage.Enabled = false;

			x.QuietValue = 0; y.QuietValue = 0; z.QuietValue = 0;
			alp.QuietValue = 0; bet.QuietValue = 0; gam.QuietValue = 0;
			xMoves.QuietToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
			yMoves.QuietToggleState = Telerik.WinControls.Enumerations.ToggleState.Off;
		}

		protected override void UpdateParameters(ChildHook hook)
		{
			// The base update runs first. Then the page is enabled and every editor is filled from
			// the hook through its Quiet setter, mapping the X, Y and Z of Position and
			// Orientation onto the matching boxes.
			base.UpdateParameters(hook);
			classLabel.Enabled = true; class_.Enabled = true; class_.QuietValue = hook.Class;
			ChildHooksWindowPage.Enabled = true;

			Vect3 p = hook.Position;
			x.QuietValue = p.X; y.QuietValue = p.Y; z.QuietValue = p.Z;
			Vect3 o = hook.Orientation;
			alp.QuietValue = o.X; bet.QuietValue = o.Y; gam.QuietValue = o.Z;
			xMoves.QuietToggleState = hook.XMoves? Telerik.WinControls.Enumerations.ToggleState.On: Telerik.WinControls.Enumerations.ToggleState.Off;
			yMoves.QuietToggleState = hook.YMoves? Telerik.WinControls.Enumerations.ToggleState.On: Telerik.WinControls.Enumerations.ToggleState.Off;
		}
	}
}
