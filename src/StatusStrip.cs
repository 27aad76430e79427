/*
 * Runs a status strip whose drop-down buttons open upward. It shows rendering figures (frame rate,
 * polygon and light counts, picture memory), the current selection and an experience-mode label,
 * and offers menus for showing tool windows, loading or saving dock layouts and picking the view
 * size. The constructor builds every element, clears the labels through Reset and subscribes to
 * three Options entries. Changes to the size list and layout list rebuild their menus through
 * PopulateSize and PopulateLayout, and a change of view size relabels and re-checks them. The
 * public model_Refreshed, model_Opened and model_Closed handlers take a Model as sender and keep
 * the statistics, the selection label and the full-screen item in step with that model. Choosing a
 * size writes it back to Options and resizes the active view's tool window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
    /// <summary>
    /// Single status strip exposed through Instance; its Options and Model.Active state is shared
    /// with the rest of the program.
    /// </summary>
    class StatusStrip : RadStatusStrip
    {
        /// <summary>
        /// A minimum width of 72 keeps the frame-rate label at least that wide whatever its text.
        /// </summary>
        readonly RadLabelElement                fps                 = new RadLabelElement() { MinSize = new Size(72, 0) };
        readonly RadLabelElement                polygons            = new RadLabelElement();
		readonly RadLabelElement                lights              = new RadLabelElement();
        readonly RadLabelElement                picturesMemory      = new RadLabelElement();
        /// <summary>
        /// Public, so code outside this class can set the selection and experience-mode texts
        /// directly; Reset only restores the selection label.
        /// </summary>
        public RadLabelElement                InstanceCurrent     = new RadLabelElement() { Text = "No Selection" };
        public RadLabelElement                ExperienceMode      = new RadLabelElement() { Text = " EXP: OFF" };

        readonly RadLabelElement                size_text           = new RadLabelElement();
        readonly RadLabelElement                dummy               = new RadLabelElement();

        readonly RadMenuItem                    default_            = new RadMenuItem() { Text = Resources.Localization.Default_layout };
        readonly RadMenuItem                    load                = new RadMenuItem() { Text = Resources.Localization.Load_layout };
        readonly RadMenuItem                    save                = new RadMenuItem() { Text = Resources.Localization.Save_layout };
        readonly RadDropDownButtonElement       layout;

        /// <summary>
        /// Disabled until model_Refreshed enables it, and disabled again by model_Closed, so full
        /// screen can only be picked after a model has rendered at least once.
        /// </summary>
        readonly RadMenuItem                    fullscreen          = new RadMenuItem() { Enabled = false, Text = Resources.Localization.Full_screen }; 
        /// <summary>
        /// Two separate items with the same caption: customize belongs to the size menu and opens
        /// the view-size dialog, customizeLayout belongs to the layout menu and opens the layout
        /// dialog.
        /// </summary>
        readonly RadMenuItem                    customize           = new RadMenuItem() { Text = Resources.Localization.Customize + "..." };
        readonly RadMenuItem                    customizeLayout     = new RadMenuItem() { Text = Resources.Localization.Customize + "..." };

        readonly RadDropDownButtonElement       explorer_popup;
        readonly RadDropDownButtonElement       property_popup;
        readonly RadDropDownButtonElement       Savetoweb_popup;
        readonly RadDropDownButtonElement       size;

        /// <summary>
        /// Built during type initialization, so the first use of StatusStrip runs the constructor
        /// below, which reads each listed tool window's Instance and Options.Instance.
        /// </summary>
        static readonly StatusStrip             instance            = new StatusStrip();

        /// <summary>
        /// Order matters: the handlers and elements exist before Items is filled, and the Options
        /// subscriptions come last. Nothing here calls PopulateSize, PopulateLayout or
        /// event_ViewSizeChanged, so the size and layout menus stay empty, and the size label reads
        /// 0×0, until the matching option raises Changed.
        /// </summary>
        public StatusStrip()
        {
            default_.Click += default_Click;
            load.Click += load_Click;
            save.Click += save_Click;
            customizeLayout.Click += customizeLayout_Click;
            layout = new RadDropDownButtonElement()
            {
                DropDownDirection = RadDirection.Up,
                ShowArrow = false,
                Image = Resources.Icons.Statusbar_layout_popup
            };
            layout.ActionButton.ToolTipText = "Application Layout";

            customize.Click += customize_Click;
            fullscreen.Click += fullscreen_Click;
            size = new RadDropDownButtonElement()
            {
                DropDownDirection = RadDirection.Up,
                ShowArrow = false,
                Image = Resources.Icons.Statusbar_viewsize_popup
            };
            size.ActionButton.ToolTipText = "View Layout";

            // Element / Explorers
            explorer_popup = new RadDropDownButtonElement()
            {
                DropDownDirection = RadDirection.Up,
                ShowArrow = false,
                Image = Resources.Icons.Statusbar_explorer_popup
            };
            explorer_popup.ActionButton.ToolTipText = "Element Properties";
            // Each window contributes its own MenuItem, so showing or hiding a window is handled
            // by the window's item, not by this class.
            explorer_popup.Items.AddRange(
                AnimationWindow.Instance.MenuItem,
                BackgroundWindow.Instance.MenuItem,
                CameraWindow.Instance.MenuItem,
                ColorWindow.Instance.MenuItem,
                InstanceWindow.Instance.MenuItem,
                LightingWindow.Instance.MenuItem,
                LightSourceWindow.Instance.MenuItem,
                MaterialWindow.Instance.MenuItem,
                ModelInfoWindow.Instance.MenuItem,
                ObjectWindow.Instance.MenuItem,
                ScriptsWindow.Instance.MenuItem
            );

            // Properties
            property_popup = new RadDropDownButtonElement()
            {
                DropDownDirection = RadDirection.Up,
                ShowArrow = false,
                Image = Resources.Icons.Statusbar_property_popup
            };
            property_popup.ActionButton.ToolTipText = "Element Explorers";
            property_popup.Items.AddRange(
                ChildHooksWindow.Instance.MenuItem,
                ColorPalette.Instance.MenuItem,
                HotSegmentsWindow.Instance.MenuItem,
                HotSpotsWindow.Instance.MenuItem,
                LightSourcesPalette.Instance.MenuItem,
                MaterialPalette.Instance.MenuItem,
                ModelWindow.Instance.MenuItem,
                ParentHooksWindow.Instance.MenuItem,
                PicturePalette.Instance.MenuItem,
                RealisticLightsWindow.Instance.MenuItem,
                ScriptsPalette.Instance.MenuItem,
                WorkLightsWindow.Instance.MenuItem
                );

            // Savetoweb
            Savetoweb_popup = new RadDropDownButtonElement()
            {
                DropDownDirection = RadDirection.Up,
                ShowArrow = false,
                Image = Resources.Icons.statusbar_helper_popup
            };
            Savetoweb_popup.ActionButton.ToolTipText = "Helpers";
            Savetoweb_popup.Items.AddRange(
                MaterialGatheringWindow.Instance.MenuItem,
                ObjectGatheringWindow.Instance.MenuItem,
                SaveToWebWindow.Instance.MenuItem
            );

            // Items
            Items.AddRange(
                // FPS
                  fps

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // Polygons
                , polygons

                // Lights
                , lights

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // Memory used (pictures)
                , picturesMemory

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // Selection
                , InstanceCurrent

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // ExperienceMode
                , ExperienceMode

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // spring dummy element
                , dummy

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // Property explorer
                , property_popup

                // Elements explorer
                , explorer_popup
                
                // Savetoweb explorer
                , Savetoweb_popup

                // Separator
                , new LightVisualElement() { DrawFill = true, GradientStyle = Telerik.WinControls.GradientStyles.Solid, BackColor = System.Drawing.Color.Gray, MaxSize = new Size(1, 0), MinSize = new Size(1, 0) }

                // Layout popup
                , layout

                // Size popup
                , size

                // Rendering size
                , size_text
            );

            // The spring lets dummy take the leftover width, which pushes the popups and the size
            // label after it to the far end of the strip.
            SetSpring(dummy, true);

            // Paired with ThemeClassName below: the theme is looked up under the RadStatusStrip
            // class name rather than under this subclass's name.
            ThemeName = "StatusStrip";

            SizingGrip = false;
            AutoSize = true;
            LayoutStyle = Telerik.WinControls.UI.RadStatusBarLayoutStyle.Stack;

            // Puts zero-valued text in the labels before any model has been refreshed.
            Reset();

            Options.Instance["View", "Size"].Changed += event_ViewSizeChanged;
            Options.Instance["View", "SizeList"].Changed += event_ViewSizeListChanged;
            Options.Instance["Layout", "List"].Changed += event_LayoutListChanged;
        }
        /// <summary>
        /// Returns the one instance created at type initialization; the public constructor still
        /// allows others, and those would not be the ones returned here.
        /// </summary>
        public static StatusStrip            Instance
        {
            get { return instance; }
        }

        public override string ThemeClassName
        {
            get { return typeof(RadStatusStrip).FullName; }
        }

        /// <summary>
        /// Sender must be a Model: the as-cast yields null for anything else, and the next line
        /// dereferences it.
        /// </summary>
        public void model_Refreshed(object sender, EventArgs args)
        {
            Model m = sender as Model;
            Object_ o = m.Objects.Current;

            // FPS
            double delay = m.Player.GetPerformance(PerformanceIndicator.AverageRenderingDelay);
            // Frames per second come from the average rendering delay; a delay of 16 gives 1000/16
            // = 62.5, shown as "62.5". Because this is double division, a delay of 0 gives
            // infinity rather than an exception.
            fps.Text = Resources.Localization.FPS + " " + (1000d / delay).ToString("F1");

            // Polygons
            double p;
            // With no current object, both labels show a bare "0" without the unit word that Reset
            // and the branch above add.
            if (o != null)
            {
                p = o.GetStats(StatsType.PolygonCount);
                polygons.Text = p.ToString("N0") + " " + Resources.Localization.polygons;

                // Lights
                double l = o.GetStats(StatsType.DirectionalLightCount);
                lights.Text = l.ToString("N0") + " " + Resources.Localization.lights;
            }
            else
            {
                polygons.Text = "0";
                lights.Text = "0";
            }

            // Memory used (pictures)
            double pm = Model.Active.GetPicturesMemory() / (1024.0 * 1024);
            picturesMemory.Text = Resources.Localization.Pictures_memory + " " + pm.ToString("N1") + " MiB";

            fullscreen.Enabled = true;
        }
        /// <summary>
        /// Each call adds a CurrentChanged subscription on the opened model's instance list, so the
        /// selection label follows that list from then on.
        /// </summary>
        public void model_Opened(object sender, EventArgs args)
        {
            Model m = (Model)sender;

            m.Instances.CurrentChanged += Instances_CurrentChanged;
        }
        /// <summary>
        /// Reads Model.Active rather than the sender. A named instance shows as "object / instance"
        /// (e.g. "Chair / chair_01"); an empty instance name shows only the object name, and no
        /// current instance shows "No Selection".
        /// </summary>
        void Instances_CurrentChanged(object sender, EventArgs e)
        {
            if (Model.Active.Instances.Current != null)
            {
                if (Model.Active.Instances.Current.Name != string.Empty)
                    InstanceCurrent.Text = (Model.Active.Instances.Current.Object_.Name + " / " + Model.Active.Instances.Current.Name);
                else
                    InstanceCurrent.Text = Model.Active.Instances.Current.Object_.Name;
            }
            else
                InstanceCurrent.Text = "No Selection";
        }
        /// <summary>
        /// Reset restores every label except ExperienceMode, and the full-screen item is disabled
        /// until the next model_Refreshed.
        /// </summary>
        public void model_Closed(object sender, EventArgs args)
        {
            Reset();

            fullscreen.Enabled = false;
        }

        void default_Click(object sender, EventArgs args)
        {
            // Passes the default layout text to the same LoadLayout call that the file and list
            // entries use.
            JallaLin.Dock.Instance.LoadLayout(OptionsForm.defaultlayout_text);
        }
        void load_Click(object sender, EventArgs args)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
			ofd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			ofd.FilterIndex = 0;
			// Both the open and save dialogs start in a Layouts folder under the application's
			// startup path, filtered to XML files.
			ofd.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\Layouts";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                JallaLin.Dock.Instance.LoadLayout(ofd.FileName);
            }
        }
        void save_Click(object sender, EventArgs args)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
			sfd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			sfd.FilterIndex = 0;
			sfd.InitialDirectory = System.Windows.Forms.Application.StartupPath + "\\Layouts";
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                JallaLin.Dock.Instance.SaveLayout(sfd.FileName);
            }
        }
        void customizeLayout_Click(object sender, EventArgs e)
        {
            // The dialog is handed the list object stored in Options. Only an OK result writes the
            // dialog's list back and saves the options; event_LayoutListChanged rebuilds the menu
            // when this option raises Changed.
            LayoutDialog.Instance.SelectedList = (List<string>)Options.Instance["Layout", "List"].Value;
            LayoutDialog.Instance.ShowDialog();
            if (LayoutDialog.Instance.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                Options.Instance["Layout", "List"].Value = LayoutDialog.Instance.SelectedList;
                Options.Instance.Save();
            }
        }
        void event_LayoutListChanged(object sender, EventArgs e)
        {
            PopulateLayout();
        }

        /// <summary>
        /// Formats the stored size as "width×height", e.g. 800 by 600 gives "800×600", and checks
        /// only the menu item whose Tag equals it.
        /// </summary>
        void event_ViewSizeChanged(object sender, EventArgs args)
        {
            // Size
            string t;
            Size s = (Size)Options.Instance["View", "Size"].Value;

            t = s.Width + "×" + s.Height;

            // Check only the item of the new size, so it shows as checked in the drop down
            foreach (RadMenuItem i in size.Items.Where(i => i is RadMenuItem))
            {
                if (i.Tag != null && ((Size)i.Tag).Equals(s))
                    i.IsChecked = true;
                else
                    i.IsChecked = false;
            }

            size_text.Text = t;
        }
        void event_ViewSizeListChanged(object sender, EventArgs args)
        {
            PopulateSize();
        }

        /// <summary>
        /// Stores the picked size, then floats the active model's tool window if it is docked.
        /// Model.Active.Control must be a ToolWindow for this to work.
        /// </summary>
        void size_Click(object sender, EventArgs args)
        {
            RadMenuItem mi = sender as RadMenuItem;
            Size s = (Size)mi.Tag;
            Options.Instance["View", "Size"].Value = s;
            if (Model.Active != null)
            {
                ToolWindow tw = Model.Active.Control as ToolWindow;
                if (tw.DockState != DockState.Floating)
                    tw.Float(Rectangle.Empty);
                // The floating parent's client area is set 2 pixels larger than the picked size in
                // each direction, e.g. 800×600 becomes 802×602.
                s.Width += 2;
                s.Height += 2;
                tw.FloatingParent.ClientSize = s;
            }
        }
        /// <summary>
        /// The item's Tag holds the first ';' field of its layout-list entry, which PopulateLayout
        /// sets and LoadLayout receives.
        /// </summary>
        void layout_Click(object sender, EventArgs e)
        {
            Telerik.WinControls.RadItem i = (Telerik.WinControls.RadItem)sender;

            // Load layout
            JallaLin.Dock.Instance.LoadLayout((string)i.Tag);
        }
        void fullscreen_Click(object sender, EventArgs args)
        {
            // Acts on Model.Active directly; the item is only enabled after a refresh.
            Model.Active.View.FullScreen = true;
        }
        void customize_Click(object sender, EventArgs args)
        {
            ViewSizeDialog.Instance.SelectedList = (List<Size>)Options.Instance["View", "SizeList"].Value;
            ViewSizeDialog.Instance.ShowDialog();
            if (ViewSizeDialog.Instance.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                Options.Instance["View", "SizeList"].Value = ViewSizeDialog.Instance.SelectedList;
                Options.Instance.Save();
            }
        }

        /// <summary>
        /// Gives the labels their zero state, e.g. "0 polygons" and "0×0". ExperienceMode and the
        /// menus are left as they are.
        /// </summary>
        public void Reset()
        {
            fps.Text = Resources.Localization.FPS + " " + ((0d).ToString("F1"));
            polygons.Text = 0.ToString() + " " + Resources.Localization.polygons;
            lights.Text = 0.ToString() + " " + Resources.Localization.lights;
			picturesMemory.Text = Resources.Localization.Pictures_memory + " " + ((0d).ToString("F1")) + " MiB";
            size_text.Text = "0×0";
            InstanceCurrent.Text = "No Selection";
        }
        /// <summary>
        /// Rebuilds the whole size menu in this order: full screen, separator, one item per stored
        /// size, separator, customize. Clearing and then adding replaces earlier items. Check marks
        /// are not set here; event_ViewSizeChanged sets them.
        /// </summary>
        void PopulateSize()
        {
            List<RadItem> items = new List<RadItem>();
            List<Size> list = (List<Size>)Options.Instance["View", "SizeList"].Value;

            // Full screen
            items.Add(fullscreen);
            items.Add(new RadMenuSeparatorItem() { Size = new Size(1, 0) });

            // List
            RadMenuItem mi;
            foreach (Size s in list)
            {
                // The Size goes into Tag so size_Click and event_ViewSizeChanged can read it back
                // and compare against the stored view size.
                mi = new RadMenuItem() { Text = s.Width + "×" + s.Height, Tag = s };
                mi.Click += size_Click;
                items.Add(mi);
            }

            // Customize
            items.Add(new RadMenuSeparatorItem() { Size = new Size(1, 0) });
            items.Add(customize);

            // Apply
            size.Items.Clear();
            size.Items.AddRange(items.ToArray());
        }
        /// <summary>
        /// Rebuilds the layout menu in this order: default layout, one item per stored entry,
        /// separator, load, save, customize. It replaces the previous contents the same way
        /// PopulateSize does.
        /// </summary>
        void PopulateLayout()
        {
            List<RadItem> items = new List<RadItem>();
            List<string> list = (List<string>)Options.Instance["Layout", "List"].Value;

            // Default layout
            items.Add(default_);

            // List
            RadMenuItem mi;
            foreach (string l in list)
            {
                // Each entry is split on ';': field 0 becomes the Tag passed to LoadLayout, and
                // field 1 becomes the caption. An entry such as "a.xml;Editing" gives the caption
                // "Editing". An entry with no ';' throws IndexOutOfRangeException, and any fields
                // after the second are ignored.
                mi = new RadMenuItem() { Text = l.Split(';')[1] , Tag = l.Split(';')[0] };
                mi.Click += layout_Click;
                items.Add(mi);
            }

            // Load and save
            items.Add(new RadMenuSeparatorItem() { Size = new Size(1, 0) });
            items.Add(load);
            items.Add(save);

            // Customize
            items.Add(customizeLayout);

            // Apply
            layout.Items.Clear();
            layout.Items.AddRange(items.ToArray());
        }
    }
}
