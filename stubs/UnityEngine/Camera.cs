// Stand-in for Unity's Camera: an orthographic camera looking along +z, unrotated, as this 2D game
// uses it. Camera.main is the first active, enabled camera tagged "MainCamera".
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public static Camera main
		{
			get
			{
				foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		/// <summary>Screen pixels (origin bottom left) to world: orthographicSize is half the screen height.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(
				p.x + (position.x - Screen.width * 0.5f) * unitsPerPixel,
				p.y + (position.y - Screen.height * 0.5f) * unitsPerPixel,
				p.z + position.z);
		}
	}
}
