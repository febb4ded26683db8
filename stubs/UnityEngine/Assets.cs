// Stand-in for the Unity engine: Resources (prefabs as JSON, data files as TextAssets, blank art and sound), asset bundles, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] m_bytes;
		internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
		public string text
		{
			get
			{
				var b = m_bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;
		public Object asset { get { return m_asset; } }
	}
	public sealed class AssetBundleRequest : AsyncOperation
	{
		internal Object[] m_assets = new Object[0];
		public Object asset { get { return m_assets.FirstOrDefault(); } }
		public Object[] allAssets { get { return m_assets; } }
	}

	/// <summary>
	/// Loads from Assets/Resources: a prefab is "path.prefab.json", a ScriptableObject "path.asset.json", a TextAsset any
	/// other text file (.txt .json .csv .bytes .xml); art and sound with no file load as blank placeholders.
	/// </summary>
	public sealed class Resources
	{
		static readonly string[] s_textExt = { ".txt", ".json", ".csv", ".bytes", ".xml" };
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		public static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			lock (s_cache) return LoadFrom(Root, path, systemTypeInstance);
		}

		internal static Object LoadFrom(string root, string path, Type type)
		{
			var key = root + "|" + path + "|" + type.FullName;
			if (s_cache.TryGetValue(key, out var hit) && hit) return hit;
			var o = LoadUncached(root, path, type);
			if (o != null) s_cache[key] = o;
			return o;
		}

		static Object LoadUncached(string root, string path, Type type)
		{
			var file = Path.Combine(root, path);
			bool wantsObject = type == typeof(Object);
			if (wantsObject || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (File.Exists(file + ".prefab.json"))
				{
					var go = PrefabLoader.Load(file + ".prefab.json", Path.GetFileName(path));
					if (wantsObject || type == typeof(GameObject)) return go;
					return go.GetComponent(type);
				}
				if (!wantsObject) return null;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
				return File.Exists(file + ".asset.json") ? PrefabLoader.LoadScriptable(file + ".asset.json", type, Path.GetFileName(path)) : null;
			if (wantsObject || type == typeof(TextAsset))
			{
				foreach (var ext in s_textExt)
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllBytes(file + ext), Path.GetFileName(path));
				return null;
			}
			// Unity's Resources.Load gives null for a path with no asset, but this stub gives a
			// named blank asset here for Sprite, Texture, AudioClip, AnimationClip, Motion,
			// Material and Shader.
			return Placeholder(type, Path.GetFileName(path));
		}

		/// <summary>A blank asset of an art or sound type, named as given; null for other types.</summary>
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Sprite))
			{
				var tex = new Texture2D(100, 100) { name = name };
				var s = Sprite.Create(tex, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
				s.name = name;
				return s;
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (type == typeof(AnimationClip) || type == typeof(Motion)) return new AnimationClip { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			if (type == typeof(Shader)) return new Shader { name = name };
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		/// <summary>Every loadable file in the folder and below, of the given type.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			var names = new SortedSet<string>();
			foreach (var f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
			{
				var rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
				foreach (var ext in new[] { ".prefab.json", ".asset.json" }.Concat(s_textExt))
					if (rel.EndsWith(ext)) { names.Add(rel.Substring(0, rel.Length - ext.Length)); break; }
			}
			return names.Select(n => Load(n, type)).Where(o => o != null).ToArray();
		}

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The asset is loaded at once, inside this call, unlike Unity, which loads it in the
			// background.
			return new ResourceRequest { m_asset = Load(path, type), m_doneFrame = EngineLoop.FrameCount + 1 };
		}
		/// <summary>
		/// Nothing is freed in this stub, unlike Unity, which unloads assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_doneFrame = EngineLoop.FrameCount + 1 }; }
	}

	/// <summary>An asset bundle is a zip of files laid out as in Resources (prefabs as .prefab.json, data as text).</summary>
	public sealed class AssetBundle : Object
	{
		string m_dir;
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			try
			{
				var dir = Path.Combine(Path.GetTempPath(), "assetbundle_" + Guid.NewGuid().ToString("N"));
				using (var zip = new ZipArchive(new MemoryStream(binary))) zip.ExtractToDirectory(dir);
				return new AssetBundle { m_dir = dir };
			}
			catch (InvalidDataException) { Debug.LogError("AssetBundle: data is not a bundle"); return null; }
		}
		IEnumerable<string> Names()
		{
			foreach (var f in Directory.GetFiles(m_dir, "*", SearchOption.AllDirectories))
			{
				var rel = Path.GetRelativePath(m_dir, f).Replace('\\', '/');
				yield return rel.EndsWith(".prefab.json") ? rel.Substring(0, rel.Length - 12) : rel.EndsWith(".asset.json") ? rel.Substring(0, rel.Length - 11) : Path.ChangeExtension(rel, null);
			}
		}
		public string[] GetAllAssetNames() { return Names().ToArray(); }
		/// <summary>As in Unity, an asset is named by its path or file name, with or without its extension (".prefab", ".png").</summary>
		static bool Matches(string n, string name)
		{
			foreach (var ext in new[] { ".prefab", ".png", ".asset", ".mat" })
				if (name.EndsWith(ext, StringComparison.OrdinalIgnoreCase) && Matches(n, name.Substring(0, name.Length - ext.Length))) return true;
			return string.Equals(n, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(n), name, StringComparison.OrdinalIgnoreCase);
		}
		public bool Contains(string name) { return Names().Any(n => Matches(n, name)); }
		public Object LoadAsset(string name, Type type)
		{
			var n = Names().FirstOrDefault(x => Matches(x, name));
			return n == null ? null : Resources.LoadFrom(m_dir, n, type);
		}
		public Object[] LoadAllAssets() { return Names().Select(n => Resources.LoadFrom(m_dir, n, typeof(Object))).Where(o => o != null).ToArray(); }
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_assets = new[] { LoadAsset(name, type) }, m_doneFrame = EngineLoop.FrameCount + 1 }; }
		public AssetBundleRequest LoadAllAssetsAsync() { return new AssetBundleRequest { m_assets = LoadAllAssets(), m_doneFrame = EngineLoop.FrameCount + 1 }; }
		/// <summary>
		/// The flag is ignored: objects already loaded stay alive, unlike Unity, which destroys
		/// them when the flag is true.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { try { Directory.Delete(m_dir, true); } catch (IOException) { } m_destroyed = true; }
	}

	/// <summary>Downloads over file:// and http://; only the local machine (127.0.0.1, localhost) is ever contacted.</summary>
	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_http = new HttpClient();
		readonly Task m_task;
		byte[] m_bytes;
		string m_error;
		public string url { get; }
		public WWW(string url) : this(url, null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_task = Task.Run(async () =>
			{
				try
				{
					// Hosts other than the local machine get an error without being contacted,
					// unlike Unity's WWW, which downloads from any reachable host.
					var uri = new Uri(url);
					if (uri.IsFile) m_bytes = File.ReadAllBytes(uri.LocalPath);
					else if (!uri.IsLoopback) m_error = "Cannot resolve destination host";
					else
					{
						var resp = postData == null ? await s_http.GetAsync(uri) : await s_http.PostAsync(uri, new ByteArrayContent(postData));
						m_bytes = await resp.Content.ReadAsByteArrayAsync();
						if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
					}
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is HttpRequestException || e is UriFormatException)
				{
					m_error = e.Message;
				}
			});
		}
		public bool isDone { get { return m_task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// Progress jumps from 0 to 1, unlike Unity, which reports the fraction downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public AssetBundle assetBundle { get { return isDone && m_bytes != null ? AssetBundle.LoadFromMemory(m_bytes) : null; } }
		/// <summary>
		/// Nothing is aborted or released here, unlike Unity, where Dispose stops a running
		/// download.
		/// </summary>
		public void Dispose() { }
	}
}
