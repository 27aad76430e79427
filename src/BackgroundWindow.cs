/*
 * Shows and edits the open model's background in a dockable tool window built as one shared
 * instance. The constructor builds the editors and wires each one to a handler. Each handler
 * writes its value into the Background object, reads the value back and records the old and new
 * values with Tracker. The model_Opened, model_Closed and model_Changed handlers must be
 * subscribed to the model from outside. Opening binds the Background object and the color and
 * picture lists, then enables the window and refreshes it. Closing disables the window and clears
 * the editors. UpdateContents copies model values back into the controls, but only while the
 * window can be seen.
 */
using System;
using System.Drawing;
using JallaLin.Resources;
using JallaLin.UI;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;

namespace JallaLin
{
	/// <summary>
	/// The window in charge of displaying and editing Background infos.
	/// </summary>
	internal class BackgroundWindow : CustomToolWindow 
    {
		/// <summary>
		/// Singleton instance.
		/// </summary>
		private static readonly BackgroundWindow instance = new BackgroundWindow() { Name = "background", Text = Localization.Background };
		/// <summary>
		/// Gets the BackgroundWindow singleton instance.
		/// </summary>
		public static BackgroundWindow Instance { get { return instance; } }

		/// <summary>
		/// Stays null until model_Opened runs, so any handler or UpdateContents call before that
		/// would throw on dereference.
		/// </summary>
		private Background background = null;

		private readonly TablePanel root;

        private readonly TextLabel styleLabel;
        private readonly RadDropDownButton style;
        private readonly TextLabel colorLabel;
        private readonly DropComboBox<Color> color;
        private readonly TextLabel pictureLabel;
        private readonly DropComboBox<Picture> picture;
        private readonly CheckBox interpolation;
		private readonly RadPageView BackgroundWindowPage;
		public RadPageViewPage BasicParametersPageViewPage;
        
		private readonly System.Windows.Forms.TableLayoutPanel BasicParametersLayoutPanel;
        
		private readonly GroupBox backplaneBox;
        private readonly CheckBox backplane;
        private readonly TextLabel depthLabel;
        private readonly DistanceEditBox depth;
        private readonly TextLabel luminosityLabel;
        private readonly FloatEditBox luminosity;
		
