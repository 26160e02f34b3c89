// Stand-in for the Spine runtime's Bone: a named point of a skeleton, at (x, y) from the skeleton's origin.
namespace Spine
{
	public class Bone
	{
		public string name { get; private set; }
		public float x { get; private set; }
		public float y { get; private set; }

		internal Bone(string name, float x, float y)
		{
			this.name = name;
			this.x = x;
			this.y = y;
		}
	}
}
