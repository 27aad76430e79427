// Stands in for the control library's docking windows, tab strips, floating windows and their event types (Telerik.WinControls.UI.Docking).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;

namespace Telerik.WinControls.UI
{
	public partial class SplitPanel
	{
		private SplitPanelSizeInfo sizeInfo;

		/// <summary>How the container sizes the panel; a change lays the container out again.</summary>
		public SplitPanelSizeInfo SizeInfo
		{
			get
			{
				if (sizeInfo == null)
				{
					sizeInfo = new SplitPanelSizeInfo();
					sizeInfo.Changed += delegate { if (Parent != null) Parent.PerformLayout(); };
				}
				return sizeInfo;
			}
		}

		partial void GetFixedLength(bool sideBySide, ref int length)
		{
			if (sizeInfo != null && sizeInfo.SizeMode == SplitPanelSizeMode.Absolute)
				length = sideBySide ? Math.Max(sizeInfo.AbsoluteSize.Width, sizeInfo.MinimumSize.Width) : Math.Max(sizeInfo.AbsoluteSize.Height, sizeInfo.MinimumSize.Height);
		}
	}
}

namespace Telerik.WinControls.UI.Docking
{
	[Flags]
	public enum AllowedDockPosition { None = 0, Left = 1, Right = 2, Fill = 4, All = Left | Right | Fill }

	[Flags]
	public enum AllowedDockState { Docked = 1, Floating = 2, Hidden = 4, TabbedDocument = 8 }

	public enum DockPosition { Left, Right, Fill }
	public enum DockState { Docked, Floating, Hidden, TabbedDocument }
	public enum DockTransactionType { Float }
	public enum DockType { ToolWindow, Document }
	public enum DockWindowCloseAction { Hide, CloseAndDispose }
	public enum DragDropContext { ToolWindow, ToolTabStrip, DocumentWindow, FloatingWindow }
	public enum SplitPanelSizeMode { Auto, Absolute, Fill }

	/// <summary>A panel's size settings: fixed (Absolute), filling, or shared (Auto).</summary>
	public class SplitPanelSizeInfo
	{
		private Size absoluteSize = new Size(200, 200);
		private Size minimumSize = new Size(25, 25);
		private SplitPanelSizeMode sizeMode = SplitPanelSizeMode.Auto;

		internal event EventHandler Changed;

		public Size AbsoluteSize
		{
			get { return absoluteSize; }
			set { absoluteSize = value; Changed?.Invoke(this, EventArgs.Empty); }
		}

		public Size MinimumSize
		{
			get { return minimumSize; }
			set { minimumSize = value; Changed?.Invoke(this, EventArgs.Empty); }
		}

		public SplitPanelSizeMode SizeMode
		{
			get { return sizeMode; }
			set { sizeMode = value; Changed?.Invoke(this, EventArgs.Empty); }
		}
	}

	public class DockWindowEventArgs : EventArgs
	{
		public DockWindowEventArgs(DockWindow window) { DockWindow = window; }
		public DockWindow DockWindow { get; private set; }
	}

	public class DockWindowCancelEventArgs : CancelEventArgs
	{
		public DockWindowCancelEventArgs(DockWindow window) { NewWindow = window; }
		public DockWindow NewWindow { get; private set; }
	}

	public class DockStateChangingEventArgs : CancelEventArgs
	{
		public DockStateChangingEventArgs(DockWindow window, DockState state) { NewWindow = window; NewDockState = state; }
		public DockWindow NewWindow { get; private set; }
		public DockState NewDockState { get; private set; }
	}

	public class DockTabStripNeededEventArgs : EventArgs
	{
		public DockTabStripNeededEventArgs(DockType type) { DockType = type; }
		public DockType DockType { get; private set; }
		public DockTabStrip Strip { get; set; }
	}

	/// <summary>A finished change of the layout, such as a window being floated.</summary>
	public class DockTransaction
	{
		internal DockTransaction(DockTransactionType type, params DockWindow[] windows)
		{
			TransactionType = type;
			AssociatedWindows = windows;
		}

		public IEnumerable<DockWindow> AssociatedWindows { get; private set; }
		public DockTransactionType TransactionType { get; private set; }
	}

	public class RadDockTransactionEventArgs : EventArgs
	{
		public RadDockTransactionEventArgs(DockTransaction transaction) { Transaction = transaction; }
		public DockTransaction Transaction { get; private set; }
	}

