// Stand-in for Unity's UnityEngine.UI.LayoutElement: keeps the preferred width (-1: not set). No layout
// is computed.
namespace UnityEngine.UI
{
	public class LayoutElement : MonoBehaviour
	{
		float m_PreferredWidth = -1f;

		public virtual float preferredWidth
		{
			get { return m_PreferredWidth; }
			set { m_PreferredWidth = value; }
		}
	}
}
