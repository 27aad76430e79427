// Stands in for the control library's plain controls (buttons, labels, text and list boxes, panels, status strip, forms); each shows its content with the WinForms control of the same role.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
	/// <summary>
	/// Imitates the library's controls by wrapping WinForms ones: most controls host one inner
	/// WinForms control through RadControl's Host and forward their properties to it. The list box,
	/// combo box and status strip rebuild their inner rows from a RadItemCollection each time its
	/// Changed event fires. Menus and the status strip turn items into ToolStrip items through
	/// ItemViews.AddViews, and the status strip reads each view's item back from its Tag. Internal
	/// updating flags keep these refills from raising selection events.
	/// </summary>
	public enum SizingMode { None, RightBottom, UpDownAndRightBottom }
	public enum RadStatusBarLayoutStyle { Stack, Overflow }

	public class RadButton : RadControl, IButtonControl
	{
		public RadButton()
		{
			Host(CreateInner(), false);
			Size = new Size(110, 24);
			ButtonElement.Changed += (s, e) => ShowTip();
			// The element's shortcuts click this button while it is shown on the active form.
			ButtonElement.Click += (s, e) => PerformClick();
			ButtonElement.ShortcutScope = () => Visible && Enabled && FindForm() == Form.ActiveForm;
		}

		private ToolTip tip;

		private void ShowTip()
		{
			string text = ButtonElement.ShownToolTip;
			if (tip == null && string.IsNullOrEmpty(text)) return;
			if (tip == null) tip = new ToolTip();
			tip.SetToolTip(Inner, text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ButtonElement.ShortcutScope = () => false;
				if (tip != null) tip.Dispose();
			}
			base.Dispose(disposing);
		}

		internal virtual Control CreateInner()
		{
			return new Button { UseVisualStyleBackColor = true };
		}

		public RadButtonElement ButtonElement { get; } = new RadButtonElement();
		public DialogResult DialogResult { get; set; }

		public Image Image
		{
			get { return ((ButtonBase)Inner).Image; }
			set { ((ButtonBase)Inner).Image = value; SizeToContent(); }
		}

		public ContentAlignment ImageAlignment
		{
			get { return ((ButtonBase)Inner).ImageAlign; }
			set { ((ButtonBase)Inner).ImageAlign = value; }
		}

		public TextImageRelation TextImageRelation
		{
			get { return ((ButtonBase)Inner).TextImageRelation; }
			set { ((ButtonBase)Inner).TextImageRelation = value; }
		}

		public ContentAlignment TextAlignment
		{
			get { return ((ButtonBase)Inner).TextAlign; }
			set { ((ButtonBase)Inner).TextAlign = value; }
		}

		public void NotifyDefault(bool value)
		{
		}

		public void PerformClick()
		{
			if (Enabled) OnClick(EventArgs.Empty);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Form form = FindForm();
			if (DialogResult != DialogResult.None && form != null) form.DialogResult = DialogResult;
		}
	}

	/// <summary>A button that stays pressed (On) or not (Off) by turns.</summary>
	public class RadToggleButton : RadButton
	{
		private ToggleState state;

		public RadToggleButton()
		{
		}

		internal override Control CreateInner()
		{
			return new CheckBox { Appearance = Appearance.Button, AutoCheck = false, TextAlign = ContentAlignment.MiddleCenter, UseVisualStyleBackColor = true };
		}

		/// <summary>
		/// Unlike the library's toggle button, this stub raises no ToggleStateChanging before the
		/// change, so a handler can't cancel it.
		/// </summary>
		public ToggleState ToggleState
		{
			get { return state; }
			set
			{
				if (state == value) return;
				state = value;
				ShowState();
				OnToggleStateChanged(new StateChangedEventArgs(value));
			}
		}

		internal virtual void ShowState()
		{
			((CheckBox)Inner).Checked = state == ToggleState.On;
		}

		internal virtual void OnToggleStateChanged(StateChangedEventArgs e)
		{
			ToggleStateChanged?.Invoke(this, e);
		}

		public event StateChangedEventHandler ToggleStateChanged;

		protected override void OnClick(EventArgs e)
		{
			Toggle();
			base.OnClick(e);
		}

		internal virtual void Toggle()
		{
			ToggleState = ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
		}
	}

	public class RadCheckBox : RadToggleButton
	{
		public RadCheckBox()
		{
			AutoSize = true;
			SizeToContent();
		}

		internal override Control CreateInner()
		{
			return new CheckBox { AutoCheck = false, AutoSize = true };
		}

		public bool Checked
		{
			get { return ToggleState == ToggleState.On; }
			set { ToggleState = value ? ToggleState.On : ToggleState.Off; }
		}

		public ContentAlignment CheckAlignment
		{
			get { return ((CheckBox)Inner).CheckAlign; }
			set { ((CheckBox)Inner).CheckAlign = value; }
		}
	}

	/// <summary>A radio button; checking one unchecks the other radio buttons of its parent.</summary>
	public class RadRadioButton : RadToggleButton
	{
		public RadRadioButton()
		{
			AutoSize = true;
			SizeToContent();
		}

		internal override Control CreateInner()
		{
			return new RadioButton { AutoCheck = false, AutoSize = true };
		}

		public bool IsChecked { get { return ToggleState == ToggleState.On; } }

		public ContentAlignment RadioCheckAlignment
		{
			get { return ((RadioButton)Inner).CheckAlign; }
			set { ((RadioButton)Inner).CheckAlign = value; }
		}

		internal override void ShowState()
		{
			((RadioButton)Inner).Checked = ToggleState == ToggleState.On;
			// Turned on, it turns off the other radio buttons of its container.
			if (ToggleState == ToggleState.On && Parent != null)
				foreach (Control control in Parent.Controls)
					if (control != this && control is RadRadioButton)
						((RadRadioButton)control).ToggleState = ToggleState.Off;
		}

		internal override void Toggle()
		{
			ToggleState = ToggleState.On;
		}

		internal override void OnToggleStateChanged(StateChangedEventArgs e)
		{
			if (e.ToggleState == ToggleState.On && Parent != null)
				foreach (Control c in Parent.Controls)
					if (c != this && c is RadRadioButton) ((RadRadioButton)c).ToggleState = ToggleState.Off;
			base.OnToggleStateChanged(e);
		}
	}

	/// <summary>A button that opens a menu of its items below it; it shows its element's text and image.</summary>
	public class RadDropDownButton : RadControl
	{
		private readonly Button button;
		private ContextMenuStrip menu;

		public RadDropDownButton()
		{
			button = new Button { UseVisualStyleBackColor = true, TextImageRelation = TextImageRelation.ImageBeforeText };
			Host(button, false);
			Size = new Size(110, 24);
			DropDownButtonElement.Changed += (s, e) => ShowElement();
			ShowElement();
		}

		internal override bool InnerText { get { return false; } }

		public RadDropDownButtonElement DropDownButtonElement { get; } = new RadDropDownButtonElement();
		public RadItemCollection Items { get { return DropDownButtonElement.Items; } }

		public override string Text
		{
			get { return DropDownButtonElement.Text; }
			set { DropDownButtonElement.Text = value; }
		}

		public Image Image { get { return DropDownButtonElement.Image; } set { DropDownButtonElement.Image = value; } }
		public ContentAlignment ImageAlignment { get { return button.ImageAlign; } set { button.ImageAlign = value; } }
		public ContentAlignment TextAlignment { get { return button.TextAlign; } set { button.TextAlign = value; } }

		public bool ShowArrow
		{
			get { return DropDownButtonElement.ShowArrow; }
			set { DropDownButtonElement.ShowArrow = value; ShowElement(); }
		}

		private void ShowElement()
		{
			button.Text = DropDownButtonElement.Text + (DropDownButtonElement.ShowArrow ? " \u25BE" : "");
			button.Image = DropDownButtonElement.Image;
			button.Enabled = DropDownButtonElement.Enabled;
		}

		/// <summary>Opens the menu of the items.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (menu != null) menu.Dispose();
			menu = new ContextMenuStrip { ShowItemToolTips = true };
			ItemViews.AddViews(menu.Items, Items, true, false);
			menu.Opened += (s, a) => DropDownButtonElement.DropDownMenu.Shown = menu;
			menu.Closed += (s, a) => DropDownButtonElement.DropDownMenu.Shown = null;
			menu.Show(this, new Point(0, Height));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && menu != null) menu.Dispose();
			base.Dispose(disposing);
		}
	}

	public class RadLabel : RadControl
	{
		private bool borderVisible;

		public RadLabel()
		{
			var label = new Label { AutoSize = true, BackColor = Color.Transparent };
			// The border is drawn over the content: a label's own border style makes its window
			// anew, and a double click across that change would count as two single clicks.
			label.Paint += (s, e) => { if (borderVisible) ControlPaint.DrawBorder(e.Graphics, label.ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid); };
			Host(label, true);
			RootElement.Children.Add(new RadLabelElement());
			AutoSize = true;
			SizeToContent();
		}

		private Label Label { get { return (Label)Inner; } }

		/// <summary>Off, the content fills the label's own size instead of its text's (an image-only label).</summary>
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; if (Label != null) Label.AutoSize = value; }
		}

		public bool BorderVisible
		{
			get { return borderVisible; }
			set { borderVisible = value; Label.Invalidate(); }
		}

		public Image Image { get { return Label.Image; } set { Label.Image = value; SizeToContent(); } }
		public ContentAlignment ImageAlignment { get { return Label.ImageAlign; } set { Label.ImageAlign = value; } }
		public ContentAlignment TextAlignment { get { return Label.TextAlign; } set { Label.TextAlign = value; } }

		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = base.GetPreferredSize(proposedSize);
			if (Label.Image != null)
				size = new Size(Math.Max(size.Width, Label.Image.Width + Padding.Horizontal), Math.Max(size.Height, Label.Image.Height + Padding.Vertical));
			return size;
		}

		/// <summary>The label element covers the whole label.</summary>
		internal override RadElement ElementAtPoint(Point point)
		{
			return RootElement.Children[0];
		}
	}

	public class RadTextBoxElement : RadItem
	{
		/// <summary>
		/// Nothing in RadTextBox reads this border, so settings on it leave the inner box's frame
		/// as it is, unlike the library, whose border primitive draws the text box frame.
		/// </summary>
		public BorderPrimitive Border { get; } = new BorderPrimitive();
	}

	public class RadTextBox : RadControl
	{
		private int requestedHeight;

		public RadTextBox()
		{
			Host(new System.Windows.Forms.TextBox(), true);
			Size = new Size(100, 20);
			TextBoxElement.Changed += (s, e) => { if (TextBoxElement.Font != null) Box.Font = TextBoxElement.Font; };
		}

		internal System.Windows.Forms.TextBox Box { get { return (System.Windows.Forms.TextBox)Inner; } }

		public RadTextBoxElement TextBoxElement { get; } = new RadTextBoxElement();

		public bool AcceptsReturn { get { return Box.AcceptsReturn; } set { Box.AcceptsReturn = value; } }
		public bool AcceptsTab { get { return Box.AcceptsTab; } set { Box.AcceptsTab = value; } }
		public int MaxLength { get { return Box.MaxLength; } set { Box.MaxLength = value; } }
		public bool Multiline { get { return Box.Multiline; } set { Box.Multiline = value; Height = requestedHeight; } }
		public char PasswordChar { get { return Box.PasswordChar; } set { Box.PasswordChar = value; } }
		public bool ReadOnly { get { return Box.ReadOnly; } set { Box.ReadOnly = value; } }
		public ScrollBars ScrollBars { get { return Box.ScrollBars; } set { Box.ScrollBars = value; } }
		public bool ShortcutsEnabled { get { return Box.ShortcutsEnabled; } set { Box.ShortcutsEnabled = value; } }
		public HorizontalAlignment TextAlign { get { return Box.TextAlign; } set { Box.TextAlign = value; } }
		public string[] Lines { get { return Box.Lines; } set { Box.Lines = value; } }
		public int SelectionStart { get { return Box.SelectionStart; } set { Box.SelectionStart = value; } }
		public int SelectionLength { get { return Box.SelectionLength; } set { Box.SelectionLength = value; } }
		public string SelectedText { get { return Box.SelectedText; } set { Box.SelectedText = value; } }

		public void AppendText(string text) { Box.AppendText(text); }
		public void Select(int start, int length) { Box.Select(start, length); }
		public void SelectAll() { Box.SelectAll(); }
		public void ScrollToCaret() { Box.ScrollToCaret(); }
		public int GetFirstCharIndexOfCurrentLine() { return Box.GetFirstCharIndexOfCurrentLine(); }
		public int GetLineFromCharIndex(int index) { return Box.GetLineFromCharIndex(index); }

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			Box.BackColor = BackColor;
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, Box.Multiline ? Height : Box.PreferredHeight);
		}

		/// <summary>
		/// A one-line box keeps its one-line height whatever it is given, as a WinForms text box
		/// does; the height asked for is kept for when it turns multiline.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if ((specified & BoundsSpecified.Height) != 0) requestedHeight = height;
			if (Box != null && !Box.Multiline) height = Box.PreferredHeight;
			base.SetBoundsCore(x, y, width, height, specified);
		}
	}

	public class RadListBoxItem : RadItem
	{
		private object value;

		public RadListBoxItem()
		{
		}

		public RadListBoxItem(string text) : this() { Text = text; }

		public RadListBoxItem(string text, object value) : this(text) { this.value = value; }

		public string DescriptionText { get; set; }

		/// <summary>The value; the text when none was given.</summary>
		public object Value
		{
			get { return value ?? Text; }
			set { this.value = value; }
		}

		internal RadListBox Owner { get; set; }

		public int Index
		{
			get { return Owner == null ? -1 : Owner.Items.IndexOf(this); }
		}

		public override bool HitTest(Point point)
		{
			if (Owner == null) return false;
			var list = Owner.List;
			Point p = new Point(point.X - list.Left, point.Y - list.Top);
			int i = list.IndexFromPoint(p);
			return i >= 0 && i == Index && list.GetItemRectangle(i).Contains(p);
		}

		public override string ToString() { return Text; }
	}

	public class RadComboBoxItem : RadListBoxItem
	{
		public RadComboBoxItem()
		{
		}

		public RadComboBoxItem(string text) : base(text) { }

		public RadComboBoxItem(string text, object value) : base(text, value) { }
	}

	public class RadListBoxElement : RadItem
	{
		/// <summary>
		/// Nothing in this stub links these two elements to the inner list, so settings on them
		/// don't reach its scroll bars as they do in the library.
		/// </summary>
		public RadElement HorizontalScrollBar { get; } = new RadElement();
		public RadElement VerticalScrollBar { get; } = new RadElement();
	}

	/// <summary>A list of items with image and text, one selected.</summary>
	public class RadListBox : RadControl
	{
		private bool updating;

		public RadListBox()
		{
			var list = new ListBox { DrawMode = DrawMode.OwnerDrawVariable, IntegralHeight = false, BorderStyle = BorderStyle.FixedSingle };
			// Mono's ListBox with no room for a row scrolls past its rows on a selection and then
			// fails to draw it, as in a palette whose list is squeezed to nothing: it keeps room for one.
			list.MinimumSize = new Size(0, list.ItemHeight + 4);
			list.MeasureItem += List_MeasureItem;
			list.DrawItem += List_DrawItem;
			list.SelectedIndexChanged += (s, e) => { if (!updating) OnSelectedIndexChanged(); };
			list.MouseDoubleClick += (s, e) =>
			{
				int i = list.IndexFromPoint(e.Location);
				if (i >= 0 && i < Items.Count) Items[i].RaiseDoubleClick();
			};
			// A list box raises no click for the right button, only MouseUp: the click is raised from it.
			list.MouseUp += (s, e) =>
			{
				if (e.Button != MouseButtons.Right || !list.ClientRectangle.Contains(e.Location)) return;
				var click = new MouseEventArgs(e.Button, 1, e.X + list.Left, e.Y + list.Top, e.Delta);
				OnClick(click);
				OnMouseClick(click);
			};
			Host(list, true);
			Items = new RadItemCollection();
			Items.Changed += (s, e) => Refill();
		}

		internal ListBox List { get { return (ListBox)Inner; } }

		/// <summary>Sized to its content, it takes a list's default height (about five rows), and scrolls.</summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, 95);
		}

		internal override bool InnerText { get { return false; } }

		public RadItemCollection Items { get; private set; }
		public RadListBoxElement ListBoxElement { get; } = new RadListBoxElement();

		public int SelectedIndex
		{
			get { return List.SelectedIndex; }
			// An index past the rows, as for an element whose row is not listed yet, selects nothing.
			set { List.SelectedIndex = value < List.Items.Count ? value : -1; }
		}

		public object SelectedItem
		{
			get { int i = SelectedIndex; return i >= 0 && i < Items.Count ? Items[i] : null; }
			set { SelectedIndex = Items.IndexOf(value as RadItem); }
		}

		public string SelectedText
		{
			get { var item = SelectedItem as RadItem; return item == null ? "" : item.Text; }
		}

		public object SelectedValue
		{
			get { var item = SelectedItem as RadListBoxItem; return item == null ? null : item.Value; }
		}

		public event EventHandler SelectedIndexChanged;
		public event EventHandler SelectedValueChanged;

		private void OnSelectedIndexChanged()
		{
			SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
			SelectedValueChanged?.Invoke(this, EventArgs.Empty);
		}

		public void BeginUpdate() { List.BeginUpdate(); }
		public void EndUpdate() { List.EndUpdate(); }

		private void Item_Changed(object sender, EventArgs e)
		{
			List.Invalidate();
		}

		private void Refill()
		{
			object selected = SelectedItem;
			updating = true;
			List.BeginUpdate();
			// Mono's ListBox can keep a selected row past its rows, and then fails to clear: it is
			// given rows up to there first.
			while (List.SelectedIndex >= List.Items.Count) List.Items.Add("");
			List.Items.Clear();
			foreach (RadItem item in Items)
			{
				var li = item as RadListBoxItem;
				if (li != null) li.Owner = this;
				item.Changed -= Item_Changed;
				item.Changed += Item_Changed;
				List.Items.Add(item);
			}
			int index = selected == null ? -1 : Items.IndexOf((RadItem)selected);
			if (index >= 0) List.SelectedIndex = index;
			List.EndUpdate();
			updating = false;
			if (selected != null && index < 0) OnSelectedIndexChanged();
		}

		/// <summary>The inner list takes in its new size after raising SizeChanged: its rows are shown once it is laid out.</summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			ShowRows();
		}

		/// <summary>
		/// Brings the rows above the top row back into view while the rows from there to the last
		/// fit, and the selected row when it lies above. Mono's ListBox keeps its top row when it
		/// grows (one scrolled to in a list with less than a row of room), and its TopIndex setter
		/// leaves it when every row fits: the rows are scrolled to by selecting them.
		/// </summary>
		private void ShowRows()
		{
			ListBox list = List;
			int top = list.TopIndex, selected = list.SelectedIndex, used = 0;
			for (int i = top; i < list.Items.Count; i++) used += list.GetItemHeight(i);
			while (top > 0 && used + list.GetItemHeight(top - 1) <= list.ClientSize.Height) used += list.GetItemHeight(--top);
			if (selected >= 0 && selected < top) top = selected;
			if (top >= list.TopIndex) return;
			updating = true;
			list.SelectedIndex = -1;
			list.SelectedIndex = top;
			list.SelectedIndex = selected;
			updating = false;
		}

		private void List_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			var item = e.Index >= 0 && e.Index < Items.Count ? Items[e.Index] : null;
			int h = Font.Height + 4;
			if (item != null && item.Image != null) h = Math.Max(h, item.Image.Height + 4);
			var li = item as RadListBoxItem;
			if (li != null && !string.IsNullOrEmpty(li.DescriptionText)) h += Font.Height;
			e.ItemHeight = Math.Min(h, 255);
		}

		private void List_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= Items.Count) return;
			RadItem item = Items[e.Index];
			int x = e.Bounds.X + 2;
			if (item.Image != null)
			{
				e.Graphics.DrawImage(item.Image, x, e.Bounds.Y + (e.Bounds.Height - item.Image.Height) / 2, item.Image.Width, item.Image.Height);
				x += item.Image.Width + 4;
			}
			var li = item as RadListBoxItem;
			string text = item.Text;
			if (li != null && !string.IsNullOrEmpty(li.DescriptionText)) text += "\n" + li.DescriptionText;
			var bounds = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
			TextRenderer.DrawText(e.Graphics, text, e.Font, bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
			e.DrawFocusRectangle();
		}
	}

	/// <summary>A drop-down list of items with an editable text.</summary>
	public class RadComboBox : RadControl
	{
		private bool updating;

		public RadComboBox()
		{
			var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
			box.SelectedIndexChanged += (s, e) => { if (!updating) SelectedIndexChanged?.Invoke(this, EventArgs.Empty); };
			box.Validating += (s, e) => OnValidating(e);
			Host(box, true);
			Size = new Size(125, 20);
			Items = new RadItemCollection();
			Items.Changed += (s, e) => Refill();
		}

		internal ComboBox Box { get { return (ComboBox)Inner; } }

		public RadItemCollection Items { get; private set; }
		/// <summary>
		/// These three are only stored in this stub and change nothing, while the library animates
		/// the drop-down and lets it be resized according to them.
		/// </summary>
		public bool DropDownAnimationEnabled { get; set; }
		public int DropDownAnimationFrames { get; set; }
		public SizingMode DropDownSizingMode { get; set; }

		public AutoCompleteMode AutoCompleteMode
		{
			get { return Box.AutoCompleteMode; }
			set { Box.AutoCompleteMode = value; Box.AutoCompleteSource = value == AutoCompleteMode.None ? AutoCompleteSource.None : AutoCompleteSource.ListItems; }
		}

		public RadDropDownStyle DropDownStyle
		{
			get { return Box.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown; }
			set { Box.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
		}

		public int SelectedIndex
		{
			get { return Box.SelectedIndex; }
			// An index past the items, as for an element that the list doesn't show yet, selects nothing.
			set { Box.SelectedIndex = value < Box.Items.Count ? value : -1; }
		}

		public object SelectedItem
		{
			get { int i = SelectedIndex; return i >= 0 && i < Items.Count ? Items[i] : null; }
			set { SelectedIndex = Items.IndexOf(value as RadItem); }
		}

		public object SelectedValue
		{
			get { var item = SelectedItem as RadListBoxItem; return item == null ? null : item.Value; }
		}

		public string SelectedText
		{
			get { return Box.SelectedText; }
			set { if (Box.DropDownStyle != ComboBoxStyle.DropDownList) Box.SelectedText = value; }
		}

		public event EventHandler SelectedIndexChanged;

		/// <summary>The edited text; setting it selects a matching item without raising SelectedIndexChanged.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				updating = true;
				try { base.Text = value; }
				finally { updating = false; }
			}
		}

		public void CloseDropDown() { Box.DroppedDown = false; }
		public void ShowDropDown() { Box.DroppedDown = true; }

		private void Refill()
		{
			int index = Box.SelectedIndex;
			updating = true;
			Box.BeginUpdate();
			Box.Items.Clear();
			foreach (RadItem item in Items) Box.Items.Add(item);
			Box.EndUpdate();
			updating = false;
			if (index >= 0 && index < Box.Items.Count) Box.SelectedIndex = index;
			else if (index >= 0) SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, Box.PreferredHeight);
		}
	}

	/// <summary>A frame with a header text around its children.</summary>
	public class RadGroupBox : RadControl
	{
		public RadGroupBox()
		{
			Padding = new Padding(5, 20, 5, 5);
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		public string HeaderText
		{
			get { return Text; }
			set { Text = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int top = Font.Height / 2;
			var frame = new Rectangle(0, top, Width - 1, Height - top - 1);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, frame);
			if (string.IsNullOrEmpty(Text)) return;
			Size size = TextRenderer.MeasureText(Text, Font);
			var header = new Rectangle(8, 0, size.Width, size.Height);
			using (var brush = new SolidBrush(BackColor)) e.Graphics.FillRectangle(brush, header);
			TextRenderer.DrawText(e.Graphics, Text, Font, header, ForeColor);
		}
	}

	public class RadPanel : RadControl
	{
		public RadPanel()
		{
		}

		/// <summary>Sized to its content, it is as tall as what fills it asks (a list, its default height).</summary>
		public override Size GetPreferredSize(Size proposedSize)
		{
			Size size = base.GetPreferredSize(proposedSize);
			foreach (Control control in Controls)
				if (control.Dock == DockStyle.Fill)
					size.Height = Math.Max(size.Height, control.GetPreferredSize(proposedSize).Height + Padding.Vertical);
			return size;
		}
	}

	public class RadSeparator : RadControl
	{
		public RadSeparator()
		{
			Size = new Size(200, 4);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Width >= Height)
				e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height / 2, Width, Height / 2);
			else
				e.Graphics.DrawLine(SystemPens.ControlDark, Width / 2, 0, Width / 2, Height);
		}
	}

	/// <summary>A vertical scroll bar's position and visibility.</summary>
	public class RadVScrollBar : RadControl
	{
		internal Func<int> GetValue;
		internal Action<int> SetValue;
		private int value;

		public int Value
		{
			get { return GetValue != null ? GetValue() : value; }
			set { if (SetValue != null) SetValue(value); else this.value = value; }
		}
	}

	/// <summary>A panel that scrolls its PanelContainer's children.</summary>
	public class RadScrollablePanel : RadControl
	{
		private readonly Panel container;

		public RadScrollablePanel()
		{
			container = new Panel { AutoScroll = true, Dock = DockStyle.Fill };
			Controls.Add(container);
			VerticalScrollbar = new RadVScrollBar();
			VerticalScrollbar.GetValue = () => container.VerticalScroll.Value;
			VerticalScrollbar.SetValue = v => container.VerticalScroll.Value = v;
			VerticalScrollbar.VisibleChanged += (s, e) => container.AutoScroll = VerticalScrollbar.Visible;
		}

		public Control PanelContainer { get { return container; } }
		public RadVScrollBar VerticalScrollbar { get; private set; }
	}

	/// <summary>A status bar showing its items.</summary>
	public class RadStatusStrip : RadControl
	{
		private readonly System.Windows.Forms.StatusStrip strip;
		private readonly HashSet<RadElement> springs = new HashSet<RadElement>();

		public RadStatusStrip()
		{
			strip = new System.Windows.Forms.StatusStrip { Dock = DockStyle.Fill, ShowItemToolTips = true, RenderMode = ToolStripRenderMode.System };
			Controls.Add(strip);
			base.Dock = DockStyle.Bottom;
			Height = 24;
			Items = new RadItemCollection();
			Items.Changed += (s, e) => Refill();
		}

		public RadItemCollection Items { get; private set; }
		/// <summary>
		/// Only stored in this stub, so the strip lays its items out the same way whatever the
		/// style, unlike the library, which stacks or overflows them according to it.
		/// </summary>
		public RadStatusBarLayoutStyle LayoutStyle { get; set; }

		public bool SizingGrip
		{
			get { return strip.SizingGrip; }
			set { strip.SizingGrip = value; }
		}

		public void SetSpring(RadElement element, bool spring)
		{
			if (spring) springs.Add(element); else springs.Remove(element);
			foreach (ToolStripItem view in strip.Items)
				if (view is ToolStripStatusLabel) ((ToolStripStatusLabel)view).Spring = springs.Contains((RadElement)view.Tag);
		}

		private void Refill()
		{
			var old = new ToolStripItem[strip.Items.Count];
			strip.Items.CopyTo(old, 0);
			strip.Items.Clear();
			foreach (ToolStripItem i in old) i.Dispose();
			ItemViews.AddViews(strip.Items, Items, false, true);
			foreach (ToolStripItem view in strip.Items)
			{
				var label = view as ToolStripStatusLabel;
				var item = (RadItem)view.Tag;
				if (label != null)
				{
					label.Spring = springs.Contains(item);
					if (item.MinSize.Width > 0) { label.AutoSize = false; label.Width = item.MinSize.Width; }
				}
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, 24);
		}
	}

	/// <summary>A form of the library; keeps its theme name.</summary>
	public class RadForm : Form
	{
		public RadForm()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}

		public virtual string ThemeClassName
		{
			get { return GetType().FullName; }
		}

		/// <summary>
		/// The theme name is only stored in this stub and changes no drawing, unlike the library,
		/// which applies the named theme to the form.
		/// </summary>
		public string ThemeName { get; set; }
	}

	/// <summary>A form that holds a ribbon bar.</summary>
	public class RadRibbonForm : Form
	{
		private RadRibbonBar own;
		private int updateCount;

		public RadRibbonForm()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			IsInitialized = true;
		}

		/// <summary>
		/// AllowAero is only stored in this stub, while the library uses it to decide whether the
		/// ribbon form draws with Aero glass.
		/// </summary>
		public bool AllowAero { get; set; }
		public bool IsInitialized { get; private set; }
		public string ThemeName { get; set; }

		/// <summary>The ribbon bar among the form's controls; an unplaced one of its own when it has none.</summary>
		public RadRibbonBar RibbonBar
		{
			get
			{
				foreach (Control c in Controls)
					if (c is RadRibbonBar) return (RadRibbonBar)c;
				return own ?? (own = new RadRibbonBar());
			}
		}

		public void BeginInit() { IsInitialized = false; }
		public void EndInit() { IsInitialized = true; }

		public void SuspendUpdate()
		{
			updateCount++;
			SuspendLayout();
		}

		public void ResumeUpdate(bool performLayout)
		{
			if (updateCount > 0) updateCount--;
			ResumeLayout(performLayout);
			if (performLayout) Invalidate(true);
		}
	}

	/// <summary>A context menu of items shown at a point of a control.</summary>
	public class RadContextMenu : System.ComponentModel.Component
	{
		private ContextMenuStrip strip;

		public RadContextMenu()
		{
			Items = new RadItemCollection();
		}

		public RadItemCollection Items { get; private set; }
		/// <summary>
		/// Only stored here, and the menus that Show builds don't use it, unlike the library, which
		/// applies the theme to the menu.
		/// </summary>
		public string ThemeName { get; set; }
		public RadDropDownMenu DropDown { get; } = new RadDropDownMenu();

		public event EventHandler DropDownOpened;
		public event EventHandler DropDownClosed;

		public void Show(Control control, int x, int y)
		{
			Show(control, new Point(x, y));
		}

		public void Show(Control control, Point location)
		{
			if (strip != null) strip.Dispose();
			strip = new ContextMenuStrip { ShowItemToolTips = true };
			ItemViews.AddViews(strip.Items, Items, true, false);
			strip.Opened += (s, e) => { DropDown.Shown = strip; DropDownOpened?.Invoke(this, EventArgs.Empty); };
			strip.Closed += (s, e) => { DropDown.Shown = null; DropDownClosed?.Invoke(this, EventArgs.Empty); };
			strip.Show(control, location);
		}

		public void Show(Point screenLocation)
		{
			if (strip != null) strip.Dispose();
			strip = new ContextMenuStrip { ShowItemToolTips = true };
			ItemViews.AddViews(strip.Items, Items, true, false);
			strip.Opened += (s, e) => { DropDown.Shown = strip; DropDownOpened?.Invoke(this, EventArgs.Empty); };
			strip.Closed += (s, e) => { DropDown.Shown = null; DropDownClosed?.Invoke(this, EventArgs.Empty); };
			strip.Show(screenLocation);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && strip != null) strip.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>Links controls to context menus (the program only creates one).</summary>
	public class RadContextMenuManager : System.ComponentModel.Component
	{
		private readonly Dictionary<Control, RadContextMenu> menus = new Dictionary<Control, RadContextMenu>();

		public RadContextMenuManager()
		{
		}

		/// <summary>Shows the menu on a right click of the control.</summary>
		public void SetRadContextMenu(Control control, RadContextMenu menu)
		{
			if (!menus.ContainsKey(control))
				control.MouseUp += (s, e) =>
				{
					RadContextMenu m;
					if (e.Button == MouseButtons.Right && menus.TryGetValue(control, out m) && m != null) m.Show(control, e.Location);
				};
			menus[control] = menu;
		}

		public RadContextMenu GetRadContextMenu(Control control)
		{
			RadContextMenu menu;
			return menus.TryGetValue(control, out menu) ? menu : null;
		}
	}
}

