// Stands in for the control library's ribbon bar: its tabs, groups, start menu and quick access toolbar shown with ToolStrips and a TabControl.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// A bar docked at the top of its form: a toolbar with the start menu button, the quick access
	/// items and the help button, above one tab page per command tab holding its groups of items.
	/// It is rebuilt from its collections whenever they change.
	/// </summary>
	public class RadRibbonBar : RadControl
	{
		private readonly ToolStrip top, below;
		private readonly TabControl tabs;
		private bool tabsDirty = true, barDirty = true, building, posted, minimized;
		private ToolStripDropDownButton start;
		private Image startImage;

		public RadRibbonBar()
		{
			CommandTabs = new RadItemCollection();
			QuickAccessToolBarItems = new RadItemCollection();
			StartMenuItems = new RadItemCollection();
			StartMenuRightColumnItems = new RadItemCollection();
			RibbonBarElement = new RadRibbonBarElement(QuickAccessToolBarItems);
			CommandTabs.Changed += MarkDirty;
			QuickAccessToolBarItems.Changed += MarkBarDirty;
			RibbonBarElement.Changed += MarkBarDirty;
			RibbonBarElement.QuickAccessToolBar.MinimizeRibonMenuItem.Text = "Minimize the Ribbon";
			// The ribbon is minimized (tabs without their groups) while this item is Selected; a
			// click checks it and selects it.
			var minimize = RibbonBarElement.QuickAccessToolBar.MinimizeRibonMenuItem;
			minimize.Click += (s, e) => minimize.Selected = minimize.IsChecked;
			minimize.Changed += (s, e) =>
			{
				if (minimize.Selected == minimized) return;
				minimized = minimize.Selected;
				minimize.IsChecked = minimized;
				MarkDirty(this, e);
			};
			ExitButton.Click += (s, e) => { Form form = FindForm(); if (form != null) form.Close(); };
			HelpButton.Text = "Help";
			HelpButton.DisplayStyle = DisplayStyle.Text;

			tabs = new TabControl { Dock = DockStyle.Top };
			below = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, Visible = false, ShowItemToolTips = true };
			top = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, ShowItemToolTips = true };
			Controls.Add(below);
			Controls.Add(tabs);
			Controls.Add(top);
			base.Dock = DockStyle.Top;
		}

		public RadItemCollection CommandTabs { get; private set; }
		public RadItemCollection QuickAccessToolBarItems { get; private set; }
		public RadItemCollection StartMenuItems { get; private set; }
		public RadItemCollection StartMenuRightColumnItems { get; private set; }
		public RadRibbonBarElement RibbonBarElement { get; private set; }
		public RadButtonElement ExitButton { get; } = new RadButtonElement { Text = "Exit" };
		public RadButtonElement OptionsButton { get; } = new RadButtonElement { Text = "Options" };
		public RadButtonElement HelpButton { get; } = new RadButtonElement();
		public RadButtonElement ExpandButton { get; } = new RadButtonElement();
		public bool EnableKeyMap { get; set; }

		public bool ShowHelpButton
		{
			get { return HelpButton.Visibility == ElementVisibility.Visible; }
			set { HelpButton.Visibility = value ? ElementVisibility.Visible : ElementVisibility.Collapsed; }
		}

		public Image StartButtonImage
		{
			get { return startImage; }
			set { startImage = value; MarkBarDirty(this, EventArgs.Empty); }
		}

		/// <summary>The index of the shown command tab.</summary>
		public int SelectedTabIndex
		{
			get { return tabs.SelectedIndex; }
			set { EnsureBuilt(); if (value >= 0 && value < tabs.TabCount) tabs.SelectedIndex = value; }
		}

		/// <summary>Marks the tabs for a rebuild.</summary>
		private void MarkDirty(object sender, EventArgs e)
		{
			tabsDirty = true;
			Later();
		}

		/// <summary>Marks the toolbar (start button, quick access items) for a rebuild.</summary>
		private void MarkBarDirty(object sender, EventArgs e)
		{
			barDirty = true;
			Later();
		}

		/// <summary>
		/// Rebuilds once the current event is over, so a view is never disposed while it raises
		/// the click that changed the items; before the handle exists the next layout rebuilds.
		/// </summary>
		private void Later()
		{
			if (building) return;
			if (!IsHandleCreated)
			{
				PerformLayout();
				return;
			}
			if (posted) return;
			posted = true;
			BeginInvoke((Action)(() => { posted = false; EnsureBuilt(); }));
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			if (!IsHandleCreated) EnsureBuilt();
			base.OnLayout(e);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			EnsureBuilt();
			return new Size(Width, Height);
		}

		private static void Clear(ToolStripItemCollection items)
		{
			var old = new ToolStripItem[items.Count];
			items.CopyTo(old, 0);
			items.Clear();
			foreach (ToolStripItem i in old) i.Dispose();
		}

		private void EnsureBuilt()
		{
			if (!(tabsDirty || barDirty) || building) return;
			building = true;
			SuspendLayout();
			try
			{
				if (barDirty) BuildToolbar();
				if (tabsDirty) BuildTabs();
				barDirty = tabsDirty = false;
			}
			finally
			{
				ResumeLayout(false);
				building = false;
			}
			int height = top.PreferredSize.Height + tabs.Height + (below.Visible ? below.PreferredSize.Height : 0);
			if (Height != height) Height = height;
		}

		private void BuildToolbar()
		{
			Clear(top.Items);
			Clear(below.Items);
			start = new ToolStripDropDownButton { Text = "File", ShowDropDownArrow = false, ToolTipText = "Application menu" };
			if (startImage != null)
			{
				start.Image = new Bitmap(startImage, 22, 22);
				start.ImageScaling = ToolStripItemImageScaling.None;
			}
			FillStartMenu();
			// The start menu is filled again each time it opens, so it shows the items as they are then.
			start.DropDownOpening += (s, e) => FillStartMenu();
			top.Items.Add(start);

			bool isBelow = RibbonBarElement.QuickAccessToolbarBelowRibbon;
			ToolStrip quick = isBelow ? below : top;
			ItemViews.AddViews(quick.Items, QuickAccessToolBarItems, false, false);

			// The customize menu: shows or hides each quick access item, moves the toolbar and
			// minimizes the ribbon.
			var customize = new ToolStripDropDownButton { Text = "▾", ToolTipText = "Customize Quick Access Toolbar", ShowDropDownArrow = false };
			foreach (RadItem item in QuickAccessToolBarItems)
			{
				RadItem shown = item;
				var check = new ToolStripMenuItem(string.IsNullOrEmpty(item.Text) ? item.Name : item.Text) { Checked = item.Visibility == ElementVisibility.Visible };
				check.Click += (s, e) => RibbonBarElement.QuickAccessToolBar.SetItemVisibility(shown, !check.Checked);
				item.Changed += (s, e) => check.Checked = shown.Visibility == ElementVisibility.Visible;
				customize.DropDownItems.Add(check);
			}
			customize.DropDownItems.Add(new ToolStripSeparator());
			var move = new ToolStripMenuItem(isBelow ? "Show Above the Ribbon" : "Show Below the Ribbon");
			move.Click += (s, e) => RibbonBarElement.QuickAccessToolbarBelowRibbon = !RibbonBarElement.QuickAccessToolbarBelowRibbon;
			customize.DropDownItems.Add(move);
			customize.DropDownItems.Add(ItemViews.Create(RibbonBarElement.QuickAccessToolBar.MinimizeRibonMenuItem, true, false));
			quick.Items.Add(customize);
			below.Visible = isBelow;

			ToolStripItem help = ItemViews.Create(HelpButton, false, false);
			help.Alignment = ToolStripItemAlignment.Right;
			top.Items.Add(help);
		}

		private void FillStartMenu()
		{
			Clear(start.DropDownItems);
			ItemViews.AddViews(start.DropDownItems, StartMenuItems, true, false);
			if (StartMenuRightColumnItems.Count > 0)
			{
				start.DropDownItems.Add(new ToolStripSeparator());
				ItemViews.AddViews(start.DropDownItems, StartMenuRightColumnItems, true, false);
			}
			start.DropDownItems.Add(new ToolStripSeparator());
			start.DropDownItems.Add(ItemViews.Create(OptionsButton, true, false));
			start.DropDownItems.Add(ItemViews.Create(ExitButton, true, false));
		}

		private void BuildTabs()
		{
			int selected = tabs.SelectedIndex;
			var old = new TabPage[tabs.TabPages.Count];
			((System.Collections.ICollection)tabs.TabPages).CopyTo(old, 0);
			tabs.TabPages.Clear();
			foreach (TabPage page in old) page.Dispose();
			int groupHeight = 0;
			foreach (RadItem item in CommandTabs)
			{
				var tab = item as RibbonTab;
				if (tab == null) continue;
				tab.Items.Changed -= MarkDirty;
				tab.Items.Changed += MarkDirty;
				tab.Changed -= MarkDirty;
				tab.Changed += MarkDirty;
				var page = new TabPage(tab.Text) { Tag = tab };
				var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
				foreach (RadItem g in tab.Items)
				{
					var group = g as RadRibbonBarGroup;
					if (group == null) continue;
					group.Items.Changed -= MarkDirty;
					group.Items.Changed += MarkDirty;
					var box = new GroupBox { Text = group.Text, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(3, 3, 3, 3) };
					var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, RenderMode = ToolStripRenderMode.System, Dock = DockStyle.None, AutoSize = true, CanOverflow = false, ShowItemToolTips = true, Location = new Point(3, 16) };
					ItemViews.AddViews(strip.Items, group.Items, false, false);
					box.Controls.Add(strip);
					box.MinimumSize = new Size(TextRenderer.MeasureText(group.Text, box.Font).Width + 16, 0);
					box.Visible = group.Visibility == ElementVisibility.Visible;
					flow.Controls.Add(box);
					int itemsHeight = 0;
					foreach (ToolStripItem view in strip.Items) itemsHeight = Math.Max(itemsHeight, view.GetPreferredSize(Size.Empty).Height + view.Margin.Vertical);
					strip.Height = itemsHeight + strip.Padding.Vertical + 2;
					groupHeight = Math.Max(groupHeight, strip.Height + 16 + 10);
				}
				page.Controls.Add(flow);
				tabs.TabPages.Add(page);
			}
			if (selected >= 0 && selected < tabs.TabCount) tabs.SelectedIndex = selected;
			tabs.Visible = tabs.TabCount > 0;
			tabs.Height = !tabs.Visible ? 0 : tabs.ItemSize.Height + 6 + (minimized ? 0 : Math.Max(groupHeight, 40) + 12);
		}
	}
}
