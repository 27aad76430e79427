/*
 * Mirrors one hot segment of the owner model: a class number plus start and end points, along with
 * the name that ObjectElement handles. Each setter writes the value to the model and reads it back
 * into its field, so the getters return what the model holds. Apply pushes all cached values, Poll
 * pulls them, and Update polls and reports a change.
 */
using System;

namespace JallaLin
{
    internal class HotSegment : ObjectElement
    {
        public HotSegment()
            : base()
        {
        }
        protected override string ClassName
        {
            get { return "HotSegment"; }
        }
        public override string Name
        {
            get
            {
                // An empty name falls back to a generated one; for example, Index 3 gives Hot
                // segment3.
                if (base.Name == "") return "Hot segment" + Index;
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        private int class_;
        public int Class
        {
            get { return class_; }
            set
            {
                model.Call(ClassName, Index, "Class", value);
                class_ = model.CallInt(ClassName, Index, "Class");
            }
        }
        private Vect3 start;
        public Vect3 Start
        {
            get { return start; }
            set
            {
                model.Call(ClassName, Index, "Start", value);
                start = model.CallVect3(ClassName, Index, "Start");
            }
        }
        private Vect3 end;
        public Vect3 End
        {
            get { return end; }
            set
            {
                model.Call(ClassName, Index, "End", value);
                end = model.CallVect3(ClassName, Index, "End");
            }
        }
        public override void Apply()
        {
            base.Apply();
            model.Call(ClassName, index, "Class", class_);
            model.Call(ClassName, index, "Start", start);
            model.Call(ClassName, index, "End", end);
        }
        public override void Poll()
        {
            base.Update();
            base.Poll();
            class_ = model.CallInt(ClassName, index, "Class");
            start = model.CallVect3(ClassName, index, "Start");
            end = model.CallVect3(ClassName, index, "End");
        }
        public override bool Update()
        {
            // Because this always returns true, every segment counts as changed in
            // ElementList.Update, so with two or more segments each pass sends a Reset.
            Poll();
            return true;
        }
    }
}
