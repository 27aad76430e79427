/*
 * Pairs a Tools value with an Axis as one small value type.
 */
namespace JallaLin
{
    internal struct ToolAxis
    {
        public Tools Tool;
        public Axis Axis;
        public ToolAxis(Tools tool, Axis axis)
        {
            Tool = tool;
            Axis = axis;
        }
    }
}
