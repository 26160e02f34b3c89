// Stand-in for Unity's UnityEngine.UI.Image: keeps its sprite and fill amount (0..1, as Unity clamps it).
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		Sprite m_Sprite;
		float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}
	}
}
