/*
 * Small 3D vector helpers: a squared norm, a length built on it, a cross product, an unsigned
 * angle and a signed angle. Both angle methods use csl_crossProduct. csl_signed_angle also calls
 * csl_angle, so its cross product is computed twice.
 */
using System;

namespace OpenDRIVE_Ctrl
{
    class MathUtilities
    {
        /// <summary>
        /// Returns the squared length, summing v[0..n-1]; for example, (3,4) with n=2 gives 25. v
        /// needs at least n elements.
        /// </summary>
        public double csl_magnitude(double[] v, int n)
        {
            double sq = 0.0;

            for (int i = 0; i < n; i++)
            {
                sq = sq + (v[i] * v[i]);
            }

            return (sq);
        }

        /* --------------------------------------------------------------------- */
        /* --- Length of Vector ---------------------------------------------- */
        /* --------------------------------------------------------------------- */
        public double csl_length(double[] v, int n)
        {
            double length;

            // Square root of the squared sum; for example, 25 becomes 5.
            length = Math.Sqrt(this.csl_magnitude(v, n));

            return (length);
        }

        /* --------------------------------------------------------------------- */
        /* --- Cross product ---------------------------------------------------*/
        /* --------------------------------------------------------------------- */
        public void csl_crossProduct(double[] x, double[] y, double[] z)
        {
            // z must hold three elements and must not be the same array as x or y, since each z
            // component is written while later ones still read x and y.
            z[0] = x[1] * y[2] - x[2] * y[1];
            z[1] = x[2] * y[0] - x[0] * y[2];
            z[2] = x[0] * y[1] - x[1] * y[0];
        }

        /* --------------------------------------------------------------------- */
        /* --- Angle between vectors ------------------------------------------- */
        /* --------------------------------------------------------------------- */
        public double csl_angle(double[] v_1, double[] v_2)
        {
            double[] cross = new double[3];
            /* cross product of 2 vectors */
            this.csl_crossProduct(v_1, v_2, cross);

            double dot = 0;
            for (int i = 0; i < 3; i++)
                dot += v_1[i] * v_2[i];
            /* angle between vectors 0 .. PI */
            double angleBetweenVectors = Math.Atan2(this.csl_length(cross, 3), dot);

            return angleBetweenVectors;
        }
        public double csl_signed_angle(double[] v_1, double[] v_2, double[] n)
        {
            double[] cross = new double[3];
            /* cross product of 2 vectors */
            this.csl_crossProduct(v_1, v_2, cross);

            /* scalar product = scalar projection of cross product on signed 
             *             surface normal = component parallel to normal */
            double scalar = n[0] * cross[0] + n[1] * cross[1] + n[2] * cross[2];

            /* angle between vectors 0 .. PI */
            double angleBetweenVectors = this.csl_angle(v_1, v_2);

            // A zero scalar counts as positive. With n=(0,0,1), going from (1,0,0) to (0,1,0)
            // gives +π/2; swapping the vectors gives −π/2.
            if (scalar >= 0)
            {
                return angleBetweenVectors;
            }
            else
            {
                return -angleBetweenVectors;
            }

        }
    }
}
