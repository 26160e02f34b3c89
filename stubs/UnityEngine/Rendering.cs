// Stand-in for Unity's rendering types: Renderer, SpriteRenderer, Material and Sprite. Nothing is
// drawn; renderers keep the sprite and color the scripts set. Sprites and materials are blank
// placeholders.
namespace UnityEngine
{
	public class Material : Object
	{
		public void SetFloat(string name, float value) { }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
	}

	public class Renderer : Component
	{
		Material m_Material;

		/// <summary>The renderer's own material instance, made on first use as Unity does.</summary>
		public Material material
		{
			get { return m_Material ?? (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
