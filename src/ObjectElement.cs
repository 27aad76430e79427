/*
 * Adds a name stored in the model to Element, cached in a field and exchanged with the model by
 * Apply, Poll and the Name setter.
 */
using System;

namespace JallaLin
{
    internal abstract class ObjectElement : Element
    {
        private string name;
        public ObjectElement() : base() { name = ""; }
        public virtual string Name
        {
            get { return name; }
            set
            {
                // The value is sent wrapped in single quotes, then read back so that the field
                // matches what the model stored.
                model.Call(ClassName, Index, "Name", "'" + value + "'");
                name = model.CallStr(ClassName, index, "Name");
            }
        }
        public virtual string Description
        {
            get { return null; }
        }
        public override string ToString()
        {
            return Name;
        }
        public override void Apply()
        {
            model.Call(ClassName, index, "Name", "'" + name + "'");
        }
        public override void Poll()
        {
            name = model.CallStr(ClassName, index, "Name");
        }
        public override bool Update()
        {
            return true;
        }
    }
}
