/*
 * Wraps one work light, caching intensity and sun direction. Setters write to the model and read
 * the value back, Apply pushes the cached pair, and Poll reloads it.
 */
using System;

namespace JallaLin {
    internal class WorkLight : Element {
        public WorkLight() {
            // These defaults hold until the first Poll or Update replaces them with the model's
            // values.
            intensity = 1;
            sunDirection = new Vect3(100, 100, 100);
        }

        protected override string ClassName { get { return "WorkLight"; } }

        /// <summary>
        /// The name is built from Index, as in "Work light 2", and assigning to it has no effect.
        /// </summary>
        public string Name {
            get { return "Work light " + Index; }
            set {
                // Ignore
            }
        }

        double intensity;
        public double Intensity {
            get { return intensity; }
            set {
                model.Call(ClassName, Index, "Intensity", value);
                intensity = model.CallReal(ClassName, Index, "Intensity");
            }
        }

        Vect3 sunDirection;
        public Vect3 SunDirection {
            get { return sunDirection; }
            set {
                model.Call(ClassName, Index, "SunDirection", value);
                sunDirection = model.CallVect3(ClassName, Index, "SunDirection");
            }
        }

        public override void Apply() {
            model.Call(ClassName, index, "Intensity", intensity);
            model.Call(ClassName, index, "SunDirection", sunDirection);
        }

        public override void Poll() {
            intensity = model.CallReal(ClassName, index, "Intensity");
            sunDirection = model.CallVect3(ClassName, index, "SunDirection");
        }

        /// <summary>
        /// Unlike change-checked elements, this always re-polls and always reports a change.
        /// </summary>
        public override bool Update() {
            Poll();
            return true;
        }

        public override string ToString() { return Name; }
    }
}
