namespace JallaLin
{
  using System.Drawing;
  using System.Windows.Forms;
  using Telerik.WinControls;
  using Telerik.WinControls.Enumerations;
  using Telerik.WinControls.Primitives;
  using Telerik.WinControls.UI;
  using Telerik.WinControls.UI.Docking;

  partial class RibbonBar : RadRibbonBar
  {
    static readonly RibbonBar instance = new RibbonBar();

    /// <summary>
    /// Brings the ribbon in line with the given model. On the first model, or while Experiencing is
    /// set, the buttons are read from the view and renderer. Otherwise the buffered ribbon state is
    /// written back into the view.
    /// </summary>
    void UpdateContents(Model model)
    {
      // Get referenced model's view and renderer
      View view = model.View;
      Renderer renderer = model.Renderer;

      ShadingMode shading;
      AntialiasingMode antialiasing;

      // Synchronize values with known items if is first time run
      // or if settings the settings has changed, else set the defined ones
      if (firstmodel || Model.Active.ToolsPreferences.Experiencing)
      {
        // First time load with current model - Update known items to 
        // last assigned values to allow access when toggled.

        // Scene display modes
        axes.ToggleState = view.AxesStyle == AxesStyle.Reference ?
           ToggleState.On : ToggleState.Off;

        selection.ToggleState = view.SelectionStyle == SelectionStyle.Highlight ?
          ToggleState.On : ToggleState.Off;

        lights.ToggleState = view.LightsVisible ? ToggleState.On : ToggleState.Off;

        // Store last setting
        shading = renderer.Shading;
        antialiasing = renderer.Antialiasing;
        // Buffered here so the else branch can reapply the same anti-aliasing mode on later calls.
        LastAntialiasingMode = antialiasing;

        // Interface item visiblity
        parentHooksVisible.ToggleState = view.ParentHooksVisible ? ToggleState.On
          : ToggleState.Off;

        childHooksVisible.ToggleState = view.ChildHooksVisible ? ToggleState.On
          : ToggleState.Off;

        hotSpotsVisible.ToggleState = view.HotSpotsVisible ? ToggleState.On
          : ToggleState.Off;

        hotSegmentsVisible.ToggleState = view.HotSegmentsVisible ? ToggleState.On
          : ToggleState.Off;
      }
      else
      {
        // always ready for change

        // Scene display modes
        axes.ToggleState = LastDisplayState[0]; // Buffer last value
        // In this branch the direction is reversed: the buffered button state drives the view, not
        // the other way round.
        view.AxesStyle = axes.ToggleState == ToggleState.On ? AxesStyle.Reference : AxesStyle.None;

        selection.ToggleState = LastDisplayState[1]; // Buffer last value
        view.SelectionStyle = selection.ToggleState == ToggleState.On ?
          SelectionStyle.Highlight : SelectionStyle.Filled;

        // Only the button is restored here; no view property is written for lights in this branch.
        lights.ToggleState = LastDisplayState[2]; // Buffer last value 

        // Shading mode remains somewhere because its action sets the model selection
        shading = LastShadingMode;
        // LastShadingMode and LastAntialiasingMode must already hold values, or this branch
        // applies whatever their defaults are.
        antialiasing = LastAntialiasingMode;

        // Interface item visiblity
        view.ParentHooksVisible = parentHooksVisible.ToggleState == ToggleState.On;
        view.ChildHooksVisible = childHooksVisible.ToggleState == ToggleState.On;
        view.HotSpotsVisible = hotSpotsVisible.ToggleState == ToggleState.On;
        view.HotSegmentsVisible = hotSegmentsVisible.ToggleState == ToggleState.On;
      }

      // Set shading toggle buttons state
      wireframe.QuietToggleState = (shading == ShadingMode.Wireframe) ?
        ToggleState.On : ToggleState.Off;

      flat.QuietToggleState = (shading == ShadingMode.Flat) ?
        ToggleState.On : ToggleState.Off;

      textured.QuietToggleState = (shading == ShadingMode.Textured) ?
        ToggleState.On : ToggleState.Off;

      realistic.QuietToggleState = (shading == ShadingMode.Realistic) ?
        ToggleState.On : ToggleState.Off;


      // ... And set the same in the model if not equal
      if (Model.Active.Renderer.Shading != shading)
        Model.Active.Renderer.Shading = shading;


      // Set the anti-aliasing button state
      switch (antialiasing)
      {
        // Menu order must stay Auto, On, Off to match indexes 0, 1, 2. Any other mode leaves
        // DefaultItem as it was.
        case AntialiasingMode.Auto: // Automatic
          this.antialiasing.DefaultItem = this.antialiasing.Items[0];
          break;
        case AntialiasingMode.On: // On
          this.antialiasing.DefaultItem = this.antialiasing.Items[1];
          break;
        case AntialiasingMode.Off: // Off
          this.antialiasing.DefaultItem = this.antialiasing.Items[2];
          break;
      }

      // Set anti-aliasing state
      if (renderer.Antialiasing != antialiasing)
        renderer.Antialiasing = antialiasing;


      // Set control states based on the availability of the item
      foreach (RibbonTab tab in CommandTabs)
      {
        // Every tab item is enabled first. The instance actions below are then narrowed again, so
        // this loop must stay before them.
        foreach (RadItem item in tab.Items)
          item.Enabled = true;
      }

      add.Enabled = true;
      save.Enabled = true;
      saveAs.Enabled = true;

      // Instance editing actions based on model objects and instances
      if (model.Objects.Current != null && model.Instances.Current != null)
      {
        instanceCopy.Enabled = true;
        instanceDelete.Enabled = true;
        instanceObject.Enabled = true;
      }
      else
      {
        instanceCopy.Enabled = false;
        instanceDelete.Enabled = false;
        instanceObject.Enabled = false;
      }

      //-----------------------------------------------------------------------
      // TOOLSET SELECTION
      //-----------------------------------------------------------------------
      // Only set selector items and set current tool as selected tool,
      // when the previous tool in use was another

      if (Model.Active.ToolsPreferences.Experiencing || JallaLin.Dock.Instance.toolChanged)
      {
        // Buttons are restyled only when the tool differs from the last one handled, so repeated
        // calls with the same tool do nothing here.
        if (Model.Active.Tool.Current != (Tools)LastTool)
        {
          // Stored before the searches below, because each of them compares against LastTool.
          LastTool = Model.Active.Tool.Current;

          // Reset button style
          // Camera tools
          orbit.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          orbit.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          rotate.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          rotate.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          horizontalMove.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          horizontalMove.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          verticalMove.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          verticalMove.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          zoom.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          zoom.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          // Instance tools
          instanceRotate.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          instanceRotate.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          instanceMove.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          instanceMove.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(
            VisualElement.BackColorProperty, ValueResetFlags.Local);
          instancePlaneMove.ActionButton.ButtonFillElement.ResetValue(
            FillPrimitive.GradientPercentageProperty, ValueResetFlags.Local);

          // The size tool is a plain toggle, not a split button, so it is switched off and on
          // rather than coloured.
          instanceSize.ToggleState = ToggleState.Off;

          // If tool in used was size tool
          if (instanceSize.Tag.Equals(LastTool))
          {
            // Turn it on
            instanceSize.ToggleState = ToggleState.On;
            // This return, like the ones in the loops below, also skips the toolChanged reset at
            // the end of the method.
            return;
          }
          else
          {
            // Loop trough camera tools
            for (int x = 0; x < orbit.Items.Count; x++)
            {
              // If switching from a different tool
              if (orbit.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)orbit.Items[x];
                // Menu items of these split buttons are owned by their RadSplitButtonElement, so
                // the cast reaches the button that shows the item.
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button gradient
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                // The first group whose item Tag matches wins. The toolChanged reset further down
                // is reached only when no group matches.
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < rotate.Items.Count; x++)
            {
              if (rotate.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)rotate.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button gradient 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < horizontalMove.Items.Count; x++)
            {
              if (horizontalMove.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)horizontalMove.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button gradient 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < verticalMove.Items.Count; x++)
            {
              if (verticalMove.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)verticalMove.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button gradient 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < zoom.Items.Count; x++)
            {
              if (zoom.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)zoom.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button gradient 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < instanceRotate.Items.Count; x++)
            {
              if (instanceRotate.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)instanceRotate.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button buttonFillElement 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < instanceMove.Items.Count; x++)
            {
              if (instanceMove.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)instanceMove.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button buttonFillElement 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            for (int x = 0; x < instancePlaneMove.Items.Count; x++)
            {
              if (instancePlaneMove.Items[x].Tag.Equals(LastTool))
              {
                // Set selector button items
                RadMenuItem item = (RadMenuItem)instancePlaneMove.Items[x];
                RadSplitButtonElement itemOwner = (RadSplitButtonElement)item.Owner;
                itemOwner.DefaultItem = item;

                // Set selector button buttonFillElement 
                itemOwner.ActionButton.ButtonFillElement.BackColor = System.Drawing.Color.Orange;
                itemOwner.ActionButton.ButtonFillElement.GradientStyle = GradientStyles.Linear;

                // Set main button tool tip text
                itemOwner.ActionButton.ScreenTip = item.ScreenTip;
                return; // if found the proper menu, no need to continue
              }
            }

            // Reset state (done)
            if (JallaLin.Dock.Instance.toolChanged)
            {
              // Runs only when no tool group matched the current tool.
              LastToolSelected = Model.Active.Tool.Current;
              JallaLin.Dock.Instance.toolChanged = false;
            }
          }
        }
      }
    }
  }
}
