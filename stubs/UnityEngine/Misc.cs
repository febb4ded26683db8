// Stand-in for the Unity engine: Debug, Time, Input, Screen, Application, PlayerPrefs, SystemInfo, scenes, events, attributes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine.Internal;

namespace UnityEngine
{
	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
	public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public readonly string menuItem; public ContextMenu(string itemName) { menuItem = itemName; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	// ---- Debug ----
	public sealed class Debug
	{
		static readonly object s_lock = new object();
		static void Write(string prefix, object message)
		{
			lock (s_lock) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		/// <summary>
		/// The context argument is ignored in this stub, while Unity uses it to link the message to
		/// that object in the editor.
		/// </summary>
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}

	// ---- Time: each frame advances game time by a fixed step; realtimeSinceStartup is the wall clock ----
	public sealed class Time
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }
		/// <summary>
		/// deltaTime here is the fixed step passed in times timeScale, not the measured length of
		/// the frame as in Unity, so game time moves by the same amount each frame whatever the
		/// wall clock does.
		/// </summary>
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale; time += deltaTime;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0f; timeScale = 1f; }
	}

	// ---- Input: what the host presses ----
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}

	public sealed class Input
	{
		struct PointerStep { public Vector3 pos; public bool held; public GameObject target; }
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static readonly List<KeyCode> s_pendingKeys = new List<KeyCode>(), s_release = new List<KeyCode>();
		static readonly Queue<PointerStep> s_pointer = new Queue<PointerStep>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static bool s_mouseHeld, s_mouseDown, s_mouseUp;
		static GameObject s_pressTarget, s_overTarget;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always 0 in this stub, so no touch is ever reported, unlike Unity on a touch device.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		/// <summary>
		/// Only button 0 is ever tracked in this stub; buttons 1 and 2 always give false, unlike
		/// Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		/// <summary>
		/// An axis name with no value gives 0 in this stub, unlike Unity, which throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out var v) ? v : 0f; }

		/// <summary>Host: press a key during the next frame (released the frame after).</summary>
		public static void PressKey(KeyCode key) { lock (s_pendingKeys) s_pendingKeys.Add(key); }
		/// <summary>
		/// Host: the pointer's state for one coming frame (queued, one step a frame): where it is, whether it is held,
		/// and the object under it, which receives the pointer events (down, up, click, enter, exit) as the
		/// EventSystem would deliver them.
		/// </summary>
		public static void QueuePointer(Vector3 screenPosition, bool held, GameObject target)
		{
			lock (s_pointer) s_pointer.Enqueue(new PointerStep { pos = screenPosition, held = held, target = target });
		}
		/// <summary>Host: how many queued pointer steps the frames have not yet played.</summary>
		public static int PendingPointerSteps { get { lock (s_pointer) return s_pointer.Count; } }

		internal static void BeginFrame()
		{
			foreach (var k in s_release) { s_held.Remove(k); s_up.Add(k); }
			s_release.Clear();
			lock (s_pendingKeys)
			{
				foreach (var k in s_pendingKeys) { s_down.Add(k); s_held.Add(k); s_release.Add(k); }
				s_pendingKeys.Clear();
			}
			PointerStep step;
			lock (s_pointer) { if (s_pointer.Count == 0) return; step = s_pointer.Dequeue(); }
			mousePosition = step.pos;
			if (step.target != null && !Reachable(step.target)) step.target = null;
			var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { position = step.pos };
			if (step.target != s_overTarget)
			{
				if (s_overTarget != null) EventSystems.ExecuteEvents.ExecuteHierarchy(s_overTarget, data, EventSystems.ExecuteEvents.pointerExitHandler);
				s_overTarget = step.target;
				if (step.target != null) EventSystems.ExecuteEvents.ExecuteHierarchy(step.target, data, EventSystems.ExecuteEvents.pointerEnterHandler);
			}
			if (step.held && !s_mouseHeld)
			{
				s_mouseHeld = s_mouseDown = true;
				s_pressTarget = step.target;
				data.pressPosition = step.pos;
				if (step.target != null)
					data.pointerPress = EventSystems.ExecuteEvents.ExecuteHierarchy(step.target, data, EventSystems.ExecuteEvents.pointerDownHandler);
			}
			else if (!step.held && s_mouseHeld)
			{
				s_mouseHeld = false; s_mouseUp = true;
				var pressed = s_pressTarget; s_pressTarget = null;
				if (pressed != null)
				{
					EventSystems.ExecuteEvents.ExecuteHierarchy(pressed, data, EventSystems.ExecuteEvents.pointerUpHandler);
					if (step.target != null && pressed == step.target)
						EventSystems.ExecuteEvents.ExecuteHierarchy(pressed, data, EventSystems.ExecuteEvents.pointerClickHandler);
				}
			}
		}
		/// <summary>A pointer reaches an object unless a CanvasGroup on it or above stops raycasts.</summary>
		static bool Reachable(GameObject go)
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.blocksRaycasts) { Debug.Log("(the pointer does not reach " + go.name + ": raycasts are blocked)"); return false; }
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}
		internal static void Reset()
		{
			lock (s_pointer) s_pointer.Clear();
			lock (s_pendingKeys) s_pendingKeys.Clear();
			s_held.Clear(); s_release.Clear(); s_mouseHeld = false; s_pressTarget = s_overTarget = null; mousePosition = Vector3.zero;
			EndFrame();
		}
		internal static void EndFrame() { s_down.Clear(); s_up.Clear(); s_mouseDown = s_mouseUp = false; }
	}

	// ---- Screen ----
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}
	/// <summary>A portrait phone screen, 720 x 1280.</summary>
	public sealed class Screen
	{
		/// <summary>
		/// Fixed at 720 x 1280 here, whatever the real window or display size is, unlike Unity,
		/// which reports the actual screen.
		/// </summary>
		public static int width { get; internal set; } = 720;
		public static int height { get; internal set; } = 1280;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	// ---- Application ----
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public sealed class Application
	{
		static string s_dataPath, s_persistent;
		/// <summary>The Assets folder: GAME_ASSETS, else the nearest Assets/Resources above the program or the current directory.</summary>
		public static string dataPath
		{
			get
			{
				if (s_dataPath != null) return s_dataPath;
				var env = Environment.GetEnvironmentVariable("GAME_ASSETS");
				if (!string.IsNullOrEmpty(env)) return s_dataPath = Path.GetFullPath(env);
				foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return s_dataPath = Path.Combine(d.FullName, "Assets");
				return s_dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}
		/// <summary>GAME_DATA_DIR, else ~/.chefgame.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_persistent != null) return s_persistent;
				var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				var p = !string.IsNullOrEmpty(env) ? env : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".chefgame");
				Directory.CreateDirectory(p);
				return s_persistent = Path.GetFullPath(p);
			}
		}
		public static string temporaryCachePath { get { var p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// Always true in this stub, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability
		{
			get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}
		/// <summary>
		/// Only logs the address in this stub; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Only logs and sets a flag for the loop here, where Unity ends the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); EngineLoop.QuitRequested = true; }
	}

	// ---- PlayerPrefs: one JSON file in persistentDataPath ----
	public sealed class PlayerPrefs
	{
		class Store { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
		static Store s_store;
		static readonly object s_lock = new object();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store Data
		{
			get
			{
				if (s_store == null)
					s_store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
				return s_store;
			}
		}
		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			// Each set writes the whole JSON file at once in this stub, while Unity keeps changes
			// in memory until Save or quit.
			lock (s_lock) { DeleteRaw(key); d[key] = value; Save(); }
		}
		static void DeleteRaw(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
		public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
		public static void SetString(string key, string value) { Set(Data.strings, key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { lock (s_lock) return Data.ints.TryGetValue(key, out var v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { lock (s_lock) return Data.floats.TryGetValue(key, out var v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { lock (s_lock) return Data.strings.TryGetValue(key, out var v) ? v : defaultValue; }
		public static bool HasKey(string key) { lock (s_lock) return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (s_lock) { DeleteRaw(key); Save(); } }
		public static void Save() { lock (s_lock) File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }
	}

	// ---- SystemInfo ----
	public sealed class SystemInfo
	{
		static string s_id;
		/// <summary>A random id kept in persistentDataPath, so each player's data folder is one device.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_id != null) return s_id;
				var f = Path.Combine(Application.persistentDataPath, "device_id");
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return s_id = File.ReadAllText(f).Trim();
			}
		}
		public static string deviceModel { get { return "PC (" + Environment.MachineName + ")"; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		/// <summary>
		/// Always 0 here; Unity reports the processor speed in MHz.
		/// </summary>
		public static int processorFrequency { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		/// <summary>
		/// A fixed name in this stub, not the real graphics card as in Unity.
		/// </summary>
		public static string graphicsDeviceName { get { return "Null Device"; } }
	}

	// ---- networking odds and ends: only loopback is ever contacted ----
	public sealed class Ping
	{
		volatile bool m_done;
		public bool isDone { get { return m_done; } }
		/// <summary>Pings loopback addresses for real; any other address is never reached (isDone stays false, as on a timeout).</summary>
		public Ping(string address)
		{
			if (!System.Net.IPAddress.TryParse(address, out var a) || !System.Net.IPAddress.IsLoopback(a)) return;
			new System.Net.NetworkInformation.Ping().SendPingAsync(a, 1000).ContinueWith(t =>
			{
				if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && t.Result.Status == System.Net.NetworkInformation.IPStatus.Success)
				m_done = true;
			});
		}
	}
	public struct NetworkPlayer
	{
		/// <summary>
		/// Always loopback in this stub, whatever the machine's real address is.
		/// </summary>
		public string ipAddress { get { return "127.0.0.1"; } }
	}
	public sealed class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	// ---- Android bridge: there is no Java VM here; only UnityPlayer's currentActivity has a plain stand-in ----
	public class AndroidJavaObject : IDisposable
	{
		const string Player = "com.unity3d.player.UnityPlayer", Activity = "currentActivity";
		readonly string m_class;
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject: no Java VM outside Android (" + className + ")"); }
		internal AndroidJavaObject(string className, bool isClass) { if (isClass && className != Player) throw new Exception("AndroidJavaClass: no Java VM outside Android (" + className + ")"); m_class = className; }
		public T GetStatic<T>(string fieldName)
		{
			if (m_class == Player && fieldName == Activity && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(Activity, false);
			throw new Exception("AndroidJavaObject: no Java VM outside Android");
		}
		/// <summary>The player activity's GetApplicationChannel: the local channel, as the FenreNix stand-in's GetChannelCode answers.</summary>
		public T Call<T>(string methodName, params object[] args)
		{
			if (m_class == Activity && methodName == "GetApplicationChannel" && typeof(T) == typeof(string)) return (T)(object)"local";
			throw new Exception("AndroidJavaObject: no Java VM outside Android");
		}
		public void Call(string methodName, params object[] args)
		{
			if (m_class == Activity && methodName == "TakePhoto") { Debug.Log("[UnityPlayer] TakePhoto: no camera here"); return; }
			throw new Exception("AndroidJavaObject: no Java VM outside Android");
		}
		/// <summary>
		/// Does nothing here, since no Java reference is ever held, while Unity releases the Java
		/// object.
		/// </summary>
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute
	{
		public string oldName { get; }
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Scenes are named but empty: loading one (at the next frame) destroys the root objects not kept by DontDestroyOnLoad.</summary>
	public class SceneManager
	{
		/// <summary>
		/// The index is not looked up in a build list here; it only becomes the name "Scene" plus
		/// the number, so index 2 logs "Scene2".
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { Schedule("Scene" + sceneBuildIndex); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Schedule(sceneName); }
		static AsyncOperation Schedule(string scene)
		{
			var op = new AsyncOperation { m_doneFrame = int.MaxValue };
			// A later call before the next frame replaces this pending load, so only the last
			// scene asked for is loaded.
			EngineLoop.s_pendingSceneLoad = () =>
			{
				EngineLoop.UnloadScene();
				Debug.Log("Loaded scene " + scene);
				op.m_doneFrame = EngineLoop.FrameCount;
			};
			return op;
		}
	}
}

namespace UnityEngine.Events
{
	/// <summary>A listener set in a prefab: a method by name on a target object, with an optional argument.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public string argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		internal void AddPersistent(Object target, string method, string argument) { m_PersistentCalls.Add(new PersistentCall { target = target, methodName = method, argument = argument }); }

		protected void InvokeAll(object[] args)
		{
			foreach (var pc in m_PersistentCalls.ToArray())
			{
				if (pc.target == null) continue;
				// Methods are matched by name alone, and the first overload with a fitting
				// parameter count is the one called.
				var ms = pc.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == pc.methodName).ToArray();
				MethodInfo mi; object[] callArgs;
				if (pc.argument != null && (mi = ms.FirstOrDefault(m => m.GetParameters().Length == 1)) != null)
				{
					var pt = mi.GetParameters()[0].ParameterType;
					callArgs = new[] { pt.IsEnum ? Enum.Parse(pt, pc.argument) : Convert.ChangeType(pc.argument, pt, System.Globalization.CultureInfo.InvariantCulture) };
				}
				else if ((mi = ms.FirstOrDefault(m => m.GetParameters().Length == args.Length)) != null) callArgs = args;
				else if ((mi = ms.FirstOrDefault(m => m.GetParameters().Length == 0)) != null) callArgs = new object[0];
				else { Debug.LogError("UnityEvent: no method " + pc.methodName + " on " + pc.target.GetType().FullName); continue; }
				try { mi.Invoke(pc.target, callArgs); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}
