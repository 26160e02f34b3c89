// Stands in for FlatBuffers' old (1.x, class-style) C# runtime: Struct, the base class of the generated struct
// classes (src/BT_DB, src/FB_BT_SAVE), which read their fields straight from bb at bb_pos.
namespace FlatBuffers
{
	public abstract class Struct
	{
		protected int bb_pos;
		protected ByteBuffer bb;
	}
}
