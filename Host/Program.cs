// Does Unity's part: creates the first scene's objects, runs frames at 30 a second and takes the player's touches from standard input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Internal;
using UnityEngine.UI;

/// <summary>
/// Boot builds the boot scene. A reader thread queues lines from standard input, and Main hands
/// them to Execute between EngineLoop.Step frames.
/// </summary>
static class Program
{
	/// <summary>The boot scene: each object's name and its components, by full type name (game types are found by name).</summary>
	static readonly (string name, string[] types, bool keep)[] BootScene =
	{
		("Main Camera", new[] { "UnityEngine.Camera" }, true),
		("EventSystem", new[] { "UnityEngine.EventSystems.EventSystem", "UnityEngine.EventSystems.StandaloneInputModule" }, true),
		("ServerInitialization", new[] { "LANTAVAN.Server.ServerInitialization", "Parse.ParseInitializeBehaviour" }, false),
		// Reachability keeps itself by nothing of its own: the scene object carries the game's DontDestroyOnLoad component.
		("Reachability", new[] { "InternetReachabilityVerifier", "LANTAVAN.Utilities.Reachability", "UserInterface.System.DontDestroyOnLoad" }, false),
		("NetControl", new[] { "NetControl" }, false),
		("FocusDetector", new[] { "FocusDetector" }, false),
		("FeedHandler", new[] { "FeedHandler" }, false),
		("StartUi", new[] { "Behaviour.Startup.StartUi" }, false),
	};

	/// <summary>
	/// Filled by the reader thread and drained only by Main's loop. A ConcurrentQueue lets the two
	/// threads share it without a lock.
	/// </summary>
	static readonly ConcurrentQueue<string> s_commands = new ConcurrentQueue<string>();
	/// <summary>
	/// Volatile so the main thread sees the reader's write once standard input ends.
	/// </summary>
	static volatile bool s_inputClosed;

