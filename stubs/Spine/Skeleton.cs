// Stand-in for the Spine runtime's Skeleton. There is no skeleton data (art) here, so every skeleton has
// the same stand-in bones that the game looks up: "hp" (where the HP bar sits), "rp" (where a ranged shot
// starts) and "core"; any other bone (e.g. "shield", "sp1") is absent (null), which the game allows.
// FlipX and the tint colour (r, g, b, a) are kept as set.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		private readonly Dictionary<string, Bone> m_bones = new Dictionary<string, Bone>();

		public bool FlipX { get; set; }
		public float r = 1f, g = 1f, b = 1f, a = 1f;

		public Skeleton()
		{
			AddBone("hp", 0f, 120f);
			AddBone("rp", 40f, 60f);
			AddBone("core", 0f, 50f);
		}

		private void AddBone(string name, float x, float y)
		{
			m_bones.Add(name, new Bone(name, x, y));
		}

		public Bone FindBone(string boneName)
		{
			Bone bone;
			m_bones.TryGetValue(boneName, out bone);
			return bone;
		}

		public void SetColor(Color color)
		{
			r = color.r;
			g = color.g;
			b = color.b;
			a = color.a;
		}
	}
}
