using System;
using System.Globalization;
using System.Windows.Forms;

namespace JallaLin.UI
{
	/// <summary>
	/// Base of the numeric edit boxes: a text box that shows its number times the factor,
	/// followed by the suffix ("25%" for a stored 0.25). What the user types is taken on Enter,
	/// on leaving the box and before an Up/Down step, and only then is ValueChanged raised, so a
	/// half-typed number is never sent. Numbers are written and read in the invariant culture, as
	/// in the player's commands.
	/// </summary>
	internal abstract class NumericEditBox : TextBox
	{
		private double number;
		private double minimum;
		private double maximum;
		private readonly bool integer;
		/// <summary>
		/// True while the text holds typing that has not been taken yet.
		/// </summary>
		private bool edited;

		protected double factor = 1;
		protected string suffix = "";
		/// <summary>
		/// The Up/Down step, in displayed units (1 means 1% in a percentage box).
		/// </summary>
		protected double increment = 1;

		protected NumericEditBox(double minimum, double maximum, bool integer)
		{
			this.minimum = minimum;
			this.maximum = maximum;
			this.integer = integer;

			// Through TextBox's own TextChanged, so QuietText (used to show the number) does not
			// count as typing.
			TextChanged += event_TextChanged;
			KeyDown += event_KeyDown;
			Leave += event_Leave;

			ShowNumber();
		}

		/// <summary>
		/// Raised when the value changes through typing, a step or the Value setter; QuietValue
		/// never raises it.
		/// </summary>
		public event EventHandler ValueChanged;

		protected virtual void OnValueChanged(EventArgs args)
		{
			if (ValueChanged != null)
				ValueChanged(this, args);
		}

		/// <summary>
		/// While the user is typing, the typed number if it parses (a dialog's OK button taken
		/// with Enter reads it before the box is left); otherwise the last value taken.
		/// </summary>
		protected double Number
		{
			get
			{
				double typed;
				return edited && TryParseText(out typed) ? typed : number;
			}
			set { SetNumber(value, true); }
		}

		/// <summary>
		/// Ignored while the user has untaken typing in the focused box, so a refresh does not
		/// overwrite it.
		/// </summary>
		protected double QuietNumber
		{
			set
			{
				if (edited && ContainsFocus)
					return;
				SetNumber(value, false);
			}
		}

		/// <summary>
		/// Setting a bound brings the value inside it without raising ValueChanged.
		/// </summary>
		protected double Lowest
		{
			get { return minimum; }
			set { minimum = value; if (number < minimum) SetNumber(minimum, false); }
		}

		protected double Highest
		{
			get { return maximum; }
			set { maximum = value; if (number > maximum) SetNumber(maximum, false); }
		}

		/// <summary>
		/// Shows the value again, for example after the factor or suffix changed.
		/// </summary>
		protected void ShowNumber()
		{
			QuietText = Format(number * factor) + suffix;
			edited = false;
		}

		/// <summary>
		/// Formats a displayed number: six significant digits, whole numbers for an integer box.
		/// </summary>
		protected virtual string Format(double shown)
		{
			if (integer || Math.Abs(shown) >= 1e6)
				return shown.ToString("0", CultureInfo.InvariantCulture);
			return shown.ToString("G6", CultureInfo.InvariantCulture);
		}

		private void SetNumber(double value, bool raise)
		{
			value = Math.Max(minimum, Math.Min(maximum, value));
			if (integer)
				value = Math.Round(value);

			bool changed = value != number;
			number = value;
			ShowNumber();

			if (changed && raise)
				OnValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Reads the text without the suffix and divides by the factor; the result is clamped
		/// (and rounded in an integer box).
		/// </summary>
		private bool TryParseText(out double value)
		{
			string text = Text.Trim();
			if (suffix != "" && text.EndsWith(suffix))
				text = text.Substring(0, text.Length - suffix.Length).Trim();

			if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				return false;

			value = Math.Max(minimum, Math.Min(maximum, value / factor));
			if (integer)
				value = Math.Round(value);
			return true;
		}

		/// <summary>
		/// Takes what was typed; text that is not a number brings back the last value.
		/// </summary>
		private void Commit()
		{
			double typed;
			if (TryParseText(out typed))
				SetNumber(typed, true);
			else
				ShowNumber();
		}

		void event_TextChanged(object sender, EventArgs args)
		{
			edited = true;
		}

		void event_Leave(object sender, EventArgs args)
		{
			if (edited)
				Commit();
		}

		/// <summary>
		/// Enter takes the typed number. Up and Down step the value (Shift ten steps, Control a
		/// tenth of a step, at least 1 in an integer box), which a caller can follow in KeyUp.
		/// </summary>
		void event_KeyDown(object sender, KeyEventArgs args)
		{
			if (args.KeyCode == Keys.Enter)
			{
				// Untouched text is not parsed back, so a rounded display never replaces the
				// value.
				if (edited)
					Commit();
			}
			else if ((args.KeyCode == Keys.Up || args.KeyCode == Keys.Down) && !ReadOnly)
			{
				if (edited)
					Commit();

				double delta = increment * (args.Shift ? 10 : args.Control ? 0.1 : 1);
				if (integer)
					delta = Math.Max(1, Math.Round(delta));
				if (args.KeyCode == Keys.Down)
					delta = -delta;

				SetNumber((number * factor + delta) / factor, true);
				args.Handled = true;
			}
		}
	}
}