	static int Main(string[] args)
	{
		// With --fast the loop never sleeps, so frames run one after another without pacing.
		bool fast = args.Contains("--fast");
		Boot();
		// A background thread does not keep the process alive, and it can block in ReadLine while
		// frames run.
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.In.ReadLine()) != null) s_commands.Enqueue(line);
			s_inputClosed = true;
		}) { IsBackground = true };
		reader.Start();

		var clock = Stopwatch.StartNew();
		// next is the clock time, in seconds, when the next frame is due. waitUntil is the frame a
		// wait command asked for.
		double next = 0;
		int waitUntil = 0;
		while (!EngineLoop.QuitRequested)
		{
			// Commands run only after the wait has passed and the pointer steps of earlier taps
			// and drags are used up. For example, if FrameTime is 1/30, "wait 1" at frame 100
			// returns 130, and no command runs before frame 130.
			while (EngineLoop.FrameCount >= waitUntil && Input.PendingPointerSteps == 0 && s_commands.TryDequeue(out var cmd))
			{
				waitUntil = Execute(cmd.Trim());
				// Stops taking commands once one asks for a later frame or quits, so the rest stay
				// queued.
				if (waitUntil > EngineLoop.FrameCount || EngineLoop.QuitRequested) break;
			}
			if (EngineLoop.QuitRequested) break;
			// The loop ends only when input is closed, nothing is queued and no wait or pointer
			// step is pending, so the last command's effects are played out first.
			if (s_inputClosed && s_commands.IsEmpty && EngineLoop.FrameCount >= waitUntil && Input.PendingPointerSteps == 0) break;
			// An exception in a frame is logged and the loop goes on to the next frame.
			try { EngineLoop.Step(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!fast)
			{
				next += EngineLoop.FrameTime;
				// The loop sleeps until the frame is due. If it falls more than a second behind,
				// next restarts from now instead of running a burst of catch-up frames.
				var ahead = next - clock.Elapsed.TotalSeconds;
				if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
				else if (ahead < -1) next = clock.Elapsed.TotalSeconds;
			}
		}
		EngineLoop.Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
		// As Unity's player does, quitting ends the process, whatever threads the game left running.
		Environment.Exit(0);
		return 0;
	}

	static void Boot()
	{
		EngineLoop.BeginSceneLoad();
		foreach (var (name, types, keep) in BootScene)
		{
			// A scene object whose settings the scene holds comes from the prefab of its name.
			var scenePrefab = Resources.Load<GameObject>(name);
			// A found prefab replaces the type list, and keep is not applied to it. The name is
			// set again because Instantiate appends "(Clone)".
			if (scenePrefab != null) { UnityEngine.Object.Instantiate(scenePrefab).name = name; continue; }
			var go = new GameObject(name);
			// The tag is what Camera.main looks for.
			if (name == "Main Camera") go.tag = "MainCamera";
			foreach (var tn in types)
			{
				var t = PrefabLoader.FindType(tn);
				// A missing type is only logged, and the object still gets its other components.
				if (t == null) Debug.LogError("Host: no type " + tn);
				else go.AddComponent(t);
			}
			if (keep) UnityEngine.Object.DontDestroyOnLoad(go);
		}
		EngineLoop.EndSceneLoad();
	}

	/// <summary>Runs one command; returns the frame to wait for before the next.</summary>
	static int Execute(string cmd)
	{
		// Blank lines and lines starting with "#" are not echoed and set no wait.
		if (cmd.Length == 0 || cmd.StartsWith("#")) return 0;
		Console.Out.WriteLine("> " + cmd);
		// Everything before the first space is the verb. "tap  Canvas/Button" gives the verb "tap"
		// and the rest "Canvas/Button" once trimmed.
		var sp = cmd.IndexOf(' ');
		var verb = sp < 0 ? cmd : cmd.Substring(0, sp);
		var rest = sp < 0 ? "" : cmd.Substring(sp + 1).Trim();
		switch (verb)
		{
			case "wait":
				// The invariant culture makes "0.5" parse the same way in any locale.
				if (!float.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var s)) { Console.Out.WriteLine("usage: wait SECONDS"); return 0; }
				// Rounds to whole frames and waits at least one. With FrameTime 1/30, "wait 0.5"
				// waits 15 frames and "wait 0" waits 1.
				return EngineLoop.FrameCount + Math.Max(1, (int)Math.Round(s / EngineLoop.FrameTime));
			case "tap":
			{
				var go = Find(rest);
				if (go == null) return 0;
				// This is only a notice, and the press and release are still queued.
				if (ExecuteEvents.GetEventHandler<IPointerClickHandler>(go) == null && ExecuteEvents.GetEventHandler<IPointerDownHandler>(go) == null)
					Console.Out.WriteLine("(nothing at " + rest + " takes a tap; the pointer still presses there)");
				var p = EngineLoop.ScreenPointOf(go);
				// The press and release are used up over later frames. Main holds the next command
				// until PendingPointerSteps is 0.
				Input.QueuePointer(p, true, go);
				Input.QueuePointer(p, false, go);
				return 0;
			}
			case "drag":
			{
				var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length != 2) { Console.Out.WriteLine("usage: drag PATH1 PATH2"); return 0; }
				var a = Find(parts[0]); var b = Find(parts[1]);
				if (a == null || b == null) return 0;
				Vector3 pa = EngineLoop.ScreenPointOf(a), pb = EngineLoop.ScreenPointOf(b);
				Input.QueuePointer(pa, true, a);
				// Four moves follow the line at quarter steps. The first targets a and the rest
				// target b: i = 1 is 25% of the way on a, and i = 4 lands on pb.
				for (int i = 1; i <= 4; i++) Input.QueuePointer(Vector3.Lerp(pa, pb, i / 4f), true, i < 2 ? a : b);
				Input.QueuePointer(pb, false, b);
				return 0;
			}
			case "key":
				if (Enum.TryParse<KeyCode>(rest, true, out var key)) Input.PressKey(key);
				else Console.Out.WriteLine("no key " + rest);
				return 0;
			case "type":
			{
				// As Unity's keyboard does: the field's text becomes the typed text (no text empties it), firing its onValueChanged.
				var space = rest.IndexOf(' ');
				// The path ends at the first space, so a path here cannot contain spaces.
				// Everything after that space is the text.
				var go = Find(space < 0 ? rest : rest.Substring(0, space));
				var field = go == null ? null : go.GetComponent<InputField>();
				// Find has already reported a missing object, so this covers only an object that
				// has no InputField.
				if (go != null && field == null) Console.Out.WriteLine("no InputField at " + rest);
				if (field != null) field.text = space < 0 ? "" : rest.Substring(space + 1);
				return 0;
			}
			case "show":
				// With no argument it prints the whole screen; otherwise it prints the tree under
				// the path.
				Console.Out.Write(rest.Length == 0 ? ShowScreen() : ShowTree(rest));
				return 0;
			case "quit":
				EngineLoop.QuitRequested = true;
				return 0;
			default:
				Console.Out.WriteLine("commands: wait S | tap PATH | drag PATH1 PATH2 | key K | type PATH TEXT | show [PATH] | quit");
				return 0;
		}
	}

	static GameObject Find(string path)
	{
		// Prints the miss itself, so callers only return when it gives null.
		var go = EngineLoop.FindByPath(path, false);
		if (go == null) Console.Out.WriteLine("no active object at " + path);
		return go;
	}

	/// <summary>The state, the open popups, and every active Text, Button, Toggle, Slider and InputField with its path and value.</summary>
	static string ShowScreen()
	{
		var sb = new StringBuilder();
		var sm = PrefabLoader.FindType("UserInterface.System.StateMachine");
		// Read by reflection. If the type or property is missing, the state shows as "none".
		var state = sm?.GetProperty("State", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
		sb.AppendLine("state: " + (state == null ? "none" : state.GetType().Name));
		var pm = PrefabLoader.FindType("UserInterface.System.PopupMachine");
		// The private static field is read by reflection. A missing field, or a value that is not
		// IEnumerable, gives "none".
		var popups = pm?.GetField("_activePopups", BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as IEnumerable;
		var names = popups == null ? new string[0] : popups.Cast<object>().Select(p =>
		{
			// The path is appended only when SpawnedUi, public or not, holds a GameObject.
			var ui = p.GetType().GetProperty("SpawnedUi", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(p) as GameObject;
			return p.GetType().Name + (ui != null ? " (" + EngineLoop.PathOf(ui) + ")" : "");
		}).ToArray();
		sb.AppendLine("popups: " + (names.Length == 0 ? "none" : string.Join(", ", names)));
		foreach (var root in EngineLoop.Roots)
			EngineLoop.Walk(root.transform, false, go =>
			{
				foreach (var c in go.GetComponents<Component>())
				{
					var v = Value(c);
					if (v != null) sb.AppendLine("  " + EngineLoop.PathOf(go) + "  " + v);
				}
			});
		return sb.ToString();
	}

	static string Value(Component c)
	{
		switch (c)
		{
			// A disabled Text gives null, so ShowScreen skips it and ShowTree shows it through
			// Describe as "Text (disabled)". Newlines are escaped so each entry stays on one line.
			case Text t: return t.enabled ? "Text \"" + t.text.Replace("\n", "\\n") + "\"" : null;
			// A Button counts as not interactable when it is disabled or IsInteractable is false.
			// A Toggle checks only IsInteractable.
			case Button b: return "Button" + (b.IsInteractable() && b.enabled ? "" : " (not interactable)");
			case Toggle t: return "Toggle " + (t.isOn ? "on" : "off") + (t.IsInteractable() ? "" : " (not interactable)");
			case Slider s: return "Slider " + s.value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			case InputField f: return "InputField \"" + f.text + "\"";
			default: return null;
		}
	}

	/// <summary>The active objects under a path, indented, each with its components.</summary>
	static string ShowTree(string path)
	{
		var top = Find(path);
		if (top == null) return "";
		var sb = new StringBuilder();
		// Indents two spaces per level below top. If top is at depth 2, its child at depth 3 gets
		// 2 spaces.
		int baseDepth = Depth(top.transform);
		EngineLoop.Walk(top.transform, false, go =>
		{
			// The Transform is left out. Each other component shows its value if Value gives one,
			// or else its description.
			var comps = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => Value(c) ?? Describe(c));
			sb.Append(new string(' ', 2 * (Depth(go.transform) - baseDepth))).Append(EngineLoop.PathNameOf(go));
			var list = string.Join(", ", comps);
			// An object whose only component is its Transform is printed as just its name.
			sb.AppendLine(list.Length > 0 ? "  [" + list + "]" : "");
		});
		return sb.ToString();
	}

	static string Describe(Component c)
	{
		if (c is Image i) return "Image" + (i.sprite != null ? " " + i.sprite.name : "");
		if (c is SpriteRenderer r) return "SpriteRenderer" + (r.sprite != null ? " " + r.sprite.name : "");
		if (c is Animator a) return "Animator " + a.CurrentStateName;
		// For any other component the type name is used, with "(disabled)" added when it is a
		// disabled Behaviour.
		return c.GetType().Name + (c is UnityEngine.Behaviour b && !b.enabled ? " (disabled)" : "");
	}

	/// <summary>
	/// Counts parents up to the root, so a root object has depth 0.
	/// </summary>
	static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }
}
