/*
 * Keeps a local copy of renderer settings that live in a Model and routes every change through
 * that model. Each setter sends the new value with model.Call, using the "Renderer" target and the
 * setting's key, then reads the setting back with a typed call (CallEnum, CallReal or CallBool)
 * and stores the answer in its private field. Getters return only that field and never query the
 * model, so a value changed in the model by other means stays stale here until Update is called.
 * Update re-reads all fourteen cached settings in one pass.
 */
namespace JallaLin
{
	internal class Renderer
	{
		/// <summary>
		/// Every read and write goes through this owner; the other fields are only local copies of
		/// values it returned.
		/// </summary>
		private readonly Model model;
		private AntialiasingMode antialiasingMode;
		private double brightness;
		private bool bumpMapping;
		private double gamma;
		private double mipmapsScaling;
		private bool reflections;
		private ShadingMode shadingMode;
		private bool smoothShading;
		private bool specularLighting;
		private AntialiasingFilter antialiasingFilter;
		private double antialiasingFilterRadius;
		private double antialiasingJitter;
		private AntialiasingMethod antialiasingMethod;
		private double antialiasingSensitivity;

        /// <summary>
        /// The cached fields keep their C# defaults (zero, false, or the enum's zero value) until a
        /// setter or Update fills them from the model.
        /// </summary>
        public Renderer(Model owner)
		{
			model = owner;
		}

        public AntialiasingMode Antialiasing
        {
            get { return antialiasingMode; }
            set
            {
				// The read-back after the call makes the field hold what the model reports for
				// "Antialiasing", not the value passed in, so the getter reflects the model's
				// setting; the other setters follow the same pattern.
				model.Call("Renderer", "Antialiasing", value);
				antialiasingMode = model.CallEnum<AntialiasingMode>("Renderer", "Antialiasing");
            }
        }

        /// <summary>
        /// The property name is cased differently, but the key sent to the model is
        /// "AntialiasingFilter", the same key Update reads.
        /// </summary>
        public AntialiasingFilter Antialiasingfilter
        {
            get { return antialiasingFilter; }
            set
            {
                model.Call("Renderer", "AntialiasingFilter", value);
                antialiasingFilter = model.CallEnum<AntialiasingFilter>("Renderer", "AntialiasingFilter");
            }
        }

        public double AntialiasingFilterRadius
        {
            get { return antialiasingFilterRadius; }
            set
            {
                model.Call("Renderer", "AntialiasingFilterRadius", value);
                antialiasingFilterRadius = model.CallReal("Renderer", "AntialiasingFilterRadius");
            }
        }

        public double AntialiasingJitter
        {
            get { return antialiasingJitter; }
            set
            {
                model.Call("Renderer", "AntialiasingJitter", value);
                antialiasingJitter = model.CallReal("Renderer", "AntialiasingJitter");
            }
        }

        /// <summary>
        /// As with Antialiasingfilter, the property name's casing differs from the model key
        /// "AntialiasingMethod".
        /// </summary>
        public AntialiasingMethod Antialiasingmethod
        {
            get { return antialiasingMethod; }
            set
            {
                model.Call("Renderer", "AntialiasingMethod", value);
                antialiasingMethod = model.CallEnum<AntialiasingMethod>("Renderer", "AntialiasingMethod");
            }
        }

        public double AntialiasingSensitivity
        {
            get { return antialiasingSensitivity; }
            set
            {
                model.Call("Renderer", "AntialiasingSensitivity", value);
                antialiasingSensitivity = model.CallReal("Renderer", "AntialiasingSensitivity");
            }
        }

        public double Brightness
        {
			get { return brightness; }
			set
			{
				model.Call("Renderer", "Brightness", value);
                brightness = model.CallReal("Renderer", "Brightness");
            }
        }

        public bool BumpMapping
        {
            get { return bumpMapping; }
            set
            {
                model.Call("Renderer", "BumpMapping", value);
                bumpMapping = model.CallBool("Renderer", "BumpMapping");
            }
        }

		public double Gamma
        {
            get { return gamma; }
            set
            {
                model.Call("Renderer", "Gamma", value);
                gamma = model.CallReal("Renderer", "Gamma");
            }
        }

		public double MipmapsScaling
        {
            get { return mipmapsScaling; }
            set
            {
                model.Call("Renderer", "MipmapsScaling", value);
                mipmapsScaling = model.CallReal("Renderer", "MipmapsScaling");
            }
        }

        public bool Reflections
        {
            get { return reflections; }
            set
            {
                model.Call("Renderer", "Reflections", value);
                reflections = model.CallBool("Renderer", "Reflections");
            }
        }

        public ShadingMode Shading
        {
            get { return shadingMode; }
            set
            {
                model.Call("Renderer", "Shading", value);
                shadingMode = model.CallEnum<ShadingMode>("Renderer", "Shading");
            }
        }

        public bool SmoothShading
        {
            get { return smoothShading; }
            set
            {
                model.Call("Renderer", "SmoothShading", value);
                smoothShading = model.CallBool("Renderer", "SmoothShading");
            }
        }

        public bool SpecularLighting
        {
            get { return specularLighting; }
            set
            {
                model.Call("Renderer", "SpecularLighting", value);
                specularLighting = model.CallBool("Renderer", "SpecularLighting");
            }
        }

		/// <summary>
		/// Unlike the properties, this is not cached: every call queries the model afresh.
		/// </summary>
		public int GetFrameCount()
		{
			return model.CallInt("Renderer", "GetFrameCount");
		}

		/// <summary>
		/// This count is converted to double before it is sent. Nothing is read back and no field
		/// caches it, so Update does not resync it.
		/// </summary>
		public void SetThreadCount(int threads)
		{
			model.Call("Renderer", "SetThreadCount", (double)threads);
		}

		/// <summary>
		/// Call this after anything outside these setters may have changed the model's renderer
		/// settings. It performs one typed read per field, with the same keys the setters use, and
		/// overwrites every cached value.
		/// </summary>
		public void Update()
		{
			antialiasingMode = model.CallEnum<AntialiasingMode>("Renderer", "Antialiasing");
			antialiasingFilter = model.CallEnum<AntialiasingFilter>("Renderer", "AntialiasingFilter");
			antialiasingFilterRadius = model.CallReal("Renderer", "AntialiasingFilterRadius");
			antialiasingJitter = model.CallReal("Renderer", "AntialiasingJitter");
			antialiasingMethod = model.CallEnum<AntialiasingMethod>("Renderer", "AntialiasingMethod");
			antialiasingSensitivity = model.CallReal("Renderer", "AntialiasingSensitivity");
			brightness = model.CallReal("Renderer", "Brightness");
			bumpMapping = model.CallBool("Renderer", "BumpMapping");
			gamma = model.CallReal("Renderer", "Gamma");
			mipmapsScaling = model.CallReal("Renderer", "MipmapsScaling");
			reflections = model.CallBool("Renderer", "Reflections");
			shadingMode = model.CallEnum<ShadingMode>("Renderer", "Shading");
			smoothShading = model.CallBool("Renderer", "SmoothShading");
			specularLighting = model.CallBool("Renderer", "SpecularLighting");
		}
	}
}
