/*
 * List of work lights that reloads every element only when the work lighting version changes or a
 * reset is pending, then raises one Reset event.
 */
using System;
using System.ComponentModel;

namespace JallaLin {
    internal class WorkLightList : ElementList<WorkLight> {
        public WorkLightList(Model owner) : base(owner) {
            // Starting at -1 makes the first Update reload, unless the model itself reports
            // version -1.
            version = -1;
        }

        protected override string ClassName { get { return "WorkLight"; } }

        int version;
        /// <summary>
        /// The model performs the copy and returns the index of the new light, which is then looked
        /// up in this list.
        /// </summary>
        public WorkLight Copy(WorkLight src) { return this[model.CallIndex(ClassName, src.Index, "Copy")]; }

        public override void Update() {
            int check = model.WorkLighting.GetVersion();
            if (check != version || reset) {
                int my_count = GetCount();
                for (int i = 0; i < my_count; i++)
                    this[i].Update();
                // UPDATE VERSION
                version = check;
                // The count and version are stored after all elements are updated, and the reset
                // flag is cleared before the Reset event is raised.
                count = my_count;
                reset = false;
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }
    }
}
