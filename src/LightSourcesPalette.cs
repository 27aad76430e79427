/*
 * Palette of the active model's light sources, held as one instance that a static field builds
 * through the private constructor. It refreshes its controls only while it is visible or while
 * LightSourceWindow has focus. To edit an element, it brings up that window.
 */
using System;
using System.Drawing;
using JallaLin.UI;
using JallaLin.Resources;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using Image = System.Drawing.Image;

namespace JallaLin
{
    internal class LightSourcesPalette : Palette<LightSource>
    {
        LightSourcesPalette()
        {
            Enter += LightSourcesPalette_Enter;
            DoubleBuffered = false;
        }

        void LightSourcesPalette_Enter(object sender, EventArgs e)
        {
            // On entry, the vertical scrollbar is hidden during the refresh and shown again
            // afterwards. This runs only when a model is active and has a light-source list.
            if ((Model.Active != null) && (Model.Active.LightSources != null))
            {
                scroller.VerticalScrollbar.Visible = false;
                UpdateControls();
                scroller.VerticalScrollbar.Visible = true;
            }
        }

        public static LightSourcesPalette Instance { get { return instance; } }

        protected override ModelElementList<LightSource> GetElementList(Model model)
        {
            return model.LightSources;
        }

        protected override void EditElement(ModelElement element)
        {
            // A hidden editor window is floated, and a docked one is made the active window. A
            // window that is already floating is left as it is.
            if (LightSourceWindow.Instance.DockState == DockState.Hidden)
            {
                LightSourceWindow.Instance.Float(Rectangle.Empty);
            }
            if (LightSourceWindow.Instance.DockState == DockState.Docked)
            {
                LightSourceWindow.Instance.DockManager.ActiveWindow = LightSourceWindow.Instance;
            }
        }

        protected override void UpdateControls()
        {
            // Refreshes only when floating, when docked as the active tab, or while
            // LightSourceWindow has focus.
            if ((DockState == DockState.Floating) ||
                ((DockState == DockState.Docked) && (DockTabStrip.ActiveWindow == this)) ||
                LightSourceWindow.Instance.ContainsFocus)
            {
                base.UpdateControls();
            }
        }

        protected override void NewElement(ModelElement element)
        {
            LightSource light = (LightSource)element;
            light.Range = 10000000;
            Update();
        }

        static readonly LightSourcesPalette instance = new LightSourcesPalette { Name = "light_sources", Text = Localization.Light_sources };
    }
}
