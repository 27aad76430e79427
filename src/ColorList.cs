/*
 * Creates and simplifies color entries in the model, and can create an entry already set to a
 * given System.Drawing.Color.
 */
namespace JallaLin
{
    class ColorList : ModelElementList<Color>
    {
        public ColorList(Model owner)
            : base(owner)
        {
        }

        protected override string ClassName
        {
            get { return "Color"; }
        }

        public Color New(System.Drawing.Color value)
        {
            Color c = New();
            // The RGB setter sends the color to the model and keeps the value the model returns.
            c.RGB = value;
            return c;
        }
        public bool Simplify()
        {
            return model.CallBool("Color", "Simplify");
        }
        
    }
}
