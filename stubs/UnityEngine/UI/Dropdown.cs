// Stand-in for Unity's UnityEngine.UI.Dropdown: the index of the option picked (the host's `type` sets it).
namespace UnityEngine.UI
{
	public class Dropdown : Selectable
	{
		int m_Value;

		public int value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
	}
}
