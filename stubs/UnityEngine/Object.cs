// Stand-in for the Unity engine: objects, game objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Internal;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int s_nextId = 1;
		internal int m_id = s_nextId++;
		internal bool m_destroyed;
		string m_name = "";

		// A component's name is its game object's name, as in Unity.
		public string name
		{
			get { return this is Component c && c.m_gameObject != null ? c.m_gameObject.name : m_name; }
			set { if (this is Component c && c.m_gameObject != null) c.m_gameObject.name = value; else m_name = value ?? ""; }
		}
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.m_id = s_nextId++; return o; }
		public HideFlags hideFlags { get; set; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (other as Object);
		}
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineLoop.Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{ return (T)EngineLoop.Clone(original, null, false, new Pose(position, rotation)); }
		public static Object Instantiate(Object original) { return EngineLoop.Clone(original, null, false, null); }

		public static void Destroy(Object obj) { EngineLoop.Destroy(obj, false); }
		public static void DestroyImmediate(Object obj) { EngineLoop.Destroy(obj, true); }
		public static void DontDestroyOnLoad(Object target) { EngineLoop.DontDestroyOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return EngineLoop.FindObjects(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineLoop.FindObjects(typeof(T)).Cast<T>().ToArray(); }
	}

	internal struct Pose
	{
		public Vector3 position; public Quaternion rotation;
		public Pose(Vector3 p, Quaternion r) { position = p; rotation = r; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_isAsset;          // part of a loaded prefab: never awake, never in the scene
		internal bool m_dontDestroy;
		internal string m_scene;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_isAsset = asset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (!asset) EngineLoop.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_transform; t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			EngineLoop.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = EngineLoop.AttachNew(this, type);
			EngineLoop.Awaken(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in m_components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (var c in m_components) if (type.IsInstanceOfType(c)) return c; return null; }
		public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return m_transform.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_transform.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in m_components.ToArray())
				if (c is MonoBehaviour mb && EngineLoop.CallMessage(mb, methodName, value, true)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Unity's GameObject.Find: a name, or a path from a scene root ("a/b/c"); active objects only.</summary>
		public static GameObject Find(string name) { return EngineLoop.FindByPath(name, false); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.m_transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		/// <summary>Engine hook for built-in components when they come alive (are enabled) in the scene.</summary>
		internal virtual void OnEngineEnable() { }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			EngineLoop.Walk(transform, includeInactive, go => list.AddRange(go.m_components.OfType<T>()));
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.m_parent)
				if (t.m_gameObject.activeInHierarchy)
					foreach (var c in t.m_gameObject.m_components) if (c is T r) return r;
			return default(T);
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool m_awoken, m_started, m_enableCalled;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; EngineLoop.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = EngineLoop.InvokeMethod(this, methodName, value) as IEnumerator;
			if (r == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return EngineLoop.StartCoroutine(this, r, methodName);
		}
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.m_root == routine); }
		public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.m_methodName == methodName); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
	}

	public class ScriptableObject : Object { }

	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_parent == null ? m_LocalPosition : m_parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_LocalRotation : m_parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_LocalScale : Vector3.Scale(m_parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Translate(Vector3 translation) { position += translation; }
		public void Rotate(Vector3 eulers) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers); }

		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent) return;
			for (var a = p; a != null; a = a.m_parent) if (a == this) return;
			var wp = position; var wr = rotation; var ws = lossyScale;
			bool was = m_gameObject.activeInHierarchy;
			EngineLoop.Unlink(this);
			m_parent = p;
			EngineLoop.Link(this, -1);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			EngineLoop.ActivationChanged(m_gameObject, was);
		}
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.m_children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		internal List<Transform> Siblings { get { return m_parent != null ? m_parent.m_children : EngineLoop.RootList(m_gameObject); } }
		public void SetSiblingIndex(int index)
		{
			var s = Siblings; s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	public sealed class RectTransform : Transform
	{
		[SerializeField] internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField] internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		// The anchored position is kept as the local position (no anchor layout is computed).
		public Vector2 anchoredPosition
		{
			get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
			set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
		}
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Rect rect
		{
			get
			{
				var size = m_SizeDelta;
				if (m_parent is RectTransform pr)
				{
					var ps = pr.rect.size;
					size += new Vector2(ps.x * (m_AnchorMax.x - m_AnchorMin.x), ps.y * (m_AnchorMax.y - m_AnchorMin.y));
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				var off = value - offsetMin;
				m_SizeDelta -= off;
				anchoredPosition += Vector2.Scale(off, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				var off = value - offsetMax;
				m_SizeDelta += off;
				anchoredPosition += Vector2.Scale(off, m_Pivot);
			}
		}
	}
}
