// Stands in for the control library's page view: pages stacked with collapsible headers (explorer bar) or shown one at a time under tabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
	public enum PageViewMode { Strip, Stack, Outlook, ExplorerBar, Backstage }
	public enum ExplorerBarContentSizeMode { FixedLength, AutoSizeToBestFit, EqualLength }

	public class RadPageViewLabelElement : LightVisualElement
	{
	}

	public class RadPageViewElement : RadItem
	{
		public RadPageViewLabelElement Header { get; } = new RadPageViewLabelElement();
		public int ItemSpacing { get; set; }
		public SizeF PositionOffset { get; set; }
	}

	public class RadPageViewExplorerBarElement : RadPageViewElement
	{
		/// <summary>
		/// ContentSizeMode is only stored: Arrange always sizes each page to its content's best
		/// fit, whereas the control library sizes pages differently under FixedLength and
		/// EqualLength.
		/// </summary>
		public ExplorerBarContentSizeMode ContentSizeMode { get; set; }
	}

	public class RadPageViewEventArgs : EventArgs
	{
		public RadPageViewEventArgs(RadPageViewPage page) { Page = page; }

		public RadPageViewPage Page { get; private set; }
	}

	/// <summary>The pages of a page view, in the order of its controls.</summary>
	public class RadPageViewPageCollection : IEnumerable<RadPageViewPage>
	{
		private readonly RadPageView owner;

		internal RadPageViewPageCollection(RadPageView owner) { this.owner = owner; }

		internal List<RadPageViewPage> List
		{
			get
			{
				var list = new List<RadPageViewPage>();
				foreach (Control c in owner.Controls)
					if (c is RadPageViewPage) list.Add((RadPageViewPage)c);
				return list;
			}
		}

		public RadPageViewPage this[int index] { get { return List[index]; } }
		public int Count { get { return List.Count; } }

		public void Add(RadPageViewPage page) { owner.Controls.Add(page); }
		public void Remove(RadPageViewPage page) { owner.Controls.Remove(page); }
		public int IndexOf(RadPageViewPage page) { return List.IndexOf(page); }

		public IEnumerator<RadPageViewPage> GetEnumerator() { return List.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
	}

	/// <summary>
	/// A page: in explorer-bar mode it draws a header with its image and text at its top, and a
	/// click on the header shows or hides its content.
	/// </summary>
	public class RadPageViewPage : Panel
	{
		internal const int HeaderHeight = 24;
		private bool contentVisible = true;
		private Image image;

		public RadPageViewPage()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public RadPageViewPage(string text) : this() { Text = text; }

		internal RadPageView Owner { get { return Parent as RadPageView; } }

		internal bool ShowsHeader { get { return Owner != null && Owner.ViewMode == PageViewMode.ExplorerBar; } }

		public Image Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		public ContentAlignment ImageAlignment { get; set; } = ContentAlignment.MiddleLeft;

		public string Title { get { return Text; } set { Text = value; } }

		public bool IsContentVisible
		{
			get { return contentVisible; }
			set
			{
				if (contentVisible == value) return;
				contentVisible = value;
				foreach (Control c in Controls) c.Visible = value;
				if (Owner != null) Owner.OnContentVisibleChanged(this);
			}
		}

		public override Rectangle DisplayRectangle
		{
			get
			{
				Rectangle r = base.DisplayRectangle;
				if (!ShowsHeader) return r;
				return new Rectangle(r.X, r.Y + HeaderHeight, r.Width, Math.Max(0, r.Height - HeaderHeight));
			}
		}

		/// <summary>The height of the content at its best fit.</summary>
		internal int ContentHeight
		{
			get
			{
				int h = 0;
				foreach (Control c in Controls)
					h += (c.AutoSize || c.Dock == DockStyle.Fill ? c.GetPreferredSize(new Size(Width, 0)).Height : c.Height) + c.Margin.Vertical;
				return h + Padding.Vertical;
			}
		}

		/// <summary>Places the content under the header, one child under the other across the width.</summary>
		internal void ArrangeContent()
		{
			Rectangle area = DisplayRectangle;
			int y = area.Top + Padding.Top;
			foreach (Control c in Controls)
			{
				if (!c.Visible) continue;
				int h = c.AutoSize || c.Dock == DockStyle.Fill ? c.GetPreferredSize(new Size(area.Width, 0)).Height : c.Height;
				if (c.Dock == DockStyle.Fill && Controls.Count == 1 && !ShowsHeader) h = Math.Max(h, area.Height - Padding.Vertical);
				c.Bounds = new Rectangle(area.Left + Padding.Left + c.Margin.Left, y + c.Margin.Top, Math.Max(0, area.Width - Padding.Horizontal - c.Margin.Horizontal), h);
				y += h + c.Margin.Vertical;
			}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			ArrangeContent();
		}

		protected override void OnResize(EventArgs eventargs)
		{
			base.OnResize(eventargs);
			ArrangeContent();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.Visible = contentVisible;
			e.Control.SizeChanged += Content_SizeChanged;
			if (Owner != null) Owner.Arrange();
		}

		private void Content_SizeChanged(object sender, EventArgs e)
		{
			if (Owner != null && ShowsHeader) Owner.Arrange();
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(proposedSize.Width, (ShowsHeader ? HeaderHeight : 0) + (contentVisible ? ContentHeight : 0));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (!ShowsHeader) return;
			var header = new Rectangle(0, 0, Width, HeaderHeight);
			using (var brush = new SolidBrush(ControlPaint.Dark(BackColor.A == 0 ? SystemColors.Control : BackColor, 0.05f)))
				e.Graphics.FillRectangle(brush, header);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, HeaderHeight - 1);
			int x = 4;
			if (image != null)
			{
				e.Graphics.DrawImage(image, x, (HeaderHeight - Math.Min(image.Height, HeaderHeight - 4)) / 2, Math.Min(image.Width, HeaderHeight - 4), Math.Min(image.Height, HeaderHeight - 4));
				x += HeaderHeight;
			}
			else
			{
				string sign = contentVisible ? "▾" : "▸";
				TextRenderer.DrawText(e.Graphics, sign, Font, new Rectangle(x, 0, 16, HeaderHeight), ForeColor, TextFormatFlags.VerticalCenter);
				x += 16;
			}
			TextRenderer.DrawText(e.Graphics, Text, new Font(Font, FontStyle.Bold), new Rectangle(x, 0, Width - x, HeaderHeight), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
			if (Owner != null) Owner.Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (ShowsHeader && e.Button == MouseButtons.Left && e.Y < HeaderHeight) IsContentVisible = !IsContentVisible;
		}
	}

	/// <summary>
	/// Shows its pages: in explorer-bar mode stacked one under the other, each collapsible by its
	/// header; otherwise one at a time under a row of tabs.
	/// </summary>
	public class RadPageView : RadControl
	{
		private const int TabHeight = 24;
		private PageViewMode mode;
		private RadPageViewPage selected;
		private readonly List<Rectangle> tabRects = new List<Rectangle>();

		public RadPageView()
		{
			Pages = new RadPageViewPageCollection(this);
			ViewElement = new RadPageViewExplorerBarElement();
			RootElement.Children.Add(ViewElement);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
			Size = new Size(400, 300);
		}

		public RadPageViewPageCollection Pages { get; private set; }
		public RadPageViewElement ViewElement { get; private set; }

		/// <summary>
		/// Only ExplorerBar has its own layout here. Strip, Stack, Outlook and Backstage all show
		/// one page under a row of text tabs, whereas the control library gives each of these modes
		/// its own look.
		/// </summary>
		public PageViewMode ViewMode
		{
			get { return mode; }
			set
			{
				mode = value;
				AutoScroll = mode == PageViewMode.ExplorerBar;
				foreach (RadPageViewPage page in Pages) page.Invalidate();
				Arrange();
			}
		}

		public RadPageViewPage SelectedPage
		{
			get { return selected; }
			set
			{
				if (selected == value) return;
				selected = value;
				Arrange();
				SelectedPageChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler<RadPageViewEventArgs> PageCollapsed;
		public event EventHandler<RadPageViewEventArgs> PageExpanded;
		public event EventHandler SelectedPageChanged;

		internal void OnContentVisibleChanged(RadPageViewPage page)
		{
			Arrange();
			if (page.IsContentVisible) PageExpanded?.Invoke(this, new RadPageViewEventArgs(page));
			else PageCollapsed?.Invoke(this, new RadPageViewEventArgs(page));
			if (AutoSize && Parent != null) Parent.PerformLayout();
		}

		/// <summary>Places the pages; done here rather than in OnLayout, which callers leave suspended.</summary>
		internal void Arrange()
		{
			var pages = Pages.List;
			if (mode == PageViewMode.ExplorerBar)
			{
				int y = AutoScrollPosition.Y, width = ClientSize.Width;
				foreach (RadPageViewPage page in pages)
				{
					page.Dock = DockStyle.None;
					page.Visible = true;
					int h = page.GetPreferredSize(new Size(width, 0)).Height;
					page.Bounds = new Rectangle(0, y, width, h);
					page.ArrangeContent();
					y += h + ViewElement.ItemSpacing;
				}
				AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
				return;
			}
			if (selected == null || !pages.Contains(selected)) selected = pages.Count > 0 ? pages[0] : null;
			foreach (RadPageViewPage page in pages)
			{
				page.Dock = DockStyle.None;
				page.Bounds = new Rectangle(0, TabHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - TabHeight));
				page.Visible = page == selected;
				page.ArrangeContent();
			}
			Invalidate();
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			int h = mode == PageViewMode.ExplorerBar ? 0 : TabHeight;
			foreach (RadPageViewPage page in Pages.List)
				h += mode == PageViewMode.ExplorerBar ? page.GetPreferredSize(new Size(Width, 0)).Height + ViewElement.ItemSpacing : 0;
			if (mode != PageViewMode.ExplorerBar && selected != null) h += selected.ContentHeight;
			return new Size(Width, h);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			Arrange();
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			Arrange();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (e.Control == selected) selected = null;
			Arrange();
		}

		/// <summary>
		/// The tabs show only each page's text, with no image, and a page's Image is drawn only in
		/// explorer-bar headers. Tabs that do not fit the width are cut off here, whereas the
		/// control library shows page images on the strip's tabs.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			tabRects.Clear();
			if (mode == PageViewMode.ExplorerBar) return;
			int x = 2;
			foreach (RadPageViewPage page in Pages.List)
			{
				int w = TextRenderer.MeasureText(page.Text, Font).Width + 16;
				var r = new Rectangle(x, 2, w, TabHeight - 2);
				tabRects.Add(r);
				if (page == selected) e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, r);
				e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
				TextRenderer.DrawText(e.Graphics, page.Text, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				x += w + 2;
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			var pages = Pages.List;
			for (int i = 0; i < tabRects.Count && i < pages.Count; i++)
				if (tabRects[i].Contains(e.Location)) SelectedPage = pages[i];
		}
	}
}
