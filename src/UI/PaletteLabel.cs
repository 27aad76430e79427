/*
 * Fixed 34-pixel square label that shows one palette entry and acts as a drag source. Mouse down
 * records a drag-threshold box around the pointer and mouse up clears it. Moving out of the box
 * with the left button held starts a link drag carrying the control's Tag as IDrop, with custom
 * drop cursors. Highlight toggles the border together with the theme.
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
    class PaletteLabel : RadLabel
    {
        private Rectangle dragBox;

        public PaletteLabel()
            : base()
        {
            this.AutoSize = false;
            this.BorderVisible = false;
            this.ImageAlignment = ContentAlignment.MiddleCenter;
            this.Size = new Size(34, 34);

            MouseDown += new MouseEventHandler(event_MouseDown);
            MouseUp += new MouseEventHandler(event_MouseUp);
            MouseMove += new MouseEventHandler(event_MouseMove);
            GiveFeedback += new GiveFeedbackEventHandler(event_GiveFeedback);
            ToolTipTextNeeded += new ToolTipTextNeededEventHandler(event_ToolTipTextNeeded);
        }

        /// <summary>
        /// Reports RadLabel's class name so themes style this control as a plain RadLabel.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return typeof(RadLabel).FullName;
            }
        }

        public bool Highlight
        {
            get
            {
                return this.BorderVisible;
            }
            set
            {
                this.BorderVisible = value;
                // Highlighting applies the Palette theme; clearing it sets no theme name.
                ThemeName = value ? "Palette" : null;
            }
        }

        private void event_MouseDown(object sender, MouseEventArgs args)
        {
            Size dragSize = SystemInformation.DragSize;
            // Centers a system drag-size box on the press point: with a 4x4 drag size and a press
            // at (10,10) the box covers x and y from 8 to 11, so a move to (12,10) starts the
            // drag.
            Point location = new Point(args.X - dragSize.Width / 2, args.Y - dragSize.Height / 2);
            dragBox = new Rectangle(location, dragSize);
        }

        private void event_MouseUp(object sender, MouseEventArgs args)
        {
            dragBox = Rectangle.Empty;
        }

        private void event_MouseMove(object sender, MouseEventArgs args)
        {
            PaletteLabel label = (PaletteLabel)sender;

            // An empty box means no press is pending, so moves without a preceding press start no
            // drag.
            if (((args.Button & MouseButtons.Left) == MouseButtons.Left) && (dragBox != Rectangle.Empty))
            {
                if (!dragBox.Contains(args.X, args.Y))
                {
                    Point screenLocation = SystemInformation.WorkingArea.Location;
                    label.DoDragDrop(new DropData((IDrop)Tag), DragDropEffects.Link);
                }
            }
        }

        private void event_GiveFeedback(object sender, GiveFeedbackEventArgs args)
        {
            args.UseDefaultCursors = false;

            if ((args.Effect & DragDropEffects.Link) == DragDropEffects.Link)
            {
                Cursor.Current = ResourceBin.DropOK;
            }
            else
            {
                Cursor.Current = ResourceBin.DropKO;
            }
        }

        private void event_ToolTipTextNeeded(object sender, ToolTipTextNeededEventArgs args)
        {
            // The sender here is the label element, so the tooltip comes from the element's Tag,
            // not the control's Tag used for drag data.
            RadLabelElement label = (RadLabelElement)sender;
            string toolTipText = (string)label.Tag;
            args.ToolTipText = toolTipText;
        }

    }
}
