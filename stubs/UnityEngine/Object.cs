// Stand-in for the game engine (UnityEngine): Object, GameObject, Component, Behaviour and Transform, the scene tree
// the game's scripts live in. Instantiate deep-copies a hierarchy (delegates and events are not copied); Destroy
// takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName;
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;

		internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		/// <summary>False for null and for destroyed objects, as the engine's objects test.</summary>
		public static implicit operator bool(Object o) => Alive(o);
		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) { bool la = Alive(a), lb = Alive(b); return la && lb ? ReferenceEquals(a, b) : la == lb; }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !Alive(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		/// <summary>Copies a GameObject with its children and components (or the GameObject of a component, returning the copy
		/// of that component); fields pointing inside the copied hierarchy are pointed at the copies.</summary>
		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject g) return Cloner.Clone(g, out _);
			if (original is Component c)
			{
				Cloner.Clone(c.gameObject, out var map);
				return map[c];
			}
			var copy = (Object)original.MemberwiseCloneForEngine();
			copy.NewIdentity();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>Destroys the object at the end of the current frame (a GameObject with its children).</summary>
		public static void Destroy(Object obj) { if (Alive(obj)) Engine.QueueDestroy(obj); }
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
		/// <summary>Keeps the object's GameObject (and its children) when another level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (target is GameObject g) g.kept = true;
			else if (target is Component c && c.gameObject != null) c.gameObject.kept = true;
		}

		/// <summary>Every live T on an active object.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var l = new List<T>();
			foreach (var g in Engine.objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy) foreach (var c in g.components) if (c is T t && !c.destroyed) l.Add(t);
			return l.ToArray();
		}

		internal void NewIdentity() { id = ++lastId; destroyed = false; }
		internal object MemberwiseCloneForEngine() => MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		readonly Transform tr;

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>The collider on this object, or null.</summary>
		public Collider collider => GetComponent<Collider>();
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

		/// <summary>Activates or deactivates the object; behaviours get Awake/OnEnable or OnDisable as the hierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		/// <summary>The first T on this object or its active children, depth first.</summary>
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		/// <summary>Every T on this object and below, depth first; inactive objects only with includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool inactive, List<T> l)
		{
			if (!inactive && !g.activeInHierarchy) return;
			foreach (var c in g.components) if (c is T t && !c.destroyed) l.Add(t);
			foreach (var child in g.tr.children.ToArray()) Collect(child.gameObject, inactive, l);
		}

		/// <summary>Adds a new component; a behaviour on an active object gets Awake and OnEnable at once.</summary>
		public T AddComponent<T>() where T : Component
		{
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Engine.Attach(this, c);
			if (activeInHierarchy && c is MonoBehaviour mb) Engine.Wake(mb);
			return c;
		}

		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, null, false, options, false);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, value, true, options, false);

		/// <summary>The first active object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (var g in Engine.objects.ToArray()) if (!g.destroyed && g.activeInHierarchy && g.name == name) return g;
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

		public T GetComponent<T>() => go != null ? go.GetComponent<T>() : default;
		public T[] GetComponents<T>() => go != null ? go.GetComponents<T>() : new T[0];
		public T GetComponentInChildren<T>() => go != null ? go.GetComponentInChildren<T>() : default;
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go != null ? go.GetComponentsInChildren<T>(includeInactive) : new T[0];

		/// <summary>The component of that kind on the same object, or null.</summary>
		public Camera camera => GetComponent<Camera>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();

		public void SendMessage(string methodName) => Engine.Send(go, methodName, null, false, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(go, methodName, null, false, options, false);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(go, methodName, null, false, options, true);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		/// <summary>A disabled behaviour gets no Update; a MonoBehaviour gets OnEnable/OnDisable when this changes.</summary>
		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled == value) return; isEnabled = value; EnabledChanged(); }
		}
		internal virtual void EnabledChanged() { }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value.x, value.y, value.z); }
		public Matrix4x4 localToWorldMatrix => parentT == null ? Matrix4x4.TRS(lp, lr, ls) : parentT.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);
		public Vector3 position
		{
			get => parentT == null ? lp : parentT.localToWorldMatrix.MultiplyPoint(lp);
			set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lr : parentT.rotation * lr;
			set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		Vector3 lossyScale { get { if (parentT == null) return ls; Vector3 p = parentT.lossyScale; return new Vector3(p.x * ls.x, p.y * ls.y, p.z * ls.z); } }

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
		public Vector3 InverseTransformPoint(Vector3 p) => localToWorldMatrix.inverse.MultiplyPoint(p);
		/// <summary>Turns the object by angle degrees about axis, in its own space.</summary>
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => parentT;
			set
			{
				if (value == parentT) return;
				for (var t = value; t != null; t = t.parentT) if (t == this) return;
				Vector3 wp = position, wsc = lossyScale;
				Quaternion wr = rotation;
				bool was = go.activeInHierarchy;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = wp;
				rotation = wr;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				ls = new Vector3(ps.x != 0f ? wsc.x / ps.x : 0f, ps.y != 0f ? wsc.y / ps.y : 0f, ps.z != 0f ? wsc.z / ps.z : 0f);
				if (was != go.activeInHierarchy) Engine.ActivationChanged(go, !was);
			}
		}
		internal void Detach() { parentT?.children.Remove(this); parentT = null; }
		internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }
		internal void AttachCopy(Transform p) { parentT = p; p.children.Add(this); }

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>The child with that name; a path "a/b" goes down one level a part.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				Transform hit = null;
				foreach (var c in t.children) if (c.go.name == part) { hit = c; break; }
				if (hit == null) return null;
				t = hit;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}

	/// <summary>Deep copy of a GameObject hierarchy for Instantiate.</summary>
	static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject Clone(GameObject src, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Copy(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
			if (copy.activeInHierarchy) Engine.ActivationChanged(copy, true);
			return copy;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { layer = src.layer };
			if (!src.activeSelf) g.SetActive(false);
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.CopyLocal(src.transform);
			if (parent != null) g.transform.AttachCopy(parent);
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var cc = (Component)c.MemberwiseCloneForEngine();
				cc.NewIdentity();
				if (cc is MonoBehaviour mb) mb.ResetLife();
				Engine.Attach(g, cc);
				map[c] = cc;
			}
			foreach (var child in src.transform.children.ToArray()) Copy(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>Points fields (and arrays/lists of them) at the copies of objects inside the copied hierarchy;
		/// arrays and lists are copied so the copy does not share them with the original. Delegate and event fields are
		/// not serialised, so the copy's are left null.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					object v = f.GetValue(c);
					if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(c, n); }
					else if (v is Delegate) f.SetValue(c, null);
					else if (v is Array a && a.Rank == 1)
					{
						var na = (Array)a.Clone();
						for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var n)) na.SetValue(n, i);
						f.SetValue(c, na);
					}
					else if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						var nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var n) ? n : e);
						f.SetValue(c, nl);
					}
				}
		}
	}
}
