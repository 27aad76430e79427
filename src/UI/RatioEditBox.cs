namespace JallaLin.UI
{
	/// <summary>
	/// Edits a ratio such as the camera scale: a real number that is never negative, stepped by
	/// tenths.
	/// </summary>
	internal class RatioEditBox : FloatEditBox
	{
		public RatioEditBox()
		{
			Minimum = 0;
			step = 0.1;
			// A ratio starts at one, as a window that resets it to one expects.
			QuietValue = 1;
		}
	}
}
