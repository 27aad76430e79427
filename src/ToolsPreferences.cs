namespace JallaLin
{
	/// <summary>
	/// Wrapper over the model's "ToolsPreferences": how the interactive tools behave (drag and
	/// drop, snapping, walking, panoramas, script experiencing). Nothing is cached, so every get
	/// asks the model and every set passes the value straight through.
	/// </summary>
	class ToolsPreferences
	{
		readonly Model model;
		public ToolsPreferences(Model owner)
		{
			model = owner;
		}

		public bool AssignMaterialAutoOrientation
		{
			get { return model.CallBool("ToolsPreferences", "AssignMaterialAutoOrientation"); }
			set { model.Call("ToolsPreferences", "AssignMaterialAutoOrientation", value); }
		}
		public bool AssignMaterialGlobalReference
		{
			get { return model.CallBool("ToolsPreferences", "AssignMaterialGlobalReference"); }
			set { model.Call("ToolsPreferences", "AssignMaterialGlobalReference", value); }
		}
		/// <summary>
		/// Shows the script debugging output while experiencing.
		/// </summary>
		public bool DebugExperiencing
		{
			get { return model.CallBool("ToolsPreferences", "DebugExperiencing"); }
			set { model.Call("ToolsPreferences", "DebugExperiencing", value); }
		}
		public bool DragDropDefaultPosition
		{
			get { return model.CallBool("ToolsPreferences", "DragDropDefaultPosition"); }
			set { model.Call("ToolsPreferences", "DragDropDefaultPosition", value); }
		}
		/// <summary>
		/// The engine attribute is DragDropMode, as the option of that name; the property keeps the
		/// casing its callers use.
		/// </summary>
		public DragDropMode DragdropMode
		{
			get { return model.CallEnum<DragDropMode>("ToolsPreferences", "DragDropMode"); }
			set { model.Call("ToolsPreferences", "DragDropMode", value); }
		}
		/// <summary>
		/// The play mode: the model's scripts run and the user experiences the scene instead of
		/// editing it.
		/// </summary>
		public bool Experiencing
		{
			get { return model.CallBool("ToolsPreferences", "Experiencing"); }
			set { model.Call("ToolsPreferences", "Experiencing", value); }
		}
		public double MaxWalkSpeed
		{
			get { return model.CallReal("ToolsPreferences", "MaxWalkSpeed"); }
			set { model.Call("ToolsPreferences", "MaxWalkSpeed", value); }
		}
		public bool PanoramaFixedsize
		{
			get { return model.CallBool("ToolsPreferences", "PanoramaFixedsize"); }
			set { model.Call("ToolsPreferences", "PanoramaFixedsize", value); }
		}
		public bool PanoramaMaxQuality
		{
			get { return model.CallBool("ToolsPreferences", "PanoramaMaxQuality"); }
			set { model.Call("ToolsPreferences", "PanoramaMaxQuality", value); }
		}
		/// <summary>
		/// Sent as a number, like every other numeric option.
		/// </summary>
		public int PanoramaSize
		{
			get { return model.CallInt("ToolsPreferences", "PanoramaSize"); }
			set { model.Call("ToolsPreferences", "PanoramaSize", (double)value); }
		}
		public double SnapDistance
		{
			get { return model.CallReal("ToolsPreferences", "SnapDistance"); }
			set { model.Call("ToolsPreferences", "SnapDistance", value); }
		}
		public bool SnapDragDrop
		{
			get { return model.CallBool("ToolsPreferences", "SnapDragDrop"); }
			set { model.Call("ToolsPreferences", "SnapDragDrop", value); }
		}
		public bool SnapMoves
		{
			get { return model.CallBool("ToolsPreferences", "SnapMoves"); }
			set { model.Call("ToolsPreferences", "SnapMoves", value); }
		}
		public double WalkDistanceToGround
		{
			get { return model.CallReal("ToolsPreferences", "WalkDistanceToGround"); }
			set { model.Call("ToolsPreferences", "WalkDistanceToGround", value); }
		}
	}
}
