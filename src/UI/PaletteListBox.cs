/*
 * List box of palette items that acts as a drag source and hosts a per-item context menu. Mouse
 * down finds the item under the pointer and, only on a hit, records a drag-threshold box. Leaving
 * that box with the left button held starts a link drag with the pressed item's Value as IDrop. A
 * right-click on an item selects it and shows ItemMenu there.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Design;

namespace JallaLin.UI
{
    class PaletteListBox : RadListBox
    {
        private Rectangle dragBox;
        private RadListBoxItem clicked;

        private RadContextMenu menu;

        public PaletteListBox()
            : base()
        {
            Click += new EventHandler(event_Click);
            MouseDown += new MouseEventHandler(event_MouseDown);
            MouseUp += new MouseEventHandler(event_MouseUp);
            MouseMove += new MouseEventHandler(event_MouseMove);
            GiveFeedback += new GiveFeedbackEventHandler(event_GiveFeedback);
            ThemeName = "Priberix";
        }

        public override string ThemeClassName
        {
            get
            {
                return typeof(RadListBox).FullName;
            }
        }

        public RadContextMenu ItemMenu
        {
            get
            {
                return this.menu;
            }
            set
            {
                menu = value;
            }
        }

        private void event_Click(object sender, EventArgs args)
        {
            // The click arrives as MouseEventArgs so the button and position are known; clicks off
            // an item or with other buttons do nothing.
            MouseEventArgs margs = (MouseEventArgs)args;
            RadListBoxItem item = GetItemAtPoint(margs.Location);

            if (margs.Button == MouseButtons.Right && item != null)
            {
                SelectedIndex = item.Index;

                if (menu != null)
                {
                    // The menu opens at the click point in this control's coordinates.
                    menu.Show(this, margs.Location);
                }
            }
        }

        public void event_MouseDown(object sender, MouseEventArgs e)
        {
            clicked = GetItemAtPoint(e.Location);

            // The box is set only when an item was hit, which is what lets the move handler use
            // clicked without a null check.
            if (clicked != null)
            {
                Size dragSize = SystemInformation.DragSize;
                Point location = new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2);
                dragBox = new Rectangle(location, dragSize);
            }
            else
            {
                dragBox = Rectangle.Empty;
            }
        }

        private void event_MouseUp(object sender, MouseEventArgs e)
        {
            dragBox = Rectangle.Empty;
        }

        private void event_MouseMove(object sender, MouseEventArgs e)
        {
            PaletteListBox control = (PaletteListBox)sender;

            if (((e.Button & MouseButtons.Left) == MouseButtons.Left) && (dragBox != Rectangle.Empty)) {
                if (!dragBox.Contains(e.X, e.Y)) {
                    Point screenLocation = SystemInformation.WorkingArea.Location;
                    control.DoDragDrop(new DropData((IDrop)clicked.Value), DragDropEffects.Link);
                }
            }
        }

        private void event_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;

            if ((e.Effect & DragDropEffects.Link) == DragDropEffects.Link)
            {
                Cursor.Current = ResourceBin.DropOK;
            }
            else
            {
                Cursor.Current = ResourceBin.DropKO;
            }
        }

        private RadListBoxItem GetItemAtPoint(Point p)
        {
            // If several items report a hit, the last one in Items wins; a point over either
            // scrollbar yields null even when an item also reports a hit, so scrollbar drags start
            // no item drag.
            RadListBoxItem item = (RadListBoxItem)Items.LastOrDefault(i => i.HitTest(p));

            if (ListBoxElement.VerticalScrollBar.HitTest(p))
                item = null;

            if (ListBoxElement.HorizontalScrollBar.HitTest(p))
                item = null;

            return item;
        }
    }
}
