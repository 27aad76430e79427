/*
 * Provides a base for dockable tool windows that each own a checkable menu item for showing and
 * hiding them, and that stack their child controls vertically through a private layout engine. The
 * menu item carries the window in its Tag and mirrors its Text. Clicking it hides a visible window
 * or floats a hidden one. Derived windows pick one child as Filler, which gets the height left
 * over after every other child is sized. Enable and Disable switch every direct child on or off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
  /// <summary>
  /// A toolwindow.
  /// </summary>
  abstract class CustomToolWindow : ToolWindow
  {
    /// <summary>
    /// The item starts checked with CheckOnClick set, so its tick flips by itself on each click.
    /// </summary>
    private readonly RadMenuItem menuItem;
    private ToolWindowLayoutEngine layoutEngine;

    public abstract Size RecomendedSize { get; }

    public CustomToolWindow()
    {
      menuItem = new RadMenuItem() { Tag = this, CheckOnClick = true, IsChecked = true };
      menuItem.Click += new EventHandler(menuItem_Click);
      this.AllowedDockState = AllowedDockState.Docked | AllowedDockState.Hidden | AllowedDockState.Floating;
      this.DoubleBuffered = false; // always the same labels -> syncron redraw is better this way
    }

    public RadMenuItem MenuItem { get { return menuItem; } }

    public override string Text
    {
      get { return base.Text; }
      set
      {
        menuItem.Text = value;
        base.Text = value;
      }
    }

    /// <summary>
    /// This works only while LayoutEngine returns a ToolWindowLayoutEngine, which that getter
    /// creates on first access.
    /// </summary>
    protected Control Filler { set { (LayoutEngine as ToolWindowLayoutEngine).Filler = value; } }

    public override LayoutEngine LayoutEngine
    {
      get
      {
        if (layoutEngine == null) layoutEngine = new ToolWindowLayoutEngine();
        return layoutEngine;
      }
    }

    // Events /////////

    private void menuItem_Click(object sender, EventArgs e)
    {
      // Any visible state hides the window and Hidden floats it again; states not listed here
      // leave it unchanged.
      switch (DockState)
      {
        case DockState.Docked:
        case DockState.TabbedDocument:
        case DockState.Floating:
          DockState = DockState.Hidden;
          break;

        case DockState.Hidden:
          Float(Rectangle.Empty);
          break;
      }
    }

    // Protected /////////

    protected virtual void Enable()
    {
      foreach (Control control in this.Controls)
      {
        control.Enabled = true;
      }
    }

    protected virtual void Disable()
    {
      foreach (Control control in this.Controls)
      {
        control.Enabled = false;
      }
    }


    // Layout ////////////////

    private class ToolWindowLayoutEngine : LayoutEngine
    {
      public Control Filler { get; set; }

      public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
      {
        Control cnt = container as Control;
        Control filler = null;
        LinkedList<Control> uppers = new LinkedList<Control>();
        LinkedList<Control> lowers = new LinkedList<Control>();

        // split controls
        int sum_upper = 0;
        int sum_lower = 0;
        int offset = 0;

        // Children before Filler in Controls order form the top group and those after it the
        // bottom group; without a matching Filler every child lands in the top group and nothing
        // is stretched.
        foreach (Control control in cnt.Controls)
        {
          if (control == Filler) filler = control;
          else if (filler == null) uppers.AddLast(control);
          else lowers.AddLast(control);
        }

        foreach (Control control in uppers)
        {
          if (control.AutoSize) control.Height = control.GetPreferredSize(Size.Empty).Height;
          // Each child counts one pixel less than its height because neighbours overlap by one
          // pixel and share a border line.
          sum_upper += control.Height - 1;
        }
        foreach (Control control in lowers)
        {
          if (control.AutoSize) control.Height = control.GetPreferredSize(Size.Empty).Height;
          sum_lower += control.Height - 1;
        }

        // Example: a 200-pixel container with a 30-pixel child above and a 21-pixel child below
        // gives sums 29 and 20, so the filler becomes 151; placing them at 0, 29 and 179 ends the
        // last child exactly at 200.
        if (filler != null) filler.Height = cnt.Size.Height - (sum_upper + sum_lower);

        foreach (Control control in cnt.Controls)
        {
          control.Width = cnt.Width;
          control.Location = new Point(0, offset);
          offset += control.Height - 1;
        }

        // False tells the caller that the parent does not need another layout pass.
        return false;
      }
    }
  }
}
