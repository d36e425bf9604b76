// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, with the scene graph that the host (Host.cs) runs. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed;
			bool bn = b is null || b.destroyed;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			// Only a GameObject can be copied in this stub; a component throws, unlike Unity,
			// which copies the component's object and returns the copy of the component.
			if(source == null) throw new ArgumentException("The Object you want to instantiate is null or not a GameObject.");
			GameObject clone = source.CloneTree(null);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.WakeTree();
			return clone;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if(obj != null) Host.ScheduleDestroy(obj, t); }

		public static Object[] FindObjectsOfType(Type type)
		{
			return Host.AllObjects().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
		}

		internal virtual void MarkDestroyed() { destroyed = true; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene = true;
		bool active = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Host.roots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			if(value) WakeTree();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			// While Host builds a scene, Awake waits until the scene is built, unlike Unity, which
			// calls Awake inside AddComponent on an active object.
			if(!Host.Building) WakeTree();
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		// Finds an active object by name, or by a path from a root ("A/B").
		public static GameObject Find(string name)
		{
			GameObject found;
			if(name.Contains('/'))
			{
				string[] parts = name.Split(new[] { '/' }, 2);
				GameObject root = Host.roots.FirstOrDefault(g => g.name == parts[0]);
				Transform t = root == null ? null : root.transform.Find(parts[1]);
				found = t == null ? null : t.gameObject;
			}
			else
			{
				found = Host.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			}
			return found != null && found.activeInHierarchy ? found : null;
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = MonoBehaviour.FindMethod(script.GetType(), methodName);
				if(m == null) continue;
				received = true;
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				Host.Call(script, m, args);
			}
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		internal GameObject CloneTree(Transform parent)
		{
			GameObject g = new GameObject(name);
			g.tag = tag;
			g.active = active;
			g.transform.localPosition = transform.localPosition;
			g.transform.localRotation = transform.localRotation;
			g.transform.localScale = transform.localScale;
			if(parent != null) g.transform.SetParentLocal(parent);
			foreach(Component c in components)
			{
				if(c is Transform) continue;
				Component copy = c.Clone();
				copy.gameObject = g;
				g.components.Add(copy);
			}
			foreach(Transform child in transform.children.ToList()) child.gameObject.CloneTree(g.transform);
			return g;
		}

		// Awake for the scripts of this object and its children that are active and not yet awake.
		internal void WakeTree()
		{
			if(!activeInHierarchy) return;
			foreach(MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.Wake();
			foreach(Transform child in transform.children.ToList()) child.gameObject.WakeTree();
		}

		internal override void MarkDestroyed()
		{
			base.MarkDestroyed();
			foreach(Component c in components) c.MarkDestroyed();
			foreach(Transform child in transform.children) child.gameObject.MarkDestroyed();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

		// A copy for a clone of the object; the stand-in's own components keep their settings.
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal bool awake;
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		// A script's copy gets its own fresh fields, with the public (inspector) fields copied over.
		internal override Component Clone()
		{
			Component copy = (Component)Activator.CreateInstance(GetType(), true);
			// Only public fields carry over, unlike Unity, which also copies private fields marked
			// SerializeField. Values are assigned as they are, so a field that points at the
			// original's child still points there, where Unity would point it at the clone's
			// child.
			foreach(FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(copy, f.GetValue(this));
			return copy;
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if(!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for(Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal void Invoke(string callback)
		{
			MethodInfo m = FindMethod(GetType(), callback);
			if(m != null && m.GetParameters().Length == 0) Host.Call(this, m, null);
		}

		internal void Wake()
		{
			if(awake || destroyed) return;
			awake = true;
			Invoke("Awake");
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Quaternion localRot = Quaternion.identity;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// The world pose is kept.
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParentLocal(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		internal void SetParentLocal(Transform value)
		{
			if(parentTransform != null) parentTransform.children.Remove(this);
			else Host.roots.Remove(gameObject);
			parentTransform = value;
			if(value != null) value.children.Add(this);
			else if(gameObject.inScene) Host.roots.Add(gameObject);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value.Normalized(); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRot * Quaternion.Euler(eulers); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Finds a child by name or path; inactive children too.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach(string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if(t == null) return null;
			}
			return t;
		}
	}
}
