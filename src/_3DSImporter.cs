/*
 * Exposes the 3DS import settings of a Model as typed properties. Each getter asks the owning
 * Model with the component name "3DSImporter" and its own property name, using CallBool or
 * CallReal to match the property type. Each setter passes the new value through Call. No value is
 * cached here.
 */
using System.Windows.Forms;
using Telerik.WinControls.UI;
using JallaLin.Resources;
using JallaLin.UI;

namespace JallaLin
{
	class _3DSImporter
	{
		/// <summary>
		/// Set once by the constructor. Every read and write goes through it, so the settings
		/// belong to that model.
		/// </summary>
		readonly Model model;
		public _3DSImporter(Model owner)
		{
			model = owner;
		}
		
		public bool AutoSmoothing
		{
			get { return model.CallBool("3DSImporter", "AutoSmoothing"); }
			set { model.Call("3DSImporter", "AutoSmoothing", value); }
		}
		public bool CenterScene
		{
			get { return model.CallBool("3DSImporter", "CenterScene"); }
			set { model.Call("3DSImporter", "CenterScene", value); }
		}
		public bool FixBadParity
		{
			get { return model.CallBool("3DSImporter", "FixBadParity"); }
			set { model.Call("3DSImporter", "FixBadParity", value); }
		}
		public double LightsSize
		{
			get { return model.CallReal("3DSImporter", "LightsSize"); }
			set { model.Call("3DSImporter", "LightsSize", value); }
		}
		public bool MergeTriangles
		{
			get { return model.CallBool("3DSImporter", "MergeTriangles"); }
			set { model.Call("3DSImporter", "MergeTriangles", value); }
		}
		public double SmoothingAngle
		{
			get { return model.CallReal("3DSImporter", "SmoothingAngle"); }
			set { model.Call("3DSImporter", "SmoothingAngle", value); }
		}
		public bool TwoSidedFaces
		{
			get { return model.CallBool("3DSImporter", "TwoSidedFaces"); }
			set { model.Call("3DSImporter", "TwoSidedFaces", value); }
		}
		public bool UnifyNormals
		{
			get { return model.CallBool("3DSImporter", "UnifyNormals"); }
			set { model.Call("3DSImporter", "UnifyNormals", value); }
		}
	}
}
