using System;

namespace JallaLin
{
    /// <summary>
    /// The hook by which a model object attaches to another object's parent hook, mirrored from
    /// the model's "ChildHook" class by index; each local field caches the value the model reports
    /// back. XMoves and YMoves let the attached object slide along the hook's X and Y axes.
    /// </summary>
    internal class ChildHook : ObjectElement
    {
        public ChildHook()
        {
        }

        protected override string ClassName { get { return "ChildHook"; } }

        public override string Name
        {
            // An empty stored name shows as "Child hook " plus the index, e.g. "Child hook 3";
            // setting a name stores it as given.
            get { return base.Name == "" ? "Child hook " + Index : base.Name; }
            set { base.Name = value; }
        }

        public int Class
        {
            get { return class_; }
            // The value is sent to the model and then read back, so the cached field holds what
            // the model accepted rather than what was passed in.
            set { model.Call(ClassName, Index, "Class", value); class_ = model.CallInt(ClassName, Index, "Class"); }
        }

        public Vect3 Orientation
        {
            get { return orientation; }
            set { model.Call(ClassName, Index, "Orientation", value); orientation = model.CallVect3(ClassName, Index, "Orientation"); }
        }

        public Vect3 Position
        {
            get { return position; }
            set { model.Call(ClassName, Index, "Position", value); position = model.CallVect3(ClassName, Index, "Position"); }
        }

        public bool XMoves
        {
            get { return xMoves; }
            set { model.Call(ClassName, Index, "XMoves", value); xMoves = model.CallBool(ClassName, Index, "XMoves"); }
        }

        public bool YMoves
        {
            get { return yMoves; }
            set { model.Call(ClassName, Index, "YMoves", value); yMoves = model.CallBool(ClassName, Index, "YMoves"); }
        }

        /// <summary>
        /// Pushes the cached class, orientation, position and moves to the model after the base
        /// fields.
        /// </summary>
        public override void Apply()
        {
            base.Apply();
            model.Call(ClassName, index, "Class", class_);
            model.Call(ClassName, index, "Orientation", orientation);
            model.Call(ClassName, index, "Position", position);
            model.Call(ClassName, index, "XMoves", xMoves);
            model.Call(ClassName, index, "YMoves", yMoves);
        }

        /// <summary>
        /// Overwrites the cached fields with the model's current values.
        /// </summary>
        public override void Poll()
        {
            base.Poll();
            class_ = model.CallInt(ClassName, index, "Class");
            orientation = model.CallVect3(ClassName, index, "Orientation");
            position = model.CallVect3(ClassName, index, "Position");
            xMoves = model.CallBool(ClassName, index, "XMoves");
            yMoves = model.CallBool(ClassName, index, "YMoves");
        }

        public override bool Update()
        {
            Poll();
            return true;
        }

        private int class_;
        private Vect3 orientation;
        private Vect3 position;
        private bool xMoves;
        private bool yMoves;
    }

    internal class ChildHookList : ObjectElementList<ChildHook>
    {
        public ChildHookList(Model owner) : base(owner) { }

        protected override string ClassName { get { return "ChildHook"; } }

        /// <summary>
        /// Creates a hook on a face, edge or corner of the current object: the position starts at
        /// the object's centre and moves half the dimension along each chosen axis; orientation
        /// angles are in degrees. For a 10 x 4 x 6 object centred at the origin, RightTop gives
        /// position (0, 2, 3) and orientation (90, 270, 0).
        /// </summary>
        public ChildHook Create(Creation type)
        {
            ChildHook childhook = model.ChildHooks.New();

            Vect3 pos = model.Objects.Current.GetCenter();
            Vect3 dim = model.Objects.Current.GetDimensions();

            Vect3 p = pos;
            Vect3 o = new Vect3(0, 0, 0);

            // Creation values not listed here leave the hook at the centre with zero orientation.
            switch (type)
            {
                case Creation.Top:
                    p.Z += dim.Z / 2;
                    break;

                case Creation.Bottom:
                    p.Z -= dim.Z / 2;
                    o.Y = 180;
                    break;

                case Creation.Left:
                    p.Y -= dim.Y / 2;
                    o.X = 270;
                    o.Y = 270;
                    break;

                case Creation.LeftTop:
                    p.Y -= dim.Y / 2;
                    p.Z += dim.Z / 2;
                    o.X = 270;
                    o.Y = 270;
                    break;

                case Creation.LeftBottom:
                    p.Y -= dim.Y / 2;
                    p.Z -= dim.Z / 2;
                    o.X = 270;
                    o.Y = 270;
                    break;

                case Creation.Right:
                    p.Y += dim.Y / 2;
                    o.X = 90;
                    o.Y = 270;
                    break;

                case Creation.RightTop:
                    p.Y += dim.Y / 2;
                    p.Z += dim.Z / 2;
                    o.X = 90;
                    o.Y = 270;
                    break;

                case Creation.RightBottom:
                    p.Y += dim.Y / 2;
                    p.Z -= dim.Z / 2;
                    o.X = 90;
                    o.Y = 270;
                    break;

                case Creation.Front:
                    p.X += dim.X / 2;
                    o.Y = 270;
                    break;

                case Creation.FrontTop:
                    p.X += dim.X / 2;
                    p.Z += dim.Z / 2;
                    o.Y = 270;
                    break;

                case Creation.FrontBottom:
                    p.X += dim.X / 2;
                    p.Z -= dim.Z / 2;
                    o.Y = 270;
                    break;

                case Creation.Back:
                    p.X -= dim.X / 2;
                    o.X = 180;
                    o.Y = 270;
                    break;

                case Creation.BackTop:
                    p.X -= dim.X / 2;
                    p.Z += dim.Z / 2;
                    o.X = 180;
                    o.Y = 270;
                    break;

                case Creation.BackBottom:
                    p.X -= dim.X / 2;
                    p.Z -= dim.Z / 2;
                    o.X = 180;
                    o.Y = 270;
                    break;
            }

            // Assigned through the properties so that the model receives each value and the stored
            // copy is read back from it.
            childhook.Position = p;
            childhook.Orientation = o;

            return childhook;
        }
    }
}
