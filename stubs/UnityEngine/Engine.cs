// Stand-in for the Unity engine: the player loop (object registry, messages, coroutines, Invoke, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_methodName;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal float m_until;
		internal int m_resumeFrame;
		internal bool m_done;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal int m_doneFrame;
		internal Action m_complete;
		/// <summary>
		/// isDone in this stub turns true once FrameCount reaches m_doneFrame, a frame chosen when
		/// the operation is made, unlike Unity, where it turns true when the load itself finishes.
		/// </summary>
		public bool isDone { get { return Internal.EngineLoop.FrameCount >= m_doneFrame; } }
	}
}

namespace UnityEngine.Internal
{
	/// <summary>
	/// The engine's driver: the scene's objects and one frame of the player loop. The host calls Step (or Run);
	/// a test may step frames as fast as it likes.
	/// </summary>
	public static class EngineLoop
	{
		/// <summary>
		/// Every Step advances game time by this fixed 1/30 s, so 30 frames make one second however
		/// fast they run, unlike Unity, where each frame advances time by the real time that
		/// passed.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		public static int FrameCount { get; private set; }
		/// <summary>Set when the game calls Application.Quit.</summary>
		public static bool QuitRequested { get; set; }

		static readonly List<Transform> s_roots = new List<Transform>();
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Object> s_destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static Action s_pendingSceneLoad;

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, repeat; }

