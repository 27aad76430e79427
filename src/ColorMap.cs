/*
 * ColorMap elements and their list bind to the model under the class name "ColorMap" and add no
 * properties or behavior of their own.
 */
using System.Windows.Forms;

namespace JallaLin 
{
    internal class ColorMap : ModelElement
    {
        public ColorMap()
        {
        }

        protected override string ClassName
        {
            get { return "ColorMap"; }
        }
    }

    internal class ColorMapList : ModelElementList<ColorMap>
    {
        public ColorMapList(Model owner)
            : base(owner)
        {
        }

        protected override string ClassName
        {
            get { return "ColorMap"; }
        }
    }
}
