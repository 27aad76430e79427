namespace JallaLin.UI
{
	/// <summary>
	/// Edits a whole number between Minimum and Maximum, 0 and 99999 by default (five digits,
	/// enough for pixel sizes and frame numbers); the hook and spot classes raise Maximum.
	/// </summary>
	internal class IntegerEditBox : NumericEditBox
	{
		public IntegerEditBox()
			: base(0, 99999, true)
		{
		}

		public int Value
		{
			get { return (int)Number; }
			set { Number = value; }
		}

		/// <summary>
		/// Sets the value without raising ValueChanged.
		/// </summary>
		public int QuietValue
		{
			set { QuietNumber = value; }
		}

		public int Minimum
		{
			get { return (int)Lowest; }
			set { Lowest = value; }
		}

		public int Maximum
		{
			get { return (int)Highest; }
			set { Highest = value; }
		}
	}
}
