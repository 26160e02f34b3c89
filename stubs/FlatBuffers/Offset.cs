// Stands in for FlatBuffers' old (1.x, class-style) C# runtime: the typed offsets a FlatBufferBuilder hands back
// (to a table or struct of class T, a vector, a string).
namespace FlatBuffers
{
	public struct Offset<T> where T : class
	{
		public int Value;
		public Offset(int value) { Value = value; }
	}

	public struct VectorOffset
	{
		public int Value;
		public VectorOffset(int value) { Value = value; }
	}

	public struct StringOffset
	{
		public int Value;
		public StringOffset(int value) { Value = value; }
	}
}
