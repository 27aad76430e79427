/*
 * Holds a model's hot segments and builds new ones between corners of the box given by the current
 * object's center and dimensions.
 */
namespace JallaLin
{
    internal class HotSegmentList : ObjectElementList<HotSegment>
    {
        public HotSegmentList(Model owner)
            : base(owner)
        {
        }
        protected override string ClassName
        {
            get { return "HotSegment"; }
        }
        /// <summary>
        /// The eight corners of a cube of side 1 centred on the origin; Create scales them by the
        /// object dimensions.
        /// </summary>
        private static readonly double[,] Vertexes =  {
          { 0.5,  0.5,  0.5 }, { 0.5, -0.5,  0.5 }, { 0.5, -0.5, -0.5 }, { 0.5,  0.5, -0.5 },
          {-0.5,  0.5,  0.5 }, {-0.5, -0.5,  0.5 }, {-0.5, -0.5, -0.5 }, {-0.5,  0.5, -0.5 }};
        /// <summary>
        /// Takes corner indexes 0 to 7 in pairs, each pair giving one new segment; for the pair (0,
        /// 6), Start is the center plus half of dims on every axis and End is the center minus it.
        /// Works on Model.Active.
        /// </summary>
        public HotSegment[] Create(int[] vertexes)
        {
            Model model = Model.Active;
            HotSegment[] result = new HotSegment[vertexes.Length / 2];
            Vect3 center = model.Objects.Current.GetCenter();
            Vect3 dims = model.Objects.Current.GetDimensions();
            for (int i = 0; i < vertexes.Length; i += 2)
            {
                result[i / 2] = model.HotSegments.New();
                Vect3 v = center;
                v.X += dims.X * Vertexes[vertexes[i], 0];
                v.Y += dims.Y * Vertexes[vertexes[i], 1];
                v.Z += dims.Z * Vertexes[vertexes[i], 2];
                result[i / 2].Start = v;
                v = center;
                v.X += dims.X * Vertexes[vertexes[i + 1], 0];
                v.Y += dims.Y * Vertexes[vertexes[i + 1], 1];
                v.Z += dims.Z * Vertexes[vertexes[i + 1], 2];
                result[i / 2].End = v;
            }
            return result;
        }
    }
}
