// Stand-in for Unity's engine: Object, GameObject, Component, Transform, RectTransform, Instantiate and serialisation
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public static implicit operator bool(Object exists) => !(exists is null) && !exists.destroyed;
		public static bool operator ==(Object x, Object y) { bool a = x, b = y; return a && b ? ReferenceEquals(x, y) : a == b; }
		public static bool operator !=(Object x, Object y) => !(x == y);

		public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, null, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Copy(original, parent, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Copy(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Copy(original, parent, position, rotation);
		public static void Destroy(Object obj, float t = 0) => Engine.QueueDestroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			// This stub marks the root of the whole hierarchy, so calling it on a child keeps its
			// entire tree alive, whereas Unity acts only on root objects and warns when given a
			// child.
			if (g) g.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();

		static Object Copy(Object original, Transform parent, Vector3? pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Objects that are neither GameObjects nor Components get a shallow memberwise
				// copy, so reference fields such as lists stay shared with the original, whereas
				// Unity clones their serialized data.
				var o = (Object)original.MemberwiseClone();
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var made = new List<GameObject>();
			var root = CopyTree(src, map, pairs, made);
			foreach (var (a, b) in pairs) Ser.CopyFields(a, b, map);
			root.name = src.name + "(Clone)";
			var rt = root.transform;
			rt.lp = src.transform.position;
			rt.lr = src.transform.rotation;
			if (parent != null) rt.SetParent(parent, false);
			if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot; }
			if (!Engine.building) Engine.Wake(made);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs, List<GameObject> made)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, hold = true, active = s.active };
			made.Add(g);
			if (s.transform is RectTransform) g.ToRect();
			Transform st = s.transform, gt = g.transform;
			gt.lp = st.lp; gt.lr = st.lr; gt.ls = st.ls;
			map[s] = g; map[st] = gt; pairs.Add((st, gt));
			foreach (var c in s.comps.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n; pairs.Add((c, n));
			}
			foreach (var k in st.kids)
			{
				var kt = CopyTree(k.gameObject, map, pairs, made).transform;
				kt.p = gt; gt.kids.Add(kt);
			}
			return g;
		}
	}

	internal static class Ser
	{
		internal static readonly object Skip = new object();
		const BindingFlags Own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static bool Unity(Type t) => t.Assembly == typeof(Object).Assembly;
		internal static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		static bool SerClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
			&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static IEnumerable<FieldInfo> All(Type t) { for (; t != null && t != typeof(object); t = t.BaseType) foreach (var f in t.GetFields(Own)) yield return f; }
		static object New(Type t) => t.IsValueType ? Activator.CreateInstance(t)
			: t.GetConstructor(Own & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);

		internal static void CopyFields(Component a, Component b, Dictionary<object, object> map)
		{
			if (a is Behaviour x) ((Behaviour)b).enabledRaw = x.enabledRaw;
			for (var t = a.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				foreach (var f in t.GetFields(Own))
				{
					bool unity = Unity(t);
					if (!unity && !Serialized(f)) continue;
					var v = Clone(f.GetValue(a), map, 0);
					if (v == Skip) { if (!unity) continue; v = f.GetValue(a); }
					f.SetValue(b, v);
				}
			if (!Unity(b.GetType())) Defaults(b, 0);
		}

		internal static object Clone(object v, Dictionary<object, object> map, int d)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (d > 10) return Skip;
			if (v is Array a)
			{
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { var e = Clone(a.GetValue(i), map, d + 1); if (e != Skip) r.SetValue(e, i); }
				return r;
			}
			if (IsList(t))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) { var c = Clone(e, map, d + 1); if (c != Skip) r.Add(c); }
				return r;
			}
			if (SerClass(t))
			{
				var c = New(t);
				foreach (var f in All(t))
					if (Serialized(f)) { var x = Clone(f.GetValue(v), map, d + 1); if (x != Skip) f.SetValue(c, x); }
				return c;
			}
			return t.IsValueType ? v : Skip;
		}

		internal static void Defaults(object o, int d)
		{
			if (d > 4) return;
			foreach (var f in All(o.GetType()))
			{
				if (!Serialized(f) || Unity(f.DeclaringType)) continue;
				Type ft = f.FieldType;
				var v = f.GetValue(o);
				if (v == null)
				{
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (IsList(ft)) v = Activator.CreateInstance(ft);
					else if (SerClass(ft) && !typeof(Object).IsAssignableFrom(ft)) v = New(ft);
					else continue;
				}
				if (SerClass(ft)) Defaults(v, d + 1);
				f.SetValue(o, v);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true, keep, hold;
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when code sets a tag that is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is stored here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.Register(this);
			Attach(components.Any(typeof(RectTransform).IsAssignableFrom) ? new RectTransform() : new Transform());
			foreach (var c in components) AddComponent(c);
		}
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value) { if (active == value) return; active = value; Engine.SyncTree(this); }
		/// <summary>
		/// This stub only compares the strings, so an undefined tag simply gives false, whereas
		/// Unity reports an error for a tag not defined in the project.
		/// </summary>
		public bool CompareTag(string tag) => this.tag == tag;

		internal void Attach(Component c) { c.go = this; comps.Add(c); if (c is Behaviour b) Engine.behs.Add(b); }
		internal void ToRect()
		{
			var o = transform;
			var n = new RectTransform { go = this, lp = o.lp, lr = o.lr, ls = o.ls, p = o.p, kids = o.kids };
			if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = n;
			foreach (var k in n.kids) k.p = n;
			comps[0] = n;
			o.destroyed = true;
		}
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(transform is RectTransform)) ToRect();
				return transform;
			}
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (q != null && !q.IsAbstract && GetComponent(q) == null) AddComponent(q);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Ser.Defaults(c, 0);
			if (c is Behaviour b) Engine.Sync(b);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		/// <summary>
		/// Walks up from this object without checking whether each ancestor is active, while Unity
		/// by default skips components on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.p) { var c = t.gameObject.comps.OfType<T>().FirstOrDefault(); if (c != null) return c; }
			return default;
		}
		internal static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.kids.ToList().SelectMany(k => Tree(k.gameObject)));

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			if (activeInHierarchy) foreach (var b in comps.OfType<MonoBehaviour>().ToList()) any |= Engine.Message(b, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (!name.Contains('/')) return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
			var parts = name.TrimStart('/').Split('/', 2);
			return Engine.Live().Where(g => g.transform.p == null && g.name == parts[0])
				.Select(g => g.transform.Find(parts[1])?.gameObject).FirstOrDefault(g => g != null && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.CompareTag(tag);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
	}

	public class Transform : Component
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		internal Transform() { }

		public Transform parent { get => p; set => SetParent(value); }
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (parent == p) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			p?.kids.Remove(this);
			p = parent;
			parent?.kids.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? ws : Div(ws, p.lossyScale); }
			Engine.SyncTree(gameObject);
		}
		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position { get => p == null ? lp : p.TransformPoint(lp); set => lp = p == null ? value : p.InverseTransformPoint(value); }
		public Quaternion rotation { get => p == null ? lr : p.rotation * lr; set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Transform root => p == null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string n)
		{
			var t = this;
			foreach (var s in n.Split('/')) { t = t.kids.FirstOrDefault(k => k.name == s); if (t == null) return null; }
			return t;
		}
		public Vector3 TransformPoint(Vector3 v) { v = lp + lr * Vector3.Scale(ls, v); return p == null ? v : p.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 v) { if (p != null) v = p.InverseTransformPoint(v); return Div(Quaternion.Inverse(lr) * (v - lp), ls); }
		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) { var d = worldPosition - position; if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d); }
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta = new Vector2(100, 100), pivot = new Vector2(0.5f, 0.5f);
		internal RectTransform() { }
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
	}
}
