// Stands in for the control library's docking manager RadDock (Telerik.WinControls.UI.Docking): places, floats, hides and closes windows and saves and loads their layout as XML.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace Telerik.WinControls.UI.Docking
{
	/// <summary>
	/// Lays out tool strips in a column along each side, edge first, with the main document
	/// container between them; the gaps beside the strips can be dragged to resize them. A strip
	/// is hidden while none of its windows is shown, and keeps them so they can dock back into it.
	/// </summary>
	public class RadDock : RadSplitContainer
	{
		private const string DocumentsElement = "Telerik.WinControls.UI.Docking.DocumentContainer";

		private readonly List<DockWindow> windows = new List<DockWindow>();
		private readonly List<DockTabStrip> left = new List<DockTabStrip>();
		private readonly List<DockTabStrip> right = new List<DockTabStrip>();
		private readonly DragDropService dragDropService = new DragDropService();
		private DocumentContainer mainContainer;
		private DocumentTabStrip documentStrip;
		private DockWindow activeWindow;
		private DockTabStrip resizing;
		private int resizeStart, resizeWidth;

		public RadDock()
			: base(Orientation.Vertical)
		{
			mainContainer = new DocumentContainer();
			Controls.Add(mainContainer);
		}

		public bool ShowDocumentCloseButton { get; set; }

		public TabStripAlignment ToolTabsAlignment { get; set; } = TabStripAlignment.Top;

		public DocumentContainer MainDocumentContainer
		{
			get { return mainContainer; }
			set
			{
				if (value == mainContainer) return;
				if (mainContainer != null && mainContainer.Parent == this) Controls.Remove(mainContainer);
				mainContainer = value;
				documentStrip = null;
				if (value != null && value.Parent != this) Controls.Add(value);
				PerformLayout();
			}
		}

		public DockWindow ActiveWindow
		{
			get { return activeWindow; }
			set { Activate(value, true); }
		}

		public event DockWindowEventHandler ActiveWindowChanged;
		public event DockWindowEventHandler DockStateChanged;
		public event DockStateChangingEventHandler DockStateChanging;
		public event DockTabStripNeededEventHandler DockTabStripNeeded;
		public event DockWindowEventHandler DockWindowAdded;
		public event DockWindowCancelEventHandler DockWindowClosing;
		public event RadDockTransactionEventHandler TransactionCommitted;

		public T GetService<T>() where T : class
		{
			return dragDropService as T;
		}

		/// <summary>Docks the window in a new tool strip at the dock's left or right edge, or as a document (Fill).</summary>
		public void DockWindow(DockWindow window, DockPosition position)
		{
			DockWindow(window, null, position);
		}

		/// <summary>
		/// Docks the window into the target's strip (Fill) or in a new strip beside it. A target
		/// that is not placed in this dock stands for the dock itself.
		/// </summary>
		public void DockWindow(DockWindow window, DockWindow target, DockPosition position)
		{
			bool added = Register(window);
			DockTabStrip anchor = target != null && target.manager == this ? target.home : null;
			if (anchor != null && !(anchor is DocumentTabStrip) && !left.Contains(anchor) && !right.Contains(anchor)) anchor = null;
			if (position == DockPosition.Fill && (anchor == null || anchor is DocumentTabStrip))
			{
				Place(window, DockState.TabbedDocument, null, added);
				return;
			}
			DockTabStrip strip = anchor;
			if (position != DockPosition.Fill)
			{
				List<DockTabStrip> column;
				int index;
				if (anchor != null && !(anchor is DocumentTabStrip))
				{
					column = left.Contains(anchor) ? left : right;
					index = column.IndexOf(anchor);
					// Columns run from the edge inwards, so "towards the edge" is the anchor's own index.
					if ((column == left) != (position == DockPosition.Left)) index++;
				}
				else
				{
					column = position == DockPosition.Left ? left : right;
					index = anchor == null ? 0 : column.Count;
				}
				strip = AddStrip(column, index);
			}
			window.side = right.Contains(strip) ? DockPosition.Right : DockPosition.Left;
			Place(window, DockState.Docked, strip, added);
		}

		public void AddDocument(DockWindow window)
		{
			bool added = Register(window);
			Place(window, DockState.TabbedDocument, null, added);
			Activate(window, true);
		}

		/// <summary>Asks DockWindowClosing, then hides or disposes the window as its CloseAction says.</summary>
		public void CloseWindow(DockWindow window)
		{
			if (window == null || window.manager != this) return;
			var args = new DockWindowCancelEventArgs(window);
			DockWindowClosing?.Invoke(this, args);
			if (args.Cancel) return;
			if (window.CloseAction == DockWindowCloseAction.Hide)
				SetState(window, DockState.Hidden, Rectangle.Empty, true);
			else
				window.Dispose();
		}

		/// <summary>Removes the tool strips that show no window; their hidden windows remember only their side.</summary>
		public void CleanUp()
		{
			foreach (DockTabStrip strip in new List<DockTabStrip>(left))
				if (strip.Tabs().Count == 0) RemoveStrip(strip);
			foreach (DockTabStrip strip in new List<DockTabStrip>(right))
				if (strip.Tabs().Count == 0) RemoveStrip(strip);
		}

		public DocumentTabStrip GetDefaultDocumentTabStrip(bool create)
		{
			if (documentStrip != null && !documentStrip.IsDisposed) return documentStrip;
			if (mainContainer != null)
				foreach (Control c in mainContainer.Controls)
					if (c is DocumentTabStrip) return documentStrip = (DocumentTabStrip)c;
			if (!create) return null;
			var args = new DockTabStripNeededEventArgs(DockType.Document);
			DockTabStripNeeded?.Invoke(this, args);
			documentStrip = args.Strip as DocumentTabStrip ?? new DocumentTabStrip();
			if (mainContainer != null) mainContainer.Controls.Add(documentStrip);
			return documentStrip;
		}

		// Windows and strips ////////

		private bool Register(DockWindow window)
		{
			if (window.manager == this) return false;
			if (window.manager != null) window.manager.Forget(window);
			window.manager = this;
			windows.Add(window);
			return true;
		}

		/// <summary>Drops a closed or disposed window from the dock.</summary>
		internal void Forget(DockWindow window)
		{
			windows.Remove(window);
			window.manager = null;
			if (activeWindow == window) activeWindow = null;
			// While the dock itself is being disposed, its strips and windows go with it as they are.
			if (Disposing || IsDisposed) return;
			Detach(window);
			SetHome(window, null);
			PerformLayout();
		}

		private void Place(DockWindow window, DockState state, DockTabStrip strip, bool added)
		{
			bool notify = !added && window.state != state;
			if (notify && !Changing(window, state))
			{
				if (strip != null && strip.members.Count == 0) RemoveStrip(strip);
				return;
			}
			Detach(window);
			if (strip != null) SetHome(window, strip);
			SetState(window, state, Rectangle.Empty, false);
			if (added) DockWindowAdded?.Invoke(this, new DockWindowEventArgs(window));
			else if (notify) DockStateChanged?.Invoke(this, new DockWindowEventArgs(window));
		}

		private bool Changing(DockWindow window, DockState state)
		{
			var args = new DockStateChangingEventArgs(window, state);
			DockStateChanging?.Invoke(this, args);
			return !args.Cancel;
		}

		/// <summary>Takes the window out of its strip or floating window, keeping its home strip.</summary>
		private void Detach(DockWindow window)
		{
			if (window.floating != null)
			{
				FloatingWindow f = window.floating;
				window.floating = null;
				f.strip.Remove(window);
				f.closingByDock = true;
				if (!f.IsDisposed && !f.Disposing)
				{
					f.Close();
					f.Dispose();
				}
			}
			var strip = window.Parent as DockTabStrip;
			if (strip != null) strip.Remove(window);
		}

		private void SetHome(DockWindow window, DockTabStrip strip)
		{
			if (window.home == strip) return;
			DockTabStrip old = window.home;
			window.home = strip;
			if (strip != null) strip.members.Add(window);
			if (old != null)
			{
				old.members.Remove(window);
				if (old.members.Count == 0 && !(old is DocumentTabStrip)) RemoveStrip(old);
			}
		}

		private DockTabStrip AddStrip(List<DockTabStrip> column, int index)
		{
			var args = new DockTabStripNeededEventArgs(DockType.ToolWindow);
			DockTabStripNeeded?.Invoke(this, args);
			DockTabStrip strip = args.Strip ?? new ToolTabStrip();
			strip.Visible = false;
			column.Insert(Math.Min(index, column.Count), strip);
			Controls.Add(strip);
			return strip;
		}

		private void RemoveStrip(DockTabStrip strip)
		{
			left.Remove(strip);
			right.Remove(strip);
			foreach (DockWindow w in strip.members.ToArray())
			{
				if (w.Parent == strip) strip.Remove(w);
				w.home = null;
			}
			strip.members.Clear();
			Controls.Remove(strip);
			strip.Dispose();
		}

		/// <summary>Moves the window to the given state; with notify, raises DockStateChanging (which may cancel) and DockStateChanged.</summary>
		internal void SetState(DockWindow window, DockState state, Rectangle bounds, bool notify)
		{
			if (state == DockState.Floating && window.floating != null)
			{
				if (!bounds.IsEmpty) window.floating.Bounds = bounds;
				window.floating.Activate();
				return;
			}
			if (notify && state == window.state && window.manager == this && (window.Parent != null) == (state != DockState.Hidden)) return;
			if (notify && !Changing(window, state)) return;
			Detach(window);
			switch (state)
			{
				case DockState.Docked:
					DockTabStrip strip = window.home;
					if (strip == null || !(left.Contains(strip) || right.Contains(strip)))
					{
						List<DockTabStrip> column = window.side == DockPosition.Right ? right : left;
						strip = column.Count > 0 ? column[0] : AddStrip(column, 0);
						SetHome(window, strip);
					}
					strip.Show(window);
					break;
				case DockState.TabbedDocument:
					DocumentTabStrip documents = GetDefaultDocumentTabStrip(true);
					SetHome(window, documents);
					documents.Show(window);
					break;
				case DockState.Floating:
					if (bounds.IsEmpty) bounds = window.floatBounds;
					if (bounds.IsEmpty) bounds = DefaultFloatBounds(window);
					var f = new FloatingWindow(window, bounds);
					window.floating = f;
					window.floatBounds = bounds;
					Form owner = FindForm();
					if (owner != null && owner.Visible) f.Show(owner); else f.Show();
					break;
			}
			window.state = state;
			PerformLayout();
			if (!notify) return;
			if (state == DockState.Floating) FocusInto(window);
			DockStateChanged?.Invoke(this, new DockWindowEventArgs(window));
			if (state == DockState.Floating)
				TransactionCommitted?.Invoke(this, new RadDockTransactionEventArgs(new DockTransaction(DockTransactionType.Float, window)));
		}

		private Rectangle DefaultFloatBounds(DockWindow window)
		{
			Size size = window.Width > 50 && window.Height > 50 ? new Size(window.Width + 16, window.Height + 40) : new Size(300, 400);
			Rectangle area = IsHandleCreated && Visible ? RectangleToScreen(ClientRectangle) : Screen.PrimaryScreen.WorkingArea;
			return new Rectangle(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height);
		}

		/// <summary>Makes the window the active one; with select, also its strip's tab and its floating window.</summary>
		internal void Activate(DockWindow window, bool select)
		{
			if (window == null || window.manager != this) return;
			if (select)
			{
				if (window.DockTabStrip != null) window.DockTabStrip.Select(window);
				if (window.floating != null) window.floating.Activate();
				FocusInto(window);
			}
			if (activeWindow == window) return;
			activeWindow = window;
			ActiveWindowChanged?.Invoke(this, new DockWindowEventArgs(window));
		}

		/// <summary>
		/// Puts the keyboard focus into the window, on its first control as a form that is shown
		/// does, so the window's Enter is raised as when the library floats or activates it.
		/// </summary>
		private static void FocusInto(DockWindow window)
		{
			if (!window.ContainsFocus && !window.SelectNextControl(null, true, true, true, false)) window.Select();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				foreach (DockWindow w in windows.ToArray())
					if (w.floating != null)
					{
						w.floating.closingByDock = true;
						w.floating.Dispose();
					}
			base.Dispose(disposing);
		}

		// Layout ////////

		private static int StripWidth(DockTabStrip strip)
		{
			return Math.Max(strip.SizeInfo.AbsoluteSize.Width, strip.SizeInfo.MinimumSize.Width);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			// The split container's own layout is replaced: strips by their SizeInfo, documents in between.
			Rectangle area = DisplayRectangle;
			int x = area.Left, r = area.Right;
			foreach (DockTabStrip strip in left)
			{
				if (strip.Tabs().Count == 0) continue;
				strip.Bounds = new Rectangle(x, area.Top, StripWidth(strip), area.Height);
				x += strip.Width + SplitterWidth;
			}
			foreach (DockTabStrip strip in right)
			{
				if (strip.Tabs().Count == 0) continue;
				r -= StripWidth(strip);
				strip.Bounds = new Rectangle(r, area.Top, StripWidth(strip), area.Height);
				r -= SplitterWidth;
			}
			if (mainContainer != null && mainContainer.Parent == this)
				mainContainer.Bounds = new Rectangle(x, area.Top, Math.Max(0, r - x), area.Height);
		}

		private DockTabStrip GapAt(Point p)
		{
			foreach (DockTabStrip strip in left)
				if (strip.Tabs().Count > 0 && p.X >= strip.Right && p.X < strip.Right + SplitterWidth) return strip;
			foreach (DockTabStrip strip in right)
				if (strip.Tabs().Count > 0 && p.X < strip.Left && p.X >= strip.Left - SplitterWidth) return strip;
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			resizing = e.Button == MouseButtons.Left ? GapAt(e.Location) : null;
			if (resizing == null) return;
			resizeStart = e.X;
			resizeWidth = resizing.Width;
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (resizing != null)
			{
				int delta = left.Contains(resizing) ? e.X - resizeStart : resizeStart - e.X;
				resizing.SizeInfo.AbsoluteSize = new Size(Math.Max(resizing.SizeInfo.MinimumSize.Width, resizeWidth + delta), resizing.SizeInfo.AbsoluteSize.Height);
			}
			else
				Cursor = GapAt(e.Location) == null ? Cursors.Default : Cursors.VSplit;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			resizing = null;
			Capture = false;
		}

		// XML layout ////////

		/// <summary>
		/// Writes each strip (side, width, active window) with its windows in tab order, the windows
		/// outside strips, and the documents inside a DocumentContainer element whose start and end
		/// tags stand on lines of their own.
		/// </summary>
		public void SaveToXml(string path)
		{
			var settings = new XmlWriterSettings() { Indent = true, IndentChars = "\t" };
			using (XmlWriter xml = XmlWriter.Create(path, settings))
			{
				xml.WriteStartElement("RadDockLayout");
				WriteStrips(xml, left, "Left");
				WriteStrips(xml, right, "Right");
				xml.WriteStartElement("Windows");
				foreach (DockWindow w in windows)
					if (w.home == null) WriteWindow(xml, w);
				xml.WriteEndElement();
				xml.WriteStartElement(DocumentsElement);
				xml.WriteStartElement("DocumentTabStrip");
				DocumentTabStrip documents = GetDefaultDocumentTabStrip(false);
				if (documents != null)
				{
					if (documents.ActiveWindow != null) xml.WriteAttributeString("Active", documents.ActiveWindow.Name);
					foreach (DockWindow w in documents.members) WriteWindow(xml, w);
				}
				xml.WriteEndElement();
				xml.WriteEndElement();
				xml.WriteEndElement();
			}
		}

		private static void WriteStrips(XmlWriter xml, List<DockTabStrip> column, string side)
		{
			foreach (DockTabStrip strip in column)
			{
				xml.WriteStartElement("Strip");
				xml.WriteAttributeString("Side", side);
				xml.WriteAttributeString("Width", StripWidth(strip).ToString(CultureInfo.InvariantCulture));
				if (strip.ActiveWindow != null) xml.WriteAttributeString("Active", strip.ActiveWindow.Name);
				foreach (DockWindow w in strip.members) WriteWindow(xml, w);
				xml.WriteEndElement();
			}
		}

		private static void WriteWindow(XmlWriter xml, DockWindow w)
		{
			xml.WriteStartElement("Window");
			xml.WriteAttributeString("Name", w.Name);
			DockPosition side = w.side;
			Rectangle b = w.floatBounds;
			xml.WriteAttributeString("DockState", w.DockState.ToString());
			xml.WriteAttributeString("Side", side.ToString());
			if (!b.IsEmpty)
			{
				xml.WriteAttributeString("FloatingBounds", string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", b.X, b.Y, b.Width, b.Height));
			}
			xml.WriteEndElement();
		}

		/// <summary>
		/// Re-applies a layout written by SaveToXml to the windows of this dock named in it; the
		/// others stay where they are. No DockStateChanged is raised for the moved windows.
		/// </summary>
		public void LoadFromXml(string path)
		{
			var doc = new XmlDocument();
			doc.Load(path);
			XmlElement root = doc.DocumentElement;
			if (root == null || root.Name != "RadDockLayout") throw new XmlException("Not a dock layout: " + path);

			// Every named window is taken out first, so the strips left without windows go away.
			foreach (XmlElement e in root.SelectNodes("//Window"))
			{
				DockWindow w = Find(e.GetAttribute("Name"));
				if (w == null) continue;
				Detach(w);
				SetHome(w, null);
			}
			foreach (XmlElement s in root.SelectNodes("Strip"))
			{
				List<DockTabStrip> column = s.GetAttribute("Side") == "Right" ? right : left;
				DockTabStrip strip = AddStrip(column, column.Count);
				int width;
				if (int.TryParse(s.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out width))
					strip.SizeInfo.AbsoluteSize = new Size(width, strip.SizeInfo.AbsoluteSize.Height);
				foreach (XmlElement e in s.SelectNodes("Window"))
				{
					DockWindow w = Find(e.GetAttribute("Name"));
					if (w == null) continue;
					SetHome(w, strip);
					Apply(w, e);
					w.side = column == right ? DockPosition.Right : DockPosition.Left;
				}
				DockWindow active = Find(s.GetAttribute("Active"));
				if (active != null && active.Parent == strip) strip.Select(active);
				if (strip.members.Count == 0) RemoveStrip(strip);
			}
			foreach (XmlElement e in root.SelectNodes("Windows/Window | " + DocumentsElement + "/DocumentTabStrip/Window"))
			{
				DockWindow w = Find(e.GetAttribute("Name"));
				if (w != null) Apply(w, e);
			}
			PerformLayout();
		}

		private DockWindow Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			foreach (DockWindow w in windows)
				if (w.Name == name) return w;
			return null;
		}

		private void Apply(DockWindow w, XmlElement e)
		{
			DockState state;
			if (!Enum.TryParse(e.GetAttribute("DockState"), out state)) state = DockState.Hidden;
			DockPosition side;
			if (Enum.TryParse(e.GetAttribute("Side"), out side)) w.side = side;
			string[] b = e.GetAttribute("FloatingBounds").Split(',');
			int x, y, width, height;
			if (b.Length == 4 && int.TryParse(b[0], out x) && int.TryParse(b[1], out y) && int.TryParse(b[2], out width) && int.TryParse(b[3], out height))
				w.floatBounds = new Rectangle(x, y, width, height);
			SetState(w, state, Rectangle.Empty, false);
		}
	}
}
