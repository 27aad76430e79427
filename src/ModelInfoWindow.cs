/*
 * Builds and drives a docked tool window that shows and edits properties of the active model
 * across three collapsible pages: event scripts and tooltip, owner password, and file name with
 * picture-saving options and metadata. One shared instance is created at type initialisation, and
 * a custom layout engine sizes its two stacked panels and three table panels. model_Opened binds
 * the six script drop boxes to the opened model's script list, subscribes to that list's changes
 * and fills every control through UpdateControls, while model_Closed clears them again through
 * ResetControls. Edits flow the other way through event handlers that write straight into
 * Model.Active, into Options, or into Tracker for the tooltip.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Layout;
using Telerik.WinControls;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI;
using SD = System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml.Serialization;

namespace JallaLin {
	/// <summary>
	/// Assumes the model being shown is Model.Active, because most handlers write to Model.Active
	/// rather than to the model that raised the event.
	/// </summary>
	class ModelInfoWindow : CustomToolWindow {
		/// <summary>
		/// Declared before instance on purpose: static field initializers run in textual order, so
		/// this engine already exists when the instance's constructor adds controls and the
		/// LayoutEngine property is read.
		/// </summary>
		static private readonly ModelInfoLayoutEngine modelinfoLayoutEngine = new ModelInfoLayoutEngine();
		/// <summary>
		/// Sizes the children of the window by hand instead of relying on docking alone, keeping
		/// the tab area and the three table panels matched to the window width.
		/// </summary>
		private class ModelInfoLayoutEngine : LayoutEngine {
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs) {
				// Only ModelInfoWindow is ever laid out by this engine; any other container would
				// leave frame null and throw on the next line.
				ModelInfoWindow frame = container as ModelInfoWindow;

				// The top strip is fixed at 32 pixels and everything below gets the rest; for the
				// recommended 340 by 600 size the page view becomes 340 by 568.
				frame.topPanel.Height = 32;
				frame.topPanel.Width = frame.Width;

				frame.ModelInfoPageView.Width = frame.Width;
				frame.ModelInfoPageView.Height = frame.Height - frame.topPanel.Height;

				// Starts one pixel above the top strip's bottom edge so the two panels overlap and
				// leave no gap; with the top strip at y 0 that puts the bottom panel at y 31.
				frame.bottomPanel.Location = new SD.Point(0, frame.topPanel.Bottom - 1);
				frame.bottomPanel.Width = frame.Width;
				frame.bottomPanel.Height = frame.Height - frame.topPanel.Height;

				// Narrowing each table by the scroll bar's LargeChange leaves room for a vertical
				// scroll bar beside the content.
				frame.BasicParametersLayoutPanel.Width = frame.Width - frame.VerticalScroll.LargeChange;
				frame.SecurityPageLayoutPanel.Width = frame.Width - frame.VerticalScroll.LargeChange;
				frame.BehaviourPageLayoutPanel.Width = frame.Width - frame.VerticalScroll.LargeChange;
				// Returning false tells WinForms the parent does not need to redo its own layout
				// as a result of this pass.
				return false;
			}
		}
		public override LayoutEngine LayoutEngine {
			get {
				return modelinfoLayoutEngine;
			}
		}
		/// <summary>
		/// Default size for the window, 340 pixels wide by 600 high, which matches the widths the
		/// table panels are laid out for.
		/// </summary>
		public override SD.Size RecomendedSize {
			get {
				return new SD.Size(340, 600);
			}
		}

		/// <summary>
		/// The only instance the shown code creates; the window is reached through Instance rather
		/// than by constructing new ones.
		/// </summary>
		static private readonly ModelInfoWindow instance = new ModelInfoWindow {
			Name = "model info",
			Text = "Model info"
		};
		static public ModelInfoWindow Instance {
			get {
				return instance;
			}
		}
		/// <summary>
		/// Script list of the last opened model; kept so event_CurrentChanged can inspect its
		/// Current item and so the list's events stay hooked.
		/// </summary>
		ScriptList scripts;

		/// <summary>
		/// Fixed-height strip above the page view; the layout engine forces its height to 32
		/// despite AutoSize.
		/// </summary>
		private readonly UI.TablePanel topPanel = new UI.TablePanel {
			AutoSize = true,
			ColumnCount = 1,
			RowCount = 1
		};

		/// <summary>
		/// Hosts the page view under the top strip; its size is set by the layout engine, not by
		/// AutoSize.
		/// </summary>
		private readonly TableLayoutPanel bottomPanel = new TableLayoutPanel() {
			AutoSize = false,
			ColumnCount = 1,
			RowCount = 1,
			Margin = new Padding(0, 0, 0, 0)
		};
		/// <summary>
		/// Explorer-bar style page view holding the Events, Security and Basic Parameters pages,
		/// built in the constructor.
		/// </summary>
		private readonly RadPageView ModelInfoPageView;
		public RadPageViewPage BasicParametersPageViewPage;
		public RadPageViewPage SecurityPageViewPage;
		public RadPageViewPage BehaviourPageViewPage;

		/// <summary>
		/// One five-column table per page; the constructor fills them and the layout engine sets
		/// their widths.
		/// </summary>
		private readonly TableLayoutPanel BasicParametersLayoutPanel;
		private readonly TableLayoutPanel SecurityPageLayoutPanel;
		private readonly TableLayoutPanel BehaviourPageLayoutPanel;

		private readonly RadSeparator DividerName = new RadSeparator {
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 3, 5, 5),
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel nameLabel = new UI.TextLabel() {
			Text = Resources.Localization.Name,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8, SD.FontStyle.Bold),
			Anchor = AnchorStyles.Left
		};
		/// <summary>
		/// Read-only text box used to display the model's file name, with shortcuts disabled; it is
		/// refreshed from model paths in UpdateControls and model_PathChanged.
		/// </summary>
		private readonly UI.TextBox fnameLabel = new UI.TextBox() {
			AutoSize = false,
			Width = 120,
			ThemeName = "Priberix",
			Anchor = AnchorStyles.Left|AnchorStyles.Right,
			Margin = new Padding(0, 0, 0, 0),
            ShortcutsEnabled = false,
			ReadOnly = true
		};
		private readonly UI.CheckBox savePictures = new UI.CheckBox() {
			Text = Resources.Localization.Save_pictures,
			CheckAlignment = SD.ContentAlignment.MiddleRight,
			Anchor = AnchorStyles.Right
		};
		private readonly UI.TextLabel savePicturesQualityLabel = new UI.TextLabel() {
			Text = Resources.Localization.Pictures_quality,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		/// <summary>
		/// Picture quality runs from 1 to 10; ResetControls puts it back to 10.
		/// </summary>
		private readonly UI.FloatEditBox savePicturesQuality = new UI.FloatEditBox() {
			Minimum = 1,
			Maximum = 10,
			ShortcutsEnabled = true,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly RadSeparator DividerTags = new RadSeparator {
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 5, 5, 5),
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel MetaTags = new UI.TextLabel {
			Text = "Meta data",
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8, SD.FontStyle.Bold),
			Anchor = AnchorStyles.Left
		};
		private readonly UI.TextLabel creatorLabel = new UI.TextLabel {
			Text = Resources.Localization.Creator,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		private readonly UI.TextBox creator = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel dateLabel = new UI.TextLabel {
			Text = Resources.Localization.Date,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox date = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel descriptionLabel = new UI.TextLabel {
			Text = Resources.Localization.Description,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox description = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel publisherLabel = new UI.TextLabel {
			Text = Resources.Localization.Publisher,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox publisher = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel rightsLabel = new UI.TextLabel {
			Text = Resources.Localization.Rights,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox rights = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel titleLabel = new UI.TextLabel {
			Text = Resources.Localization.Title,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox title = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel newPasswordLabel = new UI.TextLabel {
			Text = Resources.Localization.New_password,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox newPassword = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			PasswordChar = '*',
			ThemeName = "Priberix"
		};
		private readonly UI.TextLabel confirmPasswordLabel = new UI.TextLabel {
			Text = Resources.Localization.Confirm_password,
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8),
		};
		private readonly UI.TextBox confirmPassword = new UI.TextBox() {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			PasswordChar = '*',
			ThemeName = "Priberix"
		};
		/// <summary>
		/// Applies the typed password after checking the two boxes match; its caption changes
		/// between set and change depending on whether a password is in place.
		/// </summary>
		private readonly RadButton changePassword = new RadButton() {
			Anchor = AnchorStyles.Top | AnchorStyles.Right,
			Text = Resources.Localization.Set_new_password,
			ThemeName = "Priberix"
		};
		/// <summary>
		/// Empties both password boxes and reuses the change routine, which then stores an empty
		/// password.
		/// </summary>
		private readonly RadButton clearPassword = new RadButton() {
			Anchor = AnchorStyles.Top | AnchorStyles.Right,
			Text = Resources.Localization.Clear_Password,
			ThemeName = "Priberix"
		};

		// Tooltip
		readonly UI.TextLabel tooltiplabel = new UI.TextLabel {
			Text = "Tooltip",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.TextBox tooltipbox = new UI.TextBox {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			ShortcutsEnabled = true,
			ThemeName = "Priberix"
		};
		// Behaviour

		readonly RadSeparator DividerBehaviour = new RadSeparator {
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 4, 5, 2),
			ThemeName = "Priberix"
		};
		readonly RadSeparator DividerOnload = new RadSeparator {
			Height = 1,
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Margin = new Padding(5, 4, 5, 2),
			ThemeName = "Priberix"
		};

		readonly UI.TextLabel ClickLabel = new UI.TextLabel {
			Text = "OnMouse Click",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		/// <summary>
		/// Each of the six script boxes lists the model's scripts once model_Opened sets its
		/// ElementList; picking an entry binds that script to one model event.
		/// </summary>
		readonly UI.DropComboBox<Script> ClickBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};
		readonly UI.TextLabel DownLabel = new UI.TextLabel {
			Text = "OnMouse Down",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.DropComboBox<Script> DownBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};
		readonly UI.TextLabel UpLabel = new UI.TextLabel {
			Text = "OnMouse Up",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.DropComboBox<Script> UpBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};
		readonly UI.TextLabel OverLabel = new UI.TextLabel {
			Text = "OnMouse Over",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.DropComboBox<Script> OverBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};
		readonly UI.TextLabel OutLabel = new UI.TextLabel {
			Text = "OnMouse Out",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.DropComboBox<Script> OutBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};
		readonly UI.TextLabel OnLoadLabel = new UI.TextLabel {
			Text = "OnLoad",
			Anchor = AnchorStyles.Right,
			Font = new SD.Font(SD.FontFamily.GenericSansSerif, 8)
		};
		readonly UI.DropComboBox<Script> OnLoadBox = new UI.DropComboBox<Script> {
			Anchor = AnchorStyles.Left | AnchorStyles.Right,
			Width = 100,
			AllowDrop = true
		};

		/// <summary>
		/// Shared by all six script boxes; only the branch whose box raised the event runs, and it
		/// passes the selected script's index, converted to double, as the value for that event's
		/// script property on the model.
		/// </summary>
		void OnBox_SelectedElementChanged(object sender, EventArgs e) {
			if (sender == OnLoadBox) {
				if (  OnLoadBox.SelectedElement != null) {
					// A null selection is ignored here; unbinding a script is done by
					// Box_TextChanged when the box text is emptied.
					Model.Active.Call("Model", "OnLoadScript", (double)OnLoadBox.SelectedElement.Index);

				}
			}
			if (sender == ClickBox) {
				if (ClickBox.SelectedElement != null) {
					Model.Active.Call("Model", "OnClickScript", (double)ClickBox.SelectedElement.Index);

				}
			}
			if (sender == UpBox) {
				if (UpBox.SelectedElement != null) {
					Model.Active.Call("Model", "OnMouseUpScript", (double)UpBox.SelectedElement.Index);

				}
			}
			if (sender == OverBox) {
				if (OverBox.SelectedElement != null) {
					Model.Active.Call("Model", "OnMouseOverScript", (double)OverBox.SelectedElement.Index);

				}
			}
			if (sender == DownBox) {
				if (DownBox.SelectedElement != null) {
					Model.Active.Call("Model", "OnMouseDownScript", (double)DownBox.SelectedElement.Index);

				}
			}
			if (sender == OutBox) {
				if (OutBox.SelectedElement != null) { Model.Active.Call("Model", "OnMouseOutScript", (double)OutBox.SelectedElement.Index); }
			}
		}

		/// <summary>
		/// Unbinds the event script when a box's text is cleared by passing a null Element for that
		/// box's property; non-empty text leaves the binding to OnBox_SelectedElementChanged.
		/// </summary>
		void Box_TextChanged(object sender, EventArgs e) {
			if (sender == ClickBox) {
				if (ClickBox.Text == "") {
					Model.Active.Call("Model", "OnClickScript", (Element)null);
				}
			}
			if (sender == DownBox) {
				if (DownBox.Text == "") {
					Model.Active.Call("Model", "OnMouseDownScript", (Element)null);
				}
			}
			if (sender == UpBox) {
				if (UpBox.Text == "") {
					Model.Active.Call("Model", "OnMouseUpScript", (Element)null);
				}
			}
			if (sender == OnLoadBox) {
				if (OnLoadBox.Text == "") {
					Model.Active.Call("Model", "OnLoadScript", (Element)null);
				}
			}
			if (sender == OutBox) {
				if (OutBox.Text == "") {
					Model.Active.Call("Model", "OnMouseOutScript", (Element)null);
				}
			}
			if (sender == OverBox) {
				if (OverBox.Text == "") {
					Model.Active.Call("Model", "OnMouseOverScript", (Element)null);
				}
			}
		}

		/// <summary>
		/// Writes the tooltip to the model on every keystroke and records the old and new values so
		/// the change can be tracked.
		/// </summary>
		void tooltipbox_TextChanged(object sender, EventArgs e) {
			try {
				// The previous value is read first because Tracker needs it; if this or the
				// following calls throw, the catch below swallows the error and the rest of the
				// steps are skipped.
				string prev = Model.Active.CallStr("Model", "Tooltip");
				// The text is wrapped in single quotes before being passed, so typing abc sends
				// 'abc'.
				Model.Active.CallBool("Model", "Tooltip", "'" + tooltipbox.Text + "'");
				Tracker.Instance.Record("Model", "Tooltip", prev, tooltipbox.Text);
			}
			catch {
			}
		}

		/// <summary>
		/// Event handlers are wired before any control text is set, so later assignments in
		/// UpdateControls and model_Opened already reach the model through them.
		/// </summary>
		public ModelInfoWindow() {
			savePictures.ToggleStateChanged += savePictures_ToggleStateChanged;
			// Option changes made elsewhere flow back into the checkbox and quality box through
			// the two Changed subscriptions.
			Options.Instance["Model", "SavePictures"].Changed += new EventHandler(model_SavePictures_Changed);
			savePicturesQuality.Width = 100;
			savePicturesQuality.ValueChanged += savePicturesQuality_ValueChanged;
			Options.Instance["Model", "PicturesQuality"].Changed += new EventHandler(model_PicturesQuality_Changed);

			creator.TextChanged += creator_TextChanged;
			date.TextChanged += date_TextChanged;
			description.TextChanged += description_TextChanged;
			publisher.TextChanged += publisher_TextChanged;
			rights.TextChanged += rights_TextChanged;
			title.TextChanged += title_TextChanged;

			// Basic page grid: row 0 file name, row 1 divider, rows 2 and 3 picture options, row 4
			// divider, row 5 the metadata heading, rows 6 to 11 title, description, date, creator,
			// publisher and rights, and row 12 a spacer.
			BasicParametersLayoutPanel = new TableLayoutPanel() {
				AutoSize = true,
				ColumnCount = 5,
				RowCount = 13
			};

			BasicParametersLayoutPanel.Controls.Add(nameLabel, 0, 0);
			BasicParametersLayoutPanel.Controls.Add(fnameLabel, 1, 0);
			BasicParametersLayoutPanel.Controls.Add(DividerName, 0, 1);
			BasicParametersLayoutPanel.Controls.Add(savePictures, 2, 2);
			BasicParametersLayoutPanel.Controls.Add(savePicturesQualityLabel, 1, 3);
			BasicParametersLayoutPanel.Controls.Add(savePicturesQuality, 3, 3);

			BasicParametersLayoutPanel.Controls.Add(DividerTags, 0, 4);
			BasicParametersLayoutPanel.Controls.Add(MetaTags, 0, 5);

			BasicParametersLayoutPanel.Controls.Add(titleLabel, 0, 6);
			BasicParametersLayoutPanel.Controls.Add(title, 1, 6);

			BasicParametersLayoutPanel.Controls.Add(descriptionLabel, 0, 7);
			BasicParametersLayoutPanel.Controls.Add(description, 1, 7);

			BasicParametersLayoutPanel.Controls.Add(dateLabel, 0, 8);
			BasicParametersLayoutPanel.Controls.Add(date, 1, 8);

			BasicParametersLayoutPanel.Controls.Add(creatorLabel, 0, 9);
			BasicParametersLayoutPanel.Controls.Add(creator, 1, 9);

			BasicParametersLayoutPanel.Controls.Add(publisherLabel, 0, 10);
			BasicParametersLayoutPanel.Controls.Add(publisher, 1, 10);

			BasicParametersLayoutPanel.Controls.Add(rightsLabel, 0, 11);
			BasicParametersLayoutPanel.Controls.Add(rights, 1, 11);

			// One row style per row, in row order, so the thirteen styles here must stay aligned
			// with the thirteen rows above; the 4 pixel rows hold the dividers.
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 4f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BasicParametersLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));

			// Every page uses the same column scheme: four 25 percent columns and a final 10 pixel
			// column that keeps the inputs off the right edge.
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BasicParametersLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));
			// Inputs span columns 1 to 3 next to their label in column 0, and dividers span all
			// five columns.
			BasicParametersLayoutPanel.SetColumnSpan(fnameLabel, 3);
			BasicParametersLayoutPanel.SetColumnSpan(title, 3);
			BasicParametersLayoutPanel.SetColumnSpan(description, 3);
			BasicParametersLayoutPanel.SetColumnSpan(date, 3);
			BasicParametersLayoutPanel.SetColumnSpan(creator, 3);
			BasicParametersLayoutPanel.SetColumnSpan(publisher, 3);
			BasicParametersLayoutPanel.SetColumnSpan(rights, 3);
			BasicParametersLayoutPanel.SetColumnSpan(DividerName, 5);
			BasicParametersLayoutPanel.SetColumnSpan(DividerTags, 5);
			BasicParametersLayoutPanel.SetColumnSpan(savePictures, 2);
			BasicParametersLayoutPanel.SetColumnSpan(savePicturesQualityLabel, 2);

			// The leading space in each page title separates the text from the arrow image set on
			// expand or collapse.
			BasicParametersPageViewPage = new RadPageViewPage {
				Text = " Basic Parameters",
				AutoSize = true,
				BackColor = SD.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				Margin = new Padding(0, 0, 0, 0),
				ImageAlignment = SD.ContentAlignment.MiddleLeft
			};
			BasicParametersPageViewPage.Controls.Add(BasicParametersLayoutPanel);
			
			BasicParametersPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BasicParametersPageViewPage.SuspendLayout();

			changePassword.Click += changePassword_Click;
			clearPassword.Click += clearPassword_Click;

			// Security grid: labels span columns 0 and 1, password boxes columns 2 and 3, row 2 is
			// a 7 pixel gap and row 3 holds the two buttons.
			SecurityPageLayoutPanel = new TableLayoutPanel() {
				AutoSize = true,
				ColumnCount = 5,
				RowCount = 4
			};

			SecurityPageLayoutPanel.Controls.Add(newPasswordLabel, 0, 0);
			SecurityPageLayoutPanel.Controls.Add(newPassword, 2, 0);
			SecurityPageLayoutPanel.Controls.Add(confirmPasswordLabel, 0, 1);
			SecurityPageLayoutPanel.Controls.Add(confirmPassword, 2, 1);
			SecurityPageLayoutPanel.Controls.Add(changePassword, 0, 3);
			SecurityPageLayoutPanel.Controls.Add(clearPassword, 2, 3);

			SecurityPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			SecurityPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			SecurityPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 7f));
			SecurityPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30f));

			SecurityPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			SecurityPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			SecurityPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			SecurityPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			SecurityPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));

			SecurityPageLayoutPanel.SetColumnSpan(newPassword, 2);
			SecurityPageLayoutPanel.SetColumnSpan(confirmPassword, 2);
			SecurityPageLayoutPanel.SetColumnSpan(changePassword, 2);
			SecurityPageLayoutPanel.SetColumnSpan(clearPassword, 2);
			SecurityPageLayoutPanel.SetColumnSpan(newPasswordLabel, 2);
			SecurityPageLayoutPanel.SetColumnSpan(confirmPasswordLabel, 2);

			SecurityPageViewPage = new RadPageViewPage {
				Text = " Security",
				AutoSize = true,
				BackColor = SD.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				Margin = new Padding(0, 0, 0, 0),
				ImageAlignment = SD.ContentAlignment.MiddleLeft
			};
			SecurityPageViewPage.Controls.Add(SecurityPageLayoutPanel);
			SecurityPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			SecurityPageViewPage.SuspendLayout();

			tooltipbox.TextChanged += tooltipbox_TextChanged;

			ClickBox.TextChanged += Box_TextChanged;
			ClickBox.SelectedElementChanged += OnBox_SelectedElementChanged;
			DownBox.TextChanged += Box_TextChanged;
			DownBox.SelectedElementChanged += OnBox_SelectedElementChanged;
			UpBox.TextChanged += Box_TextChanged;
			UpBox.SelectedElementChanged += OnBox_SelectedElementChanged;
			OverBox.TextChanged += Box_TextChanged;
			OverBox.SelectedElementChanged += OnBox_SelectedElementChanged;
			OutBox.TextChanged += Box_TextChanged;
			OutBox.SelectedElementChanged += OnBox_SelectedElementChanged;
			OnLoadBox.TextChanged += Box_TextChanged;
			OnLoadBox.SelectedElementChanged += OnBox_SelectedElementChanged;

			// Events grid: row 0 tooltip, row 1 divider, row 2 OnLoad, row 3 divider, rows 4 to 8
			// the five mouse events and row 9 a spacer.
			BehaviourPageLayoutPanel = new TableLayoutPanel() {
				AutoSize = true,
				Margin = new Padding(0, 0, 0, 0),
				ColumnCount = 5, RowCount = 10,
			};

			BehaviourPageLayoutPanel.Controls.Add(tooltiplabel, 0, 0);
			BehaviourPageLayoutPanel.Controls.Add(tooltipbox, 1, 0);
			BehaviourPageLayoutPanel.Controls.Add(DividerBehaviour, 0, 1);
			// The OnLoad label sits in column 1 without a span, unlike the mouse labels below,
			// which start in column 0 and span two columns.
			BehaviourPageLayoutPanel.Controls.Add(OnLoadLabel, 1, 2);
			BehaviourPageLayoutPanel.Controls.Add(OnLoadBox, 2, 2);
			BehaviourPageLayoutPanel.Controls.Add(DividerOnload, 0, 3);
			BehaviourPageLayoutPanel.Controls.Add(ClickLabel, 0, 4);
			BehaviourPageLayoutPanel.Controls.Add(ClickBox, 2, 4);
			BehaviourPageLayoutPanel.Controls.Add(DownLabel, 0, 5);
			BehaviourPageLayoutPanel.Controls.Add(DownBox, 2, 5);
			BehaviourPageLayoutPanel.Controls.Add(UpLabel, 0, 6);
			BehaviourPageLayoutPanel.Controls.Add(UpBox, 2, 6);
			BehaviourPageLayoutPanel.Controls.Add(OverLabel, 0, 7);
			BehaviourPageLayoutPanel.Controls.Add(OverBox, 2, 7);
			BehaviourPageLayoutPanel.Controls.Add(OutLabel, 0, 8);
			BehaviourPageLayoutPanel.Controls.Add(OutBox, 2, 8);
			
			// Ten row styles for ten rows; the 5 pixel rows hold the two dividers.
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22f));
			BehaviourPageLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10f));

			BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25.0f));
			BehaviourPageLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10f));

			BehaviourPageLayoutPanel.SetColumnSpan(DividerBehaviour, 5);
			BehaviourPageLayoutPanel.SetColumnSpan(DividerOnload, 5);
			BehaviourPageLayoutPanel.SetColumnSpan(tooltipbox, 3);
			BehaviourPageLayoutPanel.SetColumnSpan(ClickBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(DownBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(UpBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(OverBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(OutBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(OnLoadBox, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(ClickLabel, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(DownLabel, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(UpLabel, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(OverLabel, 2);
			BehaviourPageLayoutPanel.SetColumnSpan(OutLabel, 2);

			BehaviourPageViewPage = new RadPageViewPage {
				Text = " Events",
				AutoSize = true,
				BackColor = SD.Color.FromArgb(197, 197, 197),
				Dock = DockStyle.Fill,
				ImageAlignment = SD.ContentAlignment.MiddleLeft
			};
			BehaviourPageViewPage.Controls.Add(BehaviourPageLayoutPanel);
			BehaviourPageViewPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BehaviourPageViewPage.SuspendLayout();

			// Explorer-bar mode shows the pages as stacked collapsible sections rather than tabs.
			ModelInfoPageView = new RadPageView {
				AutoSize = true,
				Margin = new Padding(0, 0, 0, 0),
				Dock = DockStyle.Fill,
				ThemeName = "Priberix",
				ViewMode = PageViewMode.ExplorerBar,
			};
			ModelInfoPageView.ViewElement.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
			ModelInfoPageView.ViewElement.PositionOffset = new SD.SizeF(0, 1);
			(ModelInfoPageView.GetChildAt(0) as RadPageViewExplorerBarElement).ContentSizeMode = ExplorerBarContentSizeMode.AutoSizeToBestFit;
			ModelInfoPageView.ViewElement.ItemSpacing = 2;
			ModelInfoPageView.SuspendLayout();
			// The page view's own header is hidden so the window's title is the only caption above
			// the sections.
			ModelInfoPageView.ViewElement.Header.Visibility = ElementVisibility.Collapsed;
			// Pages appear in the order added, so Events comes first and Basic Parameters last.
			ModelInfoPageView.Pages.Add(BehaviourPageViewPage);
			ModelInfoPageView.Pages.Add(SecurityPageViewPage);
			ModelInfoPageView.Pages.Add(BasicParametersPageViewPage);

			// These two handlers swap the page arrow image to match the expanded or collapsed
			// state.
			ModelInfoPageView.PageCollapsed += new EventHandler<RadPageViewEventArgs>(ModelInfoPageView_PageCollapsed);
			ModelInfoPageView.PageExpanded += new EventHandler<RadPageViewEventArgs>(ModelInfoPageView_PageExpanded);

			bottomPanel.Controls.Add(ModelInfoPageView);
			bottomPanel.SuspendLayout();

			// Double buffering is switched off for the window itself.
			DoubleBuffered = false;
			this.Controls.AddRange(new Control[] { topPanel, bottomPanel });
			// The window starts in the disabled state until a model is opened, matching the Enable
			// call at the end of UpdateControls.
			Disable();

		}

		void ModelInfoPageView_PageCollapsed(object sender, RadPageViewEventArgs e) {
			e.Page.Image = Resources.Icons.Pannel_Arrow_horizontal;
		}

		void ModelInfoPageView_PageExpanded(object sender, RadPageViewEventArgs e) {
			e.Page.Image = Resources.Icons.Pannel_Arrow_vertical;
		}

		/// <summary>
		/// Expects sender to be a Model; every script box is pointed at the same Scripts list so
		/// that script indexes in the model match positions in each box's ElementList.
		/// </summary>
		public void model_Opened(object sender, EventArgs args) {
			OnLoadBox.ElementList = (sender as Model).Scripts;
			ClickBox.ElementList = (sender as Model).Scripts;
			DownBox.ElementList = (sender as Model).Scripts;
			OutBox.ElementList = (sender as Model).Scripts;
			OverBox.ElementList = (sender as Model).Scripts;
			UpBox.ElementList = (sender as Model).Scripts;

			// Subscribing here means each later change to the list refreshes the six script boxes
			// through UpdateScript.
			scripts = (sender as Model).Scripts;
			scripts.ListChanged += event_ListChanged;
			scripts.CurrentChanged += event_CurrentChanged;


			// Filling the metadata boxes also fires their TextChanged handlers, so each value is
			// written back into Model.Active unchanged.
			UpdateControls(sender as Model);

			// Defaults are applied after loading: an empty date becomes today's short date and an
			// empty title becomes the file name, and both are stored in the model through the
			// TextChanged handlers.
			if (date.Text == "") {
				date.Text = DateTime.Today.ToShortDateString();
			}

			if (title.Text == "") {
				title.Text = fnameLabel.Text;
			}


		}
		/// <summary>
		/// Clears all fields and disables the window when the model closes.
		/// </summary>
		public void model_Closed(object sender, EventArgs args) {
			ResetControls();
		}
		/// <summary>
		/// Shows only the file name part of the new path, for example C:\models\car.mdl displays
		/// car.mdl.
		/// </summary>
		public void model_PathChanged(object sender, EventArgs args) {
			fnameLabel.Text = Path.GetFileName((sender as Model).Path);
		}

		/// <summary>
		/// Any change to the script list, such as adding, removing or renaming, re-reads all six
		/// script bindings from Model.Active.
		/// </summary>
		private void event_ListChanged(object sender, ListChangedEventArgs args) {
			UpdateScript(Model.Active);
		}
		/// <summary>
		/// Only refreshes when a current script exists, so moving to no current item leaves the
		/// boxes untouched.
		/// </summary>
		private void event_CurrentChanged(object sender, EventArgs args) {
			if (scripts.Current != null) {
				UpdateScript(Model.Active);
			}
		}

		private void changePassword_Click(object sender, EventArgs args) {
			changePassword_function();
		}
		/// <summary>
		/// On a mismatch nothing is stored and only a warning is shown; on a match the password is
		/// stored even when empty, which removes it.
		/// </summary>
		private void changePassword_function() {
			if (newPassword.Text != confirmPassword.Text) {
				RadMessageBox.SetThemeName("Dialog");
				RadMessageBox.Show(Resources.Localization.Passwords_do_not_match, Application.ProductName, MessageBoxButtons.OK, RadMessageIcon.Exclamation);
			}
			else {
				// An empty string is passed on unchanged; the branch below then shows the window
				// in its no-password state.
				Model.Active.SetOwnerPassword(newPassword.Text);
				// Label colour reflects the state: black with the set caption when no password is
				// stored, red with the change caption when one is.
				if (newPassword.Text == "") {
					changePassword.Text = Resources.Localization.Set_new_password;
					newPasswordLabel.ForeColor = SD.Color.FromArgb(0, 0, 0);
					confirmPasswordLabel.ForeColor = SD.Color.FromArgb(0, 0, 0);
				}
				else {
					changePassword.Text = Resources.Localization.Change_password;
					newPasswordLabel.ForeColor = SD.Color.FromArgb(255, 0, 0);
					confirmPasswordLabel.ForeColor = SD.Color.FromArgb(255, 0, 0);
				}
			}
		}
		/// <summary>
		/// Resetting both boxes first guarantees they match, so the call below always reaches
		/// SetOwnerPassword with an empty string.
		/// </summary>
		private void clearPassword_Click(object sender, EventArgs args) {
			newPassword.ResetText();
			confirmPassword.ResetText();
			changePassword_function();
		}
		/// <summary>
		/// Keeps the option, the model and the dependent quality controls in step with the
		/// checkbox.
		/// </summary>
		private void savePictures_ToggleStateChanged(object sender, StateChangedEventArgs args) {
			// The option is written first so its Changed subscribers see the new value.
			Options.Instance["Model", "SavePictures"].Value = args.ToggleState == ToggleState.On;

			bool val = savePictures.ToggleState == ToggleState.On;
			// The model is only written when the value actually differs, avoiding a redundant
			// update when the state already matches.
			if (val != Model.Active.SavePictures) {
				Model.Active.SavePictures = val;
			}

			// Quality is only editable while picture saving is on.
			savePicturesQuality.Enabled = val;
			savePicturesQualityLabel.Enabled = val;
		}
		/// <summary>
		/// Runs when the option changes; sender must be an Option whose Value is a Boolean, or the
		/// cast throws.
		/// </summary>
		private void model_SavePictures_Changed(object sender, EventArgs args) {
			ToggleState check = (Boolean)(sender as Option).Value ? ToggleState.On : ToggleState.Off;
			// The quiet setter is used so the value from the option is shown on the checkbox
			// without being treated as a user edit.
			savePictures.QuietToggleState = check;
		}
		/// <summary>
		/// Mirrors savePictures_ToggleStateChanged: option first, then the model only when the
		/// value differs.
		/// </summary>
		private void savePicturesQuality_ValueChanged(object sender, EventArgs args) {
			Options.Instance["Model", "PicturesQuality"].Value = savePicturesQuality.Value;
			if (savePicturesQuality.Value != Model.Active.PicturesQuality) {
				Model.Active.PicturesQuality = savePicturesQuality.Value;
			}
		}
		/// <summary>
		/// The option value must be a Double for this cast to succeed.
		/// </summary>
		private void model_PicturesQuality_Changed(object sender, EventArgs args) {
			savePicturesQuality.QuietValue = (Double)(sender as Option).Value;
		}

		/// <summary>
		/// Each metadata box writes its text into Model.Active on every change, including the
		/// changes UpdateControls makes while loading.
		/// </summary>
		private void creator_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Creator, creator.Text);
		}

		private void date_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Date, date.Text);
		}

		private void description_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Description, description.Text);
		}

		private void publisher_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Publisher, publisher.Text);
		}

		private void rights_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Rights, rights.Text);
		}

		private void title_TextChanged(object sender, EventArgs args) {
			Model.Active.SetMetadata(MetadataType.Title, title.Text);
		}

		// Enable

		private void UpdateControls(Model model) {

			// Loads every control from the given model; the picture settings and tooltip are read
			// from Model.Active, so both must be the same model.
			fnameLabel.Text = Path.GetFileName(model.Path);

			// Meta
			creator.Text = model.GetMetadata(MetadataType.Creator);
			date.Text = model.GetMetadata(MetadataType.Date);
			description.Text = model.GetMetadata(MetadataType.Description);
			publisher.Text = model.GetMetadata(MetadataType.Publisher);
			rights.Text = model.GetMetadata(MetadataType.Rights);
			title.Text = model.GetMetadata(MetadataType.Title);

			// Setting these normally rather than quietly runs the change handlers, which copy the
			// same values back into the options and leave the model alone because nothing differs.
			savePicturesQuality.Value = Model.Active.PicturesQuality;
			savePictures.ToggleState = Model.Active.SavePictures ? ToggleState.On : ToggleState.Off;
			savePicturesQualityLabel.Enabled = Model.Active.SavePictures;
			savePicturesQuality.Enabled = Model.Active.SavePictures;

			// A non-empty owner password hash marks the fields red and switches the caption; the
			// no-password colours are restored by ResetControls when the model closes.
			if (model.GetOwnerPasswordHash() != "") {
				changePassword.Text = Resources.Localization.Change_password;
				newPassword.BackColor = SD.Color.FromArgb(255, 0, 0);
				newPasswordLabel.ForeColor = SD.Color.FromArgb(255, 0, 0);
				confirmPasswordLabel.ForeColor = SD.Color.FromArgb(255, 0, 0);
			}
			// Script bindings are loaded after ElementList was set in model_Opened, since
			// UpdateScript indexes into that list.
			UpdateScript(model);
			// Reading the tooltip can fail; the box is then left empty, and QuietText avoids
			// firing tooltipbox_TextChanged while loading.
			try {
				tooltipbox.QuietText = Model.Active.CallStr("Model", "Tooltip");
			}
			catch {
				tooltipbox.QuietText = null;
			}
			// Only enabled once every field has been filled.
			Enable();
		}

		/// <summary>
		/// For each of the six event slots, an index of -1 means no script is bound and the box is
		/// cleared; otherwise the box selects that entry in its list and shows the script's Name,
		/// for example an OnClickScript index of 2 selects ElementList[2] and shows script 2's
		/// name.
		/// </summary>
		private void UpdateScript(Model model) {
			// The selection is set quietly so it does not rewrite the binding it was just read
			// from.
			ClickBox.QuietSelectedElement = model.CallIndex("Model", "OnClickScript") != -1 ? ClickBox.ElementList[Model.Active.CallIndex("Model", "OnClickScript")] : null;
			ClickBox.Text = model.CallIndex("Model", "OnClickScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnClickScript"), "Name") : null;
			DownBox.QuietSelectedElement = model.CallIndex("Model", "OnMouseDownScript") != -1 ? DownBox.ElementList[Model.Active.CallIndex("Model", "OnMouseDownScript")] : null;
			DownBox.Text = model.CallIndex("Model", "OnMouseDownScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnMouseDownScript"), "Name") : null;
			UpBox.QuietSelectedElement = model.CallIndex("Model", "OnMouseUpScript") != -1 ? UpBox.ElementList[Model.Active.CallIndex("Model", "OnMouseUpScript")] : null;
			UpBox.Text = model.CallIndex("Model", "OnMouseUpScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnMouseUpScript"), "Name") : null;
			OnLoadBox.QuietSelectedElement = model.CallIndex("Model", "OnLoadScript") != -1 ? OnLoadBox.ElementList[Model.Active.CallIndex("Model", "OnLoadScript")] : null;
			OnLoadBox.Text = model.CallIndex("Model", "OnLoadScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnLoadScript"), "Name") : null;
			OverBox.QuietSelectedElement = model.CallIndex("Model", "OnMouseOverScript") != -1 ? OverBox.ElementList[Model.Active.CallIndex("Model", "OnMouseOverScript")] : null;
			OverBox.Text = model.CallIndex("Model", "OnMouseOverScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnMouseOverScript"), "Name") : null;
			OutBox.QuietSelectedElement = model.CallIndex("Model", "OnMouseOutScript") != -1 ? OutBox.ElementList[Model.Active.CallIndex("Model", "OnMouseOutScript")] : null;
			OutBox.Text = model.CallIndex("Model", "OnMouseOutScript") != -1 ? Model.Active.CallStr("Script", Model.Active.CallIndex("Model", "OnMouseOutScript"), "Name") : null;

		}



		// Reset
		private void ResetControls() {
			// Returns every field to its no-model state: empty file name and passwords, black
			// labels, quality 10 with saving on, no script selections and no tooltip.
			fnameLabel.Text = "";

			changePassword.Text = Resources.Localization.Set_new_password;
			newPassword.Text = "";
			confirmPassword.Text = "";
			newPasswordLabel.ForeColor = SD.Color.FromArgb(0, 0, 0);
			confirmPasswordLabel.ForeColor = SD.Color.FromArgb(0, 0, 0);

			// 10 is the quality box's maximum.
			savePicturesQuality.Value = 10;
			savePictures.ToggleState = ToggleState.On;

			// Quiet setters are used so clearing the boxes sends nothing to a model.
			ClickBox.QuietSelectedElement = null;
			DownBox.QuietSelectedElement = null;
			UpBox.QuietSelectedElement = null;
			OverBox.QuietSelectedElement = null;
			OutBox.QuietSelectedElement = null;
			OnLoadBox.QuietSelectedElement = null;
			//Tooltip
			tooltipbox.QuietText = null;

			// Disabled again until the next model_Opened.
			Disable();
		}



	}
}
