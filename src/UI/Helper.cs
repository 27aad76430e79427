/*
 * Builds themed Telerik ribbon controls from arrays of menu items and attaches a caller's click
 * handler to each item. The dropdown button acts like a radio choice. An internal handler copies
 * the clicked item's text and image onto the button face, and the first item is clicked once at
 * build time to set the starting display. The split button instead follows its default item's
 * image through DefaultItemChanged. The remaining builders place items in vertical or horizontal
 * button groups or a named ribbon group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using System.Drawing;
using Timer = System.Windows.Forms.Timer;
using Telerik.WinControls;
using QlmLicenseLib;
using System.Security.Principal;
using JallaLin.Resources;

namespace JallaLin.UI
{
    class Helper
    {
        #region Radio DropDownButton

        /// <summary>
        /// Runs for every item of a DropDownButton, so the button face shows the most recently
        /// clicked option.
        /// </summary>
        static void dropDown_Click(object sender, EventArgs e)
        {
            RadMenuItem menuItem = sender as RadMenuItem;
            RadDropDownButtonElement dropDown = menuItem.Owner as RadDropDownButtonElement;

            dropDown.Text = menuItem.Text;
            dropDown.Image = menuItem.Image;
        }

        public static RadDropDownButton DropDownButton(EventHandler click, params RadMenuItem[] items)
        {
            var radDropDownButton1 = new RadDropDownButton();
            radDropDownButton1.TextAlignment = ContentAlignment.MiddleLeft;
            radDropDownButton1.ThemeName = "Priberix";
            radDropDownButton1.Width = 76;

            foreach (RadMenuItem item in items)
            {
                item.Click += new EventHandler(dropDown_Click);
            }
            radDropDownButton1.Items.AddRange(items);

            // Item 0 is clicked after the internal handler is attached but before the caller's
            // handler, so the face is set up without running the caller's code; items must hold at
            // least one entry.
            radDropDownButton1.Items[0].PerformClick();
            foreach (RadMenuItem radMenuItem in items)
            {
                radMenuItem.Click += click;
            }

            return radDropDownButton1;
        }

        public static RadDropDownButtonElement DropDownButtonElement(EventHandler click, RadMenuItem[] items)
        {
            var radDropDownButtonElement1 = new RadDropDownButtonElement();
            radDropDownButtonElement1.AutoSize = true;
            radDropDownButtonElement1.ImageAlignment = ContentAlignment.TopCenter;
            radDropDownButtonElement1.ArrowPosition = DropDownButtonArrowPosition.Bottom;

            radDropDownButtonElement1.ArrowButton.Border.LeftWidth = 0;
            radDropDownButtonElement1.ArrowButton.Border.TopWidth = 0;

            // Unlike DropDownButton, the face image is fixed to the first item's image and does
            // not follow later clicks; items must not be empty.
            radDropDownButtonElement1.Items.AddRange(items);

            radDropDownButtonElement1.Image = items[0].Image;
            foreach (RadMenuItem radMenuItem in items)
            {
                radMenuItem.Click += click;
            }

            return radDropDownButtonElement1;
        }

        static void split_DefaultItemChanged(object sender, EventArgs e)
        {
            RadSplitButtonElement bt = sender as RadSplitButtonElement;
            RadMenuItem item = bt.DefaultItem as RadMenuItem;

            bt.Image = item.Image;
        }

        public static RadSplitButtonElement SplitButtonElement(EventHandler click, RadMenuItem[] items)
        {
            var radSplitButton = new RadSplitButtonElement();
            radSplitButton.AutoSize = true;
            radSplitButton.ImageAlignment = ContentAlignment.TopCenter;
            radSplitButton.ArrowPosition = DropDownButtonArrowPosition.Bottom;

            // Attached before DefaultItem is assigned, so that assignment can already update the
            // button image.
            radSplitButton.DefaultItemChanged += new EventHandler(split_DefaultItemChanged);

            radSplitButton.Items.AddRange(items);
            radSplitButton.DefaultItem = items[0];

            foreach (RadMenuItem radMenuItem in items)
            {
                radMenuItem.Click += click;
            }

            return radSplitButton;
        }

        #endregion

        #region RibbonBar Group Buttons

        public static RadRibbonBarButtonGroup RibbonBarVButtonGroup(RadItem[] children)
        {
            // The vertical group gets 2-pixel margin and padding on every side; the horizontal one
            // keeps the defaults.
            RadRibbonBarButtonGroup buttonGroup = new RadRibbonBarButtonGroup
            {
                AutoSize = true,
                Margin = new Padding(2, 2, 2, 2),
                Orientation = Orientation.Vertical,
                Padding = new Padding(2, 2, 2, 2)
            };
            buttonGroup.Items.AddRange(children);

            return buttonGroup;
        }

        public static RadRibbonBarButtonGroup RibbonBarHButtonGroup(RadItem[] children)
        {
            RadRibbonBarButtonGroup buttonGroup = new RadRibbonBarButtonGroup
            {
                AutoSize = true,
                Orientation = Orientation.Horizontal
            };
            buttonGroup.Items.AddRange(children);

            return buttonGroup;
        }

        #endregion

        #region RibbonBar Group

        public static RadRibbonBarGroup RibbonBarGroup(string name, RadItem[] children)
        {
            RadRibbonBarGroup group = new RadRibbonBarGroup();
            group.Text = name;
            group.Items.AddRange(children);

            // Only split buttons placed directly in the group get their border shown; ones nested
            // inside button groups are not reached by this loop.
            foreach (RadItem rit in children)
            {
                if (rit is RadSplitButtonElement)
                {
                    RadSplitButtonElement item = rit as RadSplitButtonElement;
                    item.BorderElement.Visibility = ElementVisibility.Visible;
                }
            }
            return group;
        }
        #endregion
    }
}
