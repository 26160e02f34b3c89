// Stand-in for Unity's UnityEngine.UI.InputField: the text typed in (the host sets it).
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}
	}
}
