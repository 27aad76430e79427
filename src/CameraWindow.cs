/*
 * Provides a dockable tool window that shows and edits the camera settings of an opened model. The
 * constructor builds a header strip with a settings drop-down for XML import, XML export and a
 * JavaScript clipboard export. Below it sits a collapsible page with labeled edit boxes and check
 * boxes in a five-column grid, and a shared custom layout engine sizes these parts on every layout
 * pass. model_Opened hooks the model's camera list and fills the controls, and model_Closed
 * disables them and restores defaults. Each editor's change handler writes its value into
 * cameras[0], reads it back into the control and records the old and new values with
 * Tracker.Instance; UpdateContents and ResetContents fill the controls through the Quiet setters
 * instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Docking;
using JallaLin.Resources;
using JallaLin.UI;
using TextBox = JallaLin.UI.TextBox;
using CheckBox = JallaLin.UI.CheckBox;

namespace JallaLin
{
	/// <summary>
	/// Camera tool window. Only the shared Instance is used by the members shown here, and its
	/// controls stay disabled until a model is opened.
	/// </summary>
	class CameraWindow : CustomToolWindow
	{
		/// <summary>
		/// The engine holds no state of its own, so one static instance serves every CameraWindow
		/// through the LayoutEngine override.
		/// </summary>
		private static readonly CameraWindowLayoutEngine camerawindowLayoutEngine = new CameraWindowLayoutEngine();

		/// <summary>
		/// Replaces the default layout of the window's direct children with fixed arithmetic based
		/// on the window size.
		/// </summary>
		private class CameraWindowLayoutEngine : LayoutEngine
		{
			/// <summary>
			/// Assumes the container is a CameraWindow. For a 340x428 window, top becomes 340x32,
			/// the page view 340x396, and bottom is placed at y = top.Bottom - 1 with size 340x396,
			/// so it overlaps the strip by one pixel. Returning false tells WinForms that the
			/// parent does not need another layout pass.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				CameraWindow window = container as CameraWindow;

				window.top.Height = 32;
				window.top.Width = window.Width;

				window.CameraWindowPageView.Width = window.Width;
				window.CameraWindowPageView.Height = window.Height - window.top.Height;

				window.bottom.Location = new Point(0, window.top.Bottom - 1);
				window.bottom.Width = window.Width;
				window.bottom.Height = window.Height - window.top.Height;

				// The grid is made narrower by the vertical scroll step, which leaves room for a
				// scroll bar beside it.
				window.BasicParametersLayoutPanel.Width = window.Width - window.VerticalScroll.LargeChange;
				return false;
			}
		}
		/// <summary>
		/// Collapsed pages show the horizontal arrow, and the expanded handler below shows the
		/// vertical one, so the icon follows the page state.
		/// </summary>
		private void CameraWindowPageView_PageCollapsed(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_horizontal;
		}

		private void CameraWindowPageView_PageExpanded(object sender, RadPageViewEventArgs e)
		{
			e.Page.Image = Icons.Pannel_Arrow_vertical;
		}
		/// <summary>
		/// Overriding this property makes WinForms lay out the window's children with the engine
		/// above instead of the default one.
		/// </summary>
		public override LayoutEngine LayoutEngine
		{
			get
			{
				return camerawindowLayoutEngine;
			}
		}
		/// <summary>
		/// Fixed size the window reports as recommended. It matches the 340x428 example traced in
		/// Layout.
		/// </summary>
		public override Size RecomendedSize
		{
			get
			{
				return new Size(340, 428);
			}
		}

		/// <summary>
		/// Created when the type is initialized, with the control name "camera" and the localized
		/// camera title.
		/// </summary>
		static readonly CameraWindow instance = new CameraWindow() { Name = "camera", Text = Localization.Camera };

		public static CameraWindow Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Stays null until model_Opened runs, which is why CameraWindow_Enter checks it before
		/// refreshing.
		/// </summary>
		private CameraList cameras;

		/// <summary>
		/// Explorer-bar page view inside bottom that holds the collapsible Basic Parameters page.
		/// </summary>
		readonly RadPageView CameraWindowPageView;
		public RadPageViewPage BasicParametersPageViewPage;
		readonly TableLayoutPanel BasicParametersLayoutPanel;

		/// <summary>
		/// bottom holds the page view below the header strip top; both are sized by
		/// CameraWindowLayoutEngine.
		/// </summary>
		private readonly TableLayoutPanel bottom;
		private readonly TablePanel top;
		private readonly TextBox name;
		private readonly RadDropDownButton dropdown;

		private readonly RadMenuItem import;
		private readonly RadMenuItem export;
		private readonly RadMenuItem javascript;

		/// <summary>
		/// Section heading, then position boxes x, y and z, then orientation boxes alp, bet and
		/// gam, which sit beside the Yaw, Pitch and Roll labels.
		/// </summary>
		readonly TextLabel PositionOrientation;
		readonly TextLabel xLabel;
		readonly DistanceEditBox x;
		readonly TextLabel yLabel;
		readonly DistanceEditBox y;
		readonly TextLabel zLabel;
		readonly DistanceEditBox z;
		readonly TextLabel alpLabel;
		readonly FloatEditBox alp;
		readonly TextLabel betLabel;
		readonly FloatEditBox bet;
		readonly TextLabel gamLabel;
		readonly FloatEditBox gam;

		readonly RadSeparator DividerPositionOrientation;

		readonly TextLabel ProjectionLabel;
		readonly CheckBox perspective;
		readonly TextLabel scaleLabel;
		readonly RatioEditBox scale;
		readonly TextLabel fieldOfViewLabel;
		readonly FloatEditBox fieldOfView;

		readonly RadSeparator DividerProjection;

		readonly TextLabel ClippingLabel;
		readonly CheckBox frontClipPlane;
		readonly TextLabel frontClipDistanceLabel;
		readonly DistanceEditBox frontClipDistance;

		readonly RadSeparator DividerClipping;

		readonly TextLabel StereoLabel;
		readonly CheckBox stereo;
		readonly TextLabel eyesSeparationLabel;
		readonly DistanceEditBox eyesSeparation;

		/// <summary>
		/// Builds every control, wires its change handler, places the editors in the grid, nests
		/// grid, page and page view, and finally disables the window.
		/// </summary>
		public CameraWindow()
		{
			this.name = new TextBox
			{
				ThemeName = "Priberix",
			};

			// The name box is sized and hooked here, but the constructor never adds it to top or
			// to any other panel.
			this.name.Width = 150;
			this.name.TextChanged += new EventHandler(name_TextChanged);

			import = new RadMenuItem { Text = Localization.Import_from_XML + "..." };
			import.Click += new EventHandler(import_Click);

			export = new RadMenuItem { Text = Localization.Export_to_XML + "..." };
			export.Click += new EventHandler(export_Click);

			javascript = new RadMenuItem { Text = Localization.Export_JavaScript_to_clipboard + "..." };
			javascript.Click += new EventHandler(javascript_Click);

			// Settings button with no arrow and only an icon, opening the import, export and
			// JavaScript items.
			dropdown = new RadDropDownButton
			{
				Anchor = AnchorStyles.Right,
				Image = Icons.Element_Prefs,
				ImageAlignment = ContentAlignment.MiddleCenter,
				Margin = new Padding(1),
				ShowArrow = false,
				Size = new Size(24, 23),
				ThemeName = "Palette"
			};

			dropdown.Items.AddRange(new RadItem[] { import, export, javascript });

			// Three-column strip; the drop-down goes into the last column, the one farthest to the
			// right.
			this.top = new TablePanel
			{
				AutoSize = true,
				ColumnCount = 3,
				RowCount = 1
			};

			this.top.Controls.Add(dropdown, 2, 0);

			// Section headings use bold 8-point sans serif, while field labels use regular 8-point
			// sans serif and are anchored right so they sit next to their editor.
			PositionOrientation		= new TextLabel
			{
				Text = "Position / Orientation",
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
				Anchor = AnchorStyles.Left
			};

			xLabel		= new TextLabel
			{
				Text = Localization.X,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			// Anchoring left and right stretches the box across its cell. Zeroing its right
			// margin, as done below, lets it reach the next column.
			x			= new DistanceEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            x.Width = 120;
            x.Margin = new Padding(x.Margin.Left, x.Margin.Top, 0, x.Margin.Bottom);
            x.ValueChanged += new EventHandler(position_ValueChanged);

			yLabel		= new TextLabel
			{
				Text = Localization.Y,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			y			= new DistanceEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            y.Width = 120;
            y.Margin = new Padding(y.Margin.Left, y.Margin.Top, 0, y.Margin.Bottom);
            y.ValueChanged += new EventHandler(position_ValueChanged);

			zLabel		= new TextLabel
			{
				Text = Localization.Z,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			z			= new DistanceEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            z.Width = 120;
            z.Margin = new Padding(z.Margin.Left, z.Margin.Top, 0, z.Margin.Bottom);
            z.ValueChanged += new EventHandler(position_ValueChanged);

			alpLabel	= new TextLabel
			{
				Text = Localization.Yaw,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			// The three orientation boxes and the field-of-view box show a degree sign after the
			// value.
			alp			= new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            alp.Width = 105;
            alp.Margin = new Padding(alp.Margin.Left, alp.Margin.Top, 0, alp.Margin.Bottom);
            alp.ValueChanged += new EventHandler(orientation_ValueChanged);

			betLabel	= new TextLabel
			{
				Text = Localization.Pitch,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			bet			= new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            bet.Width = 105;
            bet.Margin = new Padding(bet.Margin.Left, bet.Margin.Top, 0, bet.Margin.Bottom);
            bet.ValueChanged += new EventHandler(orientation_ValueChanged);

			gamLabel	= new TextLabel
			{
				Text = Localization.Roll,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			gam			= new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            gam.Width = 105;
            gam.Margin = new Padding(gam.Margin.Left, gam.Margin.Top, 0, gam.Margin.Bottom);
            gam.ValueChanged += new EventHandler(orientation_ValueChanged);

			// One-pixel divider; SetColumnSpan below stretches it across all five grid columns.
			this.DividerPositionOrientation = new RadSeparator
			{
				Height = 1,
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Margin = new Padding(5, 5, 5, 5),
				ThemeName = "Priberix",
			};

			ProjectionLabel			= new TextLabel
			{
				Text = "Projection",
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
				Anchor = AnchorStyles.Left
			};

			// The check mark is placed to the right of the text, and the control is anchored right
			// within its two-column span.
			perspective				= new CheckBox
			{
				Text = Localization.Perspective,
				CheckAlignment = ContentAlignment.MiddleRight,
				Anchor = AnchorStyles.Right,
				Margin = new Padding(0, 0, 0, 0)
			};

			perspective.ToggleStateChanged += new StateChangedEventHandler(perspective_ToggleStateChanged);

			scaleLabel				= new TextLabel
			{
				Text = Localization.Scale,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			scale					= new RatioEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            scale.Width = 100;
            scale.Margin = new Padding(scale.Margin.Left, scale.Margin.Top, 0, scale.Margin.Bottom);
            scale.ValueChanged += new EventHandler(scale_ValueChanged);

			fieldOfViewLabel		= new TextLabel
			{
				Text = Localization.FOV,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			fieldOfView				= new FloatEditBox { Suffix = "°", Anchor = AnchorStyles.Left | AnchorStyles.Right };
            fieldOfView.Width = 100;
            fieldOfView.Margin = new Padding(fieldOfView.Margin.Left, fieldOfView.Margin.Top, 0, fieldOfView.Margin.Bottom);
			fieldOfView.ValueChanged += new EventHandler(fieldOfView_ValueChanged);

			this.DividerProjection = new RadSeparator
			{
				Height = 1,
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
				Margin = new Padding(5, 5, 5, 5),
				ThemeName = "Priberix",
			};

			ClippingLabel			= new TextLabel
			{
				Text = "Clipping",
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
				Anchor = AnchorStyles.Left
			};

			frontClipPlane			= new CheckBox
			{
				Text = Localization.Front_clip_plane,
				CheckAlignment = ContentAlignment.MiddleRight,
				Anchor = AnchorStyles.Right,
				Margin = new Padding(0, 0, 0, 0)
			};

			frontClipPlane.ToggleStateChanged += new StateChangedEventHandler(frontClipPlane_ToggleStateChanged);

			frontClipDistanceLabel	= new TextLabel
			{
				Text = Localization.Clip_distance,
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			// Clip-distance editor; it is enabled only while the front clip plane is on (see
			// UpdateContents).
			frontClipDistance		= new DistanceEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
            frontClipDistance.Margin = new Padding(frontClipDistance.Margin.Left, frontClipDistance.Margin.Top, 0, frontClipDistance.Margin.Bottom);
			frontClipDistance.Width = 86;
			frontClipDistance.ValueChanged += new EventHandler(frontClipDistance_ValueChanged);

			this.DividerClipping = new RadSeparator
			{
				Height = 1,
				Anchor = AnchorStyles.Left | AnchorStyles.Right,
                Margin = new Padding(5, 0, 5, 0),
				ThemeName = "Priberix",
			};

			StereoLabel				= new TextLabel
			{
				Text = "Stereo",
				Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold),
				Anchor = AnchorStyles.Left
			};

			stereo					= new CheckBox
			{
				Text = Localization.Enable,
				CheckAlignment = ContentAlignment.MiddleRight,
				Anchor = AnchorStyles.Right,
				Margin = new Padding(0, 0, 0, 0)
			};

			stereo.ToggleStateChanged += new StateChangedEventHandler(stereo_ToggleStateChanged);

			eyesSeparationLabel		= new TextLabel
			{
				Text = "Eyes distance",
				Anchor = AnchorStyles.Right,
				Font = new Font(FontFamily.GenericSansSerif, 8)
			};

			eyesSeparation			= new DistanceEditBox { Anchor = AnchorStyles.Left | AnchorStyles.Right };
			eyesSeparation.Width = 76;
            eyesSeparation.Margin = new Padding(eyesSeparation.Margin.Left, eyesSeparation.Margin.Top, 0, eyesSeparation.Margin.Bottom);
			eyesSeparation.ValueChanged += new EventHandler(eyesSeparation_ValueChanged);

			// BasicParameters section content
			BasicParametersLayoutPanel = new TableLayoutPanel() { AutoSize = true, ColumnCount = 5, RowCount = 18 };
			BasicParametersLayoutPanel.Controls.Add(this.PositionOrientation		, 0, 0);
			BasicParametersLayoutPanel.Controls.Add(this.xLabel			, 0, 1);
			BasicParametersLayoutPanel.Controls.Add(this.x				, 1, 1);
			BasicParametersLayoutPanel.Controls.Add(this.alpLabel		, 2, 1);
			BasicParametersLayoutPanel.Controls.Add(this.alp			, 3, 1);
			BasicParametersLayoutPanel.Controls.Add(this.yLabel			, 0, 2);
			BasicParametersLayoutPanel.Controls.Add(this.y				, 1, 2);
			BasicParametersLayoutPanel.Controls.Add(this.betLabel		, 2, 2);
			BasicParametersLayoutPanel.Controls.Add(this.bet			, 3, 2);
			BasicParametersLayoutPanel.Controls.Add(this.zLabel			, 0, 3);
			BasicParametersLayoutPanel.Controls.Add(this.z				, 1, 3);
			BasicParametersLayoutPanel.Controls.Add(this.gamLabel		, 2, 3);
			BasicParametersLayoutPanel.Controls.Add(this.gam			, 3, 3);
			BasicParametersLayoutPanel.Controls.Add(this.DividerPositionOrientation, 0, 4);
			BasicParametersLayoutPanel.Controls.Add(this.ProjectionLabel			, 0, 5);
			BasicParametersLayoutPanel.Controls.Add(this.perspective				, 2, 6);
			BasicParametersLayoutPanel.Controls.Add(this.scaleLabel				, 1, 7);
			BasicParametersLayoutPanel.Controls.Add(this.scale						, 2, 7);
			BasicParametersLayoutPanel.Controls.Add(this.fieldOfViewLabel			, 1, 8);
			BasicParametersLayoutPanel.Controls.Add(this.fieldOfView				, 2, 8);
			BasicParametersLayoutPanel.Controls.Add(this.DividerProjection			, 0, 9);
			BasicParametersLayoutPanel.Controls.Add(this.ClippingLabel				, 0, 10);
			BasicParametersLayoutPanel.Controls.Add(this.frontClipPlane			, 2, 11);
			BasicParametersLayoutPanel.Controls.Add(this.frontClipDistanceLabel	, 1, 12);
			BasicParametersLayoutPanel.Controls.Add(this.frontClipDistance			, 2, 12);
			BasicParametersLayoutPanel.Controls.Add(this.DividerClipping	, 0, 13);
			BasicParametersLayoutPanel.Controls.Add(this.StereoLabel				, 0, 14);
			BasicParametersLayoutPanel.Controls.Add(this.stereo					, 3, 15);
			BasicParametersLayoutPanel.Controls.Add(this.eyesSeparationLabel		, 0, 16);
			BasicParametersLayoutPanel.Controls.Add(this.eyesSeparation			, 2, 16);

			// Absolute heights are applied in row order: mostly 22 pixels, with thin 4-pixel
			// spacer rows and a final 10-pixel row.
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));


			// Percent columns share the width left after the absolute one. With a 320-pixel grid,
			// the last column takes 10 pixels and each of the first four gets 77.5.
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));


			// Dividers span every column; check boxes and the lower editors span two, so they line
			// up across columns 1 to 4.
			BasicParametersLayoutPanel.SetColumnSpan(DividerPositionOrientation, 5);
			BasicParametersLayoutPanel.SetColumnSpan(DividerProjection, 5);
			BasicParametersLayoutPanel.SetColumnSpan(DividerClipping, 5);

			BasicParametersLayoutPanel.SetColumnSpan(perspective, 2);
			BasicParametersLayoutPanel.SetColumnSpan(frontClipPlane, 2);

			BasicParametersLayoutPanel.SetColumnSpan(scale, 2);
			BasicParametersLayoutPanel.SetColumnSpan(fieldOfView, 2);
			BasicParametersLayoutPanel.SetColumnSpan(frontClipDistance, 2);
			BasicParametersLayoutPanel.SetColumnSpan(eyesSeparation, 2);
			BasicParametersLayoutPanel.SetColumnSpan(eyesSeparationLabel, 2);

			// Grey page titled Basic Parameters, docked to fill the page view; its content is the
			// grid.
			BasicParametersPageViewPage = new RadPageViewPage
			{
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = System.Drawing.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				ImageAlignment = ContentAlignment.MiddleLeft,
			};

			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);

			BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BasicParametersPageViewPage.SuspendLayout();


			// ExplorerBar mode turns each page into a collapsible section. That is what fires
			// PageCollapsed and PageExpanded.
			CameraWindowPageView = new RadPageView
			{
				AutoSize = true,
				Margin = new Padding(0, 0, 0, 0),
				ThemeName = "Priberix",
				ViewMode = PageViewMode.ExplorerBar,
				Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
			};

			// The view wraps its content, is shifted down by one pixel, sizes each page to fit its
			// content and leaves 2 pixels between items.
			CameraWindowPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
			CameraWindowPageView.ViewElement.PositionOffset = new SizeF(0, 1);
			(CameraWindowPageView.GetChildAt(0) as RadPageViewExplorerBarElement).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
			CameraWindowPageView.ViewElement.ItemSpacing = 2;
			CameraWindowPageView.SuspendLayout();

			// Hiding the view header leaves only the page's own expandable title visible.
			CameraWindowPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;

			CameraWindowPageView.Pages.Add(BasicParametersPageViewPage);

			CameraWindowPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(CameraWindowPageView_PageCollapsed);
			CameraWindowPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(CameraWindowPageView_PageExpanded);


			// Single-cell panel without auto-sizing, because its size is set by
			// CameraWindowLayoutEngine.
			this.bottom = new TableLayoutPanel { AutoSize = false, ColumnCount = 1, RowCount = 1, Margin = new Padding(0, 0, 0, 0) };
			this.bottom.Controls.Add(CameraWindowPageView);
			bottom.SuspendLayout();

			Controls.AddRange(new Control[] { top, bottom });

			// Double buffering is turned off for this window.
			DoubleBuffered = false;

			// Refreshes the controls whenever the window gets focus, because UpdateContents skips
			// refreshes while the window is not showing.
			Enter += new EventHandler(CameraWindow_Enter);
			// The window starts disabled, since no camera list exists before model_Opened.
			Disable();
		}

		/// <summary>
		/// The sender must be a Model, or the cast throws. The list subscription is added before
		/// the first fill so that later changes also refresh the editors. Enable runs before
		/// UpdateContents so the controls are active when they get their values.
		/// </summary>
		public void model_Opened(object sender, EventArgs args)
		{
			cameras = ((Model)sender).Cameras;
			cameras.ListChanged += new ListChangedEventHandler(event_ListChanged);

			Enable();

			UpdateContents(cameras.Current);
		}

		/// <summary>
		/// Disables the controls and puts defaults into them. The cameras field and its ListChanged
		/// subscription are left as they are.
		/// </summary>
		public void model_Closed(object sender, EventArgs args)
		{
			Disable();
			ResetContents();
		}

		/// <summary>
		/// Shows the current camera, but only after a model has been opened.
		/// </summary>
		private void CameraWindow_Enter(object sender, EventArgs e)
		{
			if (cameras != null)
			{
				UpdateContents(cameras.Current);
			}
		}

		/// <summary>
		/// Refreshes only when the window is floating or is the active tab of its docked strip. It
		/// then shows the camera at the changed index rather than cameras.Current.
		/// </summary>
		private void event_ListChanged(object sender, ListChangedEventArgs args)
		{
			if (DockState == DockState.Floating || (DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
			{
				if (cameras != null)
				{
					UpdateContents(cameras[args.NewIndex]);
				}
			}
		}

		private void name_TextChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens an XML file and deserializes it into the current camera. The starting folder is
		/// the saved settings path when it is non-empty and exists; otherwise it is
		/// OptionsForm.directoryinput_text.
		/// </summary>
		private void import_Click(object sender, EventArgs args)
		{
			FileDialog imp = new OpenFileDialog();
			Camera camera = cameras.Current;

			imp.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			imp.FilterIndex = 0;
			imp.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ?
					Directory.Exists(Designer.Instance.PriberixSettings.Path) ?
							Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text
							: OptionsForm.directoryinput_text;

			if (imp.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// The folder is stored before loading, so it is remembered even if the file
					// then fails to parse.
					Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(imp.FileName);
					XmlDocument doc = new XmlDocument();
					// With no resolver, external DTDs and entities in the file are not fetched
					// while it is loaded.
					doc.XmlResolver = null;

					doc.Load(imp.FileName);

					// Only a document whose root element is Parameters, whose first child in turn is
					// Camera, is applied; any other layout is ignored without a message.
					if (doc.DocumentElement.Name == "Parameters")
					{
						XmlNode parameters = doc.DocumentElement;

						if (parameters.FirstChild.Name == "Camera")
						{
							camera.Deserialize(parameters.FirstChild);
						}
					}
				}
				catch { /* do nothing special */ }
			}
		}

		/// <summary>
		/// Writes the current camera into a new XML document with Parameters as its root. It uses
		/// the same starting-folder rule as import, but errors are shown in a message box instead
		/// of being ignored.
		/// </summary>
		private void export_Click(object sender, EventArgs args)
		{
			FileDialog exp = new SaveFileDialog();
			Camera camera = cameras.Current;

			exp.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
			exp.FilterIndex = 0;
			exp.InitialDirectory = Designer.Instance.PriberixSettings.Path != string.Empty ?
					(Directory.Exists(Designer.Instance.PriberixSettings.Path) ?
					 Designer.Instance.PriberixSettings.Path : OptionsForm.directoryinput_text)
					: OptionsForm.directoryinput_text;

			if (exp.ShowDialog() == DialogResult.OK)
			{
				try
				{
					Designer.Instance.PriberixSettings.Path = Path.GetDirectoryName(exp.FileName);
					XmlDocument doc = new XmlDocument();

					doc.CreateXmlDeclaration("1.0", "UTF-8", "yes");
					doc.AppendChild(doc.CreateElement("Parameters"));

					// doc.FirstChild is the Parameters element just appended, so the serialized
					// camera becomes its only child.
					doc.FirstChild.AppendChild(camera.Serialize(doc));
					doc.Save(exp.FileName);
				}
				catch (Exception ex)
				{
					MessageBox.Show("The file could not be saved.\n" + ex.Message, Localization.Export_to_XML, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Asks for a target object name, starting from "PriberixPlayer", then copies the
		/// JavaScript the current camera generates to the clipboard. Nothing is copied if the
		/// dialog is cancelled.
		/// </summary>
		private void javascript_Click(object sender, EventArgs args)
		{
			JavaScriptDialog dialog = new JavaScriptDialog();
			Camera camera = cameras.Current;

			dialog.SelectedObject = "PriberixPlayer";

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// The script is built for the object name the dialog returns, "PriberixPlayer"
				// unless the user changes it.
				Clipboard.SetText(camera.EmitJavaScript(dialog.SelectedObject));
			}
		}

		/// <summary>
		/// Uses the pattern shared by every editor handler: save the old value, assign the new one
		/// to cameras[0], read it back into the boxes so they show what the camera now holds, and
		/// then record the old and read-back values under the "Camera" key.
		/// </summary>
		private void position_ValueChanged(object sender, EventArgs e)
		{
			// The old vector is taken before the write so the Tracker entry can hold both states.
			Vect3 old_value = cameras[0].Position;

			// write
			Vect3 tmp = new Vect3(x.Value, y.Value, z.Value);
			cameras[0].Position = tmp;

			// read
			tmp = cameras[0].Position;
			x.Value = tmp.X;
			y.Value = tmp.Y;
			z.Value = tmp.Z;

			Tracker.Instance.Record("Camera", "Position", old_value, tmp);
		}

		/// <summary>
		/// Same pattern as position_ValueChanged. alp, bet and gam map to the X, Y and Z parts of
		/// the orientation vector.
		/// </summary>
		private void orientation_ValueChanged(object sender, EventArgs e)
		{
			Vect3 old_value = cameras[0].Orientation;

			// write
			Vect3 tmp = new Vect3(alp.Value, bet.Value, gam.Value);
			cameras[0].Orientation = tmp;

			// read
			tmp = cameras[0].Orientation;
			alp.Value = tmp.X;
			bet.Value = tmp.Y;
			gam.Value = tmp.Z;

			Tracker.Instance.Record("Camera", "Orientation", old_value, tmp);
		}

		/// <summary>
		/// The toggle handlers read the new state from the event arguments rather than from the
		/// control. The read-back goes through QuietToggleState, unlike the edit-box handlers,
		/// which assign Value.
		/// </summary>
		private void perspective_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			bool old_value = cameras[0].Perspective;

			// write
			bool tmp = e.ToggleState == ToggleState.On;
			cameras[0].Perspective = tmp;

			// read
			tmp = cameras[0].Perspective;
			perspective.QuietToggleState = tmp ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.Record("Camera", "Perspective", old_value, tmp);
		}

		/// <summary>
		/// Scale edits follow the same write, read-back and record sequence as the position and
		/// orientation handlers.
		/// </summary>
		private void scale_ValueChanged(object sender, EventArgs e)
		{
			double old_value = cameras[0].Scale;

			// write
			double tmp = scale.Value;
			cameras[0].Scale = tmp;

			// read
			tmp = cameras[0].Scale;
			scale.Value = tmp;

			Tracker.Instance.Record("Camera", "Scale", old_value, tmp);
		}

		/// <summary>
		/// Field-of-view edits follow the same sequence, recorded under "FieldOfView".
		/// </summary>
		private void fieldOfView_ValueChanged(object sender, EventArgs e)
		{
			double old_value = cameras[0].FieldOfView;

			// write
			double tmp = fieldOfView.Value;
			cameras[0].FieldOfView = tmp;

			// read
			tmp = cameras[0].FieldOfView;
			fieldOfView.Value = tmp;

			Tracker.Instance.Record("Camera", "FieldOfView", old_value, tmp);
		}

		/// <summary>
		/// Front clip plane toggle, handled like perspective_ToggleStateChanged and recorded under
		/// "FrontClipPlane".
		/// </summary>
		private void frontClipPlane_ToggleStateChanged(object sender, StateChangedEventArgs args)
		{
			bool old_value = cameras[0].FrontClipPlane;

			// write
			bool tmp = args.ToggleState == ToggleState.On;
			cameras[0].FrontClipPlane = tmp;

			// read
			tmp = cameras[0].FrontClipPlane;
			frontClipPlane.QuietToggleState = tmp ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.Record("Camera", "FrontClipPlane", old_value, tmp);
		}

		/// <summary>
		/// Clip distance edits follow the edit-box pattern, recorded under "FrontClipDistance".
		/// </summary>
		private void frontClipDistance_ValueChanged(object sender, EventArgs args)
		{
			double old_value = cameras[0].FrontClipDistance;

			// write
			double tmp = frontClipDistance.Value;
			cameras[0].FrontClipDistance = tmp;

			// read
			tmp = cameras[0].FrontClipDistance;
			frontClipDistance.Value = tmp;

			Tracker.Instance.Record("Camera", "FrontClipDistance", old_value, tmp);
		}

		/// <summary>
		/// Stereo toggle, handled like the other toggles and recorded under "Stereo".
		/// </summary>
		private void stereo_ToggleStateChanged(object sender, StateChangedEventArgs e)
		{
			bool old_value = cameras[0].Stereo;

			// write
			bool tmp = e.ToggleState == ToggleState.On;
			cameras[0].Stereo = tmp;

			// read
			tmp = cameras[0].Stereo;
			stereo.QuietToggleState = tmp ? ToggleState.On : ToggleState.Off;

			Tracker.Instance.Record("Camera", "Stereo", old_value, tmp);
		}

		/// <summary>
		/// Eye separation edits follow the edit-box pattern, recorded under "EyesSeparation".
		/// </summary>
		private void eyesSeparation_ValueChanged(object sender, EventArgs e)
		{
			double old_value = cameras[0].EyesSeparation;

			// write
			double tmp = eyesSeparation.Value;
			cameras[0].EyesSeparation = tmp;

			// read
			tmp = cameras[0].EyesSeparation;
			eyesSeparation.Value = tmp;

			Tracker.Instance.Record("Camera", "EyesSeparation", old_value, tmp);
		}

		/// <summary>
		/// Copies every camera setting into the controls through the Quiet setters and sets which
		/// dependent editors are enabled. It returns early unless the window is floating or is the
		/// active tab of its docked strip. Because of that gate, CameraWindow_Enter has to refresh
		/// when the window comes into view.
		/// </summary>
		private void UpdateContents(Camera camera)
		{
			if ((DockState != DockState.Floating) && !(DockState == DockState.Docked && DockTabStrip.ActiveWindow == this))
				return;

			// These locals have the same names as the stereo and frontClipPlane fields, so the
			// fields are reached below through this.
			bool persp = camera.Perspective;
			bool stereo = camera.Stereo;
			bool frontClipPlane = camera.FrontClipPlane;

			name.QuietText = "";

			// position / orientation
			Vect3 tmp;

			tmp = camera.Position;
			x.QuietValue = tmp.X;
			y.QuietValue = tmp.Y;
			z.QuietValue = tmp.Z;

			tmp = camera.Orientation;
			alp.QuietValue = tmp.X;
			bet.QuietValue = tmp.Y;
			gam.QuietValue = tmp.Z;

			// projection
			perspective.QuietToggleState = persp ? ToggleState.On : ToggleState.Off;

			// With perspective on, only field of view is editable; with it off, only scale is. For
			// example, Perspective = true enables fieldOfView and disables scale. Both values are
			// still loaded either way.
			fieldOfViewLabel.Enabled = persp;
			fieldOfView.Enabled = persp;
			fieldOfView.QuietValue = camera.FieldOfView;

			scaleLabel.Enabled = !persp;
			scale.Enabled = !persp;
			scale.QuietValue = camera.Scale;

			// clipping
			this.frontClipPlane.QuietToggleState = frontClipPlane ? ToggleState.On : ToggleState.Off;

			// The clip distance and eye separation editors are enabled only while their check box
			// is on.
			frontClipDistanceLabel.Enabled = frontClipPlane;
			frontClipDistance.Enabled = frontClipPlane;
			frontClipDistance.QuietValue = camera.FrontClipDistance;

			// stereo
			this.stereo.QuietToggleState = stereo ? ToggleState.On : ToggleState.Off;

			eyesSeparationLabel.Enabled = stereo;
			eyesSeparation.Enabled = stereo;
			eyesSeparation.QuietValue = camera.EyesSeparation;
		}

		/// <summary>
		/// Restores default display values: zero position, zero orientation and zero field of view,
		/// scale 1, eye separation 65, and perspective and stereo off. The clipping controls and
		/// the enabled states are left unchanged.
		/// </summary>
		private void ResetContents()
		{
			name.QuietText = "";

			// position / orientation
			x.QuietValue = 0;
			y.QuietValue = 0;
			z.QuietValue = 0;

			alp.QuietValue = 0;
			bet.QuietValue = 0;
			gam.QuietValue = 0;

			// projection
			perspective.QuietToggleState = ToggleState.Off;
			fieldOfView.QuietValue = 0;
			scale.QuietValue = 1;

			// stereo
			this.stereo.QuietToggleState = ToggleState.Off;
			eyesSeparation.QuietValue = 65;
		}
	}
}
