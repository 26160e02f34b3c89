// Stands in for FlatBuffers' old (1.x, class-style) C# runtime: ByteBuffer, the bytes a FlatBuffers table
// is read from. A thin adapter over Google.FlatBuffers.ByteBuffer (NuGet Google.FlatBuffers), which does the work.
namespace FlatBuffers
{
	public class ByteBuffer : Google.FlatBuffers.ByteBuffer
	{
		public ByteBuffer(byte[] buffer) : base(buffer) { }

		// The buffer a FlatBufferBuilder writes into.
		internal ByteBuffer(int size) : base(size) { }

		// The whole backing array (not a copy); the finished data starts at Position.
		public byte[] Data { get { return ToArraySegment(0, Length).Array; } }
	}
}
