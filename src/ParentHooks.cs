/*
 * Models a parent hook: an object element whose class, orientation and position are kept in the
 * model and reached through model.Call and its typed read-backs by class name and index. Each
 * property setter writes the value and then reads it back, so the cached field holds what the
 * model stored. Apply pushes all cached values and Poll pulls them. ParentHookList.Create makes a
 * hook placed on a face, edge or centre of the current object's bounding box.
 */
using JallaLin.Resources;
using JallaLin.UI;
using System.Windows.Forms;
using System;
using Telerik.WinControls.UI;
using Telerik.WinControls;
using System.CodeDom.Compiler;

namespace JallaLin
{
    internal class ParentHook : ObjectElement
    {
        public ParentHook()
        {
        }

        protected override string ClassName { get { return "ParentHook"; } }

        public override string Name
        {
            // An empty name falls back to a numbered label; for example, Index 3 gives "Parent
            // hook 3".
            get { return base.Name == "" ? "Parent hook " + Index : base.Name; }
            set { base.Name = value; }
        }

        public int Class
        {
            get { return class_; }
            // Reading back after the write keeps class_ equal to the model's value even when that
            // differs from what was sent.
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

        /// <summary>
        /// Sends the cached class, orientation and position after base.Apply, in that order,
        /// without reading them back.
        /// </summary>
        public override void Apply()
        {
            base.Apply();
            model.Call(ClassName, index, "Class", class_);
            model.Call(ClassName, index, "Orientation", orientation);
            model.Call(ClassName, index, "Position", position);
        }

        public override void Poll()
        {
            base.Poll();
            class_ = model.CallInt(ClassName, index, "Class");
            orientation = model.CallVect3(ClassName, index, "Orientation");
            position = model.CallVect3(ClassName, index, "Position");
        }

        /// <summary>
        /// Always reports success after refreshing the cached values from the model.
        /// </summary>
        public override bool Update()
        {
            Poll();
            return true;
        }

        private int class_;
        private Vect3 orientation;
        private Vect3 position;
    }

    internal class ParentHookList : ObjectElementList<ParentHook>
    {
        public ParentHookList(Model owner) : base(owner) { }

        protected override string ClassName { get { return "ParentHook"; } }

        /// <summary>
        /// Starts at the centre of the current object and moves half its dimension along one axis
        /// for each named face: Top/Bottom along Z, Front/Back along X, Right/Left along Y.
        /// Combined names move along two axes. For example, centre (0,0,5) and dimensions (4,6,10)
        /// with FrontTop give position (2,0,10) and orientation (0,270,0).
        /// </summary>
        public ParentHook Create(Creation type)
        {
            ParentHook parenthook = model.ParentHooks.New();

            Vect3 pos = model.Objects.Current.GetCenter();
            Vect3 dim = model.Objects.Current.GetDimensions();

            Vect3 p = pos;
            Vect3 o = new Vect3(0, 0, 0);

            // A Creation value with no case here leaves the hook at the centre with zero
            // orientation.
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

            // Each setter round-trips through the model, so the returned hook holds the values the
            // model stored.
            parenthook.Position = p;
            parenthook.Orientation = o;

            return parenthook;
        }
    }
}
