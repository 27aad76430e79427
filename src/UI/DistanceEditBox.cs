using System.Globalization;

namespace JallaLin.UI
{
	/// <summary>
	/// Edits a length or a coordinate. It is shown as a plain decimal number with up to three
	/// decimals, never in exponent form, the precision at which the windows compare sizes.
	/// </summary>
	internal class DistanceEditBox : FloatEditBox
	{
		protected override string Format(double shown)
		{
			return shown.ToString("0.###", CultureInfo.InvariantCulture);
		}
	}
}
