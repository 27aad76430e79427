// Stands in for the control library's colour selector: a palette, red/green/blue/alpha boxes and a hex box that report the colour chosen.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Telerik.WinControls
{
	/// <summary>
	/// Builds a colour selector whose palette, system, dialog and channel pages all lead into one
	/// private SetColor. SetColor stores the colour, redraws the new swatch, the hex box and the
	/// channel boxes through Show, and raises ColorChanged only when the ARGB value differs. Show
	/// sets the showing flag so that the boxes it fills don't feed back into SetColor. Setting
	/// SelectedColor first copies the colour, made opaque, to the current swatch, which OldColor
	/// reads back.
	/// </summary>
	public class ColorChangedEventArgs : EventArgs
	{
		public ColorChangedEventArgs(Color color) { SelectedColor = color; }

		public Color SelectedColor { get; private set; }
	}
}

namespace Telerik.WinControls.UI
{
	public class RadColorPicker
	{
		/// <summary>A row of custom colour swatches.</summary>
		public class CustomColors : UserControl
		{
			/// <summary>
			/// In this stub the custom colours row is an empty 300 by 20 control with no swatches
			/// in it, while the library's row shows the user's custom colours.
			/// </summary>
			public CustomColors()
			{
				Size = new Size(300, 20);
			}
		}
	}

	/// <summary>
	/// Picks a colour from a palette page or from its channel boxes; the children keep a fixed
	/// order: custom colours, hex box, hex label, a button, the page view (palette, system, more,
	/// channels pages), three buttons (the middle one OK), and the new and current colour swatches
	/// with their labels.
	/// </summary>
	public class RadColorSelector : UserControl
	{
		private Color color = Color.White;
		private bool showing;
		private readonly System.Windows.Forms.TextBox hex;
		private readonly Panel newSwatch, oldSwatch;
		private readonly NumericUpDown[] channels = new NumericUpDown[7];

