namespace JallaLin
{
	/// <summary>
	/// Wrapper over the model's "DXFImporter" options, the twin of _3DSImporter. Nothing is cached,
	/// so every get asks the model and every set passes the value straight through.
	/// </summary>
	class DXFImporter
	{
		readonly Model model;
		public DXFImporter(Model owner)
		{
			model = owner;
		}

		/// <summary>
		/// Angle step used to turn arcs and circles into segments.
		/// </summary>
		public double ArcsAngle
		{
			get { return model.CallReal("DXFImporter", "ArcsAngle"); }
			set { model.Call("DXFImporter", "ArcsAngle", value); }
		}
		public bool AutoSmoothing
		{
			get { return model.CallBool("DXFImporter", "AutoSmoothing"); }
			set { model.Call("DXFImporter", "AutoSmoothing", value); }
		}
		public bool CenterScene
		{
			get { return model.CallBool("DXFImporter", "CenterScene"); }
			set { model.Call("DXFImporter", "CenterScene", value); }
		}
		public bool MergeTriangles
		{
			get { return model.CallBool("DXFImporter", "MergeTriangles"); }
			set { model.Call("DXFImporter", "MergeTriangles", value); }
		}
		public double SmoothingAngle
		{
			get { return model.CallReal("DXFImporter", "SmoothingAngle"); }
			set { model.Call("DXFImporter", "SmoothingAngle", value); }
		}
		public bool TwoSidedFaces
		{
			get { return model.CallBool("DXFImporter", "TwoSidedFaces"); }
			set { model.Call("DXFImporter", "TwoSidedFaces", value); }
		}
		public bool UnifyNormals
		{
			get { return model.CallBool("DXFImporter", "UnifyNormals"); }
			set { model.Call("DXFImporter", "UnifyNormals", value); }
		}
	}
}
