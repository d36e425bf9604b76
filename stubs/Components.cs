// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.UI): Camera with
// perspective and orthographic projection, Renderer, Material, BoxCollider and Physics.Raycast,
// TextMesh, Texture2D and the UI Text. Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The enabled camera on the object tagged "MainCamera".
		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		public static Camera[] allCameras
		{
			get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); }
		}

		// Half the width and height of the view at depth z.
		Vector2 HalfSize(float z)
		{
			float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Vector2(h * rect.width * Screen.width / (rect.height * Screen.height), h);
		}

		Vector3 ScreenToViewport(Vector3 p)
		{
			return new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width), (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector2 h = HalfSize(p.z);
			return transform.position + transform.rotation * new Vector3((p.x * 2 - 1) * h.x, (p.y * 2 - 1) * h.y, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewport(p)); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = HalfSize(l.z);
			float vx = (l.x / h.x + 1) / 2, vy = (l.y / h.y + 1) / 2;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, l.z);
		}

		// The ray starts on the near plane.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 v = ScreenToViewport(p);
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		internal Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		Material mat;

		public Material material
		{
			get { return mat ?? (mat = new Material(gameObject.name)); }
			set { mat = value; }
		}

		// A unit box scaled by the transform.
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		internal override Component Clone()
		{
			Renderer r = (Renderer)MemberwiseClone();
			if(mat != null) r.mat = new Material(mat.name) { color = mat.color };
			return r;
		}
	}

	public class Collider : Component
	{
	}

	// A unit box scaled and turned by the transform.
	public class BoxCollider : Collider
	{
		internal bool Raycast(Ray ray, out float distance)
		{
			distance = 0;
			Vector3 s = transform.lossyScale;
			if(Math.Abs(s.x * s.y * s.z) < 1e-9f) return false;
			Quaternion inv = Quaternion.Inverse(transform.rotation);
			Vector3 o = inv * (ray.origin - transform.position);
			Vector3 d = inv * ray.direction;
			float[] oa = { o.x / s.x, o.y / s.y, o.z / s.z };
			float[] da = { d.x / s.x, d.y / s.y, d.z / s.z };
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			for(int i = 0; i < 3; i++)
			{
				if(Math.Abs(da[i]) < 1e-9f)
				{
					if(oa[i] < -0.5f || oa[i] > 0.5f) return false;
					continue;
				}
				float t1 = (-0.5f - oa[i]) / da[i], t2 = (0.5f - oa[i]) / da[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			// A ray that starts inside the box does not hit it, as in Unity.
			if(tmin > tmax || tmin < 0) return false;
			distance = tmin;
			return true;
		}
	}

	public static class Physics
	{
		// The nearest box collider of an active object that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach(BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>())
			{
				if(box.Raycast(ray, out float d) && d <= maxDistance && (!hit || d < hitInfo.distance))
				{
					hit = true;
					hitInfo.collider = box;
					hitInfo.distance = d;
					hitInfo.point = ray.origin + ray.direction * d;
				}
			}
			return hit;
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Texture2D : Object
	{
		internal Texture2D(string name) { this.name = name; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
