/*
 * Shows the active model's scripts in a docked palette with a Run command that runs the current
 * script. A single shared instance named "scripts" is exposed through Instance. The constructor
 * reshapes the inherited layout so the middle area holds the list instead of the scroller, and
 * adds the Run item after a separator on the inherited menu. Refreshes are skipped while the
 * palette is not on screen, and editing an element only makes sure the scripts window is visible.
 */
using System;
using System.Drawing;
using Telerik.WinControls.UI;
using Telerik.WinControls;


namespace JallaLin
{
    
        
    internal class ScriptsPalette : Palette<Script>
    {

        private readonly static ScriptsPalette instance = new ScriptsPalette()
        { 
            Name = "scripts", 
            Text = Resources.Localization.Scripts,
        };

        private readonly RadMenuItem RunScript;


        // CONSTRUCTOR -------------------------------------------------------------

        public ScriptsPalette() : base()
        {
            // Note: items on the menu are defined in the base Palette class.

            RunScript = new RadMenuItem() { Text = "Run" };
            // Run acts on whatever script is current in the active model, not on a script passed
            // in from the list.
            RunScript.Click += new EventHandler(RunScript_Click);          

            // The inherited top area is dropped and the list takes the scroller's place in the
            // middle area, so scripts show as a plain list.
            Controls.Remove(top);
            this.middle.Controls.Remove(scroller);
            this.middle.Controls.Add(list);

            menu.Items.AddRange(new RadItem[]{
                new RadMenuSeparatorItem() { BackColor = System.Drawing.Color.Transparent, BorderThickness = new System.Windows.Forms.Padding(0)},
                RunScript
            });

            DoubleBuffered = false;           

        }




        // PROPERTIES --------------------------------------------------------------

        public static ScriptsPalette Instance { get { return instance; } }



        // METHODS -----------------------------------------------------------------

        private void RunScript_Click(object sender, EventArgs e)
        {
            Model.Active.Scripts.Current.Run();
        }


        // basically the same as the base update method (necessary because we only update the overview when visible)
        protected override void UpdateControls()
        {
            // Refreshing goes ahead only when floating, or when docked as the active tab of its
            // strip; for example, docked behind another tab or in any other dock state it returns
            // without touching the controls.
            if (DockState != Telerik.WinControls.UI.Docking.DockState.Floating && (DockState != Telerik.WinControls.UI.Docking.DockState.Docked || DockTabStrip.ActiveWindow != this)) return;
            base.UpdateControls();
        }


        // extract the relevant script list
        protected override ModelElementList<Script> GetElementList(Model model)
        {
            return model.Scripts;
        }

        protected override void EditElement(JallaLin.ModelElement element)
        {
            // The element is not used; a hidden scripts window is floated with an empty rectangle,
            // and a window already shown is left as it is.
            if (ScriptsWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Hidden){
            ScriptsWindow.Instance.Float(Rectangle.Empty);
            }
        }



        protected override void NewElement(ModelElement element)
        {
            
        }

        
    }

}
