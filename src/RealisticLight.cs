/*
 * Mirrors one indexed light kept by the model, plus the list of those lights. Every setter sends
 * its value through model.Call with the class name, the light's index and a property name. It then
 * reads the value back with the matching typed call, so cached fields hold what the model stored.
 * Apply pushes all cached fields to the model and Poll pulls them back in the same order. The list
 * re-polls every light and raises a reset notification only when the RealisticLighting version
 * changes or a reset is pending.
 */
using System.ComponentModel;

namespace JallaLin
{
    class RealisticLight : Element
    {
        double aperture;
        bool castShadows;
        /// <summary>
        /// An index into model.Colors, not a Color; the Color getter resolves it on every read, and
        /// the setter and Poll store the index the model returns.
        /// </summary>
        int color;
        double distance;
        double intensity;
        double softening;
        Vect3 sunDirection;

        /// <summary>
        /// Values before the first Poll: aperture 0.2, distance 0.1, intensity 1, sun direction
        /// (100, 100, 100); shadows off, softening 0, color index 0.
        /// </summary>
        public RealisticLight()
        {
            aperture = 0.2;
            distance = 0.1;
            intensity = 1;
            sunDirection = new Vect3(100, 100, 100);
        }

        protected override string ClassName
        {
            get { return "RealisticLight"; }
        }

        public string Name
        {
            // Built from Index, so light 3 shows as "Realistic light 3"; assignments are ignored.
            get { return "Realistic light " + Index; }
            set { }
        }

        public double Aperture
        {
            get { return aperture; }
            set
            {
                model.Call(ClassName, Index, "Aperture", value);
                aperture = model.CallReal(ClassName, Index, "Aperture");
            }
        }

        public bool CastShadows
        {
            get { return castShadows; }
            set
            {
                model.Call(ClassName, Index, "CastShadows", value);
                castShadows = model.CallBool(ClassName, Index, "CastShadows");
            }
        }

        public Color Color
        {
            get { return model.Colors[color]; }
            set
            {
                // Like the other setters, these two calls pass this light's index.
                model.Call(ClassName, Index, "Color", value);
                color = model.CallIndex(ClassName, Index, "Color");
            }
        }

        public double Distance
        {
            get { return distance; }
            set
            {
                model.Call(ClassName, Index, "Distance", value);
                distance = model.CallReal(ClassName, Index, "Distance");
            }
        }

        public double Intensity
        {
            get { return intensity; }
            set
            {
                model.Call(ClassName, Index, "Intensity", value);
                intensity = model.CallReal(ClassName, Index, "Intensity");
            }
        }

        public double Softening
        {
            get { return softening; }
            set
            {
                model.Call(ClassName, Index, "Softening", value);
                softening = model.CallReal(ClassName, Index, "Softening");
            }
        }

        public Vect3 SunDirection
        {
            get { return sunDirection; }
            set
            {
                model.Call(ClassName, Index, "SunDirection", value);
                sunDirection = model.CallVect3(ClassName, Index, "SunDirection");
            }
        }

        /// <summary>
        /// The reverse of Poll; color is sent through the Color property, so the model receives the
        /// resolved Color rather than the index.
        /// </summary>
        public override void Apply()
        {
            model.Call(ClassName, index, "Aperture", aperture);
            model.Call(ClassName, index, "CastShadows", castShadows);
            model.Call(ClassName, index, "Color", Color);
            model.Call(ClassName, index, "Distance", distance);
            model.Call(ClassName, index, "Intensity", intensity);
            model.Call(ClassName, index, "Softening", softening);
            model.Call(ClassName, index, "SunDirection", sunDirection);
        }

        public override void Poll()
        {
            aperture = model.CallReal(ClassName, index, "Aperture");
            castShadows = model.CallBool(ClassName, index, "CastShadows");
            color = model.CallIndex(ClassName, index, "Color");
            distance = model.CallReal(ClassName, index, "Distance");
            intensity = model.CallReal(ClassName, index, "Intensity");
            softening = model.CallReal(ClassName, index, "Softening");
            sunDirection = model.CallVect3(ClassName, index, "SunDirection");
        }

        public override bool Update()
        {
            Poll();
            return true;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    class RealisticLightList : ElementList<RealisticLight>
    {
        /// <summary>
        /// Starts at -1, so the first Update refreshes unless the model itself reports -1.
        /// </summary>
        int version;

        public RealisticLightList(Model owner)
            : base(owner)
        {
            version = -1;
        }

        protected override string ClassName
        {
            get { return "RealisticLight"; }
        }

        public RealisticLight Copy(RealisticLight src)
        {
            // The model makes the copy and returns the new light's index, which is then looked up
            // in this list.
            return this[model.CallIndex(ClassName, src.Index, "Copy")];
        }

        public override void Update()
        {
            int v = model.RealisticLighting.GetVersion();

            // The global RealisticLighting version is what is compared, so any change it reports
            // re-polls all lights; the reset flag forces a refresh even without a version change.
            if (v != version || reset)
            {
                int cnt = GetCount();

                for (int i = 0; i < cnt; i++)
                {
                    this[i].Update();
                }

                // Stored only after every light has polled; listeners then get a Reset with index
                // -1 so they rebuild their whole view.
                version = v;
                count = cnt;
                reset = false;

                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }
    }
}
