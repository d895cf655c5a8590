/*
 * Returns a copy of a thickness with one side replaced; (left 1, top 2, right 3, bottom 4) with
 * Top and 10 gives (1, 10, 3, 4), and the original value is unchanged.
 */
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Extensions
{
    public static class ThicknessExtensions
    {
        public static Thickness SetValue(this Thickness thickness, Edge side, double value)
        {
            double top = side == Edge.Top ? value : thickness.Top;
            double bottom = side == Edge.Bottom ? value : thickness.Bottom;
            double left = side == Edge.Left ? value : thickness.Left;
            double right = side == Edge.Right ? value : thickness.Right;
            return new Thickness(left, top, right, bottom);
        }
    }
}
