namespace JallaLin
{
	/// <summary>
	/// Wrapper over the model's "Tool": the interactive tool that the mouse drives in the view.
	/// Nothing is cached, since the player can change the tool by itself.
	/// </summary>
	internal class Tool
	{
		private readonly Model model;

		public Tool(Model owner)
		{
			model = owner;
		}

		/// <summary>
		/// Tools.None is sent as "null"; any other tool by its quoted name, as in
		/// "Tool SetCurrent 'CameraOrbit'".
		/// </summary>
		public Tools Current
		{
			get
			{
				string tool = model.CallStr("Tool", "GetCurrent").Trim('\'');
				if (tool == "" || tool == "null")
					return Tools.None;
				return (Tools)System.Enum.Parse(typeof(Tools), tool);
			}
			set
			{
				if (value == Tools.None)
					model.Call("Tool", "SetCurrent", "null");
				else
					model.Call("Tool", "SetCurrent", "'" + value + "'");
			}
		}

		/// <summary>
		/// The axis that the single-axis tools move or rotate along; set it before Current.
		/// </summary>
		public Axis Axis
		{
			set { model.Call("Tool", "Axis", value); }
		}

		/// <summary>
		/// Which camera or instance attributes the current tool changes, combined with OR; the
		/// player answers a number or a list of names.
		/// </summary>
		public ChangeFlags GetChangeFlags()
		{
			return model.CallEnum<ChangeFlags>("Tool", "GetChangeFlags");
		}
	}
}
