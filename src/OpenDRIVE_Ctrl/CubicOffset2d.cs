using GlmSharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OpenDRIVE_Ctrl
{
    /// <summary>
    /// Road geometry whose lateral offset v is a cubic in the distance u along a straight baseline
    /// through (x, y) at heading hdg. It is discretised by stepping u and adding up chord lengths
    /// to get s.
    /// </summary>
    public class CubicOffset2d : ICurve2d
    {
        public double s;        // This is the offset in s-coordinates for the curve
        public double x;         // The anchor point of the curve in xy-coordinates
        public double y;         // The anchor point of the curve in xy-coordinates
        public double hdg;       // The heading of the curve at the anchor point

        public double length;   // Length of the curve
        
        public double a;        // Constant value
        public double b;  // Linear coefficient
        public double c;  // Quadratic coefficient
        public double d; // Cubic coefficient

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

        /// <summary>
        /// Returns points about du apart in s, offset sideways by widthOffset evaluated at each
        /// point's s. A null widthOffset gives the centre line.
        /// </summary>
        public IEnumerable<CurvePoint2d> DiscretisePath(double sStart, double sEnd, double du, ICurve1d widthOffset)
        {
            if (widthOffset is null)
                widthOffset = new Cubic1d(0,0,0,0,0);

            var integrator = new CubicOffsetIntegrator(x, y, s, hdg, a, b, c, d);
            // Integration runs at 1/100 of the output spacing, and only every 100th step is
            // returned. For du = 1 the loop steps u by 0.01 and yields a point after each 100
            // steps.
            du /= 100;
            // Advance until within one step of sStart, then close the gap with a single step. That
            // step is measured in u, so the landing s only approximates sStart.
            while (integrator.s < sStart - du)
            {
                integrator.Step(du);
            }
            integrator.Step(sStart - integrator.s);

            int i = 0;
            // Stopping one step short of sEnd leaves room for the exact closing step below.
            while ((integrator.s < sEnd - du))
            {
                if (i % 100 == 0)
                {
                    yield return new CurvePoint2d(integrator.s, integrator.pt + integrator.GetLeft() * widthOffset.GetVal(integrator.s), integrator.GetCurvature(), integrator.u);
                }
                i++;
                integrator.Step(du);
            }
            // Adds the closing point at sEnd. When the loop never ran (i == 0), no point is
            // produced at all.
            if (i % 100 != 1 && i != 0)
            {
                integrator.Step(sEnd - integrator.s);
                // The closing step is sized in u but the check is in s. A tolerance above 1 mm is
                // logged rather than thrown, and the point is still returned.
                if (Math.Abs(integrator.s - sEnd) > 0.001)
                    LoggingClass.logger.Error("Poor integration accuracy.");
                yield return new CurvePoint2d(integrator.s, integrator.pt + integrator.GetLeft() * widthOffset.GetVal(integrator.s), integrator.GetCurvature(), integrator.u);
            }
        }

        /// <summary>
        /// Holds the running state. u is the baseline parameter, v is the offset from it, and s
        /// accumulates chord lengths from the start s.
        /// </summary>
        private class CubicOffsetIntegrator
        {
            public double s;            // The integrated distance moved along the road from start to end
            public dvec2 startPt;
            public dvec2 pt;
            public dvec2 udir;   // The direction of parameter increase in local coordinate system
            public dvec2 vdir;   // The direction of parameter increase in local coordinate system
            public double u;
            public double v;

            public double a, b, c, d;

            public CubicOffsetIntegrator(double x, double y, double _s, double hdg, double _a, double _b, double _c, double _d)
            {
                s = _s;

                startPt = new dvec2(x, y);
                
                a = _a;
                b = _b;
                c = _c;
                d = _d;
            
                udir = dvec2.FromAngle(hdg);
                vdir = dvec2.FromAngle(hdg + 0.5 * Math.PI);
                // The curve starts at u = 0, offset a from the anchor.
                pt = startPt + vdir * a;
            }

            public void Step(double du)
            {
                u += du;
                v = d * u * u * u + c * u * u + b * u + a;

                var newPt = startPt + udir * u + vdir * v;
                s += (newPt - pt).Norm;
                pt = newPt;
            }

            public double GetCurvature()
            {
                // Curvature of v(u): v'' / (1 + v'^2)^(3/2).
                double dvdu = 3 * d * u * u + 2 * c * u + b;
                return (6 * d * u + 2 * c) / Math.Pow(1 + dvdu * dvdu, 1.5);
            }
            /// <summary>
            /// Unit normal to the tangent (1, dv/du), rotated a quarter turn counter-clockwise, so
            /// it points to the left of travel.
            /// </summary>
            public dvec2 GetLeft()
            {
                var dvdp = udir + vdir * (3 * d * u * u + 2 * c * u + b);

                return new dvec2(-dvdp.y, dvdp.x).Normalized;
            }
        }
    }
}
