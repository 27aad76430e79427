/*
 * Extends RadCheckBox so code can set ToggleState without firing ToggleStateChanged. The shadowing
 * event records each handler added through it, and QuietToggleState detaches them, sets the state
 * and reattaches them.
 */
using System.Collections.Generic;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;

namespace JallaLin.UI
{
    internal class CheckBox : RadCheckBox
    {
        public CheckBox()
        {
            handlers = new List<StateChangedEventHandler>(1);
            AutoSize = true;
            ThemeName = "Priberix";
        }

        public ToggleState QuietToggleState
        {
            get { return ToggleState; }
            set
            {
                // While the box has focus, the new value is dropped and the user's current toggle
                // is left alone.
                if (ContainsFocus)
                {
                    return;
                }

                if (ToggleState != value)
                {
                    foreach (StateChangedEventHandler handler in handlers)
                    {
                        base.ToggleStateChanged -= handler;
                    }
                    ToggleState = value;
                    foreach (StateChangedEventHandler handler in handlers)
                    {
                        base.ToggleStateChanged += handler;
                    }
                }
            }
        }

        public override string ThemeClassName
        {
            // Reports the base class name so themes styled for RadCheckBox apply to this control.
            get { return typeof(RadCheckBox).FullName; }
        }

        /// <summary>
        /// Only subscriptions made through a CheckBox reference are recorded. A handler added
        /// through a RadCheckBox reference goes straight to the base event and still fires during
        /// QuietToggleState.
        /// </summary>
        public new event StateChangedEventHandler ToggleStateChanged
        {
            add { handlers.Add(value); base.ToggleStateChanged += value; }
            remove { handlers.Remove(value); base.ToggleStateChanged -= value; }
        }

        private readonly List<StateChangedEventHandler> handlers;
    }
}