		public RadColorSelector()
		{
			Size = new Size(500, 388);
			hex = new System.Windows.Forms.TextBox { Location = new Point(380, 180), Width = 80 };
			hex.Leave += (s, e) => ReadHex();
			hex.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) ReadHex(); };
			var pages = new RadPageView { Location = new Point(8, 8), Size = new Size(300, 330) };
			pages.Pages.Add(PalettePage());
			pages.Pages.Add(SystemPage());
			pages.Pages.Add(MorePage());
			pages.Pages.Add(ChannelsPage());
			var ok = new RadButton { Text = "OK", Location = new Point(380, 300), Size = new Size(80, 24) };
			ok.Click += (s, e) =>
			{
				OkButtonClicked?.Invoke(this, EventArgs.Empty);
				Form form = FindForm();
				if (form != null && form.Modal) form.DialogResult = DialogResult.OK;
			};
			newSwatch = new Panel { Location = new Point(380, 40), Size = new Size(80, 40), BorderStyle = BorderStyle.FixedSingle };
			oldSwatch = new Panel { Location = new Point(380, 110), Size = new Size(80, 40), BorderStyle = BorderStyle.FixedSingle };
			Controls.AddRange(new Control[]
			{
				new RadColorPicker.CustomColors { Location = new Point(8, 345) },
				hex,
				new Label { Text = "Hex", Location = new Point(320, 183), AutoSize = true },
				new RadButton { Text = "...", Location = new Point(462, 180), Size = new Size(24, 20) },
				pages,
				new RadButton { Text = "Icon", Location = new Point(320, 260), Size = new Size(50, 24) },
				ok,
				new RadButton { Text = "?", Location = new Point(465, 300), Size = new Size(24, 24) },
				new Label { Text = "New", Location = new Point(320, 50), AutoSize = true },
				newSwatch,
				new Label { Text = "Current", Location = new Point(320, 120), AutoSize = true },
				oldSwatch,
			});
			Show(color);
		}

		/// <summary>The colour chosen; setting it also makes it the current colour.</summary>
		public Color SelectedColor
		{
			get { return color; }
			set
			{
				oldSwatch.BackColor = Color.FromArgb(255, value);
				SetColor(value);
			}
		}

		public Color OldColor { get { return oldSwatch.BackColor; } }

		public event EventHandler<ColorChangedEventArgs> ColorChanged;
		public event EventHandler OkButtonClicked;

		private void SetColor(Color value)
		{
			bool changed = value.ToArgb() != color.ToArgb();
			color = value;
			Show(value);
			if (changed) ColorChanged?.Invoke(this, new ColorChangedEventArgs(value));
		}

		private void Show(Color value)
		{
			showing = true;
			newSwatch.BackColor = Color.FromArgb(255, value);
			hex.Text = value.R.ToString("X2") + value.G.ToString("X2") + value.B.ToString("X2");
			int[] v = { value.R, value.G, value.B, value.A, (int)value.GetHue(), (int)(value.GetSaturation() * 100), (int)(value.GetBrightness() * 100) };
			for (int i = 0; i < channels.Length; i++)
				if (channels[i] != null) channels[i].Value = Math.Min(channels[i].Maximum, v[i]);
			showing = false;
		}

		private void ReadHex()
		{
			int rgb;
			if (showing || !int.TryParse(hex.Text.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb)) return;
			SetColor(Color.FromArgb(color.A, (rgb >> 16) & 255, (rgb >> 8) & 255, rgb & 255));
		}

		private static RadPageViewPage Page(string text, Control content)
		{
			content.Dock = DockStyle.Fill;
			var page = new RadPageViewPage { Text = text };
			page.Controls.Add(content);
			return page;
		}

		private Control Swatch(Color c)
		{
			var swatch = new Panel { BackColor = c, Size = new Size(22, 22), Margin = new Padding(2), BorderStyle = BorderStyle.FixedSingle };
			swatch.Click += (s, e) => SetColor(Color.FromArgb(color.A, c));
			return swatch;
		}

		private RadPageViewPage PalettePage()
		{
			var flow = new FlowLayoutPanel();
			int[] levels = { 0, 64, 128, 192, 255 };
			foreach (int r in levels)
				foreach (int g in levels)
					foreach (int b in new[] { 0, 128, 255 })
						flow.Controls.Add(Swatch(Color.FromArgb(r, g, b)));
			return Page("Web", flow);
		}

		private RadPageViewPage SystemPage()
		{
			var flow = new FlowLayoutPanel();
			foreach (KnownColor k in new[] { KnownColor.Control, KnownColor.ControlDark, KnownColor.ControlLight, KnownColor.Window, KnownColor.WindowText, KnownColor.Highlight, KnownColor.HighlightText, KnownColor.ActiveCaption, KnownColor.InactiveCaption })
				flow.Controls.Add(Swatch(Color.FromArgb(255, Color.FromKnownColor(k))));
			return Page("System", flow);
		}

		private RadPageViewPage MorePage()
		{
			var panel = new Panel();
			var more = new Button { Text = "More colours...", Location = new Point(10, 10), AutoSize = true };
			more.Click += (s, e) =>
			{
				using (var dialog = new ColorDialog { Color = color, FullOpen = true })
					if (dialog.ShowDialog(this) == DialogResult.OK) SetColor(Color.FromArgb(color.A, dialog.Color));
			};
			panel.Controls.Add(more);
			return Page("Basic", panel);
		}

		/// <summary>Label and box for red, green, blue, alpha, hue, saturation and lightness (the last three shown only).</summary>
		private RadPageViewPage ChannelsPage()
		{
			var outer = new Panel();
			var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.LeftToRight };
			string[] names = { "Red", "Green", "Blue", "Alpha", "Hue", "Saturation", "Lightness" };
			int[] max = { 255, 255, 255, 255, 360, 100, 100 };
			for (int i = 0; i < names.Length; i++)
			{
				int index = i;
				flow.Controls.Add(new Label { Text = names[i], Width = 70, Margin = new Padding(3, 6, 3, 0) });
				var box = new NumericUpDown { Maximum = max[i], Width = 70, ReadOnly = i >= 4, Enabled = i < 4 };
				box.ValueChanged += (s, e) =>
				{
					if (showing) return;
					int[] argb = { color.R, color.G, color.B, color.A };
					argb[index] = (int)box.Value;
					SetColor(Color.FromArgb(argb[3], argb[0], argb[1], argb[2]));
				};
				channels[i] = box;
				flow.Controls.Add(box);
				flow.SetFlowBreak(box, true);
			}
			outer.Controls.Add(flow);
			return Page("Professional", outer);
		}
	}
}
