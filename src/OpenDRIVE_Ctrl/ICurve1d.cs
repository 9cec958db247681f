/*
 * Defines functions of s as cubic polynomial segments, a piecewise curve that picks a segment by
 * its start s, and wrappers that scale, sum or shift another curve. The extension methods build
 * these wrappers around the curves passed in, so a composed curve evaluates its inner curves again
 * on every GetVal call. Each wrapper takes its start s from its single or first inner curve, moved
 * by the offset in the shifted case.
 */
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// A value along s, such as an elevation, a lane offset or a lane width.
    /// </summary>
    public interface ICurve1d
    {
        /// <summary>
        /// Callers may pass any s; no curve here clamps s to its own range.
        /// </summary>
        double GetVal(double s);
        double GetStartS();
    }

    public static class ICurve1dExtension
    {
        public static ICurve1d Negate(this ICurve1d curve)
        {
            return new ScaledCurve1d(curve, -1);
        }

        public static ICurve1d Half(this ICurve1d curve)
        {
            return new ScaledCurve1d(curve, 0.5);
        }

        public static ICurve1d Scale(this ICurve1d curve, double scale)
        {
            return new ScaledCurve1d(curve, scale);
        }

        /// <summary>
        /// The result takes its start s from curve alone; the start of toAdd is ignored.
        /// </summary>
        public static ICurve1d Add(this ICurve1d curve, ICurve1d toAdd)
        {
            return new SummedCurve1d(curve, toAdd);
        }

        /// <summary>
        /// Shift(5) makes GetVal(s) return the original value at s+5, so GetStartS reports the
        /// original start minus 5.
        /// </summary>
        public static ICurve1d Shift(this ICurve1d curve, double sOffset)
        {
            return new ShiftedCurve1d(curve, sOffset);
        }
    }

    /// <summary>
    /// Cubic in ds = s - sOffset. For example, with sOffset 10, a 1, b 2 and c = d = 0, GetVal(12)
    /// gives ds 2 and returns 1 + 2*2 = 5.
    /// </summary>
    public class Cubic1d : ICurve1d
    {
        private readonly double sOffset;
        private readonly double a;
        private readonly double b;
        private readonly double c;
        private readonly double d;

        public double GetStartS()
        {
            return sOffset;
        }

        public Cubic1d(double _sOffset, double _a, double _b, double _c, double _d)
        {
            sOffset = _sOffset;
            a = _a;
            b = _b;
            c = _c;
            d = _d;
        }

        public double GetVal(double s)
        {
            var ds = s - sOffset;
            return a + b * ds + c * ds * ds + d * ds * ds * ds;
        }
    }

    public class PiecewiseCurve1d : ICurve1d
    {
        private readonly System.Collections.Generic.List<ICurve1d> Curves = new System.Collections.Generic.List<ICurve1d>();

        public PiecewiseCurve1d(System.Collections.Generic.IEnumerable<ICurve1d> curves)
        {
            // Sorting by start s lets GetVal scan forward and lets GetStartS read the first entry.
            Curves.AddRange(curves.OrderBy(x => x.GetStartS()));
            // An empty input throws, so every later Curves[0] access has an element.
            if (Curves.Count == 0)
            {
                throw new System.Exception("Piecewise must contain at least one curve.");
            }
        }

        public double GetVal(double s)
        {
            // The scan stops at the last curve whose start is strictly below s, so a boundary s
            // stays on the earlier curve. With starts 0, 10 and 20: s 10 gives index 0, s 15 gives
            // 1, s 25 gives 2, and s -5 uses curve 0 extrapolated.
            int index = 0;
            while (index < Curves.Count - 1 && s > Curves[index + 1].GetStartS()) index++;
            return Curves[index].GetVal(s);
        }

        public double GetStartS()
        {
            return Curves[0].GetStartS();
        }
    }

    internal class ScaledCurve1d : ICurve1d
    {
        private readonly double Scale;
        ICurve1d Curve;

        public ScaledCurve1d(ICurve1d curve, double scale)
        {
            Curve = curve;
            Scale = scale;
        }

        public double GetStartS()
        {
            return Curve.GetStartS();
        }

        public double GetVal(double s)
        {
            return Curve.GetVal(s) * Scale;
        }
    }

    internal class SummedCurve1d : ICurve1d
    {
        ICurve1d Curve1;
        ICurve1d Curve2;

        public SummedCurve1d(ICurve1d curve1, ICurve1d curve2)
        {
            Curve1 = curve1;
            Curve2 = curve2;
        }

        public double GetStartS()
        {
            return Curve1.GetStartS();
        }

        public double GetVal(double s)
        {
            return Curve1.GetVal(s) + Curve2.GetVal(s);
        }
    }

    internal class ShiftedCurve1d : ICurve1d
    {
        private readonly double SOffset;
        ICurve1d Curve;

        public ShiftedCurve1d(ICurve1d curve, double sOffset)
        {
            Curve = curve;
            SOffset = sOffset;
        }

        public double GetStartS()
        {
            // Pairs with GetVal below: the inner curve's start is reached when s + SOffset equals
            // it, that is at inner start minus SOffset.
            return Curve.GetStartS() - SOffset;
        }

        public double GetVal(double s)
        {
            return Curve.GetVal(s + SOffset);
        }
    }
}
