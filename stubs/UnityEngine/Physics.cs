// Stand-in for UnityEngine.Physics raycasts the game calls: rays against the world bounding boxes of enabled colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				var c = o as Collider;
				if (c == null || !c.enabled || !c.gameObject.active || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				// A box flat in two or more axes (e.g. a collider sized to zero) is not hit; one flat axis is a quad.
				int flat = (b.extents.x <= 0f ? 1 : 0) + (b.extents.y <= 0f ? 1 : 0) + (b.extents.z <= 0f ? 1 : 0);
				// As Unity: a ray starting inside a collider does not hit it.
				if (flat >= 2 || !b.IntersectRay(ray, out float d) || d < 0f || d > distance) continue;
				hits.Add(new RaycastHit { collider = c, point = ray.GetPoint(d), distance = d });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
			=> RaycastAll(new Ray(origin, direction), distance, layerMask);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : default;
			return hits.Length > 0;
		}
	}
}
