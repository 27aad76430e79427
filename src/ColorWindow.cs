/*
 * Shows and edits the name and RGB value of the current entry in an opened model's colour list.
 * model_Opened binds the window to the model's list and subscribes to its list and current-item
 * events. model_Closed unsubscribes, drops the list, resets the controls and disables the window.
 * UpdateControls loads the current colour into the text box and the selector, or resets and
 * disables the window when there is none. User edits flow back through name_TextChanged and
 * selector_ColorChanged, which write to the current colour and record its old and new values with
 * the Tracker.
 */
namespace JallaLin
{
  using System.Windows.Forms;

  using Telerik.WinControls.ThemeEngine;
  using Telerik.WinControls.UI;

  using JallaLin.UI;
  using JallaLin.Resources;

  class ColorWindow : CustomToolWindow
  {
    /// <summary>
    /// Colour list of the open model, or null while no model is open; set in model_Opened and
    /// cleared in model_Closed.
    /// </summary>
    ColorList colors;

    readonly TablePanel root;
    readonly TextLabel nameLabel;
    readonly UI.TextBox name;
    readonly RadColorSelector selector;

    // Gets the singleton instance of this window.
    public static ColorWindow Instance { get { return instance; } }
    /// <summary>
    /// The object initializer runs after the constructor, so Name and Text are still unset while
    /// the constructor builds the controls.
    /// </summary>
    static readonly ColorWindow instance = new ColorWindow()
    {
      Name = "color",
      Text = Localization.Color
    };

    public override System.Drawing.Size RecomendedSize
    {
      // Fixed 520 by 388 pixel size, independent of the content's measured size.
      get { return new System.Drawing.Size(520, 388); }
    }

    public ColorWindow()
    {
      nameLabel = new TextLabel { Text = Localization.Name };
      name = new UI.TextBox() { ThemeName = "Priberix", AutoSize = false };
      name.Width = 150;
      name.TextChanged += name_TextChanged;


      // Custom added color selector control
      selector = new RadColorSelector();
      selector.ColorChanged += selector_ColorChanged;
      selector.BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
      // The theme is applied before the per-child adjustments below, so those colours and
      // visibilities are set on top of it.
      ThemeResolutionService.ApplyThemeToControlTree(selector, "Priberix");


      // Hack the color selector element -----------------------------------
      (selector.Controls[0] as RadColorPicker.CustomColors).Visible = false;

      (selector.Controls[2] as Label).ForeColor = System.Drawing.Color.Black;

      (selector.Controls[3] as RadButton).Visible = false;


      // Set panel backcolor and hide unnecesary tabs
      (selector.Controls[4] as RadPageView).BackColor = System.Drawing.Color.FromArgb(197, 197, 197);
      (selector.Controls[4] as RadPageView).Controls.RemoveAt(1);
      // These chains address children purely by position, so they depend on the exact child order
      // the selector builds; the RemoveAt just above already shifts later indexes of that page
      // view's children.
      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[6].Visible = false;
      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[7].Visible = false;


      // New color-spectrum select controls
      foreach (Control c in selector.Controls[4].Controls[0].Controls)
      {
        // Only RadioButton children are recoloured; other children of that container keep their
        // themed colours.
        if (c is RadioButton)
          (c as RadioButton).ForeColor = System.Drawing.Color.Black;
      }


      // Margins give the first two children 30 pixels of top space and the children at positions 4
      // and 5 20 pixels of bottom space; the rest are zeroed.
      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[0].Margin =
        new System.Windows.Forms.Padding(0, 30, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[1].Margin =
        new System.Windows.Forms.Padding(3, 30, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[2].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[3].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[4].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 20);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[5].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 20);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[8].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[9].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[10].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[11].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[12].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);

      selector.Controls[4].Controls[2].Controls[0].Controls[0].Controls[13].Margin =
        new System.Windows.Forms.Padding(0, 0, 0, 0);


      // Reset default buttons
      (selector.Controls[5] as RadButton).Visible = false;

      (selector.Controls[6] as RadButton).ThemeName = "Priberix";

      (selector.Controls[7] as RadButton).Visible = false;


      (selector.Controls[8] as Label).ForeColor = System.Drawing.Color.Black;

      (selector.Controls[10] as Label).ForeColor = System.Drawing.Color.Black;
      // Hack the color selector element -----------------------------------


      root = new TablePanel() { AutoSize = true, ColumnCount = 2, RowCount = 2 };
      // With two columns, the label and the text box fill the first row and the selector starts
      // the second row.
      root.Controls.AddRange(new Control[] { nameLabel, name, selector });
      // The span lets the selector take the whole second row instead of the label column only.
      root.SetColumnSpan(selector, 2);

