// Stand-in of ScriptHookVDotNet v3's GTA.Math for running ArmorKit outside the game: only the
// vector members ArmorKit calls.
using System;
using System.Globalization;

namespace GTA.Math
{
    public struct Vector3
    {
        static readonly Random random = new Random();

        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero => new Vector3();

        public float DistanceTo(Vector3 position) => (position - this).Length();

        public float DistanceTo2D(Vector3 position) => new Vector3(position.X - X, position.Y - Y, 0f).Length();

        float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

        /// <summary>A point at the given distance from this one, in a random direction on the ground plane.</summary>
        public Vector3 Around(float distance)
        {
            double angle = random.NextDouble() * 2 * System.Math.PI;
            return this + new Vector3((float)System.Math.Cos(angle), (float)System.Math.Sin(angle), 0f) * distance;
        }

        public static Vector3 Lerp(Vector3 start, Vector3 end, float amount) => start + (end - start) * amount;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3 operator *(Vector3 a, float scale) => new Vector3(a.X * scale, a.Y * scale, a.Z * scale);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:0.##},{1:0.##},{2:0.##}", X, Y, Z);
    }
}
