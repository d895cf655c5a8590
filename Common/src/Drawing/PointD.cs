/*
 * Immutable 2D point holding double coordinates. The int and float constructors widen their
 * arguments to double.
 */
namespace Common.Drawing
{
    public struct PointD
    {
        public double X { get; }
        public double Y { get; }

        public PointD(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }
        public PointD(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public PointD(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        public override string ToString()
        {
            // The interpolation formats the doubles with the current culture, so the decimal
            // separator can differ between machines.
            return $"PointD {{ X = {X}, Y = {Y} }}";
        }
    }
}