		/// <summary>
		/// Constructs the BackgroundWindow.
		/// </summary>
		public BackgroundWindow()
        {
            styleLabel = new TextLabel
            {
                Text = Localization.Style,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };
            // Each menu item carries its Background.Styles value in Tag. style_Click casts that
            // Tag back to the enum, so any new item must carry a Styles value as well.
            style = Helper.DropDownButton(style_Click, new RadMenuItem
            {
                Text = Localization.Plain_color,
                Tag = Background.Styles.PlainColor
            }, new RadMenuItem
            {
                Text = Localization.Picture,
                Tag = Background.Styles.Picture
            }, new RadMenuItem
            {
                Text = Localization.Cube_map,
                Tag = Background.Styles.CubeMap
            });
            style.MinimumSize = new Size(110, 15);
            colorLabel = new TextLabel
            {
                Text = Localization.Color,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };
            color = new DropComboBox<Color>();
            color.MinimumSize = new Size(110, 15);
			color.SelectedElementChanged += color_SelectedChanged;
            pictureLabel = new TextLabel
            {
                Text = Localization.Picture,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };
            picture = new DropComboBox<Picture>();
            picture.MinimumSize = new Size(110, 15);
			picture.SuspendLayout();
			picture.SelectedElementChanged += picture_SelectedChanged;
            interpolation = new CheckBox
            {
                Text = Localization.Interpolation,
                Font = new Font(FontFamily.GenericSansSerif, 8)
            };
			interpolation.ToggleStateChanged += intepolation_ToggleStateChanged;

            // Three columns at 33 percent each and four rows of 30 pixels; the labels go in column
            // 0 and the editors in column 1.
            BasicParametersLayoutPanel = new System.Windows.Forms.TableLayoutPanel()
            {
                AutoSize = true,
                ColumnCount = 3,
                RowCount = 4,
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right
            };

            BasicParametersLayoutPanel.Controls.Add(styleLabel, 0, 0);
            BasicParametersLayoutPanel.Controls.Add(style, 1, 0);
            BasicParametersLayoutPanel.Controls.Add(colorLabel, 0, 1);
            BasicParametersLayoutPanel.Controls.Add(color, 1, 1);
            BasicParametersLayoutPanel.Controls.Add(pictureLabel, 0, 2);
            BasicParametersLayoutPanel.Controls.Add(picture, 1, 2);
            BasicParametersLayoutPanel.Controls.Add(interpolation, 0, 3);

            BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30));
            BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30));
            BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30));
            BasicParametersLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30));

            BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));
            BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));
            BasicParametersLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33));

            BasicParametersPageViewPage = new RadPageViewPage()
            {
                Text = " Basic Parameters",
                AutoSize = true,
                BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
                Dock = System.Windows.Forms.DockStyle.Fill,
                Margin = new System.Windows.Forms.Padding(0, 0, 0, 0),
                ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft

            };

            BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
            BasicParametersPageViewPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;

            BackgroundWindowPage = new RadPageView()
            {
                AutoSize = true,
                Margin = new System.Windows.Forms.Padding(0, 0, 0, 0),
                ThemeName = "Priberix",
                ViewMode = Telerik.WinControls.UI.PageViewMode.ExplorerBar,
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right

            };

            BackgroundWindowPage.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            BackgroundWindowPage.ViewElement.PositionOffset = new SizeF(1f, 0);
            ((RadPageViewExplorerBarElement)BackgroundWindowPage.GetChildAt(0)).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;

            if (BasicParametersPageViewPage.IsContentVisible)
            {
                BackgroundWindowPage.SuspendLayout();
            }

            BackgroundWindowPage.ViewElement.Header.Visibility = ElementVisibility.Collapsed;

            BackgroundWindowPage.Pages.Add(BasicParametersPageViewPage);
            BackgroundWindowPage.PageCollapsed += BackgroundWindowPage_PageCollapsed;
            BackgroundWindowPage.PageExpanded += BackgroundWindowPage_PageExpanded;

            backplane = new CheckBox()
            {
                Text = Localization.Back_plane
            };
			backplane.ToggleStateChanged += backplane_ToggleStateChanged;
			depthLabel = new TextLabel()
            {
                Text = Localization.Depth
            };
            depth = new DistanceEditBox();
			depth.ValueChanged += depth_ValueChanged;
            luminosityLabel = new TextLabel()
            {
                Text = Localization.Luminosity
            };
            luminosity = new FloatEditBox()
            {
                Factor = 100,
                Suffix = "%"
            };
			luminosity.ValueChanged += luminosity_ValueChanged;
            backplaneBox = new GroupBox()
            {
                ColumnCount = 2,
                HeaderText = Localization.Back_plane,
                RowCount = 3
            };
            // The controls are added in this order so that the group box's two-column grid fills
            // row by row: the back-plane check box first, then each label beside its editor.
            backplaneBox.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				backplane,
				depthLabel,
				depth,
				luminosityLabel,
				luminosity
			});
            // Spanning both columns puts the back-plane check box alone on the first row, so the
            // depth and luminosity label/editor pairs fall on the next two rows.
            backplaneBox.SetColumnSpan(backplane, 2);

            root = new TablePanel()
            {
                ColumnCount = 1,
                RowCount = 1,
                AutoSize = true,
                Padding = new System.Windows.Forms.Padding(0)
            };
            root.Controls.Add(BackgroundWindowPage);
            Filler = root;
			DoubleBuffered = false;
            Enter += BackgroundWindow_Enter;
            Controls.Add(root);
			// The window starts disabled because background is still null; model_Opened enables it
			// once a Background object is bound.
			Disable();
		}

		/// <summary>
		/// Initial size used for the tool window, 340 by 175 pixels.
		/// </summary>
		public override Size RecomendedSize { get { return new Size(340, 175); } }

        private void BackgroundWindowPage_PageCollapsed(object sender, RadPageViewEventArgs e)
        {
            // The arrow icon shows the page's state: the horizontal arrow while collapsed, the
            // vertical arrow while expanded.
            e.Page.Image = Resources.Icons.Pannel_Arrow_horizontal;

        }

        private void BackgroundWindowPage_PageExpanded(object sender, RadPageViewEventArgs e)
        {
            e.Page.Image = Resources.Icons.Pannel_Arrow_vertical;

            BackgroundWindowPage.SuspendLayout();
        }


		/// <summary>
		/// Event handler called when the 'Model.Opened' event is triggered.
		/// </summary>
		/// <param name="sender">Object triggering the event.</param>
		/// <param name="args">Event argument sent by the sender.</param>
		public void model_Opened(object sender, System.EventArgs args)
		{
			// The cast assumes the sender is always the Model; any other sender throws
			// InvalidCastException.
			Model model = (Model)sender;

            // background must be set before Enable and UpdateContents, because UpdateContents and
            // every edit handler read it.
            background = model.Background;
            color.ElementList = model.Colors;
            picture.ElementList = model.Pictures;

			Enable();
			UpdateContents();
		}

		/// <summary>
		/// Event handler called when the 'Model.Closed' event is triggered.
		/// </summary>
		/// <param name="sender">Object triggering the event.</param>
		/// <param name="args">Event argument sent by the sender.</param>
		public void model_Closed(object sender, System.EventArgs args)
		{
			// The bound Background object and element lists are left as they are; only the
			// controls are disabled and blanked.
			Disable();
			ResetContents();
		}

		/// <summary>
		/// Event handler called when the 'Model.Changed' event is triggered.
		/// </summary>
		/// <param name="sender">Object triggering the event.</param>
		/// <param name="args">Event argument sent by the sender.</param>
		public void model_Changed(object sender, System.EventArgs args)
		{
			// Same visibility test that UpdateContents applies. If the window is docked behind
			// another tab, the change is skipped, and BackgroundWindow_Enter refreshes the window
			// later when it gains focus.
			if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
				UpdateContents();
		}

        private void BackgroundWindow_Enter(object sender, System.EventArgs e)
        {
			// Any exception from UpdateContents is discarded. For example, entering the window
			// before a model is open makes UpdateContents dereference a null background.
			try
			{
                UpdateContents();
			}
            catch
			{
			}
        }

        private void style_Click(object sender, System.EventArgs e)
        {
            RadMenuItem item = sender as RadMenuItem;

            // The old style is read before the change so Tracker gets both the old and the new
            // value.
            Background.Styles oldStyle = background.Style;
            Background.Styles newStyle = (Background.Styles)item.Tag;
            background.Style = newStyle;
            // The button shows the enum name (for example PlainColor) and not the localized menu
            // text. UpdateContents does the same.
            style.Text = background.Style.ToString();

            Tracker.Instance.Record("Background", nameof(background.Style), oldStyle, background.Style);
        }

        private void color_SelectedChanged(object sender, System.EventArgs args)
        {
            Color oldColor = background.Color;
            // Only the chosen element is stored; the enabling rules that follow from it are
            // applied only on the next UpdateContents.
            background.Color = color.SelectedElement;
            Tracker.Instance.Record("Background", nameof(background.Color), oldColor, background.Color);
        }

        private void picture_SelectedChanged(object sender, System.EventArgs args)
        {
			picture.ResumeLayout();
			// Picture changes follow the same pattern as color changes: capture the old value,
			// assign, then record.
			Picture oldPicture = background.Picture;
            background.Picture = picture.SelectedElement;
			picture.ResumeLayout();
			Tracker.Instance.Record("Background", nameof(background.Picture), oldPicture, background.Picture);

		}

        private void intepolation_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // The new state comes from the event arguments because the check box has already
            // toggled when this handler runs.
            bool newValue = e.ToggleState == ToggleState.On;
            bool oldValue = background.PictureInterpolation;
            background.PictureInterpolation = newValue;
            //Indirect Update of state in case of failure to set the new one
            newValue = background.PictureInterpolation;
            // Whatever value the Background object kept is pushed back into the check box through
            // the same quiet setter UpdateContents uses.
            interpolation.QuietToggleState = newValue ? ToggleState.On : ToggleState.Off;

            Tracker.Instance.Record("Background", nameof(background.PictureInterpolation), oldValue, background.PictureInterpolation);
        }

        private void backplane_ToggleStateChanged(object sender, StateChangedEventArgs e)
        {
            // Same write, read back and record sequence as interpolation, applied to the
            // back-plane flag.
            bool newValue = e.ToggleState == ToggleState.On;
            bool oldValue = background.BackPlane;
            background.BackPlane = newValue;
            //Indirect Update of state in case of failure to set the new one
            newValue = background.BackPlane;
            backplane.QuietToggleState = newValue ? ToggleState.On : ToggleState.Off;


            Tracker.Instance.Record("Background", nameof(background.BackPlane), oldValue, background.BackPlane);
        }

        private void depth_ValueChanged(object sender, System.EventArgs e)
        {
            double oldValue = background.BackPlaneDepth;
            background.BackPlaneDepth = depth.Value;
            // Writes the value the Background object kept back into the editor, so the editor
            // matches the model even if the model changed the value on assignment.
            depth.Value = background.BackPlaneDepth;


            Tracker.Instance.Record("Background", nameof(background.BackPlaneDepth), oldValue, background.BackPlaneDepth);
        }

        private void luminosity_ValueChanged(object sender, System.EventArgs e)
        {
            double oldValue = background.BackPlaneLuminosity;
            // Same round trip as depth: assign, read back into the editor, then record old and new
            // values.
            background.BackPlaneLuminosity = luminosity.Value;
            luminosity.Value = background.BackPlaneLuminosity;


            Tracker.Instance.Record("Background", nameof(background.BackPlaneLuminosity), oldValue, background.BackPlaneLuminosity);
        }

        private void UpdateContents()
        {
			// Returns unless the window is floating, or docked as the active window of its tab
			// strip, so hidden windows do no work on model changes.
			if (DockState != DockState.Floating && (DockState != DockState.Docked || DockTabStrip.ActiveWindow != this))
				return;

            // Example: with Style CubeMap, plainColorStyle and pictureStyle are both false. The
            // color editor is disabled, the picture editor stays enabled because of the CubeMap
            // check, and interpolation is disabled.
            bool plainColorStyle = background.Style == Background.Styles.PlainColor;
            bool pictureStyle = background.Style == Background.Styles.Picture;
            bool backPlane = background.BackPlane;

            style.Text = background.Style.ToString();
            colorLabel.Enabled = plainColorStyle;
            color.Enabled = plainColorStyle;
            // Quiet setters show model values without treating them as user edits, so a refresh
            // does not write them back or record them.
            color.QuietSelectedElement = background.Color;
            color.Update();
            pictureLabel.Enabled = pictureStyle || background.Style == Background.Styles.CubeMap;
            picture.Enabled = pictureStyle || background.Style == Background.Styles.CubeMap;
			picture.QuietSelectedElement = background.Picture;
			picture.Update();
			interpolation.Enabled = pictureStyle;
            interpolation.QuietToggleState = background.PictureInterpolation ? ToggleState.On : ToggleState.Off;

            backplane.QuietToggleState = backPlane ? ToggleState.On : ToggleState.Off;
            depthLabel.Enabled = backPlane;
            depth.Enabled = backPlane;
            luminosityLabel.Enabled = backPlane;
            luminosity.Enabled = backPlane;
            // Depth and luminosity are copied only while the back plane is on. When it is off, the
            // disabled editors keep whatever they last showed.
            if (backPlane)
            {
                depth.QuietValue = background.BackPlaneDepth;
                luminosity.QuietValue = background.BackPlaneLuminosity;
            }
        }

        private void ResetContents()
        {
            // Blanks every value editor after a close; the style button text and check boxes keep
            // their last state.
            color.QuietSelectedElement = null;
			picture.QuietSelectedElement = null;
            depth.QuietValue = 0;
            luminosity.QuietValue = 0;
        }
    }
}
