// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: the base of Text and Image.
// Nothing is drawn; a graphic keeps its color and answers its RectTransform.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		Color m_Color = Color.white;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
