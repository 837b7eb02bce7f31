// Stand-in for UnityEngine.Physics, Collider, BoxCollider and RaycastHit (Unity engine): a ray is tested against
// the enabled box colliders of active objects (each box in its object's own space); the nearest hit wins.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	public struct RaycastHit
	{
		internal Collider m_collider;

		public Collider collider { get { return m_collider; } }

		public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float fBest = float.MaxValue;
			foreach (GameObject go in EngineRuntime.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_lstComponents)
				{
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled || box.m_bDestroyed)
						continue;
					float fDist;
					if (HitBox(ray, box, out fDist) && fDist < fBest)
					{
						fBest = fDist;
						hitInfo.m_collider = box;
					}
				}
			}
			return hitInfo.m_collider != null;
		}

		// Slab test in the box's local space; fDist is measured along the ray in world units.
		private static bool HitBox(Ray ray, BoxCollider box, out float fDist)
		{
			fDist = 0f;
			Transform t = box.transform;
			Vector3 o = t.InverseTransformPoint(ray.m_origin);
			Vector3 p = t.InverseTransformPoint(ray.m_origin + ray.m_direction);
			Vector3 d = p - o;
			Vector3 min = box.center - box.size * 0.5f;
			Vector3 max = box.center + box.size * 0.5f;
			float tMin = 0f;
			float tMax = float.MaxValue;
			float[] arrO = { o.x, o.y, o.z };
			float[] arrD = { d.x, d.y, d.z };
			float[] arrMin = { min.x, min.y, min.z };
			float[] arrMax = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(arrD[i]) < 1e-8f)
				{
					if (arrO[i] < arrMin[i] || arrO[i] > arrMax[i])
						return false;
					continue;
				}
				float t1 = (arrMin[i] - arrO[i]) / arrD[i];
				float t2 = (arrMax[i] - arrO[i]) / arrD[i];
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			fDist = tMin;
			return true;
		}
	}
}
