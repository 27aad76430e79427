/*
 * Tree view that starts a link drag of the pressed node's Tag, wrapped in DropData, once the mouse
 * moves far enough with the left button held. A press records the node and a drag box of the
 * system drag size around the press point, and a release clears that box. During the drag, custom
 * cursors show whether the target offers Link. Selection changes are also cancelled while a mouse
 * button is down with the pointer outside the tree element's bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ResourceBin = JallaLin.Properties.Resources;

using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.UI;
using Telerik.WinControls.Layouts;


namespace JallaLin.UI
{    

    internal class TreeView : RadTreeView
    {

        private Rectangle dragBox;
        /// <summary>
        /// The node under the last left press; it is read when the drag begins.
        /// </summary>
        private RadTreeNode clicked;

        public TreeView() : base()
        {
            ShowLines = true;
            ExpandAnimation = ExpandAnimation.None;

            ThemeName = "Priberix";
            this.FullRowSelect = false;

            MouseDown += new MouseEventHandler(event_MouseDown);
            MouseUp += new MouseEventHandler(event_MouseUp);
            MouseMove += new MouseEventHandler(event_MouseMove);

            GiveFeedback += new GiveFeedbackEventHandler(event_GiveFeedback);

            SelectedNodeChanging += new RadTreeView.RadTreeViewCancelEventHandler(event_SelectedNodeChanging);

        }


        public override string ThemeClassName
        {
            get
            {
                // Reports the base tree's class name so the "Priberix" theme styles this subclass
                // as a RadTreeView.
                return typeof(RadTreeView).FullName;
            }
        }


        private void event_MouseDown(object sender, MouseEventArgs args)
        {
            if (args.Button == MouseButtons.Left)
            {
                clicked = this.GetNodeAt(args.X, args.Y);
                if (clicked != null)
                {
                    Size dragSize = SystemInformation.DragSize;
                    // The box is centred on the press point; with a 4×4 drag size, a press at
                    // (100, 50) gives a box at (98, 48) sized 4×4.
                    Point point = new Point(args.X - dragSize.Width / 2, args.Y - dragSize.Height / 2);
                    dragBox = new Rectangle(point, dragSize);
                }
                else dragBox = Rectangle.Empty;
           }

        }


        private void event_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing on release stops a later movement from starting a drag without a new press.
            dragBox = Rectangle.Empty;

        }


        private void event_MouseMove(object sender, MouseEventArgs e)
        {
            RadTreeView tree = (RadTreeView)sender;

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
		    {
			    if (dragBox != Rectangle.Empty && !dragBox.Contains(e.X, e.Y))
                {
				    Point end = SystemInformation.WorkingArea.Location;
  
                    // The Tag is wrapped as an IDrop, and DoDragDrop returns only when the drag
                    // ends. Link is the one effect allowed, matching what DropComboBox offers.
                    tree.DoDragDrop(new DropData(clicked.Tag as IDrop), DragDropEffects.Link);
			    }
		    }
        }


        private void event_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Default cursors are turned off so the DropOK cursor shows where Link is offered and
            // DropKO shows elsewhere.
            e.UseDefaultCursors = false;
            if ((e.Effect & DragDropEffects.Link) == DragDropEffects.Link) Cursor.Current = ResourceBin.DropOK;
            else Cursor.Current = ResourceBin.DropKO;
        }


        private void event_SelectedNodeChanging(object sender, RadTreeViewCancelEventArgs args)
        {
            Point mouse = this.PointToClient(Control.MousePosition);
            if (args.Node != null)
            {
                // Mouse is in client coordinates; a change is refused only while some button is
                // down and the pointer lies outside the tree element's bounds.
                if (!args.Node.TreeViewElement.Bounds.Contains(mouse) && Control.MouseButtons != MouseButtons.None)
                {
                    args.Cancel = true;
                }
            }
        }

    }
}
