// Stands in for FlatBuffers' old (1.x, class-style) C# runtime: FlatBufferBuilder, which writes a buffer back to
// front. A thin adapter over Google.FlatBuffers.FlatBufferBuilder (NuGet Google.FlatBuffers): the old names
// StartObject/EndObject, and the offset and buffer types of this namespace; Add*, Put*, Prep, Pad, StartVector,
// Finish and Offset are the package's own.
namespace FlatBuffers
{
	public class FlatBufferBuilder : Google.FlatBuffers.FlatBufferBuilder
	{
		// The builder grows this same ByteBuffer in place, so DataBuffer stays the one made here.
		public FlatBufferBuilder(int initialSize) : base(new ByteBuffer(initialSize)) { }

		public new ByteBuffer DataBuffer { get { return (ByteBuffer)base.DataBuffer; } }

		public void StartObject(int numfields) { StartTable(numfields); }

		public int EndObject() { return EndTable(); }

		public new VectorOffset EndVector() { return new VectorOffset(base.EndVector().Value); }

		public new StringOffset CreateString(string s) { return new StringOffset(base.CreateString(s).Value); }
	}
}