		/// <summary>The scene's root objects in sibling order.</summary>
		public static GameObject[] Roots { get { return s_roots.Select(t => t.m_gameObject).ToArray(); } }

		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, deferred Destroy, end-of-frame coroutines.</summary>
		public static void Step()
		{
			FrameCount++;
			Time.Advance(FrameTime);
			Input.BeginFrame();
			if (s_pendingSceneLoad != null) { var a = s_pendingSceneLoad; s_pendingSceneLoad = null; a(); }
			foreach (var b in s_behaviours.ToArray())
				if (b is MonoBehaviour mb && !mb.m_started && mb.m_awoken && !mb.m_destroyed && mb.isActiveAndEnabled)
				{
					mb.m_started = true;
					CallMessage(mb, "Start", null, false);
				}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(false);
			CallAll("LateUpdate");
			ProcessDestroyQueue();
			RunCoroutines(true);
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given seconds of game time (unscaled).</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n && !QuitRequested; i++) Step();
		}

		static void CallAll(string message)
		{
			foreach (var b in s_behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.m_started && !mb.m_destroyed && mb.isActiveAndEnabled)
					CallMessage(mb, message, null, false);
		}

		// ---- registry and hierarchy ----
		internal static void Register(GameObject go) { s_objects.Add(go); s_roots.Add(go.m_transform); }
		internal static List<Transform> RootList(GameObject go) { return go.m_isAsset ? new List<Transform>() : s_roots; }
		internal static void Unlink(Transform t)
		{
			if (t.m_parent != null) t.m_parent.m_children.Remove(t);
			else s_roots.Remove(t);
		}
		internal static void Link(Transform t, int index)
		{
			var list = t.m_parent != null ? t.m_parent.m_children : (t.m_gameObject.m_isAsset ? null : s_roots);
			if (list == null) return;
			if (index < 0 || index > list.Count) list.Add(t); else list.Insert(index, t);
		}

		/// <summary>Visits the game object of t and its descendants (pre-order); inactive ones only when asked.</summary>
		public static void Walk(Transform t, bool includeInactive, Action<GameObject> visit)
		{
			if (t == null || (!includeInactive && !t.m_gameObject.activeInHierarchy)) return;
			visit(t.m_gameObject);
			foreach (var c in t.m_children.ToArray()) Walk(c, includeInactive, visit);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (var go in s_objects.ToArray())
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) yield return c;
			}
		}

		static bool NameMatches(Transform t, string part)
		{
			var n = t.m_gameObject.name;
			return n == part || (n.EndsWith("(Clone)") && n.Substring(0, n.Length - 7) == part);
		}

		/// <summary>Splits "Name[i]" into the name and i, the 0-based index among same-named siblings (-1 when the part has none).</summary>
		static string SplitIndex(string part, out int index)
		{
			int b = part.LastIndexOf('[');
			if (b > 0 && part.EndsWith("]") && int.TryParse(part.Substring(b + 1, part.Length - b - 2), out index) && index >= 0) return part.Substring(0, b);
			index = -1;
			return part;
		}

		/// <summary>
		/// The object of list that a path part names: "Name" the first that matches, "Name[i]" the i-th of those. Objects named
		/// exactly so come before those that match only without their "(Clone)", so the paths that PathOf prints lead back.
		/// </summary>
		static Transform Pick(IEnumerable<Transform> list, string part, bool includeInactive)
		{
			var name = SplitIndex(part, out var index);
			var live = list.Where(c => includeInactive || c.m_gameObject.m_activeSelf).ToList();
			var exact = live.Where(c => c.m_gameObject.name == name).ToList();
			return (exact.Count > 0 ? exact : live.Where(c => NameMatches(c, name))).ElementAtOrDefault(Math.Max(index, 0));
		}

		static List<Transform> Siblings(Transform t) { return t.m_parent != null ? t.m_parent.m_children : s_roots; }

		/// <summary>
		/// Finds an object by a path from a scene root ("Root/Child/Leaf"), or by name anywhere when the path has no '/'.
		/// A "(Clone)" suffix may be left out of a path part; "Name[i]" is the i-th (0-based) of same-named siblings.
		/// </summary>
		public static GameObject FindByPath(string path, bool includeInactive)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var parts = path.Trim('/').Split('/');
			var name0 = SplitIndex(parts[0], out var index0);
			if (parts.Length == 1 && !path.StartsWith("/"))
			{
				GameObject found = null;
				foreach (var r in s_roots.ToArray())
				{
					Walk(r, includeInactive, go => { if (found == null && NameMatches(go.m_transform, name0) && (index0 < 0 || Pick(Siblings(go.m_transform), parts[0], includeInactive) == go.m_transform)) found = go; });
					if (found != null) return found;
				}
				return null;
			}
			var picked = index0 >= 0 ? Pick(s_roots, parts[0], includeInactive) : null;
			foreach (var r in s_roots.ToArray())
			{
				if (index0 >= 0 ? r != picked : (!NameMatches(r, name0) || (!includeInactive && !r.m_gameObject.m_activeSelf))) continue;
				var t = r;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = Pick(t.m_children, parts[i], includeInactive);
				if (t != null) return t.m_gameObject;
			}
			return null;
		}

		/// <summary>An object's name as a path part: "Name[i]" (i-th of the same-named siblings, counting active ones for an active object) where names repeat.</summary>
		public static string PathNameOf(GameObject go)
		{
			var t = go.m_transform;
			var same = Siblings(t).Where(c => c.m_gameObject.name == go.name && (c.m_gameObject.m_activeSelf || !go.m_activeSelf)).ToList();
			int i = same.IndexOf(t);
			return same.Count > 1 && i >= 0 ? go.name + "[" + i + "]" : go.name;
		}

		/// <summary>The path of an object from its scene root, parts joined by '/', in the form FindByPath reads.</summary>
		public static string PathOf(GameObject go)
		{
			var parts = new List<string>();
			for (var t = go.m_transform; t != null; t = t.m_parent) parts.Insert(0, PathNameOf(t.m_gameObject));
			return string.Join("/", parts);
		}

		// ---- component life cycle ----
		internal static Component AttachNew(GameObject go, Type type)
		{
			if (type == typeof(Transform)) return go.m_transform;
			if (type == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(type)) MakeRect(go);
			if (type == typeof(RectTransform)) return go.m_transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && go.GetComponent(req) == null) Awaken(AttachNew(go, req));
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			return c;
		}

		static void Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is Behaviour b && !go.m_isAsset) s_behaviours.Add(b);
		}

		internal static RectTransform MakeRect(GameObject go)
		{
			if (go.m_transform is RectTransform r) return r;
			var old = go.m_transform;
			var rt = new RectTransform { m_gameObject = go, m_parent = old.m_parent, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
			rt.m_children.AddRange(old.m_children);
			foreach (var c in rt.m_children) c.m_parent = rt;
			var list = old.m_parent != null ? old.m_parent.m_children : (go.m_isAsset ? null : s_roots);
			if (list != null) { int i = list.IndexOf(old); if (i >= 0) list[i] = rt; }
			go.m_components[go.m_components.IndexOf(old)] = rt;
			go.m_transform = rt;
			old.m_destroyed = true;
			return rt;
		}

		static List<Component> s_loading;

		/// <summary>
		/// Starts building a scene: objects and components created until EndSceneLoad exist (FindObjectOfType sees them)
		/// but get Awake and OnEnable only at EndSceneLoad, as when Unity loads a scene.
		/// </summary>
		public static void BeginSceneLoad() { s_loading = new List<Component>(); }
		public static void EndSceneLoad()
		{
			var list = s_loading; s_loading = null;
			if (list != null) foreach (var c in list) if (!c.m_destroyed) Awaken(c);
		}

		/// <summary>Sends a message (such as OnApplicationQuit) to every behaviour on an active object.</summary>
		public static void Broadcast(string message, object arg = null)
		{
			foreach (var b in s_behaviours.ToArray())
				if (b is MonoBehaviour && !b.m_destroyed && b.m_gameObject.activeInHierarchy) CallMessage(b, message, arg, arg != null);
		}

		/// <summary>Where an object is on the screen: a UI object's position is in screen pixels, others go through the main camera.</summary>
		public static Vector3 ScreenPointOf(GameObject go)
		{
			var p = go.transform.position;
			if (go.transform is RectTransform) return new Vector3(p.x, p.y, 0);
			var cam = Camera.main;
			return cam != null ? cam.WorldToScreenPoint(p) : p;
		}

		/// <summary>Awake and OnEnable for a component just added to a game object that is active in the scene.</summary>
		internal static void Awaken(Component c)
		{
			var go = c.m_gameObject;
			if (go.m_isAsset || !go.activeInHierarchy) return;
			if (s_loading != null) { s_loading.Add(c); return; }
			if (c is Behaviour b) Enliven(b);
			else c.OnEngineEnable();
		}

		static void Enliven(Behaviour b)
		{
			if (b.m_destroyed) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				CallMessage(b, "Awake", null, false);
			}
			if (b.m_Enabled && !b.m_enableCalled && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
			{
				b.m_enableCalled = true;
				b.OnEngineEnable();
				CallMessage(b, "OnEnable", null, false);
			}
		}

		static void Disable(Behaviour b)
		{
			if (!b.m_enableCalled) return;
			b.m_enableCalled = false;
			CallMessage(b, "OnDisable", null, false);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			var go = b.m_gameObject;
			if (go == null || go.m_isAsset || !b.m_awoken || !go.activeInHierarchy) return;
			if (b.m_Enabled) Enliven(b); else Disable(b);
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			if (go.m_isAsset || go.m_destroyed) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			var list = new List<GameObject>();
			Walk(go.m_transform, true, g => list.Add(g));
			foreach (var g in list)
			{
				if (g.activeInHierarchy != now) continue;
				foreach (var c in g.m_components.ToArray())
				{
					if (now) { if (s_loading != null) s_loading.Add(c); else if (c is Behaviour b) Enliven(b); else c.OnEngineEnable(); }
					else if (c is Behaviour b)
					{
						Disable(b);
						if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
					}
				}
			}
		}

		// ---- messages ----
		static MethodInfo[] FindMethods(Type type, string name)
		{
			lock (s_methods)
			{
				if (s_methods.TryGetValue((type, name), out var ms)) return ms;
				var found = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !found.Any(f => f.GetBaseDefinition() == m.GetBaseDefinition()))
							found.Add(m);
				}
				ms = found.ToArray();
				s_methods[(type, name)] = ms;
				return ms;
			}
		}

		/// <summary>Calls a message method found by name (private ones too); a returned enumerator runs as a coroutine.</summary>
		public static bool CallMessage(Object target, string name, object arg, bool withArg)
		{
			var ms = FindMethods(target.GetType(), name);
			if (ms.Length == 0) return false;
			var m = (withArg ? ms.FirstOrDefault(x => x.GetParameters().Length == 1) : null) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return true; }
			catch (ArgumentException e) { Debug.LogException(e); return true; }
			if (result is IEnumerator en && target is MonoBehaviour mb) StartCoroutine(mb, en, name);
			return true;
		}

		/// <summary>Calls a method by name and returns its result (for StartCoroutine(string)).</summary>
		internal static object InvokeMethod(MonoBehaviour target, string name, object arg)
		{
			var ms = FindMethods(target.GetType(), name);
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault();
			if (m == null) return null;
			return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy || owner.m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0) { co.m_done = true; break; }
				var top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_done = true; break; }
				if (co.m_done) break;
				if (!more) { co.m_stack.Pop(); continue; }
				var y = top.Current;
				if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) { co.m_stack.Push(e2); continue; }
				co.m_wait = y;
				if (y is WaitForSeconds w) co.m_until = Time.time + w.m_Seconds;
				co.m_resumeFrame = FrameCount + 1;
				return;
			}
			s_coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.m_wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_until;
			if (w is Coroutine c) return c.m_done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is CustomYieldInstruction ci) return !ci.keepWaiting;
			return FrameCount >= co.m_resumeFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { Stop(co); continue; }
				if (Ready(co, endOfFrame)) Advance(co);
			}
		}

		static void Stop(Coroutine co) { co.m_done = true; s_coroutines.Remove(co); }

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in s_coroutines.ToArray())
				if (co.m_owner == (object)owner && which(co)) Stop(co);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return s_invokes.Any(i => i.owner == (object)owner && i.method == method);
		}
		static void RunInvokes()
		{
			foreach (var i in s_invokes.ToArray())
			{
				if (i.owner.m_destroyed) { s_invokes.Remove(i); continue; }
				if (Time.time < i.due || !s_invokes.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat; else s_invokes.Remove(i);
				if (i.owner.m_gameObject.activeInHierarchy) CallMessage(i.owner, i.method, null, false);
			}
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, bool immediate)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted; destroy the game object instead."); return; }
			var go = obj as GameObject ?? (obj as Component)?.m_gameObject;
			if (go != null && go.m_isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			if (immediate) DoDestroy(obj);
			else if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
		}

		static void ProcessDestroyQueue()
		{
			while (s_destroyQueue.Count > 0)
			{
				var o = s_destroyQueue[0];
				s_destroyQueue.RemoveAt(0);
				DoDestroy(o);
			}
		}

		static void DoDestroy(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				var list = new List<GameObject>();
				Walk(go.m_transform, true, g => list.Add(g));
				foreach (var g in list) foreach (var c in g.m_components.ToArray()) if (c is Behaviour b) Disable(b);
				foreach (var g in list) foreach (var c in g.m_components.ToArray()) Finish(c);
				foreach (var g in list) { g.m_destroyed = true; s_objects.Remove(g); }
				Unlink(go.m_transform);
			}
			else if (obj is Component c)
			{
				if (c is Behaviour b) Disable(b);
				Finish(c);
				c.m_gameObject?.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void Finish(Component c)
		{
			if (c.m_destroyed) return;
			if (c is Behaviour b)
			{
				if (b.m_awoken && b is MonoBehaviour) CallMessage(b, "OnDestroy", null, false);
				s_behaviours.Remove(b);
				if (b is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
			}
			c.m_destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.m_gameObject;
			if (go == null) return;
			// A child object passed here marks its whole root as kept, without any warning. Unity
			// instead logs a warning for objects that are not roots, and moves kept roots into a
			// scene of their own, where this stub only sets a flag that UnloadScene reads.
			go.m_transform.root.m_gameObject.m_dontDestroy = true;
		}

		/// <summary>Loading a scene: every root object not kept by DontDestroyOnLoad is destroyed.</summary>
		internal static void UnloadScene()
		{
			foreach (var r in s_roots.ToArray())
				if (!r.m_gameObject.m_dontDestroy) DoDestroy(r.m_gameObject);
		}

		/// <summary>Destroys every scene object without messages and resets time (for tests).</summary>
		public static void Reset()
		{
			foreach (var go in s_objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear(); s_roots.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			s_pendingSceneLoad = null; QuitRequested = false; FrameCount = 0;
			Time.Reset();
			Input.Reset();
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Pose? pose)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject ?? (original as Component)?.m_gameObject;
			if (srcGo == null)
			{
				var copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var root = CloneTree(srcGo.m_transform, map);
			root.m_gameObject.name = srcGo.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component sc && !(sc is Transform)) CopySerialized(sc, pair.Value, map, 0);
			if (parent != null)
			{
				var wp = srcGo.m_transform.position; var wr = srcGo.m_transform.rotation;
				Unlink(root); root.m_parent = parent; Link(root, -1);
				if (worldSpace) { root.position = wp; root.rotation = wr; }
			}
			if (pose.HasValue) { root.position = pose.Value.position; root.rotation = pose.Value.rotation; }
			if (root.m_gameObject.activeInHierarchy)
			{
				var list = new List<GameObject>();
				Walk(root, false, g => list.Add(g));
				foreach (var g in list)
					foreach (var c in g.m_components.ToArray()) Awaken(c);
			}
			return map[original];
		}

		static Transform CloneTree(Transform src, Dictionary<Object, Object> map)
		{
			var sgo = src.m_gameObject;
			var go = new GameObject(sgo.name, false) { m_activeSelf = sgo.m_activeSelf, layer = sgo.layer, tag = sgo.tag };
			if (src is RectTransform) MakeRect(go);
			CopySerialized(src, go.m_transform, map, 0);
			map[sgo] = go; map[src] = go.m_transform;
			foreach (var c in sgo.m_components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, nc);
				map[c] = nc;
			}
			foreach (var child in src.m_children)
			{
				var ct = CloneTree(child, map);
				Unlink(ct); ct.m_parent = go.m_transform; Link(ct, -1);
			}
			return go.m_transform;
		}

		/// <summary>Fields Unity serializes: public non-readonly ones and [SerializeField] ones, not [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializable(f.FieldType, f.DeclaringType.Assembly == typeof(Object).Assembly)) continue;
					yield return f;
				}
		}

		static bool IsSerializable(Type t, bool engineField)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), engineField);
			// A List of a serializable element counts as serializable, so a List of Lists of int
			// passes here, unlike Unity, whose serializer skips nested containers.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0], engineField);
			// Dictionary fields declared in the engine's own assembly are copied on Instantiate,
			// unlike Unity, which never serializes a Dictionary.
			if (engineField && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return true;
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericTypeDefinition) return false;
			return t.IsSerializable;
		}

		internal static void CopySerialized(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in SerializedFields(src.GetType()))
				f.SetValue(dst, DeepCopy(f.GetValue(src), map, depth));
		}

		static object DeepCopy(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, unlike Unity, whose serializer gives
			// Instantiate a new empty instance in place of a null reference to a serializable
			// class, array or List.
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			// Past ten levels of nesting the same object is handed back, so original and clone
			// share it, unlike Unity, which stops serializing at its depth limit of ten.
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(DeepCopy(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(DeepCopy(e, map, depth + 1));
				return nl;
			}
			if (v is IDictionary dict)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) nd[e.Key] = DeepCopy(e.Value, map, depth + 1);
				return nd;
			}
			if (t.IsValueType) return v;
			var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopySerialized(v, copy, map, depth + 1);
			return copy;
		}
	}
}
