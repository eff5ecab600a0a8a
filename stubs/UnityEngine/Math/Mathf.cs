// Stand-in for UnityEngine.Mathf and UnityEngine.Random: float maths helpers, gradient noise and random numbers.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public const float Epsilon = float.Epsilon;

        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        // 2D gradient (Perlin) noise in 0..1, repeating every 256 units.
        static readonly int[] perm = MakePerm();
        static int[] MakePerm()
        {
            var p = new int[512];
            var rnd = new System.Random(1);
            for (int i = 0; i < 256; i++)
                p[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = rnd.Next(i + 1), t = p[i];
                p[i] = p[j];
                p[j] = t;
            }
            Array.Copy(p, 0, p, 256, 256);
            return p;
        }
        static float Grad(int h, float x, float y)
        {
            double a = (h & 7) * Math.PI / 4;
            return (float)(Math.Cos(a) * x + Math.Sin(a) * y);
        }
        public static float PerlinNoise(float x, float y)
        {
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
            float xf = x - xi, yf = y - yi;
            xi &= 255;
            yi &= 255;
            float u = xf * xf * xf * (xf * (xf * 6 - 15) + 10), v = yf * yf * yf * (yf * (yf * 6 - 15) + 10);
            float n00 = Grad(perm[perm[xi] + yi], xf, yf), n10 = Grad(perm[perm[xi + 1] + yi], xf - 1, yf);
            float n01 = Grad(perm[perm[xi] + yi + 1], xf, yf - 1), n11 = Grad(perm[perm[xi + 1] + yi + 1], xf - 1, yf - 1);
            float n = n00 + (n10 - n00) * u + (n01 - n00 + (n11 - n01 - n10 + n00) * u) * v;
            // Clamped to 0..1 here, whereas Unity's PerlinNoise may return values slightly below 0
            // or above 1.
            return Clamp01(0.5f + n * 0.7071f);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Unity's Random can be reseeded with InitState; this one cannot, so its sequence cannot
        /// be repeated.
        /// </summary>
        static readonly System.Random rnd = new System.Random();

        // 0..1 inclusive.
        public static float value => (float)(rnd.Next(0x1000001) / (double)0x1000000);
        // min inclusive, max exclusive (min when max <= min).
        public static int Range(int min, int max) => max <= min ? min : rnd.Next(min, max);
        // Both ends inclusive; min may exceed max.
        public static float Range(float min, float max) => min + (max - min) * value;
    }
}
