// Stand-in for Unity's UI module: the components keep their values; Button, Toggle and Slider raise UnityEvents.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper : IDisposable
	{
		readonly List<UIVertex> m_verts = new List<UIVertex>();
		public void Clear() { m_verts.Clear(); }
		public void AddVert(UIVertex v) { m_verts.Add(v); }
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(m_verts); }
		public void AddUIVertexTriangleStream(List<UIVertex> verts) { m_verts.AddRange(verts); }
		/// <summary>
		/// Does nothing here; Unity's Dispose hands the helper's vertex lists back to a pool.
		/// </summary>
		public void Dispose() { }
	}

	public interface ILayoutController { void SetLayoutHorizontal(); void SetLayoutVertical(); }
	public interface ILayoutSelfController : ILayoutController { }

	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] bool m_RaycastTarget = true;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual void SetNativeSize() { }
		/// <summary>Builds the mesh: a quad over the rect, passed through the BaseMeshEffects on the object (no drawing).</summary>
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			var r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
			foreach (var p in new[] { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin), new Vector2(r.xMin, r.yMin) })
				vh.AddVert(new UIVertex { position = p, color = color });
		}
		internal VertexHelper BuildMesh()
		{
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (var e in GetComponents<BaseMeshEffect>()) if (e.enabled) e.ModifyMesh(vh);
			return vh;
		}
	}
	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		[SerializeField] Type m_Type;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public override void SetNativeSize()
		{
			// Uses the sprite's pixel rect as the size; Unity divides it by the pixels-per-unit
			// and sets anchorMax to anchorMin.
			if (m_Sprite != null && rectTransform != null) rectTransform.sizeDelta = m_Sprite.rect.size;
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Image image { get { return (m_TargetGraphic ?? GetComponent<Graphic>()) as Image; } set { m_TargetGraphic = value; } }
		/// <summary>Interactable, and no CanvasGroup above forbids it.</summary>
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled)
				{
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button clicks here, because the event is not read; Unity's Button
			// ignores all but the left button.
			if (IsActive() && IsInteractable()) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				m_OnValueChanged.Invoke(value);
			}
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// As in Button, any pointer button toggles here; Unity ignores all but left clicks.
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
		[SerializeField] bool m_WholeNumbers;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float value
		{
			get { return m_Value; }
			set
			{
				var v = Mathf.Clamp(value, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
				if (m_WholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		[SerializeField] int m_CharacterLimit;
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public string text
		{
			get { return m_Text; }
			set
			{
				var v = value ?? "";
				if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
				if (v == m_Text) return;
				m_Text = v;
				m_OnValueChanged.Invoke(v);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		[SerializeField] RectTransform m_Content;
		[SerializeField] bool m_Horizontal = true, m_Vertical = true, m_Inertia = true;
		[SerializeField] MovementType m_MovementType = MovementType.Elastic;
		[SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		Vector2 m_normalized = new Vector2(0f, 1f);
		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
		public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 velocity { get; set; }
		public Vector2 normalizedPosition
		{
			get { return m_normalized; }
			// Only stores the value and raises onValueChanged at once; Unity moves the content
			// instead and raises the event from LateUpdate.
			set { if (m_normalized == value) return; m_normalized = value; m_OnValueChanged.Invoke(value); }
		}
		public float horizontalNormalizedPosition { get { return m_normalized.x; } set { normalizedPosition = new Vector2(value, m_normalized.y); } }
	}

	public class LayoutElement : UIBehaviour
	{
		public virtual float minWidth { get; set; } = -1;
		public virtual float minHeight { get; set; } = -1;
		public virtual float preferredWidth { get; set; } = -1;
		public virtual float preferredHeight { get; set; } = -1;
		public virtual float flexibleWidth { get; set; } = -1;
		public virtual float flexibleHeight { get; set; } = -1;
		public virtual bool ignoreLayout { get; set; }
	}
	public class ContentSizeFitter : UIBehaviour { }
	public class Mask : UIBehaviour
	{
	}
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}
	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] Vector2 m_CellSize = new Vector2(100, 100), m_Spacing;
		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
		public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing { get; set; }
	}
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}
	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
		public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }
		/// <summary>
		/// Leaves the mesh unchanged, so Shadow and Outline add nothing; Unity adds offset copies
		/// of the vertices in the effect colour.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh) { }
	}
	public class Outline : Shadow { }

	public class GraphicRaycaster : BaseRaycaster
	{
		public override Camera eventCamera
		{
			get
			{
				var c = GetComponent<Canvas>();
				// A screen-space-camera canvas with no world camera gets Camera.main here; Unity
				// returns null for it.
				return c == null || c.renderMode == RenderMode.ScreenSpaceOverlay ? null : (c.worldCamera ?? Camera.main);
			}
		}
	}
}

namespace UnityEngine
{

	public sealed class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
		}
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			var world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
			localPoint = rect.InverseTransformPoint(world);
			// Always true here, because the screen point is mapped straight through the camera at
			// depth zero; Unity casts a ray onto the rect's plane and returns false on a miss.
			return true;
		}
	}
}
