// Stand-in for UnityEngine's Random: a seedable source of random numbers.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int lastSeed = Environment.TickCount;
		static System.Random source = new System.Random(lastSeed);

		public static int seed
		{
			get { return lastSeed; }
			set
			{
				lastSeed = value;
				source = new System.Random(value);
			}
		}

		public static float value { get { return (float)source.NextDouble(); } }

		/// <summary>
		/// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f)
						return p;
				}
			}
		}
	}
}
