/*
 * Turns a parametric cubic curve, where u(p) and v(p) are cubic polynomials in a local frame
 * anchored at (x, y) and rotated by hdg, into CurvePoint2d samples spaced by arc length.
 * DiscretisePath drives a private integrator that advances p in small distance sub-steps and adds
 * each chord length to a running s that starts at this curve's start s. A sample is taken every
 * hundredth sub-step. Each sample holds the position, shifted along the left normal by the width
 * offset, plus the curvature and the current u. The integrator holds all changing state, so each
 * call builds a fresh one.
 */
using GlmSharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    public class CubicParametric2d : ICurve2d
    {
        public double s;        // This is the offset in s-coordinates for the curve
        public double x;         // The anchor point of the curve in xy-coordinates
        public double y;         // The anchor point of the curve in xy-coordinates
        public double hdg;       // The heading of the curve at the anchor point

        public double length;   // Length of the curve

        public double au;        // Constant value
        public double bu;  // Linear coefficient
        public double cu;  // Quadratic coefficient
        public double du; // Cubic coefficient

        public double av;        // Constant value
        public double bv;  // Linear coefficient
        public double cv;  // Quadratic coefficient
        public double dv; // Cubic coefficient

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

        public IEnumerable<CurvePoint2d> DiscretisePath(double sStart, double sEnd, double ds, ICurve1d widthOffset)
        {
            if (widthOffset is null)
                widthOffset = new Cubic1d(0, 0, 0, 0, 0);

            // The integrator starts at p = 0 with s set to this curve's start s, so sStart and
            // sEnd are absolute values on the same scale.
            var integrator = new CubicParametricIntegrator(x, y, s, hdg, au, bu, cu, du, av, bv, cv, dv);
            // For ds = 1 each sub-step covers about 0.01, and points are yielded at i = 0, 100,
            // 200, so they are roughly 1 apart in s.
            ds /= 100;
            while (integrator.s < sStart - ds)
            {
                integrator.Step(ds);
            }
            // A single step of the remaining gap lands s on or near sStart. The landing is
            // approximate because Step converts distance to p using the derivative at the current
            // p.
            integrator.Step(sStart - integrator.s);

            int i = 0;
            while ((integrator.s < sEnd - ds))
            {
                if (i % 100 == 0)
                {
                    yield return new CurvePoint2d(integrator.s, integrator.pt + integrator.GetLeft() * widthOffset.GetVal(integrator.s), integrator.GetCurvature(), integrator.Calc_u());
                }
                i++;
                integrator.Step(ds);
            }
            // If no sub-steps ran (i is 0), nothing is yielded at all. If i % 100 is 1, the last
            // yielded point lies one sub-step before the exit, so the end point is skipped.
            if (i % 100 != 1 && i != 0)
            {
                integrator.Step(sEnd - integrator.s);
                // A miss of more than 0.001 is logged, but the point is still yielded.
                if (Math.Abs(integrator.s - sEnd) > 0.001)
                    LoggingClass.logger.Error("Poor integration accuracy.");
                yield return new CurvePoint2d(integrator.s, integrator.pt + integrator.GetLeft() * widthOffset.GetVal(integrator.s), integrator.GetCurvature(), integrator.Calc_u());
            }
        }

        private class CubicParametricIntegrator
        {
            public double s;            // The integrated distance moved along the road from start to end
            public readonly dvec2 startPt;
            public dvec2 pt;
            public readonly dvec2 udir;   // The direction of parameter increase in local coordinate system
            public readonly dvec2 vdir;   // The direction of parameter increase in local coordinate system
            public double p;            // The running value of the integration parameter

            private readonly double au, bu, cu, du;
            private readonly double av, bv, cv, dv;

            public CubicParametricIntegrator(double x, double y, double _s, double hdg, double _au, double _bu, double _cu, double _du, double _av, double _bv, double _cv, double _dv)
            {
                au = _au;
                bu = _bu;
                cu = _cu;
                du = _du;
                av = _av;
                bv = _bv;
                cv = _cv;
                dv = _dv;

                s = _s;

                startPt = new dvec2(x, y);
                udir = dvec2.FromAngle(hdg);
                vdir = dvec2.FromAngle(hdg + 0.5 * Math.PI);
                // The curve starts at p = 0, at (au, av) in the local frame.
                pt = startPt + udir * au + vdir * av;
            }

            public double Calc_u()
            {
                return au + bu * p + cu * p * p + du * p * p * p;
            }

            private double Calc_u(double p)
            {
                return au + bu * p + cu * p * p + du * p * p * p;
            }

            private double Calc_v(double p)
            {
                return av + bv * p + cv * p * p + dv * p * p * p;
            }

            private double Calc_dudp(double p)
            {
                return bu + 2 * cu * p + 3 * du * p * p;
            }
            private double Calc_dvdp(double p)
            {
                return  bv + 2 * cv * p + 3 * dv * p * p;
            }
            private double Calc_d2udp2(double p)
            {
                return 2 * cu + 6 * du * p;
            }
            private double Calc_d2vdp2(double p)
            {
                return  2 * cv + 6 * dv * p;
            }

            private double Calc_dsdp(double p)
            {
                return Math.Sqrt(Calc_dudp(p) * Calc_dudp(p) + Calc_dvdp(p) * Calc_dvdp(p));
            }

            public void Step(double ds)
            {
                // This is a first-order step. With bu = 2 and the other derivatives 0, Calc_dsdp
                // is 2, so a distance step of 0.01 moves p by 0.005. Where both derivatives are
                // zero, the division gives an infinite or NaN p.
                p += ds / Calc_dsdp(p);

                var newPt = startPt + udir * Calc_u(p) + vdir * Calc_v(p);
                // s grows by the straight chord between consecutive points rather than by ds, so
                // it follows the distance actually covered.
                s += (newPt - pt).Norm;
                pt = newPt;
            }

            public double GetCurvature()
            {
                double dudp = Calc_dudp(p);
                double dvdp = Calc_dvdp(p);
                double d2udp2 = Calc_d2udp2(p);
                double d2vdp2 = Calc_d2vdp2(p);
                // This is the signed curvature. The frame is only rotated, so the value holds in
                // world coordinates too. It is positive when the curve turns toward vdir, which is
                // hdg plus a quarter turn.
                return (dudp * d2vdp2 - dvdp * d2udp2) / Math.Pow(dudp * dudp + dvdp * dvdp, 3.0 / 2.0);
            }
            public dvec2 GetLeft()
            {
                dvec2 dvdp = udir * Calc_dudp(p) + vdir * Calc_dvdp(p);
                // The tangent is rotated a quarter turn counterclockwise, so a positive width
                // offset moves points to the left of travel.
                return new dvec2(-dvdp.y, dvdp.x).Normalized;
            }
        }
    }
}