	public class DragDropDockPositionEventArgs : EventArgs
	{
		public AllowedDockPosition AllowedDockPosition { get; set; } = AllowedDockPosition.All;
	}

	public class StateServiceStartingEventArgs : CancelEventArgs
	{
		public StateServiceStartingEventArgs(object context) { Context = context; }
		public object Context { get; private set; }
	}

	public delegate void DockWindowEventHandler(object sender, DockWindowEventArgs e);
	public delegate void DockWindowCancelEventHandler(object sender, DockWindowCancelEventArgs e);
	public delegate void DockStateChangingEventHandler(object sender, DockStateChangingEventArgs e);
	public delegate void DockTabStripNeededEventHandler(object sender, DockTabStripNeededEventArgs e);
	public delegate void RadDockTransactionEventHandler(object sender, RadDockTransactionEventArgs e);
	public delegate void DragDropDockPositionEventHandler(object sender, DragDropDockPositionEventArgs e);
	public delegate void StateServiceStartingEventHandler(object sender, StateServiceStartingEventArgs e);

#pragma warning disable 67
	/// <summary>
	/// Holds the drag-and-drop settings of a RadDock. Windows are moved through their tab menus
	/// and DockState rather than by dragging, so its events are not raised.
	/// </summary>
	public class DragDropService
	{
		public AllowedDockPosition AllowedDockManagerEdges { get; set; } = AllowedDockPosition.All;
		public object Context { get; internal set; }
		public DragDropContext DragDropContext { get; internal set; }
		public object DropAnchor { get; internal set; }

		public event DragDropDockPositionEventHandler PreviewDockPosition;
		public event StateServiceStartingEventHandler Starting;
	}
#pragma warning restore 67

	/// <summary>A window a RadDock places: docked in a tool strip, tabbed as a document, floating or hidden.</summary>
	public class DockWindow : ScrollableControl
	{
		internal RadDock manager;
		internal DockState state = DockState.Docked;
		// The strip the window belongs to while it is hidden or floating too, and the side it was last docked on.
		internal DockTabStrip home;
		internal DockPosition side = DockPosition.Left;
		internal Rectangle floatBounds;
		internal FloatingWindow floating;

		public DockWindow()
		{
			TabStripItem = new RadItem() { Padding = new Padding(6, 2, 6, 2) };
		}

		public AllowedDockState AllowedDockState { get; set; } = AllowedDockState.Docked | AllowedDockState.Floating | AllowedDockState.Hidden | AllowedDockState.TabbedDocument;

		public DockWindowCloseAction CloseAction { get; set; } = DockWindowCloseAction.Hide;

		public RadDock DockManager { get { return manager; } }

		public DockState DockState
		{
			get { return state; }
			set
			{
				if (manager == null) state = value;
				else manager.SetState(this, value, Rectangle.Empty, true);
			}
		}

		/// <summary>The strip that shows the window now (in the dock or in its floating window), or null when hidden.</summary>
		public DockTabStrip DockTabStrip { get { return Parent as DockTabStrip; } }

		public DockTabStrip TabStrip { get { return Parent as DockTabStrip; } }

		public FloatingWindow FloatingParent { get { return floating; } }

