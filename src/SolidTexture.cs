namespace JallaLin 
{
    /// <summary>
    /// Designer-side handle for an engine solid texture (a procedural 3D texture, coloured
    /// through a color map); it adds only the engine class name.
    /// </summary>
    internal class SolidTexture : ModelElement
    {
        public SolidTexture()
        {
        }

        protected override string ClassName
        {
            get { return "SolidTexture"; }
        }
    }

    internal class SolidTextureList : ModelElementList<SolidTexture>
    {
        public SolidTextureList(Model owner)
            : base(owner)
        {
        }

        protected override string ClassName
        {
            get { return "SolidTexture"; }
        }
    }
}
