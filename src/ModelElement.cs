/*
 * Base for indexed model objects; it caches the name and re-polls it when the model reports a new
 * version.
 */
using System.Drawing;

namespace JallaLin
{
    abstract class ModelElement : Element
    {
        /// <summary>
        /// -1 marks an element that was never polled, so the first Update polls unless the model
        /// returns -1.
        /// </summary>
        protected int version = -1;
        string name = "";

        public ModelElement()
        {
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                // The name is sent wrapped in single quotes and then read back, so the cached name
                // is the model's copy of it.
                model.Call(ClassName, Index, "Name", "'" + value + "'");
                name = model.CallStr(ClassName, Index, "Name");
            }
        }

        /// <summary>
        /// Description and Preview both return null unless a subclass overrides them.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return null;
            }
        }

        public virtual Image Preview
        {
            get
            {
                return null;
            }
        }

        public virtual int GetVersion()
        {
            return model.CallInt(ClassName, index, "GetVersion");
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
            int newVersion = GetVersion();
            if (newVersion != version)
            {
                version = newVersion;
                Poll();
                return true;
            }
            else
                return false;
        }
    }
}