		/// <summary>The window's tab; its Text follows the window's and its Padding widens the tab.</summary>
		public RadItem TabStripItem { get; private set; }

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			TabStripItem.Text = Text;
			if (Parent != null) Parent.Invalidate();
			if (floating != null) floating.Text = Text;
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			if (manager != null) manager.Activate(this, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && manager != null) manager.Forget(this);
			base.Dispose(disposing);
		}
	}

	public class ToolWindow : DockWindow
	{
		public ToolWindow()
		{
		}

		/// <summary>Floats the window at the given screen bounds; Rectangle.Empty keeps its last floating bounds.</summary>
		public void Float(Rectangle bounds)
		{
			if (manager != null) manager.SetState(this, DockState.Floating, bounds, true);
		}
	}

	public class TabStripPanel : SplitPanel
	{
	}

	/// <summary>
	/// Shows its windows as tabs along the top with the active one below; the buttons at the right
	/// open the dock-state menu and close the active window. Double-clicking a tab floats it, or
	/// docks a floating one back.
	/// </summary>
	public class DockTabStrip : TabStripPanel
	{
		internal const int HeaderHeight = 22;
		// The windows that call this strip home, in tab order, shown or not.
		internal readonly List<DockWindow> members = new List<DockWindow>();
		private DockWindow active;
		private ContextMenuStrip menu;

		public DockTabStrip()
		{
			DoubleBuffered = true;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public DockWindow ActiveWindow { get { return active; } }

		/// <summary>The windows shown as tabs: the members shown here, then any other child window.</summary>
		internal List<DockWindow> Tabs()
		{
			var tabs = new List<DockWindow>();
			foreach (DockWindow w in members)
				if (w.Parent == this) tabs.Add(w);
			foreach (Control c in Controls)
				if (c is DockWindow && !tabs.Contains((DockWindow)c)) tabs.Add((DockWindow)c);
			return tabs;
		}

		internal void Show(DockWindow window)
		{
			// Mono leaves a window's existing handle unparented when it joins a strip without one.
			if (!IsHandleCreated && Parent != null && Parent.IsHandleCreated) CreateHandle();
			if (window.Parent != this) Controls.Add(window);
			Select(window);
		}

		internal void Remove(DockWindow window)
		{
			if (window.Parent == this) Controls.Remove(window);
			if (active == window)
			{
				List<DockWindow> tabs = Tabs();
				active = tabs.Count > 0 ? tabs[0] : null;
			}
			Changed();
		}

		internal void Select(DockWindow window)
		{
			if (window.Parent == this) active = window;
			Changed();
		}

		private void Changed()
		{
			if (!(this is DocumentTabStrip)) Visible = Tabs().Count > 0;
			PerformLayout();
			Invalidate();
		}

		private Rectangle ContentRectangle
		{
			get { return new Rectangle(1, HeaderHeight, Math.Max(0, Width - 2), Math.Max(0, Height - HeaderHeight - 1)); }
		}

		private Rectangle CloseButton { get { return new Rectangle(Width - 19, 3, 16, 16); } }
		private Rectangle MenuButton { get { return new Rectangle(Width - 37, 3, 16, 16); } }

		private bool ShowsClose
		{
			get { return !(this is DocumentTabStrip) || active == null || active.manager == null || active.manager.ShowDocumentCloseButton; }
		}

		private List<Rectangle> TabRectangles(List<DockWindow> tabs)
		{
			var rects = new List<Rectangle>();
			int room = Math.Max(0, Width - 42), sum = 0;
			var widths = new int[tabs.Count];
			for (int i = 0; i < tabs.Count; i++)
			{
				Padding p = tabs[i].TabStripItem.Padding;
				widths[i] = Math.Max(30, TextRenderer.MeasureText(tabs[i].Text, Font).Width + p.Left + p.Right);
				sum += widths[i];
			}
			int x = 2;
			for (int i = 0; i < tabs.Count; i++)
			{
				int w = sum > room ? room / tabs.Count : widths[i];
				rects.Add(new Rectangle(x, 2, w, HeaderHeight - 2));
				x += w;
			}
			return rects;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			PerformLayout();
		}

		/// <summary>
		/// Shows the active window only once the strip has a handle: under Mono a text box that
		/// becomes visible makes its handle at once and may scroll, which waits on the display
		/// that the splash form's thread reads while the program is being built.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			foreach (Control c in Controls)
			{
				var w = c as DockWindow;
				if (w == null) continue;
				if (w == active) w.Bounds = ContentRectangle;
				w.Visible = w == active && IsHandleCreated;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.FillRectangle(SystemBrushes.ControlDark, 0, 0, Width, HeaderHeight);
			List<DockWindow> tabs = Tabs();
			List<Rectangle> rects = TabRectangles(tabs);
			for (int i = 0; i < tabs.Count; i++)
			{
				Rectangle r = rects[i];
				g.FillRectangle(tabs[i] == active ? SystemBrushes.Window : SystemBrushes.Control, r);
				g.DrawRectangle(SystemPens.ControlDarkDark, r.X, r.Y, r.Width - 1, r.Height);
				Padding p = tabs[i].TabStripItem.Padding;
				Rectangle text = new Rectangle(r.X + p.Left, r.Y, Math.Max(0, r.Width - p.Left - p.Right), r.Height);
				TextRenderer.DrawText(g, tabs[i].Text, Font, text, SystemColors.ControlText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
			}
			if (active == null) return;
			TextRenderer.DrawText(g, "\u25BE", Font, MenuButton, SystemColors.ControlLightLight, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			if (ShowsClose)
				TextRenderer.DrawText(g, "\u00D7", Font, CloseButton, SystemColors.ControlLightLight, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			g.DrawRectangle(SystemPens.ControlDarkDark, 0, HeaderHeight - 1, Width - 1, Height - HeaderHeight);
		}

		private DockWindow TabAt(Point p)
		{
			List<DockWindow> tabs = Tabs();
			List<Rectangle> rects = TabRectangles(tabs);
			for (int i = 0; i < tabs.Count; i++)
				if (rects[i].Contains(p)) return tabs[i];
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || active == null || active.manager == null) return;
			RadDock dock = active.manager;
			if (CloseButton.Contains(e.Location) && ShowsClose)
				dock.CloseWindow(active);
			else if (MenuButton.Contains(e.Location))
				ShowMenu(active, e.Location);
			else
			{
				DockWindow w = TabAt(e.Location);
				if (w != null) dock.ActiveWindow = w;
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			DockWindow w = TabAt(e.Location);
			if (w == null || w.manager == null) return;
			if (w.state != DockState.Floating && (w.AllowedDockState & AllowedDockState.Floating) != 0)
				w.manager.SetState(w, DockState.Floating, Rectangle.Empty, true);
			else if (w.state == DockState.Floating)
				w.DockState = (w.AllowedDockState & AllowedDockState.Docked) != 0 ? DockState.Docked : DockState.TabbedDocument;
		}

		private void ShowMenu(DockWindow window, Point location)
		{
			if (menu == null) menu = new ContextMenuStrip();
			menu.Items.Clear();
			AddMenuItem(window, "Floating", DockState.Floating, AllowedDockState.Floating);
			AddMenuItem(window, "Docked", DockState.Docked, AllowedDockState.Docked);
			AddMenuItem(window, "Tabbed document", DockState.TabbedDocument, AllowedDockState.TabbedDocument);
			menu.Items.Add("Close", null, delegate { if (window.manager != null) window.manager.CloseWindow(window); });
			menu.Show(this, location);
		}

		private void AddMenuItem(DockWindow window, string text, DockState state, AllowedDockState allowed)
		{
			if ((window.AllowedDockState & allowed) == 0 || window.state == state) return;
			menu.Items.Add(text, null, delegate
			{
				if (window.manager != null) window.manager.SetState(window, state, Rectangle.Empty, true);
			});
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && menu != null) menu.Dispose();
			base.Dispose(disposing);
		}
	}

	public class ToolTabStrip : DockTabStrip
	{
		public ToolTabStrip()
		{
		}
	}

	public class DocumentTabStrip : DockTabStrip
	{
		public DocumentTabStrip()
		{
		}
	}

	/// <summary>The dock's middle area, holding the document tab strip.</summary>
	public class DocumentContainer : RadSplitContainer
	{
		public DocumentContainer()
		{
		}
	}

	/// <summary>
	/// A form holding one floating window. Its first control is a container whose first control
	/// is the tab strip showing the window. Closing it closes the window through the dock.
	/// </summary>
	public class FloatingWindow : Form
	{
		private readonly DockWindow window;
		internal readonly ToolTabStrip strip = new ToolTabStrip();
		internal bool closingByDock;

		internal FloatingWindow(DockWindow window, Rectangle bounds)
		{
			this.window = window;
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Text = window.Text;
			Bounds = bounds;
			var container = new RadSplitContainer() { Dock = DockStyle.Fill };
			container.Controls.Add(strip);
			Controls.Add(container);
			strip.Show(window);
		}

		/// <summary>
		/// The tab strip's header sits inside the client area, where the library's floating window
		/// has it in its caption: a client size asked for is the window's size plus the strip's border.
		/// </summary>
		protected override void SetClientSizeCore(int x, int y)
		{
			base.SetClientSizeCore(x, y + DockTabStrip.HeaderHeight - 1);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			if (WindowState == FormWindowState.Normal && !closingByDock) window.floatBounds = Bounds;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (WindowState == FormWindowState.Normal && !closingByDock) window.floatBounds = Bounds;
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			if (window.manager != null) window.manager.Activate(window, false);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (closingByDock || e.CloseReason != CloseReason.UserClosing || window.manager == null) return;
			e.Cancel = true;
			// Closed once the title bar's button is done with this form, which closing disposes.
			BeginInvoke((Action)(() => { if (window.manager != null) window.manager.CloseWindow(window); }));
		}
	}
}
