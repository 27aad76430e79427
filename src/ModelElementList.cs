/*
 * Adds model-side operations for lists of indexed elements: copying an element, asking whether
 * elements can be deleted, deleting unused ones and reading the list version.
 */
using System.ComponentModel.Design;
using System;

namespace JallaLin
{
    abstract class ModelElementList<T> : ElementList<T> where T : ModelElement, new()
    {
        public ModelElementList(Model owner)
            : base(owner)
        {
        }

        public T Copy(T src)
        {
            // The model chooses the new element's index, and that index is then looked up in this
            // list.
            int index = model.CallIndex(ClassName, src.Index, "Copy");
            return this[index];
        }

        public override bool Unused(T t)
        {
            // InquiryOnly is set to true before the call and back to false after it;
            // DeleteAllUnused below makes the same model call without setting the flag.
            model.Player.InquiryOnly = true;
            bool unused = model.CallBool(ClassName, t.Index, "Delete");
            model.Player.InquiryOnly = false;
            return unused;
        }

        public bool Unused()
        {
            model.Player.InquiryOnly = true;
            bool unused = model.CallBool(ClassName, "DeleteAllUnused");
            model.Player.InquiryOnly = false;
            return unused;
        }

        public bool DeleteAllUnused()
        {
            return model.CallBool(ClassName, "DeleteAllUnused");
        }

        public int GetListVersion()
        {
            return model.CallInt(ClassName, "GetListVersion");
        }
    }
}
