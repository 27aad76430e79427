namespace JallaLin
{
	/// <summary>
	/// Wrapper over the model's "Player": its name, its display refresh and its performance
	/// counters. Name and RefreshPeriod keep a local copy that Update and the setters refresh;
	/// the switches are write-only.
	/// </summary>
	internal class Player
	{
		private readonly Model model;
		private string name;
		private int refreshPeriod;

		public Player(Model owner)
		{
			model = owner;
			name = "";
		}

		/// <summary>
		/// Other players refer to this player's elements as "Name:index", so each player needs a
		/// distinct name. The name is sent quoted and read back.
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				model.Call("Player", "Name", "'" + value + "'");
				name = model.CallStr("Player", "Name");
			}
		}

		/// <summary>
		/// While set, commands only report whether they would succeed (a Delete or a Drop removes
		/// or adds nothing). Callers set it back to false right after the inquiry.
		/// </summary>
		public bool InquiryOnly
		{
			set { model.Call("Player", "InquiryOnly", value); }
		}

		/// <summary>
		/// Off suspends redrawing while a batch of changes is sent; on redraws again.
		/// </summary>
		public bool RefreshDisplay
		{
			set { model.Call("Player", "RefreshDisplay", value); }
		}

		/// <summary>
		/// Milliseconds between two Refresh signals; 0 stops them.
		/// </summary>
		public int RefreshPeriod
		{
			get { return refreshPeriod; }
			set
			{
				model.Call("Player", "RefreshPeriod", (double)value);
				refreshPeriod = model.CallInt("Player", "RefreshPeriod");
			}
		}

		/// <summary>
		/// An average delay in milliseconds, such as the time taken to render one frame.
		/// </summary>
		public double GetPerformance(PerformanceIndicator indicator)
		{
			return model.CallReal("Player", "GetPerformance", indicator);
		}

		/// <summary>
		/// Re-reads the cached name and refresh period from the player.
		/// </summary>
		public void Update()
		{
			name = model.CallStr("Player", "Name");
			refreshPeriod = model.CallInt("Player", "RefreshPeriod");
		}
	}
}
