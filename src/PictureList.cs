/*
 * Picture list of the model, with an extra call that passes the model's Simplify result back as a
 * bool.
 */
namespace JallaLin {
    internal class PictureList : ModelElementList<Picture> {
        public PictureList(Model owner) : base(owner) { }

        protected override string ClassName { get { return "Picture"; } }

        public bool Simplify() { return model.CallBool("Picture", "Simplify"); }
    }
}
