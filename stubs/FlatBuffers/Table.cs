// Stands in for FlatBuffers' old (1.x, class-style) C# runtime: Table, the base class of the generated table
// classes (src/BT_DB, src/FB_BT_SAVE). Its helpers hand on to the package's Google.FlatBuffers.Table.
namespace FlatBuffers
{
	public abstract class Table
	{
		protected int bb_pos;
		protected ByteBuffer bb;

		private Google.FlatBuffers.Table At { get { return new Google.FlatBuffers.Table(bb_pos, bb); } }

		// Position of a field in this table's data, or 0 when the field is absent.
		protected int __offset(int vtableOffset) { return At.__offset(vtableOffset); }

		protected int __indirect(int offset) { return At.__indirect(offset); }

		protected string __string(int offset) { return At.__string(offset); }

		protected int __vector_len(int offset) { return At.__vector_len(offset); }

		protected int __vector(int offset) { return At.__vector(offset); }

		protected System.ArraySegment<byte>? __vector_as_arraysegment(int offset) { return At.__vector_as_arraysegment(offset); }

		protected static bool __has_identifier(ByteBuffer bb, string ident) { return Google.FlatBuffers.Table.__has_identifier(bb, ident); }
	}
}
