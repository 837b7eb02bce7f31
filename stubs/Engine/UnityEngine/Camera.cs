// Stand-in for UnityEngine.Camera (Unity engine): projection between world, viewport (0..1, origin bottom-left)
// and screen pixels, perspective or orthographic, looking down the camera's +z. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public Color backgroundColor { get; set; }

		// The camera draws to the whole screen.
		public int pixelWidth { get { return Screen.width; } }

		public int pixelHeight { get { return Screen.height; } }

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineRuntime.SceneObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera cam = go.FindComponent(typeof(Camera)) as Camera;
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		private float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		private float HalfHeight(float fDepth)
		{
			return orthographic ? orthographicSize : fDepth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float fHalfH = HalfHeight(local.z);
			if (fHalfH == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			float fHalfW = fHalfH * Aspect;
			return new Vector3(0.5f + 0.5f * local.x / fHalfW, 0.5f + 0.5f * local.y / fHalfH, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float fHalfH = HalfHeight(position.z);
			float fHalfW = fHalfH * Aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * fHalfW, (position.y - 0.5f) * 2f * fHalfH, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(origin, transform.forward);
			}
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			// The perspective ray here starts at the camera's position, whereas Unity starts it on
			// the near clip plane; the direction is the same.
			return new Ray(transform.position, far - transform.position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}

	/// <summary>
	/// Unlike Unity's Ray, this stub has no public origin, direction or constructor, so game code
	/// can neither read nor build one.
	/// </summary>
	public struct Ray
	{
		internal Vector3 m_origin;
		internal Vector3 m_direction;

		internal Ray(Vector3 origin, Vector3 direction)
		{
			m_origin = origin;
			m_direction = direction.normalized;
		}
	}
}
