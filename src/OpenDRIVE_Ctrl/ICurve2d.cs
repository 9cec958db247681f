/*
 * Represents plan-view curves as clothoid segments, whose curvature changes linearly with s, and
 * samples them into points carrying s, position, curvature and heading. PiecewiseCurve2d clips the
 * requested s range to each segment in start order and concatenates each segment's samples.
 * Clothoid2d integrates numerically from its own start in substeps of ds/100 and yields every
 * hundredth substep, plus a final point at the range end. When a width curve is given, each point
 * is moved perpendicular to the heading, to the left, by that curve's value at the point's s.
 */
using GlmSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// A value type, so points copied out of the sampled sequences are independent of one another.
    /// </summary>
    public struct CurvePoint2d
    {
        public dvec2 Point;
        public double s;
        public double k; // Curvature
        public double hdg; // Heading

        public CurvePoint2d(double _s, dvec2 pt, double _k, double _hdg)
        {
            s = _s;
            Point = pt;
            k = _k;
            hdg = _hdg;
        }
    }

    /// <summary>
    /// A plan-view curve starting at s = GetStartS(); DiscretisePath offsets its points to the left
    /// by widthOffset, DiscretiseCenter gives the curve itself.
    /// </summary>
    public interface ICurve2d
    {
        double GetStartS();
        double GetLength();
        IEnumerable<CurvePoint2d> DiscretiseCenter(double sStart, double sEnd, double ds);
        IEnumerable<CurvePoint2d> DiscretisePath(double sStart, double sEnd, double ds, ICurve1d widthOffset);
    }

    public class PiecewiseCurve2d : ICurve2d
    {
        /// <summary>
        /// Sorted by start s only in the constructor; entries added later keep their insertion
        /// order.
        /// </summary>
        public List<ICurve2d> Curves = new List<ICurve2d>();

        public PiecewiseCurve2d(IEnumerable<ICurve2d> curves)
        {
            Curves.AddRange(curves.OrderBy(x => x.GetStartS()));
            if (Curves.Count == 0)
            {
                throw new ArgumentException("Piecewise must contain at least one curve.");
            }
        }

        public IEnumerable<CurvePoint2d> DiscretiseCenter(double sStart, double sEnd, double ds)
        {
            // A null width offset is passed on, and each segment treats it as zero offset.
            return DiscretisePath(sStart, sEnd, ds, null);
        }

        public IEnumerable<CurvePoint2d> DiscretisePath(double sStart, double sEnd,
            double ds, ICurve1d widthOffset)
        {
            List<CurvePoint2d> output = new List<CurvePoint2d>();
            foreach (ICurve2d c in Curves)
            {
                // Clip [sStart, sEnd] to this segment's [start, start + length]; segments with no
                // overlap are skipped below. Adjacent segments can each emit a point at their
                // shared s.
                double localSStart = Math.Max(sStart, c.GetStartS());
                double localSEnd = Math.Min(sEnd, c.GetStartS() + c.GetLength());

                if (localSStart > localSEnd)
                    continue;

                output.AddRange(c.DiscretisePath(localSStart,
                    localSEnd, ds, widthOffset));
            }

            return output;
        }

        public double GetLength()
        {
            // Measured from the first start to the last end, so any gap between segments counts as
            // length.
            return Curves.Last().GetStartS() + Curves.Last().GetLength() - Curves.First().GetStartS();
        }

        public double GetStartS()
        {
            return Curves[0].GetStartS();
        }
    }

    /// <summary>
    /// Starts at (x, y) with heading hdg at s, and its curvature runs linearly from curvStart to
    /// curvEnd over length.
    /// </summary>
    public class Clothoid2d : ICurve2d
    {
        public double s;
        public double x;
        public double y;
        public double hdg;
        public double length;
        public double curvStart;
        public double curvEnd;

        public double GetStartS()
        {
            return s;
        }

        public double GetLength()
        {
            return length;
        }

        public IEnumerable<CurvePoint2d> DiscretiseCenter(double sStart, double sEnd, double ds)
        {
            return DiscretisePath(sStart, sEnd, ds, null);
        }

        public IEnumerable<CurvePoint2d> DiscretisePath(double sStart, double sEnd,
            double ds, ICurve1d widthOffset)
        {
            if (widthOffset == null)
            {
                // An all-zero cubic gives zero offset, so points lie on the curve itself.
                widthOffset = new Cubic1d(0, 0, 0, 0, 0);
            }

            // The curvature rate is the curvature change over the length; for example curvStart 0,
            // curvEnd 0.02 and length 100 give 0.0002 per unit of s.
            ClothoidIntegrator integrator =
                new ClothoidIntegrator(x, y, s, hdg, curvStart,
                    (curvEnd - curvStart) / length);

            // Substeps are ds/100 and only every hundredth is emitted, so output points are about
            // ds apart; ds 1 gives substeps of 0.01.
            ds /= 100;
            // Integration always restarts at the segment start, so reaching a late sStart costs
            // one substep per hundredth of ds.
            while (integrator.s < sStart - ds)
            {
                integrator.Step(ds);
            }

            // This last step may be short or negative, so sampling begins exactly at sStart.
            integrator.Step(sStart - integrator.s);

            int i = 0;
            while (integrator.s < sEnd - ds)
            {
                // i is 0 on the first pass, so the point at sStart is emitted when the loop runs
                // at all.
                if (i % 100 == 0)
                {
                    var perpendicular = dvec2.FromAngle(integrator.hdg + Math.PI / 2.0);
                    yield return new CurvePoint2d(integrator.s,
                        integrator.c +
                        perpendicular * widthOffset.GetVal(integrator.s),
                        integrator.k, integrator.hdg);
                }

                integrator.Step(ds);
                ++i;
            }

            // Adds an exact point at sEnd unless nothing was sampled (i is 0, as when sEnd - ds is
            // not above sStart) or the loop ended one substep after emitting a point.
            if (i % 100 != 1 && i != 0)
            {
                integrator.Step(sEnd - integrator.s);

                var perpendicular = dvec2.FromAngle(integrator.hdg + Math.PI / 2.0);
                yield return new CurvePoint2d(integrator.s,
                    integrator.c +
                    perpendicular * widthOffset.GetVal(integrator.s),
                    integrator.k, integrator.hdg);
            }
        }

        /// <summary>
        /// Carries s, position, heading and curvature of the current point, starting from the
        /// segment's start values.
        /// </summary>
        class ClothoidIntegrator
        {
            public double s;
            public double hdg;
            public double k;
            public dvec2 c;

            public readonly double dkds;

            public ClothoidIntegrator(double x, double y,
                double _s, double _hdg, double k0, double _dkds)
            {
                s = _s;
                hdg = _hdg;
                k = k0;
                c = new dvec2(x, y);
                dkds = _dkds;
            }

            /// <summary>
            /// Order matters: position uses the old heading and curvature, and heading uses the old
            /// curvature before k is advanced. Position moves ds along the heading at mid-step, and
            /// heading gains the integral of curvature over the step. With k 0.01, dkds 0 and ds
            /// 0.1, the chord points 0.0005 rad off hdg and hdg grows by 0.001.
            /// </summary>
            public void Step(double ds)
            {
                s += ds;
                c += dvec2.FromAngle(hdg + 0.5 * ds * k) *
                     ds;
                hdg += ds * (k + 0.5 * ds * dkds);
                k += ds * dkds;
            }
        }
    }
}