namespace Telerik.WinControls
{
	public enum RadDropDownStyle { DropDown, DropDownList }

	public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

	/// <summary>Asks with a WinForms message box.</summary>
	public static class RadMessageBox
	{
		internal static string ThemeName;

		/// <summary>
		/// The theme name is stored, but every Show below opens a plain WinForms MessageBox, where
		/// the library shows its own themed message form.
		/// </summary>
		public static void SetThemeName(string themeName) { ThemeName = themeName; }

		public static DialogResult Show(string text)
		{
			return MessageBox.Show(text);
		}

		public static DialogResult Show(string text, string caption)
		{
			return MessageBox.Show(text, caption);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
		{
			return MessageBox.Show(text, caption, buttons);
		}

		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
		{
			return MessageBox.Show(text, caption, buttons, ToIcon(icon));
		}

		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon)
		{
			return MessageBox.Show(owner, text, caption, buttons, ToIcon(icon));
		}

		private static MessageBoxIcon ToIcon(RadMessageIcon icon)
		{
			switch (icon)
			{
				case RadMessageIcon.Error: return MessageBoxIcon.Error;
				case RadMessageIcon.Exclamation: return MessageBoxIcon.Exclamation;
				case RadMessageIcon.Question: return MessageBoxIcon.Question;
				case RadMessageIcon.Info: return MessageBoxIcon.Information;
				default: return MessageBoxIcon.None;
			}
		}
	}
}
