/*
 * Mirrors the model's list of objects and keeps the selected object's dependent lists (child
 * hooks, hot segments, hot spots, instances, parent hooks) in step with it. PollEvents watches for
 * a change of selection and polls each dependent list only while its window can be seen. Update
 * re-reads every object, restores the selection state that the loop disturbs, and then raises
 * list-change events for bound views. DestroyOther and its helpers collect object indices and
 * delete them repeatedly until no further deletion succeeds. TopLevel filters out objects that
 * appear as the target of any instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JallaLin {
    internal class ObjectList : ModelElementList<Object_> {
        public ObjectList(Model owner) : base(owner) { }

        protected override string ClassName { get { return "Object"; } }

        /// <summary>
        /// Compares the live selection with the cached `current` field, so the change event fires
        /// once per change rather than on every poll.
        /// </summary>
        public override void PollEvents() {
            Object_ selected = Current;
            if (selected != current) {
                current = selected;
                OnCurrentChanged(EventArgs.Empty);
                // Dependent lists are refreshed only for a real selection; clearing the selection
                // raises the event but leaves those lists as they were.
                if (current != null) {
                    model.ChildHooks.Update();
                    model.HotSegments.Update();
                    model.HotSpots.Update();
                    model.Instances.Update();
                    model.ParentHooks.Update();
                }
            }
            if (Current != null) {
                // A dependent list is polled only when its window is floating, or docked and the
                // active tab of its strip.
                if (ChildHooksWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
                    (ChildHooksWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Docked
                    && ChildHooksWindow.Instance.DockTabStrip.ActiveWindow == ChildHooksWindow.Instance))
                    model.ChildHooks.PollEvents();
                if (HotSegmentsWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
                    (HotSegmentsWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Docked
                    && HotSegmentsWindow.Instance.DockTabStrip.ActiveWindow == HotSegmentsWindow.Instance))
                    model.HotSegments.PollEvents();
                if (HotSpotsWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
                    (HotSpotsWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Docked
                    && HotSpotsWindow.Instance.DockTabStrip.ActiveWindow == HotSpotsWindow.Instance))
                    model.HotSpots.PollEvents();
                // `&&` binds tighter than `||`, so instances are also polled whenever
                // `Model.Active.Instances.Current` is non-null, even with the window hidden.
                if (InstanceWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
                    (InstanceWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Docked
                    && InstanceWindow.Instance.DockTabStrip.ActiveWindow == InstanceWindow.Instance || Model.Active.Instances.Current != null))
                    model.Instances.PollEvents();
                else StatusStrip.Instance.InstanceCurrent.Text = "No Selection";
                if (ParentHooksWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Floating ||
                    (ParentHooksWindow.Instance.DockState == Telerik.WinControls.UI.Docking.DockState.Docked
                    && ParentHooksWindow.Instance.DockTabStrip.ActiveWindow == ParentHooksWindow.Instance))
                    model.ParentHooks.PollEvents();
            }
        }

        /// <summary>
        /// Re-reads the object count and each object, then raises a single Reset, or an add/delete
        /// followed by one ItemChanged per object whose Update reported a change.
        /// </summary>
        public override void Update() {
            Object_ prev_selected = Current;
            ChildHook prev_child = null;
            Instance prev_instance = null;
            HotSegment prev_segment = null;
            HotSpot prev_spot = null;
            ParentHook prev_parent = null;
            bool selected_updated = false;
            bool added = false;
            bool removed = false;
            int new_count = GetCount();
            List<int> changed = new List<int>(new_count);

            // Dependent selections are saved only when an object is selected, because only then
            // are they written back after the loop.
            if (prev_selected != null) {
                prev_child = model.ChildHooks.Current;
                prev_instance = model.Instances.Current;
                prev_segment = model.HotSegments.Current;
                prev_spot = model.HotSpots.Current;
                prev_parent = model.ParentHooks.Current;
            }

            // INFER WHAT'S HAPPENED...
            if (count + 1 == new_count) added = true;
            else if (count - 1 == new_count) removed = true;
            else if (count != new_count) reset = true;

            // ADJUST COUNT (REMOVE FROM END)...
            while (count < list.Count) list.RemoveAt(count);

            // UPDATE...
            count = new_count;
            // Each object is made Current before its Update; `reset` may already be set by the
            // count check above, in which case no per-item indices are kept.
            for (int i = 0; i < count; i++) {
                Current = this[i];
                if (this[i].Update()) {
                    if (!reset) changed.Add(i);
                    if (this[i] == prev_selected) selected_updated = true;
                }
            }

            // RECOVER SELECTION...
            Current = prev_selected;
            // The loop reassigned Current, so the dependent selections captured earlier are
            // written back here before any events are raised.
            if (prev_selected != null) {
                model.ChildHooks.Current = prev_child;
                model.Instances.Current = prev_instance;
                model.HotSegments.Current = prev_segment;
                model.HotSpots.Current = prev_spot;
                model.ParentHooks.Current = prev_parent;
                // Dependent lists are re-read only when the selected object itself reported a
                // change.
                if (selected_updated) {
                    model.ChildHooks.Update();
                    model.HotSegments.Update();
                    model.HotSpots.Update();
                    model.Instances.Update();
                    model.ParentHooks.Update();
                }
            }

            // TRIGGER EVENTS...
            if (reset) {
                // Reset replaces all per-item events, and clearing the flag stops the next Update
                // from treating itself as a reset.
                OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
                reset = false;
            }
            else {
                // An added item is reported at the last index, e.g. growing from 3 to 4
                // reports index 3.
                if (added) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, count - 1));
                else if (removed) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, count - 1));
                // A removal is reported at the new last index whichever object was removed:
                // shrinking from 4 to 3 reports ItemDeleted at index 2.
                foreach (int item in changed) OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, item));
            }
        }

        /// <summary>
        /// Adds the object's index, then recurses through the object of each of its instances; the
        /// HashSet keeps each index once.
        /// </summary>
        void GatherObjects(HashSet<int> pending, Object_ obj) {
            pending.Add(obj.Index);
            foreach (var instance in obj.Instances) GatherObjects(pending, instance.Object_);
        }

        /// <summary>
        /// Deletes from the highest index down, so a successful deletion shifts down only entries
        /// already visited, and each pass retries the deletions that failed. Example: [2,5,7] with
        /// 7 failing and 5 succeeding becomes [2,6]; if 2 then succeeds the list is [5], and the
        /// next pass retries index 5. The flag stays true only when a pass deletes nothing, which
        /// ends the loop.
        /// </summary>
        void PruneObjects(List<int> objects) {
            bool removed;
            objects.Sort();
            do {
                removed = true;
                if (objects.Count == 0) break;
                for (int j = objects.Count - 1; j >= 0; j--) {
                    if (Delete(this[objects[j]])) {
                        removed = false;
                        objects.RemoveAt(j);
                        // Entries after j are higher indices, so each one moves down by one to
                        // keep pointing at the same object.
                        for (int i = j; i < objects.Count; i++) objects[i]--; // Adjust remaining objects
                    }
                }
            } while (!removed);
        }

        public void Destroy(Object_ obj) {
            // Display refresh is suspended for the duration of the deep delete and switched back
            // on afterwards.
            model.Player.RefreshDisplay = false;
            model.CallBool("Object", obj.Index, "DeepDelete");
            model.Player.RefreshDisplay = true;
        }

        /// <summary>
        /// Collects every object other than `obj`, plus the objects reached through their
        /// instances, and prunes them with refresh suspended.
        /// </summary>
        public void DestroyOther(Object_ obj) {
            HashSet<int> objects = new HashSet<int>();
            model.Player.RefreshDisplay = false;
            foreach (Object_ candidate in this) if (candidate != obj) GatherObjects(objects, candidate);
            PruneObjects(System.Linq.Enumerable.ToList<int>(objects));
            model.Player.RefreshDisplay = true;
        }

        /// <summary>
        /// Any object that is the target of some instance is excluded; the objects left are
        /// returned in list order.
        /// </summary>
        public List<Object_> TopLevel() {
            HashSet<Object_> invalid_objects = new HashSet<Object_>();
            int total = Count;

            foreach (Object_ each in this)
                foreach (Instance instance in each.Instances)
                    invalid_objects.Add(instance.Object_);

            // The capacity is only a size hint, computed as total objects minus the number of
            // distinct instance targets.
            List<Object_> valid_objects = new List<Object_>(total - invalid_objects.Count);
            foreach (Object_ each in this)
                if (!invalid_objects.Contains(each))
                    valid_objects.Add(each);
            return valid_objects;
        }
    }
}
