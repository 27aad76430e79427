/*
 * Wraps one object of the model, with cached property values and a list of its instances. Each
 * setter sends the new value to the model and then reads it back, so the cached field holds the
 * value the model actually kept. Poll refreshes all cached fields; Update calls Poll and resizes
 * and refreshes the instance list only when the base Update reports a change.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace JallaLin {
    internal class Object_ : ModelElement, IDrop {
        public Object_() {
            instances = new List<Instance>();
        }

        protected override string ClassName { get { return "Object"; } }

        bool castShadows;
        public bool CastShadows {
            get { return castShadows; }
            set {
                model.Call(ClassName, Index, "CastShadows", value);
                castShadows = model.CallBool(ClassName, Index, "CastShadows");
            }
        }

        /// <summary>
        /// Holds an index into `model.LightSources`, which the Light getter resolves each time it
        /// is read.
        /// </summary>
        int light;
        public LightSource Light {
            get { return model.LightSources[light]; }
            set {
                model.Call(ClassName, Index, "Light", value);
                light = model.CallIndex(ClassName, Index, "Light");
            }
        }

        bool pickable;
        public bool Pickable {
            get { return pickable; }
            set {
                model.Call(ClassName, Index, "Pickable", value);
                pickable = model.CallBool(ClassName, Index, "Pickable");
            }
        }

        string userData;
        public string UserData {
            get { return userData; }
            set {
                model.Call(ClassName, Index, "UserData", value);
                userData = model.CallStr(ClassName, Index, "UserData");
            }
        }

        bool visible;
        public bool Visible {
            get { return visible; }
            set {
                model.Call(ClassName, Index, "Visible", value);
                visible = model.CallBool(ClassName, Index, "Visible");
            }
        }

        readonly List<Instance> instances;
        public List<Instance> Instances { get { return instances; } }

        public void Center() { model.Call(ClassName, Index, "Center"); }
        public Vect3 GetCenter() { return model.CallVect3(ClassName, Index, "GetCenter"); }
        public Vect3 GetDimensions() { return model.CallVect3(ClassName, Index, "GetDimensions"); }
        public double GetStats(StatsType type) { return model.CallReal(ClassName, "GetStats", type); }
        public void Save(string path) {
            // The model license is written before the Save call is made.
            model.WriteModelLicense();
            model.Call(ClassName, Index, "Save", path);
        }

        public bool Scale(double ratio) {
            return model.CallBool(ClassName, Index, "Scale", ratio);
        }

        public bool Drop(Point p) { return model.CallBool(ClassName, Index, "Drop", p); }
        /// <summary>
        /// Sets `InquiryOnly` for the duration of the call and then resets it to false, not to its
        /// earlier value.
        /// </summary>
        public bool Drop(Point p, bool inquiry) {
            model.Player.InquiryOnly = inquiry;
            bool result = model.CallBool(ClassName, Index, "Drop", p);
            model.Player.InquiryOnly = false;
            return result;
        }

        public override void Apply() {
        }

        public override void Poll() {
            base.Poll();
            castShadows = model.CallBool(ClassName, index, "CastShadows");
            light = model.CallIndex(ClassName, index, "Light");
            pickable = model.CallBool(ClassName, index, "Pickable");
            userData = model.CallStr(ClassName, index, "UserData");
            visible = model.CallBool(ClassName, index, "Visible");
        }

        /// <summary>
        /// The instance list grows by appending entries whose Index is their position and shrinks
        /// from the end, so it always has exactly `count` entries before each one is updated.
        /// </summary>
        public override bool Update() {
            if (base.Update()) {
                Poll();
                // Instances
                int count = model.CallInt("Instance", "GetCount");
                while (count > instances.Count) instances.Add(new Instance() { Owner = model, Index = instances.Count });
                while (count < instances.Count) instances.RemoveAt(count);
                for (int i = 0; i < count; i++) instances[i].Update();
                return true;
            }
            return false;
        }
    }
}
