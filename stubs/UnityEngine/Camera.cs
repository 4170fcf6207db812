// Stand-in for UnityEngine.Camera as the game calls it: an orthographic camera looking down +z, rotation ignored.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float aspectOverride; // 0: Screen.width / Screen.height

		public float aspect { get => aspectOverride > 0f ? aspectOverride : (float)Screen.width / Screen.height; set => aspectOverride = value; }

		// First enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
				{
					var c = o as Camera;
					if (c != null && c.enabled && c.gameObject.active && c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = 2f * orthographicSize;
			return transform.position + new Vector3((p.x / Screen.width - 0.5f) * h * aspect, (p.y / Screen.height - 0.5f) * h, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			float h = 2f * orthographicSize;
			return new Vector3((d.x / (h * aspect) + 0.5f) * Screen.width, (d.y / h + 0.5f) * Screen.height, d.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
	}
}
