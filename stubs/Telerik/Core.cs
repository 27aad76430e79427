// Stands in for the control library's core (elements, items, RadControl) and its split container; built on System.Windows.Forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	/// <summary>A property key for ResetValue.</summary>
	public class RadProperty
	{
		internal readonly string Name;
		internal RadProperty(string name) { Name = name; }
	}

	public enum ElementVisibility { Visible, Hidden, Collapsed }
	public enum RadAutoSizeMode { Auto, FitToAvailableSize, WrapAroundChildren }
	public enum ValueResetFlags { Local }
	public enum BorderBoxStyle { SingleBorder, FourBorders, OuterInnerBorders }
	public enum BorderDrawModes { RightOverTop, TopOverRight }
	public enum GradientStyles { Linear, Solid }
	public enum DisplayStyle { None, Text, Image, ImageAndText }

	/// <summary>A plain holder of an element's settings; hosts listen to Changed to show them.</summary>
	public class RadElement
	{
		private bool enabled = true;
		private ElementVisibility visibility = ElementVisibility.Visible;
		private RadElementCollection children;

		public RadElement Parent { get; internal set; }
		public bool AutoSize { get; set; }
		public RadAutoSizeMode AutoSizeMode { get; set; }
		public Padding BorderThickness { get; set; }
		public Rectangle Bounds { get; set; }
		public Padding Margin { get; set; }
		public Padding Padding { get; set; }
		public Size MaxSize { get; set; }
		public Size MinSize { get; set; }
		public Size Size { get; set; }
		public bool StretchVertically { get; set; }
		public string Name { get; set; }
		public object Tag { get; set; }
		public bool IsMouseOverElement { get; internal set; }

		public RadElementCollection Children
		{
			get { return children ?? (children = new RadElementCollection(this)); }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { if (enabled != value) { enabled = value; OnChanged(); } }
		}

		public ElementVisibility Visibility
		{
			get { return visibility; }
			set { if (visibility != value) { visibility = value; OnChanged(); } }
		}

		public bool IsElementVisible
		{
			get { return visibility == ElementVisibility.Visible && (Parent == null || Parent.IsElementVisible); }
		}

		protected virtual Type ThemeEffectiveType
		{
			get { return GetType(); }
		}

		/// <summary>Raised when a shown setting (text, image, enabled, visibility, state) changes.</summary>
		internal event EventHandler Changed;

		internal void OnChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}

		public virtual bool HitTest(Point point)
		{
			return Bounds.Contains(point);
		}

		public virtual void ResetValue(RadProperty property, ValueResetFlags flags)
		{
			ResetValue(property);
		}

		public virtual void ResetValue(RadProperty property)
		{
		}
	}

	public class RootRadElement : RadElement
	{
	}

	public class VisualElement : RadElement
	{
		public static RadProperty BackColorProperty { get; } = new RadProperty("BackColor");

		private Color backColor, foreColor;
		private Font font;

		public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
		public Font Font { get { return font; } set { font = value; OnChanged(); } }
		public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }

		public override void ResetValue(RadProperty property)
		{
			if (property == BackColorProperty) BackColor = Color.Empty;
		}
	}

	/// <summary>Child elements of an element.</summary>
	public class RadElementCollection : IEnumerable<RadElement>
	{
		private readonly RadElement owner;
		private readonly List<RadElement> list = new List<RadElement>();

		internal RadElementCollection(RadElement owner) { this.owner = owner; }

		public RadElement this[int index] { get { return list[index]; } }
		public int Count { get { return list.Count; } }

		public void Add(RadElement element)
		{
			element.Parent = owner;
			list.Add(element);
			// A text added to a button, or its fill colour, shows on the button.
			if (owner is UI.RadButtonElement)
			{
				element.Changed += (s, e) => owner.OnChanged();
				owner.OnChanged();
			}
		}

		public IEnumerator<RadElement> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	/// <summary>Finds elements under a point of a control.</summary>
	public class RadElementTree
	{
		private readonly RadControl control;

		internal RadElementTree(RadControl control) { this.control = control; }

		public RadElement GetElementAtPoint(Point point)
		{
			return control.ElementAtPoint(point);
		}
	}

	public class RadShortcut
	{
		public Keys Modifiers { get; private set; }
		public Keys[] KeyMappings { get; private set; }

		public RadShortcut(Keys modifiers, params Keys[] keys)
		{
			Modifiers = modifiers;
			KeyMappings = keys;
		}
	}

	/// <summary>The key combinations that click an item.</summary>
	public class RadShortcutCollection : List<RadShortcut>
	{
		private readonly RadItem owner;

		public RadShortcutCollection() { }

		internal RadShortcutCollection(RadItem owner) { this.owner = owner; }

		public new void Add(RadShortcut shortcut)
		{
			base.Add(shortcut);
			if (owner != null) ShortcutFilter.Add(owner);
		}
	}

	/// <summary>Clicks an item when one of its shortcuts is pressed and the item is in use.</summary>
	internal class ShortcutFilter : IMessageFilter
	{
		private static readonly List<RadItem> items = new List<RadItem>();
		private static bool added;

		internal static void Add(RadItem item)
		{
			if (!items.Contains(item)) items.Add(item);
			if (added) return;
			added = true;
			Application.AddMessageFilter(new ShortcutFilter());
		}

		/// <summary>
		/// Whether an item's shortcut may click it now: by default when it is enabled, still in
		/// the collection it was put in, the active form is not a dialog and no text box has the
		/// focus.
		/// </summary>
		private static bool InUse(RadItem item)
		{
			if (item.ShortcutScope != null) return item.ShortcutScope();
			if (!item.Enabled || (item.WasCollected && item.Collection == null)) return false;
			Form active = Form.ActiveForm;
			if (active == null) return true;
			if (active.Modal) return false;
			Control focused = active.ActiveControl;
			while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null) focused = ((ContainerControl)focused).ActiveControl;
			return !(focused is TextBoxBase);
		}

		public bool PreFilterMessage(ref Message m)
		{
			const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
			if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
			Keys key = (Keys)((int)m.WParam.ToInt64() & 0xFFFF);
			Keys modifiers = Control.ModifierKeys;
			items.RemoveAll(i => i.WasCollected && i.Collection == null);
			foreach (RadItem item in items.ToArray())
				foreach (RadShortcut shortcut in item.Shortcuts)
					if (shortcut.Modifiers == modifiers && shortcut.KeyMappings.Length > 0 && shortcut.KeyMappings[0] == key && InUse(item))
					{
						item.PerformClick();
						return true;
					}
			return false;
		}
	}

	/// <summary>A clickable element with text and image.</summary>
	public class RadItem : VisualElement
	{
		private string text = "";
		private Image image;
		private string toolTipText;

		public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.ImageAndText;
		public ContentAlignment ImageAlignment { get; set; }
		public TextImageRelation TextImageRelation { get; set; }
		private Telerik.WinControls.UI.RadOffice2007ScreenTipElement screenTip;

		public Telerik.WinControls.UI.RadOffice2007ScreenTipElement ScreenTip
		{
			get { return screenTip; }
			set { screenTip = value; OnChanged(); }
		}
		private RadShortcutCollection shortcuts;

		public RadShortcutCollection Shortcuts
		{
			get { return shortcuts ?? (shortcuts = new RadShortcutCollection(this)); }
		}

		/// <summary>The collection holding the item, and whether it was ever put in one.</summary>
		internal RadItemCollection Collection;
		internal bool WasCollected;

		/// <summary>When set, decides whether a shortcut may click the item.</summary>
		internal Func<bool> ShortcutScope;

		public string Text
		{
			get { return text; }
			set { if (text != value) { text = value ?? ""; OnChanged(); } }
		}

		public Image Image
		{
			get { return image; }
			set { if (image != value) { image = value; OnChanged(); } }
		}

		public string ToolTipText
		{
			get { return toolTipText; }
			set { if (toolTipText != value) { toolTipText = value; OnChanged(); } }
		}

		/// <summary>Tool tip text shown for the item: its own, or its screen tip's caption and text.</summary>
		internal string ShownToolTip
		{
			get
			{
				if (!string.IsNullOrEmpty(toolTipText)) return toolTipText;
				if (ScreenTip == null) return null;
				string caption = ScreenTip.CaptionLabel.Text, main = ScreenTip.MainTextLabel.Text;
				if (string.IsNullOrEmpty(caption)) return main;
				return string.IsNullOrEmpty(main) ? caption : caption + "\n" + main;
			}
		}

		public event EventHandler Click;
		public event EventHandler DoubleClick;
		public event EventHandler MouseHover;

		public void PerformClick()
		{
			OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			Click?.Invoke(this, e);
		}

		internal void RaiseDoubleClick() { DoubleClick?.Invoke(this, EventArgs.Empty); }
		internal void RaiseMouseHover() { MouseHover?.Invoke(this, EventArgs.Empty); }
	}

	/// <summary>A list of items; hosts listen to Changed to rebuild what they show.</summary>
	public class RadItemCollection : IEnumerable<RadItem>
	{
		private readonly List<RadItem> list = new List<RadItem>();

		internal RadElement Owner { get; set; }
		internal event EventHandler Changed;

		public RadItemCollection() { }
		internal RadItemCollection(RadElement owner) { Owner = owner; }

		public RadItem this[int index] { get { return list[index]; } }

		public RadItem this[string name]
		{
			get { return list.Find(i => i.Name == name); }
		}

		public int Capacity { get { return list.Capacity; } set { list.Capacity = value; } }
		public int Count { get { return list.Count; } }
		public RadItem Last { get { return list.Count == 0 ? null : list[list.Count - 1]; } }

		private void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

		private void Take(RadItem item)
		{
			if (Owner != null) item.Parent = Owner;
			item.Collection = this;
			item.WasCollected = true;
		}

		private void Release(RadItem item)
		{
			if (item.Collection == this) item.Collection = null;
		}

		public void Add(RadItem item)
		{
			Take(item);
			list.Add(item);
			OnChanged();
		}

		public void AddRange(params RadItem[] items)
		{
			foreach (RadItem item in items)
			{
				Take(item);
				list.Add(item);
			}
			OnChanged();
		}

		public void Insert(int index, RadItem item)
		{
			Take(item);
			list.Insert(index, item);
			OnChanged();
		}

		public void Clear()
		{
			foreach (RadItem item in list) Release(item);
			list.Clear();
			OnChanged();
		}
		public void CopyTo(RadItem[] array, int index) { list.CopyTo(array, index); }
		public bool Contains(RadItem item) { return list.Contains(item); }
		public int IndexOf(RadItem item) { return list.IndexOf(item); }
		public void Remove(RadItem item) { if (list.Remove(item)) { Release(item); OnChanged(); } }
		public void RemoveAt(int index) { Release(list[index]); list.RemoveAt(index); OnChanged(); }

		public IEnumerator<RadItem> GetEnumerator() { return list.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
	}

	public class ToolTipTextNeededEventArgs : EventArgs
	{
		public string ToolTipText { get; set; }
	}

	public delegate void ToolTipTextNeededEventHandler(object sender, ToolTipTextNeededEventArgs e);

	/// <summary>Base of the library's controls: keeps its theme name and an element root.</summary>
	public class RadControl : ScrollableControl
	{
		private RootRadElement root;
		private RadElementTree tree;
		private int updateCount;
		private ToolTip toolTip;
		private string lastTip;

		public RadControl()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public virtual string ThemeClassName
		{
			get { return GetType().FullName; }
		}

		public virtual string ThemeName { get; set; }

		public bool ShowItemToolTips { get; set; } = true;

		public RootRadElement RootElement
		{
			get { return root ?? (root = new RootRadElement()); }
		}

		public RadElementTree ElementTree
		{
			get { return tree ?? (tree = new RadElementTree(this)); }
		}

		public event ToolTipTextNeededEventHandler ToolTipTextNeeded;

		public RadElement GetChildAt(int index)
		{
			return RootElement.Children.Count > index ? RootElement.Children[index] : null;
		}

		public void SuspendUpdate() { updateCount++; SuspendLayout(); }

		public void ResumeUpdate()
		{
			if (updateCount > 0) updateCount--;
			ResumeLayout(true);
			Invalidate(true);
		}

		/// <summary>The WinForms control this control shows its content with, if any.</summary>
		internal Control Inner { get; private set; }

		/// <summary>
		/// Shows content with a WinForms control filling this one; its input events are raised as
		/// this control's (clicks from MouseClick when clickFromMouse, else from Click).
		/// </summary>
		internal void Host(Control inner, bool clickFromMouse)
		{
			Inner = inner;
			inner.Dock = DockStyle.Fill;
			Controls.Add(inner);
			Func<MouseEventArgs, MouseEventArgs> at = e => new MouseEventArgs(e.Button, e.Clicks, e.X + inner.Left, e.Y + inner.Top, e.Delta);
			inner.MouseDown += (s, e) => OnMouseDown(at(e));
			inner.MouseUp += (s, e) => OnMouseUp(at(e));
			inner.MouseMove += (s, e) => OnMouseMove(at(e));
			inner.MouseHover += (s, e) => OnMouseHover(e);
			inner.MouseEnter += (s, e) => OnMouseEnter(e);
			inner.MouseLeave += (s, e) => OnMouseLeave(e);
			if (clickFromMouse)
				inner.MouseClick += (s, e) => { OnClick(at(e)); OnMouseClick(at(e)); };
			else
				inner.Click += (s, e) => OnClick(e);
			inner.MouseDoubleClick += (s, e) => { OnDoubleClick(at(e)); OnMouseDoubleClick(at(e)); };
			inner.KeyDown += (s, e) => OnKeyDown(e);
			inner.KeyUp += (s, e) => OnKeyUp(e);
			inner.KeyPress += (s, e) => OnKeyPress(e);
			inner.TextChanged += (s, e) => { OnTextChanged(e); SizeToContent(); };
			inner.GotFocus += (s, e) => OnGotFocus(e);
			inner.LostFocus += (s, e) => OnLostFocus(e);
			inner.DragEnter += (s, e) => OnDragEnter(e);
			inner.DragOver += (s, e) => OnDragOver(e);
			inner.DragDrop += (s, e) => OnDragDrop(e);
			inner.DragLeave += (s, e) => OnDragLeave(e);
			inner.GiveFeedback += (s, e) => OnGiveFeedback(e);
		}

		/// <summary>Whether Text is the inner control's text.</summary>
		internal virtual bool InnerText { get { return Inner != null; } }

		public override string Text
		{
			get { return InnerText ? Inner.Text : base.Text; }
			set { if (InnerText) Inner.Text = value; else base.Text = value; }
		}

		public override bool AllowDrop
		{
			get { return base.AllowDrop; }
			set { base.AllowDrop = value; if (Inner != null) Inner.AllowDrop = value; }
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			if (Inner == null) return base.GetPreferredSize(proposedSize);
			Size size = Inner.GetPreferredSize(proposedSize);
			return new Size(size.Width + Padding.Horizontal, size.Height + Padding.Vertical);
		}

		/// <summary>Follows the content's size when AutoSize is on.</summary>
		internal void SizeToContent()
		{
			if (AutoSize && Inner != null && Dock == DockStyle.None)
				Size = GetPreferredSize(Size.Empty);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			SizeToContent();
		}

		/// <summary>The element under a client point; the root when none lies under it.</summary>
		internal virtual RadElement ElementAtPoint(Point point)
		{
			return RootElement;
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			if (ToolTipTextNeeded == null) return;
			var args = new ToolTipTextNeededEventArgs();
			// Raised by the element under the pointer, as the library does.
			ToolTipTextNeeded(ElementAtPoint(PointToClient(Cursor.Position)), args);
			if (args.ToolTipText == lastTip) return;
			lastTip = args.ToolTipText;
			if (toolTip == null) toolTip = new ToolTip();
			toolTip.SetToolTip(Inner ?? this, args.ToolTipText);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && toolTip != null) toolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace Telerik.WinControls.UI
{
	public enum TabStripAlignment { Default, Left, Top, Right, Bottom }

	/// <summary>The fill of a split panel.</summary>
	public class SplitPanelElement : RadItem
	{
		public Telerik.WinControls.Primitives.FillPrimitive Fill { get; } = new Telerik.WinControls.Primitives.FillPrimitive();
	}

	/// <summary>A panel laid out by a RadSplitContainer.</summary>
	public partial class SplitPanel : RadControl
	{
		private BorderStyle borderStyle;

		public SplitPanel()
		{
		}

		public SplitPanelElement SplitPanelElement { get; } = new SplitPanelElement();

		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set { borderStyle = value; Invalidate(); }
		}

		/// <summary>
		/// Asks the panel for a fixed length along the container's direction (width when the panels
		/// lie side by side); left as -1 the panel shares the remaining space with the others.
		/// </summary>
		partial void GetFixedLength(bool sideBySide, ref int length);

		internal int FixedLength(bool sideBySide)
		{
			int length = -1;
			GetFixedLength(sideBySide, ref length);
			return length;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (borderStyle != BorderStyle.None)
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}

	/// <summary>
	/// Lays out its visible child controls side by side (Orientation.Vertical: left to right) or
	/// stacked (Orientation.Horizontal: top to bottom), a splitter's width apart; the gaps can be
	/// dragged to resize the panels.
	/// </summary>
	public partial class RadSplitContainer : RadControl
	{
		private Orientation orientation;
		private int splitterWidth = 4;
		private readonly Dictionary<Control, int> dragged = new Dictionary<Control, int>();
		private Control dragBefore;
		private int dragStart, dragLength;

		public RadSplitContainer() : this(Orientation.Vertical)
		{
		}

		public RadSplitContainer(Orientation orientation)
		{
			this.orientation = orientation;
		}

		public SplitPanelElement SplitPanelElement { get; } = new SplitPanelElement();

		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; PerformLayout(); }
		}

		public int SplitterWidth
		{
			get { return splitterWidth; }
			set { splitterWidth = value; PerformLayout(); }
		}

		private bool SideBySide { get { return orientation == Orientation.Vertical; } }

		private List<Control> Panels()
		{
			var panels = new List<Control>();
			// Controls are laid out in the order they were added. Before the container is shown
			// every child reads as hidden, so all are laid out then.
			for (int i = 0; i < Controls.Count; i++)
				if (Controls[i].Visible || !Visible) panels.Add(Controls[i]);
			return panels;
		}

		private int FixedLength(Control c)
		{
			int length;
			if (dragged.TryGetValue(c, out length)) return length;
			var panel = c as SplitPanel;
			return panel == null ? -1 : panel.FixedLength(SideBySide);
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			var panels = Panels();
			if (panels.Count == 0) return;
			Rectangle area = DisplayRectangle;
			int total = (SideBySide ? area.Width : area.Height) - splitterWidth * (panels.Count - 1);
			int fixedSum = 0, fills = 0;
			foreach (Control c in panels)
			{
				int length = FixedLength(c);
				if (length >= 0) fixedSum += length; else fills++;
			}
			int fillLength = fills == 0 ? 0 : Math.Max(0, (total - fixedSum) / fills);
			int pos = SideBySide ? area.Left : area.Top;
			for (int i = 0; i < panels.Count; i++)
			{
				Control c = panels[i];
				int length = FixedLength(c);
				if (length < 0) length = fillLength;
				// With no panel to fill, the last one takes what is left.
				if (fills == 0 && i == panels.Count - 1) length = Math.Max(length, (SideBySide ? area.Right : area.Bottom) - pos);
				c.Dock = DockStyle.None;
				c.Bounds = SideBySide ? new Rectangle(pos, area.Top, length, area.Height) : new Rectangle(area.Left, pos, area.Width, length);
				pos += length + splitterWidth;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.VisibleChanged += Child_VisibleChanged;
			PerformLayout();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			e.Control.VisibleChanged -= Child_VisibleChanged;
			dragged.Remove(e.Control);
			PerformLayout();
		}

		private void Child_VisibleChanged(object sender, EventArgs e)
		{
			PerformLayout();
		}

		private Control PanelBefore(Point p)
		{
			foreach (Control c in Panels())
			{
				int end = SideBySide ? c.Right : c.Bottom;
				int at = SideBySide ? p.X : p.Y;
				if (at >= end && at < end + splitterWidth) return c;
			}
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			dragBefore = e.Button == MouseButtons.Left ? PanelBefore(e.Location) : null;
			if (dragBefore == null) return;
			dragStart = SideBySide ? e.X : e.Y;
			dragLength = SideBySide ? dragBefore.Width : dragBefore.Height;
			Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragBefore != null)
			{
				dragged[dragBefore] = Math.Max(10, dragLength + (SideBySide ? e.X : e.Y) - dragStart);
				PerformLayout();
			}
			else
				Cursor = PanelBefore(e.Location) == null ? Cursors.Default : SideBySide ? Cursors.VSplit : Cursors.HSplit;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			dragBefore = null;
			Capture = false;
		}
	}
}
