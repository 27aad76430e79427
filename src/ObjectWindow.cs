/*
 * Shows and edits the properties of the current object in an opened model inside a dockable tool
 * window. model_Opened connects the window to the model's object list and light sources, and
 * model_Closed disconnects it. List and selection events refresh the controls through
 * UpdateControls, which fills them from the current object or blanks and disables them. Each edit
 * handler writes one property back to the current object and records the old and new value with
 * Tracker so the change can be tracked. A custom layout engine sizes the fixed header strip and
 * the scrolling parameter area whenever the window is laid out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using System.Collections.Generic;
using Resources = JallaLin.Resources;
using JallaLin.Resources;
using JallaLin.UI;
using TextBox = JallaLin.UI.TextBox;
using CheckBox = JallaLin.UI.CheckBox;

namespace JallaLin
{
	 class ObjectWindow : CustomToolWindow
	{
		/// <summary>
		/// Replaces the normal docking layout with fixed arithmetic. The header strip is 32 pixels
		/// high and the page view takes the rest of the height. For a 340x390 window the page view
		/// becomes 340x358 and the bottom panel starts at y = 31.
		/// </summary>
		class ObjectWindowLayoutEngine : LayoutEngine
		{
			/// <summary>
			/// The container is cast with 'as', so this engine is only meant for ObjectWindow
			/// instances, which return it from their LayoutEngine property.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{

				ObjectWindow window = container as ObjectWindow;

				window.top.Height = 32;
				window.top.Width = window.Width;
                window.ObjectWindowPageView.Width = window.Width;
                window.ObjectWindowPageView.Height = window.Height - window.top.Height;

                // Starting one pixel above the bottom edge of the header makes the two panels
                // overlap by a line rather than leave a gap.
                window.bottom.Location = new Point(0, window.top.Bottom -1);
                window.bottom.Width = window.Width;
                window.bottom.Height = window.Height - window.top.Height;

                // The parameter table is narrowed by the scroll bar's LargeChange so its
                // right-hand column is not hidden under the vertical scroll bar.
                window.BasicParametersLayoutPanel.Width = window.ObjectWindowPageView.Width - window.VerticalScroll.LargeChange;

				// Returning false tells WinForms that the parent container does not need another
				// layout pass after this one.
				return false;
			}
		}

		/// <summary>
		/// Declared before 'instance' so that, under C#'s textual order of static initializers, the
		/// engine already exists when the singleton's constructor runs and any layout pass during
		/// construction finds it.
		/// </summary>
		private static readonly ObjectWindowLayoutEngine objectwindowLayoutEngine = new ObjectWindowLayoutEngine();
		/// <summary>
		/// Single shared window that is built when the type is first used. Its Name and caption are
		/// fixed here rather than in the constructor.
		/// </summary>
		private static readonly ObjectWindow instance = new ObjectWindow() { Name = "object", Text = Localization.Object };
		/// <summary>
		/// Object list of the opened model. It stays null between model_Closed and the next
		/// model_Opened, and the edit handlers dereference it without checking.
		/// </summary>
		private ObjectList objects;

        // Control elements to structure the parameter layout
        private readonly TablePanel		top;
        /// <summary>
        /// Explorer-bar page view that holds the collapsible "Basic Parameters" page. The layout
        /// engine sizes it to fill everything below the header.
        /// </summary>
        private readonly RadPageView ObjectWindowPageView;
        public RadPageViewPage BasicParametersPageViewPage;
        private readonly TableLayoutPanel BasicParametersLayoutPanel;
        /// <summary>
        /// Host panel for the page view. The layout engine positions and sizes it, so its AutoSize
        /// is off.
        /// </summary>
        private readonly TableLayoutPanel	bottom;

        // Control elements for changing the parameters
        private readonly TextLabel nameLabel;
        private readonly TextBox name;
        private readonly TextLabel faces;
        private readonly TextLabel tris_quads;
        private readonly TextLabel lights;
        private readonly CheckBox visible;
        private readonly TextLabel lightLabel;
        /// <summary>
        /// Drop-down of the model's light sources. Its list is replaced on each model_Opened.
        /// </summary>
        private readonly DropComboBox<LightSource> light;

        private readonly TextLabel SizeLabel;
        private readonly TextLabel InfoLabel;

        private readonly RadSeparator DividerName;
        private readonly RadSeparator DividerSize;

        private readonly CheckBox shadows;
        private readonly CheckBox pickable;
        
        
        private readonly TextLabel SizeX_label;
        /// <summary>
        /// The three size boxes react on KeyUp, not on a value-changed event, so a typed value only
        /// takes effect on one of the keys that ObjectSize_ValueChanged checks for.
        /// </summary>
        private readonly DistanceEditBox SizeX;
        private readonly TextLabel SizeY_label;
        private readonly DistanceEditBox SizeY;
        private readonly TextLabel SizeZ_label;
        private readonly DistanceEditBox SizeZ;
        /// <summary>
        /// Shows the current object's Index, or -1 when no object is shown.
        /// </summary>
        private readonly TextLabel IDLabel;

		/// <summary>
		/// Builds every control, places them in the parameter table and hooks up the change
		/// handlers. It ends disabled, because no model is attached yet.
		/// </summary>
		public ObjectWindow()
		{
            top = new TablePanel() { AutoSize = true, ColumnCount = 1, RowCount = 1 };

            nameLabel = new TextLabel()
            {
                Text = Localization.Name,
                Width = 120,
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
                Anchor = AnchorStyles.Left
            };

            name = new TextBox()
            {
                ThemeName = "Priberix",
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right
            };
            name.Margin = new Padding(0, 0, 0, 0);
            name.TextChanged += new EventHandler(name_TextChanged);

            DividerName = new RadSeparator
            {
                Height = 1,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 5, 5, 5),
                ThemeName = "Priberix"
            };

            InfoLabel = new TextLabel()
            {
                Text = "Info",
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
                Anchor = AnchorStyles.Left
            };

            faces = new TextLabel()
            {
                Anchor = AnchorStyles.Left,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            tris_quads = new TextLabel()
            {
                Anchor = AnchorStyles.Left,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };
            lights = new TextLabel()
            {
                Anchor = AnchorStyles.Left,
                Font = new Font(FontFamily.GenericSansSerif, 8),
            };

            // The three check boxes put the check mark on the right and are anchored right, so
            // they line up against the right side of their two-column cell.
            visible = new CheckBox()
            {
                Text = Localization.Visible,
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0)
            };
            visible.ToggleStateChanged += new StateChangedEventHandler(visible_ToggleStateChanged);

            lightLabel = new TextLabel()
            {
                Text = Localization.Light,
                Width = 120,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };


            light = new DropComboBox<LightSource>()
            {
                ThemeName = "Priberix",
                Width = 180,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                AutoSize =  false,
            };
            light.Margin = new Padding(0, 0, 0, 0);
            light.SelectedElementChanged += new EventHandler(light_SelectedChanged);

            shadows = new CheckBox()
            {
                Text = Localization.Cast_shadows,
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0)
            };
            shadows.ToggleStateChanged += new StateChangedEventHandler(shadows_ToggleStateChanged);

            pickable = new CheckBox()
            {
                Text = Localization.Pickable,
                CheckAlignment = ContentAlignment.MiddleRight,
                Anchor = AnchorStyles.Right,
                Margin = new Padding(0, 0, 0, 0)
            };
            pickable.ToggleStateChanged += new StateChangedEventHandler(pickable_ToggleStateChanged);

            SizeLabel = new TextLabel()
            {
                Text = "Size",
                Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
                Anchor = AnchorStyles.Left
            };
            
            SizeX_label = new TextLabel()
            {
                Text = Localization.SizeObjectX,
                Width = 120,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };

            SizeX = new DistanceEditBox()
            {
                ThemeName = "Priberix",
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right
            };
            SizeX.Margin = new Padding(0, 0, 0, 0);
            SizeX.KeyUp += new KeyEventHandler(ObjectSize_ValueChanged);

            SizeY_label = new TextLabel()
            {
                Text = Localization.SizeObjectY,
                Width = 120,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };

            SizeY = new DistanceEditBox()
            {
                ThemeName = "Priberix",
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right
            };
            SizeY.Margin = new Padding(0, 0, 0, 0);
            SizeY.KeyUp += new KeyEventHandler(ObjectSize_ValueChanged);

            SizeZ_label = new TextLabel()
            {
                Text = Localization.SizeObjectZ,
                Width = 120,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };

            SizeZ = new DistanceEditBox()
            {
                ThemeName = "Priberix",
                Width = 120,
                Anchor = AnchorStyles.Left | AnchorStyles.Right
            };
            SizeZ.Margin = new Padding(0, 0, 0, 0);
            SizeZ.KeyUp += new KeyEventHandler(ObjectSize_ValueChanged);

            DividerSize = new RadSeparator
            {
                Height = 1,
                Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 5, 5, 5),
                ThemeName = "Priberix"
            };

            IDLabel = new TextLabel()
            {
                Text = " ",
                Width = 120,
                Anchor = AnchorStyles.Right,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };

            // Setup the bottom layout panel with the basic parameters in it
            BasicParametersLayoutPanel =
                new TableLayoutPanel()
                {
                    AutoSize = true,
                    ColumnCount = 5,
                    RowCount = 17
                };

            // In Controls.Add(control, column, row) the column comes first, so nameLabel goes in
            // column 0, row 0.
            BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
            BasicParametersLayoutPanel.Controls.Add(name, 1, 0);

            BasicParametersLayoutPanel.Controls.Add(visible, 2, 1);
            BasicParametersLayoutPanel.Controls.Add(shadows, 2, 2);
            BasicParametersLayoutPanel.Controls.Add(pickable, 2, 3);

            BasicParametersLayoutPanel.Controls.Add(lightLabel, 0, 4);
            BasicParametersLayoutPanel.Controls.Add(light, 1, 4);

            BasicParametersLayoutPanel.Controls.Add(DividerName, 0, 5);

            BasicParametersLayoutPanel.Controls.Add(SizeLabel, 0, 6);
            BasicParametersLayoutPanel.Controls.Add(SizeX_label, 1, 7);
            BasicParametersLayoutPanel.Controls.Add(SizeX, 2, 7);
            BasicParametersLayoutPanel.Controls.Add(SizeY_label, 1, 8);
            BasicParametersLayoutPanel.Controls.Add(SizeY, 2, 8);
            BasicParametersLayoutPanel.Controls.Add(SizeZ_label, 1, 9);
            BasicParametersLayoutPanel.Controls.Add(SizeZ, 2, 9);

            BasicParametersLayoutPanel.Controls.Add(DividerSize, 0, 10);
                        
            BasicParametersLayoutPanel.Controls.Add(InfoLabel, 0, 11);

            BasicParametersLayoutPanel.Controls.Add(faces, 1, 12);
            BasicParametersLayoutPanel.Controls.Add(tris_quads, 1, 13);
            BasicParametersLayoutPanel.Controls.Add(lights, 1, 14);
            BasicParametersLayoutPanel.Controls.Add(IDLabel, 1, 15);

            // Exactly one RowStyle is added for each of the 17 rows. The 4-pixel rows hold the
            // separators and the last row is a 10-pixel bottom margin.
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));

            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4));

            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22));
            BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10));

            // The four data columns share the width equally at 25 percent each. The fifth column
            // is a fixed 10-pixel right margin.
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10));

            // The dividers span all five columns so each one draws a line across the full width.
            BasicParametersLayoutPanel.SetColumnSpan(DividerName, 5);
            BasicParametersLayoutPanel.SetColumnSpan(DividerSize, 5);

            BasicParametersLayoutPanel.SetColumnSpan(SizeX, 2);
            BasicParametersLayoutPanel.SetColumnSpan(SizeY, 2);
            BasicParametersLayoutPanel.SetColumnSpan(SizeZ, 2);
            // The name and light fields span columns 1 to 3, and the size boxes span columns 2 and
            // 3, next to their labels in column 1.
            BasicParametersLayoutPanel.SetColumnSpan(light, 3);
            BasicParametersLayoutPanel.SetColumnSpan(name, 3);
            BasicParametersLayoutPanel.SetColumnSpan(shadows, 2);
            BasicParametersLayoutPanel.SetColumnSpan(pickable, 2);
            BasicParametersLayoutPanel.SetColumnSpan(visible, 2);

            BasicParametersPageViewPage = new RadPageViewPage()
            {
                Text = " Basic Parameters",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = DockStyle.Fill,
                ImageAlignment = ContentAlignment.MiddleLeft
            };

            BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
            BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            BasicParametersPageViewPage.SuspendLayout();

            ObjectWindowPageView = new RadPageView()
            {
                AutoSize = true,
                Margin = new Padding(0, 0, 0, 0),
                ThemeName = "Priberix",
                ViewMode = PageViewMode.ExplorerBar,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            };
            // The header of the view element is collapsed further down, so only the page itself
            // shows under the window's own header strip.
            ObjectWindowPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren ;
            ObjectWindowPageView.ViewElement.PositionOffset = new SizeF(0, 1);

            ((RadPageViewExplorerBarElement)ObjectWindowPageView.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;

            ObjectWindowPageView.ViewElement.ItemSpacing = 2;
            ObjectWindowPageView.SuspendLayout();

            ObjectWindowPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
            ObjectWindowPageView.Pages.Add(BasicParametersPageViewPage);

            // These two handlers swap the page's arrow icon as the user folds or unfolds it.
            ObjectWindowPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(ObjectWindowPageView_PageCollapsed);
            ObjectWindowPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(ObjectWindowPageView_PageExpanded);

			bottom =
                new TableLayoutPanel()
                {  
                    AutoSize = false,
                    ColumnCount = 1,
                    RowCount = 1,
                    Margin = new Padding(0, 0, 0, 0),
                };
            bottom.Controls.Add(ObjectWindowPageView);

			bottom.SuspendLayout();

			Controls.AddRange(
				new Control[]
				{	
					top,
					bottom,
				});

            // The window's Enter event is the point where an object gets selected if none is
            // current yet.
            DoubleBuffered = false;
            Enter += new EventHandler(ObjectWindow_Enter);

            // Starts disabled until a model is opened and an object is current.
            Disable();
        }

		public override LayoutEngine LayoutEngine
		{
			get { return objectwindowLayoutEngine; }
		}

		/// <summary>
		/// Default size of 340 by 390 pixels that the docking host can use for this window.
		/// </summary>
		public override Size RecomendedSize
		{
            get { return new Size(340, 390); }
		}

		/// <summary>
		/// Shared access point that the rest of the program uses to reach the single window, for
		/// example to subscribe model_Opened and model_Closed.
		/// </summary>
		public static ObjectWindow Instance
		{
			get { return instance; }
		}

        private void ObjectWindowPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_horizontal;
        }

        private void ObjectWindowPageView_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_vertical;
        }

		/// <summary>
		/// When the user enters the window and nothing is selected, the first object becomes
		/// current, which raises CurrentChanged, and the controls are refreshed. Any exception is
		/// discarded, for example from indexing an empty list, so entering the window never raises
		/// an error.
		/// </summary>
		private void ObjectWindow_Enter(object sender, EventArgs e)
		{
			try
			{
				if (objects != null)
				{
					if (objects.Current == null)
					{
						objects.Current = objects[0];
					}
					UpdateControls();
				}
			}
			catch
			{
			}			
		}

		/// <summary>
		/// The sender must be the Model, because the cast throws for anything else. Each call adds
		/// handlers, so calls must alternate with model_Closed to avoid handling each event twice.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			Model model = (Model)sender;
			light.ElementList = model.LightSources;
			objects = model.Objects;
			objects.ListChanged += new System.ComponentModel.ListChangedEventHandler(event_ListChanged);
			objects.CurrentChanged += new EventHandler(event_CurrentChanged);
			UpdateControls();
		}

		/// <summary>
		/// Clears and disables the panel when the model closes. The handlers attached in
		/// model_Opened are detached and the object list is released.
		/// </summary>
		public void model_Closed(object sender, EventArgs args)
		{
			// The panel is blanked before the list is released, so no control keeps showing data
			// from the closed model.
			Disable();
			ResetObject();
			if (objects != null)
			{
				// Removing a newly created delegate works because C# delegates compare equal when
				// they share the same target and method.
				objects.ListChanged -= new System.ComponentModel.ListChangedEventHandler(event_ListChanged);
				objects.CurrentChanged -= new EventHandler(event_CurrentChanged);
				objects = null;
			}

		}

		/// <summary>
		/// Refreshes only when the whole list was reset or the changed item is the current one.
		/// With the current object at index 3, an ItemChanged for index 5 is ignored. With no
		/// current object the index is -1, which matches no item.
		/// </summary>
		private void event_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs args)
		{
			Object_ current = objects.Current;
			int currentIndex = current != null ? current.Index : -1;
			if (args.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged && args.NewIndex == currentIndex
				|| args.ListChangedType == System.ComponentModel.ListChangedType.Reset)
			{
				// Refreshes only when the window can be seen, either floating or as the active tab
				// of its docked strip. Hidden tabs skip the work, and the Enter handler refreshes
				// them later.
				if (DockState == DockState.Floating || (DockState == DockState.Docked &&  DockTabStrip.ActiveWindow ==  this))
					UpdateControls();
			}
		}

		private void event_CurrentChanged(object sender, EventArgs args)
		{
            if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
				UpdateControls();
		}

		/// <summary>
		/// Handles KeyUp for all three size boxes and acts only on Up, Down, Return, Tab and the
		/// specific modifier combinations listed. Each axis whose box differs from the object's
		/// dimension at three decimals starts its own rescale prompt, so editing X from 1.5 to 3.0
		/// calls Rescale(3.0, 1.5).
		/// </summary>
		private void ObjectSize_ValueChanged(object sender, KeyEventArgs e) 
		{
			Object_ obj = objects.Current;
			// The dimensions are copied once before any rescaling, so every axis is compared with
			// the size the object had when the key was released.
			Vect3 dim = new Vect3(obj.GetDimensions().X, obj.GetDimensions().Y, obj.GetDimensions().Z);
			if ((e.KeyData == Keys.Up ||
				(e.KeyData == (Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift)) ||
				(e.KeyData == (Keys.RButton | Keys.MButton | Keys.Space | Keys.Control)) ||
				e.KeyData == Keys.Down ||
				(e.KeyData == (Keys.Back | Keys.Space | Keys.Shift)) ||
				(e.KeyData == (Keys.Back | Keys.Space | Keys.Control)) ||
				e.KeyData == Keys.Return ||
				e.KeyData == Keys.Tab))
			{
				if (Math.Round(SizeX.Value, 3) != Math.Round(dim.X, 3))
					Rescale(SizeX.Value, dim.X);

				if (Math.Round(SizeY.Value, 3) != Math.Round(dim.Y, 3))
					Rescale(SizeY.Value, dim.Y);

				if (Math.Round(SizeZ.Value, 3) != Math.Round(dim.Z, 3))
					Rescale(SizeZ.Value, dim.Z);
			}
		}

		/// <summary>
		/// Turns a requested size and the current size into a factor rounded to three decimals.
		/// Rescale(3.0, 1.5) gives 2 and asks the user to confirm. A current size of 0 does
		/// nothing, which avoids dividing by zero, and a factor that rounds to 1 shows no prompt.
		/// </summary>
		public void Rescale(double num, double den)
		{
			if (den != 0)
			{
				double factor = Math.Round(num / den, 3);

				RadMessageBox.SetThemeName("Dialog");
				if (factor != 1)
				{
					// Only Yes applies the scale. No and Cancel both fall through to the else
					// branch.
					if (RadMessageBox.Show("Scale scene by " + factor.ToString() + " x ?", "Object Parameters", MessageBoxButtons.YesNoCancel, RadMessageIcon.Question) == DialogResult.Yes)	
					{
						Object_ obj = objects.Current;
						obj.Scale(factor);
						// The recorded old value is the reciprocal of the factor and the new value
						// is the factor, for example 0.5 and 2 for a doubling.
						Tracker.Instance.RecordModel("Object", obj.Index, "Scale", 1 / factor, factor);

					}
					else
					{
						// A declined prompt puts the current object's real dimensions back into
						// all three boxes, dropping the typed value.
						SizeX.Value = objects.Current.GetDimensions().X;
						SizeY.Value = objects.Current.GetDimensions().Y;
						SizeZ.Value = objects.Current.GetDimensions().Z;
					}
				}
			}
		}

		/// <summary>
		/// Runs on every text change, so each typed character renames the object and adds its own
		/// Tracker record.
		/// </summary>
		private void name_TextChanged(object sender, EventArgs e)
		{
			Object_ obj = objects.Current;
			string oldName = obj.Name;
			obj.Name = name.Text; 
			name.Text = obj.Name; // Update in case two objects are the same name
			Tracker.Instance.RecordModel("Object", obj.Index, "Name", oldName, obj.Name);
		}

		/// <summary>
		/// Sets the flag and then reads it back, so the check box shows what the object actually
		/// kept, and the record holds the value before and after.
		/// </summary>
		private void visible_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			Object_ obj = objects.Current;

			bool t = args.ToggleState == ToggleState.On;
			bool old = obj.Visible;
			obj.Visible = t;
			t = obj.Visible;
			visible.ToggleState = t ? ToggleState.On : ToggleState.Off;
			Tracker.Instance.RecordModel("Object", obj.Index, "Visible", old, obj.Visible);
		}

		/// <summary>
		/// Passes the selected light straight to the object. The value is not read back, unlike the
		/// check-box handlers, and the old and new light are recorded.
		/// </summary>
		private void light_SelectedChanged(object sender, EventArgs args)
		{
			Object_ obj = objects.Current;
			LightSource oldLight = obj.Light;
			obj.Light = light.SelectedElement;
			Tracker.Instance.RecordModel("Object", obj.Index, "Light", oldLight, obj.Light);
		}

		/// <summary>
		/// Same set, read back and record pattern as the visibility handler, applied to
		/// CastShadows.
		/// </summary>
		private void shadows_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			Object_ obj = objects.Current;

			bool t = args.ToggleState == ToggleState.On;
			bool old = obj.CastShadows;
			obj.CastShadows = t;
			t = obj.CastShadows;
			shadows.ToggleState = t ? ToggleState.On : ToggleState.Off;
			Tracker.Instance.RecordModel("Object", obj.Index, "CastShadows", old, obj.CastShadows);
		}

		/// <summary>
		/// Same set, read back and record pattern, applied to Pickable.
		/// </summary>
		private void pickable_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			Object_ obj = objects.Current;

			bool t = args.ToggleState == ToggleState.On;
			bool old = obj.Pickable;
			obj.Pickable = t;
			t = obj.Pickable;
			pickable.ToggleState = t ? ToggleState.On : ToggleState.Off;
			Tracker.Instance.RecordModel("Object", obj.Index, "Pickable", old, obj.Pickable);
		}

		/// <summary>
		/// Central refresh used by the list and selection events, the Enter handler and
		/// model_Opened. It does nothing unless the window is floating or the active docked tab.
		/// </summary>
		private void UpdateControls()
		{
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

			Object_ current;
			try
			{
				// With no model open, objects is null and reading Current throws. The catch turns
				// that into a null current object, so the panel is reset and disabled.
				current = objects.Current;
			}
			catch
			{
				current = null;
			}

			if (current != null)
			{
				UpdateObject(current);
				Enable();
			}
			else
			{
				ResetObject();
				Disable();
			}
		}

		/// <summary>
		/// Fills every control from the given object. Name, flags and light use the Quiet setters,
		/// while the size boxes are set through Value.
		/// </summary>
		private void UpdateObject(Object_ object_)
		{
			name.QuietText = object_.Name;
			double polygonCount = object_.GetStats(StatsType.PolygonCount);
			double triangleCount = object_.GetStats(StatsType.TriangleCount);
			double quadCount = object_.GetStats(StatsType.QuadCount);
			double lightCount = object_.GetStats(StatsType.DirectionalLightCount);
			// The counts are doubles formatted with "N0", so they show no decimals and use the
			// culture's group separator. Under en-US, 12345 faces reads "12,345".
			faces.Text = polygonCount.ToString("N0") + " " + Localization.faces;
			tris_quads.Text = "(" + triangleCount.ToString("N0") + " " + Localization.triangles + " " + quadCount.ToString("N0") + " " + Localization.quads + ")";
			lights.Text = lightCount.ToString("N0") + " " + Localization.lights;
			visible.QuietToggleState = object_.Visible ? ToggleState.On : ToggleState.Off;
			light.QuietSelectedElement = object_.Light;
			shadows.QuietToggleState = object_.CastShadows ? ToggleState.On : ToggleState.Off;
			pickable.QuietToggleState = object_.Pickable ? ToggleState.On : ToggleState.Off;

			SizeX.Value	= object_.GetDimensions().X;
			SizeY.Value = object_.GetDimensions().Y;
			SizeZ.Value = object_.GetDimensions().Z;

			IDLabel.Text = "Object ID: " + object_.Index.ToString();
		}

		/// <summary>
		/// Puts every control back to a neutral placeholder with zero counts, no light, all flags
		/// off and ID -1. It is used when no object is current and on model close.
		/// </summary>
		private void ResetObject()
		{
			name.QuietText = "";
			faces.Text = "0 " + Localization.faces;
			tris_quads.Text = "(0 " + Localization.triangles + " 0 " + Localization.quads + ")";
			lights.Text = "0 " + Localization.lights;
			visible.QuietToggleState = ToggleState.Off;
			light.QuietSelectedElement = null;
			shadows.QuietToggleState = ToggleState.Off;
			pickable.QuietToggleState = ToggleState.Off;

			SizeX.QuietValue = 0;
			SizeY.QuietValue = 0;
			SizeZ.QuietValue = 0;

			IDLabel.Text = "Object ID: -1";
		}
	}
}
