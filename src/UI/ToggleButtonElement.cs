/*
 * A toggle button element that can change state without notifying listeners. It records every
 * ToggleStateChanged handler added through its own event, so QuietToggleState can detach them all,
 * set the state and reattach them.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using Telerik.WinControls.Enumerations;
using JallaLin.Resources;

namespace JallaLin.UI
{
    class ToggleButtonElement : RadToggleButtonElement
    {
        readonly List<StateChangedEventHandler> handlers;

        public ToggleButtonElement()
        {
            handlers = new List<StateChangedEventHandler>(1);
        }

        /// <summary>
        /// Hides the base event, so handlers added through a RadToggleButtonElement reference skip
        /// the list and still fire on quiet changes.
        /// </summary>
        public new event StateChangedEventHandler ToggleStateChanged
        {
            add
            {
                handlers.Add(value);
                base.ToggleStateChanged += value;
            }
            remove
            {
                handlers.Remove(value);
                base.ToggleStateChanged -= value;
            }
        }

        public ToggleState QuietToggleState
        {
            get { return this.ToggleState; }
            set 
            {
                foreach (StateChangedEventHandler handler in handlers)
                {
                    base.ToggleStateChanged -= handler;
                }

                this.ToggleState = value;

                foreach (StateChangedEventHandler handler in handlers)
                {
                    base.ToggleStateChanged += handler;
                }
            }
        }

        /// <summary>
        /// Reports the base type so themes styled for RadToggleButtonElement apply here.
        /// </summary>
        protected override Type ThemeEffectiveType
        {
            get
            {
                return typeof(RadToggleButtonElement);
            }
        }
    }
}
