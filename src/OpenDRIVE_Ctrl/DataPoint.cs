/*
 * Immutable 2D point whose Equals overload compares both coordinates with exact floating-point
 * equality, so points match only when their values are identical.
 */
namespace OpenDRIVE_Ctrl
{
    public class DataPoint
    {
        public bool Equals(DataPoint dataPoint)
        {
            if (dataPoint.X == this.X && dataPoint.Y == this.Y)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
    }
}
