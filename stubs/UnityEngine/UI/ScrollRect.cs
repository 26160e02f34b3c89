// Stand-in for Unity's UnityEngine.UI.ScrollRect: answers its content (the child RectTransform the
// scripts move). No scrolling is simulated. A Unity scroll view always has its content child, so one
// is made when none was set.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		RectTransform m_Content;

		public RectTransform content
		{
			get
			{
				if (m_Content == null)
				{
					var go = new GameObject("Content");
					go.transform.SetParent(transform);
					m_Content = (RectTransform)go.transform;
				}
				return m_Content;
			}
			set { m_Content = value; }
		}
	}
}
