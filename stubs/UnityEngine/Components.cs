// Stand-in for the Unity engine: built-in components (Animator, Animation, AudioSource, Camera, Canvas, renderers, particles, colliders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	/// <summary>Built-in components that read a prefab key in their own way.</summary>
	internal interface IPrefabReader { bool ReadPrefabKey(string key, JToken value); }

	// ---- Animator: a plain controller. Triggers and bools lead to states; a state may play for a length and move on ----
	[Serializable]
	public class AnimatorStateDef
	{
		public string tag;
		public float length;
		public string next;
		/// <summary>An animation event: the method called on the animator's object when the state is entered.</summary>
		public string @event;
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name, m_Tag;
		internal float m_Length, m_Normalized;
		public bool IsTag(string tag) { return m_Tag == tag; }
		public float length { get { return m_Length; } }
	}

	public class Animator : Behaviour, IPrefabReader
	{
		[SerializeField] internal Dictionary<string, string> triggers = new Dictionary<string, string>();
		[SerializeField] internal Dictionary<string, string[]> bools = new Dictionary<string, string[]>();
		[SerializeField] internal Dictionary<string, AnimatorStateDef> states = new Dictionary<string, AnimatorStateDef>();
		[SerializeField] internal string entry = "Entry";
		readonly Dictionary<string, bool> m_boolValues = new Dictionary<string, bool>();
		readonly Dictionary<string, int> m_intValues = new Dictionary<string, int>();
		string m_state;
		float m_enteredAt;

		public float speed { get; set; } = 1f;

		// Unity resets the controller and its parameters when the animator comes alive again.
		internal override void OnEngineEnable()
		{
			m_boolValues.Clear(); m_intValues.Clear();
			Enter(entry);
		}
		void Enter(string state)
		{
			m_state = state; m_enteredAt = Time.time;
			if (states.TryGetValue(state, out var s) && !string.IsNullOrEmpty(s.@event)) gameObject.SendMessage(s.@event, null, SendMessageOptions.DontRequireReceiver);
		}
		void Settle()
		{
			if (m_state == null) Enter(entry);
			for (int guard = 0; guard < 100 && states.TryGetValue(m_state, out var s) && s.length > 0 && s.next != null; guard++)
			{
				float len = s.length / (speed <= 0 ? 1e-6f : speed);
				if (Time.time - m_enteredAt < len) break;
				m_enteredAt += len;
				m_state = s.next;
			}
		}
		/// <summary>The current state's name (for the host's display).</summary>
		public string CurrentStateName { get { Settle(); return m_state; } }

		public void SetTrigger(string name) { Settle(); if (triggers.TryGetValue(name, out var st)) Enter(st); }
		public void SetBool(string name, bool value)
		{
			Settle();
			bool old = GetBool(name);
			m_boolValues[name] = value;
			if (old != value && bools.TryGetValue(name, out var st))
			{
				var target = value ? st.ElementAtOrDefault(0) : st.ElementAtOrDefault(1) ?? entry;
				if (target != null) Enter(target);
			}
		}
		public bool GetBool(string name) { return m_boolValues.TryGetValue(name, out var v) && v; }
		/// <summary>
		/// The value is stored but never read, so it starts no state change, unlike Unity, where
		/// parameters drive the controller's transitions.
		/// </summary>
		public void SetInteger(string name, int value) { m_intValues[name] = value; }
		/// <summary>
		/// Always false in this stub, since state changes are instant, unlike Unity, which returns
		/// true while a transition blends.
		/// </summary>
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Settle();
			states.TryGetValue(m_state, out var s);
			float len = s != null ? s.length : 0f;
			return new AnimatorStateInfo { m_Name = m_state, m_Tag = s?.tag ?? m_state, m_Length = len, m_Normalized = len > 0 ? (Time.time - m_enteredAt) / len : 1f };
		}

		bool IPrefabReader.ReadPrefabKey(string key, JToken value)
		{
			if (key != "bools") return false;
			foreach (var p in ((JObject)value).Properties())
				bools[p.Name] = p.Value.Type == JTokenType.Array ? p.Value.ToObject<string[]>() : new[] { (string)p.Value };
			return true;
		}
	}

	// ---- legacy Animation: clips by name with a length ----
	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; set; } = 1f;
	}
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] internal Dictionary<string, float> clips = new Dictionary<string, float>();
		string m_playing;
		float m_endsAt;
		public bool isPlaying { get { return m_playing != null && Time.time < m_endsAt; } }
		public bool Play(string animation)
		{
			if (!clips.TryGetValue(animation, out var len)) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			m_playing = animation; m_endsAt = Time.time + len;
			return true;
		}
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void Stop() { m_playing = null; }
		public IEnumerator GetEnumerator() { return clips.Select(c => new AnimationState { name = c.Key, length = c.Value }).GetEnumerator(); }
	}

	public class Motion : Object { }
	public sealed class AnimationClip : Motion
	{
		public float length { get; set; }
	}

	// ---- audio: keeps what plays and for how long ----
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}
	public class AudioBehaviour : Behaviour { }
	public sealed class AudioSource : AudioBehaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop, m_PlayOnAwake = true;
		[SerializeField] float m_Volume = 1f, m_Pitch = 1f;
		bool m_playing;
		float m_startedAt;
		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying
		{
			get
			{
				if (!m_playing || m_Clip == null) return false;
				return m_Loop || Time.time - m_startedAt < m_Clip.length / Math.Max(0.01f, Math.Abs(m_Pitch));
			}
		}
		internal override void OnEngineEnable() { if (m_PlayOnAwake && m_Clip != null) Play(); }
		public void Play() { m_playing = true; m_startedAt = Time.time; }
		public void Stop() { m_playing = false; }
		/// <summary>
		/// Nothing is played and the volume scale is ignored, unlike Unity, which plays the clip
		/// once over what the source plays.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// ---- rendering ----
	public sealed class Shader : Object { }
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public sealed class Texture2D : Texture
	{
		internal byte[] m_data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Keeps the bytes; reads a PNG's size from its header.</summary>
		public bool LoadImage(byte[] data)
		{
			m_data = data;
			// The image is not decoded and any non-empty data returns true, unlike Unity, which
			// decodes PNG and JPG and returns false for data it cannot read.
			if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			return data != null && data.Length > 0;
		}
	}
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public Vector4 border { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Vector2 mainTextureOffset { get; set; }
		public void SetColor(string name, Color value) { m_props[name] = value; }
		public void SetTexture(string name, Texture value) { m_props[name] = value; }
		public void SetFloat(string name, float value) { m_props[name] = value; }
	}

	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] internal Material[] m_Materials = new Material[0];
		[SerializeField] internal int m_SortingOrder;
		[SerializeField] internal string m_SortingLayerName = "Default";
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }
		public Material sharedMaterial { get { return m_Materials.FirstOrDefault(); } set { m_Materials = new[] { value }; m_OwnMaterial = false; } }
		bool m_OwnMaterial;
		/// <summary>
		/// Only shader, name, render queue and texture offset go into the copy, so colors, textures
		/// and floats set earlier are lost, unlike Unity, which copies every property.
		/// </summary>
		public Material material { get { if (!m_OwnMaterial && sharedMaterial != null) { var m = m_Materials[0]; m_Materials[0] = new Material(m.shader) { name = m.name + " (Instance)", renderQueue = m.renderQueue, mainTextureOffset = m.mainTextureOffset }; m_OwnMaterial = true; } return sharedMaterial; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }
	}
	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
	public sealed class MeshRenderer : Renderer { }
	public sealed class TrailRenderer : Renderer
	{
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic, CustomAxis }

	/// <summary>An orthographic camera over the Screen: world units map to pixels by orthographicSize.</summary>
	public sealed class Camera : Behaviour
	{
		[SerializeField] float m_OrthographicSize = 5f, m_FieldOfView = 60f;
		[SerializeField] bool m_Orthographic = true;
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public TransparencySortMode transparencySortMode { get; set; }
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().LastOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		/// <summary>
		/// The mapping is orthographic even when orthographic is false, unlike Unity, which
		/// projects with fieldOfView for a perspective camera.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = 2f * m_OrthographicSize;
			return new Vector3(local.x / (h * aspect) + 0.5f, local.y / h + 0.5f, local.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = 2f * m_OrthographicSize;
			var local = new Vector3((position.x / Screen.width - 0.5f) * h * aspect, (position.y / Screen.height - 0.5f) * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Ray ScreenPointToRay(Vector3 pos) { return new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane)), transform.forward); }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public sealed class Canvas : Behaviour
	{
		public bool overrideSorting { get; set; }
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true, m_BlocksRaycasts = true;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get; set; }
	}

	// ---- particles: keep their playing state; a system plays for its duration unless it loops ----
	public sealed class ParticleSystem : Component
	{
		[SerializeField] bool m_PlayOnAwake = true, m_Loop;
		[SerializeField] float m_Duration = 1f;
		bool m_playing;
		float m_startedAt;
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying { get { return m_playing && (m_Loop || Time.time - m_startedAt < m_Duration); } }
		internal override void OnEngineEnable() { if (m_PlayOnAwake) { m_playing = true; m_startedAt = Time.time; } }
		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { p.m_playing = true; p.m_startedAt = Time.time; } }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) p.m_playing = false; }
		public void Clear() { Clear(true); }
		/// <summary>
		/// No particles are removed in this stub, unlike Unity, which clears the particles already
		/// emitted.
		/// </summary>
		public void Clear(bool withChildren) { }
	}

	// ---- physics: box colliders of a given size around the transform, and a ray cast against them ----
	public class Collider : Component
	{
		[SerializeField] internal Vector3 m_Size = Vector3.one;
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		/// <summary>
		/// The box is not turned with the transform, unlike Unity, whose bounds enclose the rotated
		/// collider.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(m_Size, transform.lossyScale)); } }
	}
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}
	public sealed class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled) continue;
				// tmin starts at 0, so a ray whose origin lies inside a box hits it at distance 0,
				// unlike Unity, which does not detect colliders that contain the ray's origin.
				var b = c.bounds; float tmin = 0f, tmax = best; bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) hit = false; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					if (tmin > tmax) hit = false;
				}
				if (hit && tmin < best) { best = tmin; hitInfo = new RaycastHit { collider = c }; }
			}
			return hitInfo.collider != null;
		}
	}
}
