/*
 * Declares a drop contract taking a point, plus an overload with a boolean flag.
 */
using System.Drawing;

namespace JallaLin
{
    internal interface IDrop
    {
        bool Drop(Point p);

        bool Drop(Point p, bool inquiry);
    }
}
