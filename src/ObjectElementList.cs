/*
 * Adds copying and a Delete-based usage check to lists of named elements.
 */
using System;

namespace JallaLin
{
    internal abstract class ObjectElementList<T> : ElementList<T> where T : ObjectElement, new()
    {
        public ObjectElementList(Model owner)
            : base(owner)
        {
        }
        public T Copy(T src)
        {
            return this[model.CallIndex(ClassName, src.Index, "Copy")];
        }
        /// <summary>
        /// Asks Delete while the player's InquiryOnly flag is set, clears the flag, and returns the
        /// model's answer.
        /// </summary>
        public override bool Unused(T t)
        {
            model.Player.InquiryOnly = true;
            bool result = model.CallBool(ClassName, t.Index, "Delete");
            model.Player.InquiryOnly = false;
            return result;
        }
    }
}
