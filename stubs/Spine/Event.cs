// Stand-in for the Spine runtime's Event and EventData: a named event keyed in an animation (e.g. "atk", the
// moment an attack hits), raised by AnimationState as the animation plays.
namespace Spine
{
	public class Event
	{
		public EventData Data { get; private set; }

		public Event(EventData data)
		{
			Data = data;
		}
	}

	public class EventData
	{
		public string Name { get; private set; }

		public EventData(string name)
		{
			Name = name;
		}
	}
}
