// Stands in for UnityEngine.Random: a seedable xorshift128 generator, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static uint s_x, s_y, s_z, s_w;

		static Random() { InitState(0); }

		public static void InitState(int seed)
		{
			s_x = (uint)seed;
			s_y = s_x * 1812433253u + 1u;
			s_z = s_y * 1812433253u + 1u;
			s_w = s_z * 1812433253u + 1u;
		}

		static uint Next()
		{
			uint t = s_x ^ (s_x << 11);
			s_x = s_y; s_y = s_z; s_z = s_w;
			s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
			return s_w;
		}

		/// <summary>In [0, 1], both ends included.</summary>
		public static float value { get { return (Next() & 0x7FFFFF) / (float)0x7FFFFF; } }

		/// <summary>min inclusive, max exclusive; min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return min + (int)(Next() % (uint)((long)max - min));
		}

		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
