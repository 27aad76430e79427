/*
 * Holds the model's global work lighting values: ambient intensity, wireframe luminosity,
 * reflections and multiplier. Each setter writes the value to the model and reads it back, so the
 * cached field holds what the model kept.
 */
namespace JallaLin {
    internal class WorkLighting {
        public WorkLighting(Model owner) {
            model = owner;
            // -1 makes Update reload the values whenever the model reports any other version.
            version = -1;
        }

        readonly Model model;
        readonly int version;

        double ambientIntensity;
        public double AmbientIntensity {
            get { return ambientIntensity; }
            set {
                model.Call("WorkLighting", "AmbientIntensity", value);
                ambientIntensity = model.CallReal("WorkLighting", "AmbientIntensity");
            }
        }

        double wireframeLuminosity;
        public double WireframeLuminosity {
            get { return wireframeLuminosity; }
            set {
                model.Call("WorkLighting", "WireframeLuminosity", value);
                wireframeLuminosity = model.CallReal("WorkLighting", "WireframeLuminosity");
            }
        }

        double reflections;
        public double Reflections {
            get { return reflections; }
            set {
                model.Call("WorkLighting", "Reflections", value);
                reflections = model.CallReal("WorkLighting", "Reflections");
            }
        }

        double multiplier;
        public double Multiplier {
            get { return multiplier; }
            set {
                model.Call("WorkLighting", "Multiplier", value);
                multiplier = model.CallReal("WorkLighting", "Multiplier");
            }
        }

        /// <summary>
        /// The version is asked of the model on every call and is not cached here.
        /// </summary>
        public int GetVersion() { return model.CallInt("WorkLighting", "GetVersion"); }

        /// <summary>
        /// Reloads all four values whenever the model's version differs from the stored one.
        /// </summary>
        public void Update() {
            int check = GetVersion();
            if (check != version) {
                // UPDATE INFORMATION
                ambientIntensity = model.CallReal("WorkLighting", "AmbientIntensity");
                reflections = model.CallReal("WorkLighting", "Reflections");
                multiplier = model.CallReal("WorkLighting", "Multiplier");
                wireframeLuminosity = model.CallReal("WorkLighting", "WireframeLuminosity");
            }
        }
    }
}
