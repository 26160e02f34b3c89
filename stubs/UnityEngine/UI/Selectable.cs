// Stand-in for Unity's UnityEngine.UI.Selectable (the base of Button, Toggle and Slider) with its
// ColorBlock and SpriteState. Transitions are not drawn; a selectable keeps what the scripts set.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		bool m_Interactable = true;
		ColorBlock m_Colors = ColorBlock.defaultColorBlock;
		SpriteState m_SpriteState;
		Image m_Image;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public ColorBlock colors
		{
			get { return m_Colors; }
			set { m_Colors = value; }
		}

		public SpriteState spriteState
		{
			get { return m_SpriteState; }
			set { m_SpriteState = value; }
		}

		/// <summary>
		/// The target graphic. A Unity button's is the Image on its own object, so that Image is
		/// answered, added if the object has none yet.
		/// </summary>
		public Image image
		{
			get
			{
				if (m_Image == null)
				{
					m_Image = GetComponent<Image>();
					if (m_Image == null)
						m_Image = gameObject.AddComponent<Image>();
				}
				return m_Image;
			}
			set { m_Image = value; }
		}

		public virtual bool IsInteractable()
		{
			return m_Interactable;
		}

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}

	public struct ColorBlock
	{
		public Color pressedColor { get; set; }
		public Color disabledColor { get; set; }

		public static ColorBlock defaultColorBlock
		{
			get
			{
				var c = new ColorBlock();
				c.pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f);
				c.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
				return c;
			}
		}
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}
}
