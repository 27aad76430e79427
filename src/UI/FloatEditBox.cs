namespace JallaLin.UI
{
	/// <summary>
	/// Edits a real number. Factor and Suffix change only what is shown: Factor 100 with Suffix
	/// "%" shows a stored 0.25 as 25%, and typing 30 stores 0.3. No bounds by default.
	/// </summary>
	internal class FloatEditBox : NumericEditBox
	{
		public FloatEditBox()
			: base(double.MinValue, double.MaxValue, false)
		{
		}

		public double Value
		{
			get { return Number; }
			set { Number = value; }
		}

		/// <summary>
		/// Sets the value without raising ValueChanged.
		/// </summary>
		public double QuietValue
		{
			set { QuietNumber = value; }
		}

		public double Minimum
		{
			get { return Lowest; }
			set { Lowest = value; }
		}

		public double Maximum
		{
			get { return Highest; }
			set { Highest = value; }
		}

		/// <summary>
		/// The displayed number is the value times Factor.
		/// </summary>
		public double Factor
		{
			get { return factor; }
			set { factor = value; ShowNumber(); }
		}

		/// <summary>
		/// Shown after the number, such as "%" or "°"; it may be left out when typing.
		/// </summary>
		public string Suffix
		{
			get { return suffix; }
			set { suffix = value ?? ""; ShowNumber(); }
		}

		/// <summary>
		/// The Up/Down increment in displayed units, 1 by default.
		/// </summary>
		public double step
		{
			get { return increment; }
			set { increment = value; }
		}
	}
}