      // Set root
      Filler = root;
      DoubleBuffered = false;
      // Entering the window re-syncs it, picking a current colour first when none is set.
      Enter += ColorWindow_Enter;

      Controls.Add(root);

      // Initial disable
      Disable();
    }

    // Model opened event handler.
    public void model_Opened(object sender, System.EventArgs args)
    {
      // The sender must be a Model, or the cast throws InvalidCastException.
      colors = ((Model)sender).Colors;
      colors.ListChanged += event_ListChanged;
      colors.CurrentChanged += event_CurrentChanged;

      // Falls back to the first entry when nothing is current; colors[0] needs the list to hold at
      // least one item.
      if (colors != null && colors.Current == null)
        colors.Current = colors[0];

      UpdateControls();
    }

    // Model closed event handler.
    public void model_Closed(object sender, System.EventArgs args)
    {
      // The guard makes a second close without an open harmless, and unsubscribing before clearing
      // stops the old list from calling into this window.
      if (colors != null)
      {
        colors.ListChanged -= event_ListChanged;
        colors.CurrentChanged -= event_CurrentChanged;
        colors = null;
      }
      ResetColor();
      Disable();
    }

    // Model changed event handler.
    void event_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs args)
    {
      Color current = colors.Current;
      // With no current colour the index is -1, which never matches NewIndex; for example, with
      // the current colour at index 3, an ItemChanged at 3 refreshes and one at 2 is ignored.
      int index = (current != null) ? current.Index : -1;

      // Check if the current color got changed.
      if (
        args.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged &&
        args.NewIndex == index)
      {
        UpdateColor(current);
      }

      // Check if a color got deleted.
      if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemDeleted)
        UpdateControls();
    }


    void event_CurrentChanged(object sender, System.EventArgs args)
    {
      // The window refreshes only while it can be seen: when floating, or when docked as the
      // active tab of its strip; a cleared colour resets and disables it at once.
      if (
        colors.Current == null ||
        DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
        (
          DockState == Telerik.WinControls.UI.Docking.DockState.Docked &&
          DockTabStrip.ActiveWindow == this
        ))
      {
        UpdateControls();
      }
    }

    // Name of the color is changed.
    void name_TextChanged(object sender, System.EventArgs args)
    {
      Color color = colors.Current;

      // The old name is captured before assignment so the tracker receives the before and after
      // values.
      string old = color.Name;
      color.Name = name.Text;

      // Writes back whatever the Name setter stored, so the box shows the stored value rather than
      // the raw input.
      name.Text = color.Name;

      // Notify the tracker of this action
      Tracker.Instance.RecordModel("Color", color.Index, "Name", old, name.Text);
    }

    // The Color of the color is changed.
    void selector_ColorChanged(object sender, Telerik.WinControls.ColorChangedEventArgs args)
    {
      Color color = colors.Current;

      // The new value is read back from the colour after the RGB setter, not from the event, so
      // the record matches what was stored.
      Vect3 old = new Vect3(color.R, color.G, color.B);
      color.RGB = args.SelectedColor;

      Tracker.Instance.RecordModel("Color", color.Index, "RGB",
       old, new Vect3(color.R, color.G, color.B));
    }

    // Enter handler which is responsible for keeping the selection in sync.
    void ColorWindow_Enter(object sender, System.EventArgs e)
    {
      try
      {
        if (colors != null)
        {
          if (colors.Current == null)
            colors.Current = colors[0];

          UpdateControls();
        }
      }
      catch { }
    }

    // Update the controls based on the current selection.
    void UpdateControls()
    {
      Color color = colors.Current;

      if (color != null)
      {
        UpdateColor(color);

        Enable();
      }
      else
      {
        ResetColor();

        Disable();
      }
    }

    // Update the single color controls with Color.
    void UpdateColor(Color color)
    {
      // Name
      name.QuietText = color.Name;

      // Colors
      selector.ColorChanged -= selector_ColorChanged;
      // With the handler detached, a ColorChanged raised by this assignment never reaches
      // selector_ColorChanged, so loading a colour is not recorded as an edit.
      selector.SelectedColor = color.RGB;
      selector.ColorChanged += selector_ColorChanged;
    }

    // Reset the single color controls.
    void ResetColor()
    {
      // Name
      name.QuietText = "";

      // Color
      selector.ColorChanged -= selector_ColorChanged;

      // White is the neutral value shown while no colour is current; the handler is detached
      // around it for the same reason as in UpdateColor.
      selector.SelectedColor = System.Drawing.Color.White;

      selector.ColorChanged += selector_ColorChanged;
    }
  }
}
