/*
 * Base for model elements that carry an Index and an owning Model. In the subclasses shown, Apply
 * pushes cached values to the model, Poll pulls them back and Update reports change.
 */
using System;

namespace JallaLin
{
    internal abstract class Element : ICloneable
    {
        protected abstract string ClassName { get; }

        protected int index;
        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        protected Model model;
        public Model Owner
        {
            get { return model; }
            set { model = value; }
        }

        public abstract void Apply();
        public abstract void Poll();
        public abstract bool Update();

        /// <summary>
        /// A shallow copy, so the clone shares the same Owner and keeps the same Index.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
