// Stand-in for the GlmSharp library: dvec2 and dvec3 with only the members the project calls.
using System;
using System.Runtime.Serialization;

namespace GlmSharp
{
    // Only the components are serialised.
    [DataContract]
    public struct dvec2
    {
        [DataMember] public double x;
        [DataMember] public double y;

        public dvec2(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public double Norm => Math.Sqrt(x * x + y * y);

        public dvec2 Normalized => this * (1.0 / Norm);

        /// <summary>
        /// The unit vector at the given angle (radians) from the x axis.
        /// </summary>
        public static dvec2 FromAngle(double angle)
        {
            return new dvec2(Math.Cos(angle), Math.Sin(angle));
        }

        public static dvec2 operator +(dvec2 a, dvec2 b) => new dvec2(a.x + b.x, a.y + b.y);

        public static dvec2 operator -(dvec2 a, dvec2 b) => new dvec2(a.x - b.x, a.y - b.y);

        public static dvec2 operator *(dvec2 a, double s) => new dvec2(a.x * s, a.y * s);
    }

    [DataContract]
    public struct dvec3
    {
        [DataMember] public double x;
        [DataMember] public double y;
        [DataMember] public double z;

        public dvec3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static double Distance(dvec3 a, dvec3 b)
        {
            double dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }
}
