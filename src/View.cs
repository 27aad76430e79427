/*
 * Keeps a local copy of the model's view settings so that reading them costs no call to the model.
 * Each setter sends the new value to the model and then reads the stored value back, so the cached
 * field holds what the model reports rather than the value passed in. Getters only return the
 * cache. Update re-reads every cached setting at once; until it or a setter runs, each field holds
 * its type's default.
 */
namespace JallaLin {
  internal class View {
    /// <summary>
    /// Every read and write below goes through this model under the group name "View", with the
    /// property name as the key.
    /// </summary>
    private readonly Model model;
    private AxesStyle    axesStyle;
    private bool         childHooksVisible;
    private bool         fullscreen;
    private bool         hotSegmentsVisible;
    private bool         hotSpotsVisible;
    private bool         lightsVisible;
    private bool         parentHooksVisible;
    private SelectionStyle selectionStyle;
    
    public View(Model owner) {
      model = owner;
    }
    
    public AxesStyle AxesStyle {
      get { return axesStyle; }
      // The value is written and then read back, so if the model keeps something other than the
      // value passed in, the getter returns the model's value.
      set {
        model.Call("View", "AxesStyle", value);
        axesStyle = model.CallEnum<AxesStyle>("View", "AxesStyle");
      }
    }
    
    public bool ChildHooksVisible {
      get { return childHooksVisible; }
      set {
        model.Call("View", "ChildHooksVisible", value);
        childHooksVisible = model.CallBool("View", "ChildHooksVisible");
      }
    }
    
    public bool FullScreen {
      get { return fullscreen; }
      set { 
        model.Call("View", "FullScreen", value);
        fullscreen = model.CallBool("View", "FullScreen");
      }
    }
    
    public bool HotSegmentsVisible {
      get { return hotSegmentsVisible; }
      set {
        model.Call("View", "HotSegmentsVisible", value);
        hotSegmentsVisible = model.CallBool("View", "HotSegmentsVisible");
      }
    }
    
    public bool HotSpotsVisible {
      get { return hotSpotsVisible; }
      set {
        model.Call("View", "HotSpotsVisible", value);
        hotSpotsVisible = model.CallBool("View", "HotSpotsVisible");
      }
    }
    
    public bool LightsVisible {
      get { return lightsVisible; }
      set {
        model.Call("View", "LightsVisible", value);
        lightsVisible = model.CallBool("View", "LightsVisible");
      }
    }
    
    public bool ParentHooksVisible {
      get { return parentHooksVisible; }
      set {
        model.Call("View", "ParentHooksVisible", value);
        parentHooksVisible = model.CallBool("View", "ParentHooksVisible");
      }
    }
    
    public SelectionStyle SelectionStyle {
      get { return selectionStyle; }
      set {
        model.Call("View", "SelectionStyle", value);
        selectionStyle = model.CallEnum<SelectionStyle>("View", "SelectionStyle");
      }
    }

    /// <summary>
    /// Write-only: nothing is cached or read back, and Update does not refresh it.
    /// </summary>
    public Vect4 SelectionTint {
      set { model.Call("View", "SelectionTint", value); }
    }
    
    /// <summary>
    /// Call this after the model's view settings may have changed outside these setters; otherwise
    /// the getters go on returning the older cached values.
    /// </summary>
    public void Update() {
      axesStyle          = model.CallEnum<AxesStyle>("View", "AxesStyle");
      childHooksVisible  = model.CallBool("View", "ChildHooksVisible");
      fullscreen         = model.CallBool("View", "FullScreen");
      hotSegmentsVisible = model.CallBool("View", "HotSegmentsVisible");
      hotSpotsVisible    = model.CallBool("View", "HotSpotsVisible");
      lightsVisible      = model.CallBool("View", "LightsVisible");
      parentHooksVisible = model.CallBool("View", "ParentHooksVisible");
      selectionStyle     = model.CallEnum<SelectionStyle>("View", "SelectionStyle");
    }
  }
}
