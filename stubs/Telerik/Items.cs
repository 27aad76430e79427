// Stands in for the control library's buttons, menu items and ribbon items (elements), and shows them as ToolStrip items.
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Enumerations
{
	public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.UI
{
	public class StateChangedEventArgs : EventArgs
	{
		public StateChangedEventArgs(ToggleState state) { ToggleState = state; }

		public ToggleState ToggleState { get; private set; }
	}

	public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

	public enum DropDownButtonArrowPosition { Right, Left, Top, Bottom }
	public enum RadDirection { Left, Right, Up, Down }
	public enum RadPopupCloseReason { Mouse, Keyboard, CloseCalled, AppFocusChange }

	public class RadButtonElement : RadItem
	{
		public RadButtonElement()
		{
			Children.Add(ButtonFillElement);
			Children.Add(ImagePrimitive);
			Children.Add(TextElement);
			ImagePrimitive.Changed += (s, e) => OnChanged();
		}

		public FillPrimitive ButtonFillElement { get; } = new FillPrimitive();
		public ImagePrimitive ImagePrimitive { get; } = new ImagePrimitive();
		public TextPrimitive TextElement { get; } = new TextPrimitive();
	}

	public class RadToggleButtonElement : RadButtonElement
	{
		private ToggleState state;

		public RadToggleButtonElement()
		{
		}

		public ToggleState ToggleState
		{
			get { return state; }
			set
			{
				if (state == value) return;
				state = value;
				OnChanged();
				ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(value));
			}
		}

		public event StateChangedEventHandler ToggleStateChanged;

		protected override void OnClick(EventArgs e)
		{
			ToggleState = ToggleState == ToggleState.On ? ToggleState.Off : ToggleState.On;
			base.OnClick(e);
		}
	}

	/// <summary>The popup of a drop-down item.</summary>
	public class RadDropDownMenu
	{
		internal ToolStripDropDown Shown;

		public RadElement PopupElement { get; } = new RadElement();

		/// <summary>
		/// The reason is ignored here: the call only closes the ToolStrip drop-down that is open,
		/// if any. In the control library the reason is carried to the popup's closing events.
		/// </summary>
		public void ClosePopup(RadPopupCloseReason reason)
		{
			if (Shown != null) Shown.Close();
		}
	}

	public class RadDropDownButtonElement : RadItem
	{
		public RadDropDownButtonElement()
		{
			Items = new RadItemCollection(this);
			Items.Changed += (s, e) => OnChanged();
		}

		public RadItemCollection Items { get; private set; }
		public RadButtonElement ActionButton { get; } = new RadButtonElement();
		public RadArrowButtonElement ArrowButton { get; } = new RadArrowButtonElement();
		/// <summary>
		/// ArrowPosition is only stored, and the view keeps ToolStrip's own arrow placement,
		/// whereas the control library moves the arrow to the side named.
		/// </summary>
		public DropDownButtonArrowPosition ArrowPosition { get; set; }
		/// <summary>
		/// Only Up changes the view, which then opens above the item. Left and Right open downward
		/// here, like Down.
		/// </summary>
		public RadDirection DropDownDirection { get; set; } = RadDirection.Down;
		public RadDropDownMenu DropDownMenu { get; } = new RadDropDownMenu();
		public bool ShowArrow { get; set; } = true;
	}

	public class RadSplitButtonElement : RadDropDownButtonElement
	{
		private RadItem defaultItem;

		public RadSplitButtonElement()
		{
		}

		public BorderPrimitive BorderElement { get; } = new BorderPrimitive();
		public RadElement ButtonSeparator { get; } = new RadElement();

		public RadItem DefaultItem
		{
			get { return defaultItem; }
			set
			{
				if (defaultItem == value) return;
				defaultItem = value;
				DefaultItemChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler DefaultItemChanged;

		/// <summary>The button part clicked: raises Click, then the default item's Click.</summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (defaultItem != null) defaultItem.PerformClick();
		}
	}

	public class RadMenuItem : RadItem
	{
		private bool isChecked;

		public static RadProperty CheckStateProperty { get; } = new RadProperty("CheckState");

		public RadMenuItem()
		{
			Items = new RadItemCollection(this);
			Items.Changed += (s, e) => OnChanged();
		}

		public RadMenuItem(string text) : this() { Text = text; }

		public RadItemCollection Items { get; private set; }
		public RadDropDownMenu DropDown { get; } = new RadDropDownMenu();
		public bool CheckOnClick { get; set; }
		private bool selected;

		public bool Selected
		{
			get { return selected; }
			set { if (selected != value) { selected = value; OnChanged(); } }
		}

		/// <summary>The element whose Items hold this item.</summary>
		public object Owner { get { return Parent; } }

		public bool IsChecked
		{
			get { return isChecked; }
			set { if (isChecked != value) { isChecked = value; OnChanged(); } }
		}

		public ToggleState ToggleState
		{
			get { return isChecked ? ToggleState.On : ToggleState.Off; }
			set { IsChecked = value == ToggleState.On; }
		}

		/// <summary>
		/// Only CheckStateProperty is handled, by unchecking the item; any other property is
		/// ignored here, whereas the control library resets the local value of whatever property is
		/// passed.
		/// </summary>
		public override void ResetValue(RadProperty property)
		{
			if (property == CheckStateProperty) IsChecked = false;
		}

		protected override void OnClick(EventArgs e)
		{
			if (CheckOnClick) IsChecked = !IsChecked;
			base.OnClick(e);
		}
	}

	public class RadMenuHeaderItem : RadItem
	{
		public RadMenuHeaderItem()
		{
		}
	}

	public class RadMenuSeparatorItem : RadItem
	{
		public RadMenuSeparatorItem()
		{
		}
	}

	public class RibbonTab : RadItem
	{
		public RibbonTab()
		{
			Items = new RadItemCollection(this);
		}

		public RibbonTab(string text) : this() { Text = text; }

		public RadItemCollection Items { get; private set; }
	}

	public class RadRibbonBarGroup : RadItem
	{
		public RadRibbonBarGroup()
		{
			Items = new RadItemCollection(this);
		}

		public RadItemCollection Items { get; private set; }
	}

	public class RadRibbonBarButtonGroup : RadItem
	{
		public RadRibbonBarButtonGroup()
		{
			Items = new RadItemCollection(this);
		}

		public RadItemCollection Items { get; private set; }
		/// <summary>
		/// Orientation is only stored, and AddViews puts the group's items in the strip one after
		/// another, whereas the control library lays them out along this orientation.
		/// </summary>
		public Orientation Orientation { get; set; }
	}

	public class RadQuickAccessToolBar : RadItem
	{
		public RadMenuItem MinimizeRibonMenuItem { get; } = new RadMenuItem { CheckOnClick = true };

		public void SetItemVisibility(RadItem item, bool visible)
		{
			if (item != null) item.Visibility = visible ? ElementVisibility.Visible : ElementVisibility.Collapsed;
		}
	}

	public class RadRibbonBarElement : RadItem
	{
		private bool below;

		internal RadRibbonBarElement(RadItemCollection quickItems)
		{
			QuickAccessMenuItems = quickItems;
		}

		/// <summary>The quick access items, in toolbar order.</summary>
		public RadItemCollection QuickAccessMenuItems { get; private set; }
		public RadQuickAccessToolBar QuickAccessToolBar { get; } = new RadQuickAccessToolBar();

		public bool QuickAccessToolbarBelowRibbon
		{
			get { return below; }
			set { if (below != value) { below = value; OnChanged(); } }
		}
	}

	/// <summary>Builds the ToolStrip items that show elements and keeps them in step with them.</summary>
	internal static class ItemViews
	{
		/// <summary>Adds views of items to a ToolStrip item list; button groups are laid out flat.</summary>
		internal static void AddViews(ToolStripItemCollection target, RadItemCollection items, bool inMenu, bool status)
		{
			foreach (RadItem item in items)
			{
				var group = item as RadRibbonBarButtonGroup;
				if (group != null)
				{
					AddViews(target, group.Items, inMenu, status);
					continue;
				}
				target.Add(Create(item, inMenu, status));
			}
		}

		/// <summary>
		/// Each element is shown as a plain ToolStrip item, whereas the control library's elements
		/// lay out and paint themselves. The view's Tag holds the element, and the element's
		/// Changed events rerun Apply, and Fill for sub-items, until the view is disposed.
		/// </summary>
		internal static ToolStripItem Create(RadItem item, bool inMenu, bool status)
		{
			ToolStripItem view;
			RadItemCollection subItems = null;
			RadDropDownMenu menu = null;
			if (item is RadMenuSeparatorItem)
				view = new ToolStripSeparator();
			else if (item is RadSplitButtonElement)
			{
				var split = (RadSplitButtonElement)item;
				var b = new ToolStripSplitButton();
				b.ButtonClick += (s, e) => item.PerformClick();
				view = b; subItems = split.Items; menu = split.DropDownMenu;
			}
			else if (item is RadDropDownButtonElement)
			{
				var drop = (RadDropDownButtonElement)item;
				view = new ToolStripDropDownButton { ShowDropDownArrow = drop.ShowArrow };
				subItems = drop.Items; menu = drop.DropDownMenu;
			}
			else if (item is RadMenuItem)
			{
				var mi = (RadMenuItem)item;
				var m = new ToolStripMenuItem();
				view = m; subItems = mi.Items; menu = mi.DropDown;
				m.Click += (s, e) => item.PerformClick();
				m.MouseHover += (s, e) => item.RaiseMouseHover();
			}
			else if (item is RadMenuHeaderItem)
				view = inMenu ? (ToolStripItem)new ToolStripMenuItem { Enabled = false } : new ToolStripLabel();
			else if (item is RadButtonElement)
			{
				view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
				view.Click += (s, e) => item.PerformClick();
			}
			else if (item.GetType() == typeof(LightVisualElement) && item.Text.Length == 0)
				view = new ToolStripSeparator();
			else
			{
				view = status ? new ToolStripStatusLabel() : inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripLabel();
				view.Click += (s, e) => item.PerformClick();
				view.DoubleClick += (s, e) => item.RaiseDoubleClick();
			}
			view.Tag = item;
			var dropDown = item as RadDropDownButtonElement;
			if (dropDown != null && dropDown.DropDownDirection == RadDirection.Up)
				((ToolStripDropDownItem)view).DropDownDirection = ToolStripDropDownDirection.AboveRight;
			if (view is ToolStripDropDownItem && menu != null)
			{
				var dd = (ToolStripDropDownItem)view;
				dd.DropDown.Opened += (s, e) => menu.Shown = dd.DropDown;
				dd.DropDown.Closed += (s, e) => menu.Shown = null;
			}

			EventHandler changed = (s, e) => Apply(item, view);
			EventHandler itemsChanged = null;
			item.Changed += changed;
			if (subItems != null)
			{
				var dd = (ToolStripDropDownItem)view;
				// Filled again after the current event, so no view is disposed while it raises a click.
				itemsChanged = (s, e) => Later(() => { if (!dd.IsDisposed) Fill(dd, subItems); });
				subItems.Changed += itemsChanged;
				Fill(dd, subItems);
			}
			view.Disposed += (s, e) =>
			{
				item.Changed -= changed;
				if (subItems != null) subItems.Changed -= itemsChanged;
			};
			Apply(item, view);
			return view;
		}

		internal static void Later(Action action)
		{
			var context = System.Threading.SynchronizationContext.Current;
			if (context != null) context.Post(_ => action(), null);
			else action();
		}

		private static void Fill(ToolStripDropDownItem view, RadItemCollection items)
		{
			var old = new ToolStripItem[view.DropDownItems.Count];
			view.DropDownItems.CopyTo(old, 0);
			view.DropDownItems.Clear();
			foreach (ToolStripItem i in old) i.Dispose();
			AddViews(view.DropDownItems, items, true, false);
		}

		/// <summary>Shows the item's text, image, state and tip on its view.</summary>
		internal static void Apply(RadItem item, ToolStripItem view)
		{
			if (view is ToolStripSeparator)
			{
				view.Available = item.Visibility == ElementVisibility.Visible;
				return;
			}
			view.Text = item.Text;
			var button = item as RadButtonElement;
			if (button != null)
			{
				// A text added to a button is shown in place of its own, on its fill colour.
				foreach (RadElement child in button.Children)
					if (child is TextPrimitive && child != button.TextElement && child.Visibility == ElementVisibility.Visible) view.Text = ((TextPrimitive)child).Text;
				view.BackColor = button.ButtonFillElement.BackColor;
			}
			bool imageShown = button == null || button.ImagePrimitive.Visibility == ElementVisibility.Visible;
			view.Image = imageShown ? item.Image : null;
			view.ImageScaling = ToolStripItemImageScaling.None;
			switch (item.DisplayStyle)
			{
				case DisplayStyle.Image: view.DisplayStyle = item.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text; break;
				case DisplayStyle.Text: view.DisplayStyle = ToolStripItemDisplayStyle.Text; break;
				case DisplayStyle.None: view.DisplayStyle = ToolStripItemDisplayStyle.None; break;
				default: view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText; break;
			}
			// Only TopCenter and MiddleCenter put the image above the text here; any other
			// ImageAlignment leaves ToolStrip's default placement, whereas the control library
			// positions the image as aligned.
			if (!(view is ToolStripMenuItem) && (item.ImageAlignment == ContentAlignment.TopCenter || item.ImageAlignment == ContentAlignment.MiddleCenter))
				view.TextImageRelation = TextImageRelation.ImageAboveText;
			if (item.Font != null) view.Font = item.Font;
			else if (item is RadMenuHeaderItem) view.Font = new Font(SystemFonts.MenuFont, FontStyle.Bold);
			if (!(item is RadMenuHeaderItem)) view.Enabled = item.Enabled;
			if (item.ForeColor != Color.Empty) view.ForeColor = item.ForeColor;
			view.Available = item.Visibility == ElementVisibility.Visible;
			string tip = item.ShownToolTip;
			if (tip == null && item is RadDropDownButtonElement) tip = ((RadDropDownButtonElement)item).ActionButton.ShownToolTip;
			view.ToolTipText = tip;
			view.AutoToolTip = false;
			var toggle = item as RadToggleButtonElement;
			if (toggle != null && view is ToolStripButton) ((ToolStripButton)view).Checked = toggle.ToggleState == ToggleState.On;
			var menuItem = item as RadMenuItem;
			if (menuItem != null && view is ToolStripMenuItem) ((ToolStripMenuItem)view).Checked = menuItem.IsChecked;
		}
	}
}
