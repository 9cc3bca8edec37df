// Stands in for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: components keep their values; events are invoked by the host or tests.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);
	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>
		/// Always 0 in this stub, because listeners set in the Inspector are not kept; Unity
		/// returns the number of persistent listeners.
		/// </summary>
		public int GetPersistentEventCount() => 0;
		public void RemoveAllListeners() => Clear();
		protected abstract void Clear();
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void RemoveListener(UnityAction a) => calls.Remove(a);
		protected override void Clear() => calls.Clear();
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
		protected override void Clear() => calls.Clear();
		public void Invoke(T0 v) { foreach (var c in calls.ToArray()) c(v); }
	}
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0, T1> a) => calls.Remove(a);
		protected override void Clear() => calls.Clear();
		public void Invoke(T0 a, T1 b) { foreach (var c in calls.ToArray()) c(a, b); }
	}
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public float scaleFactor { get; set; } = 1f;
		/// <summary>
		/// Does nothing in this stub; Unity brings the layout and geometry of every canvas up to
		/// date here.
		/// </summary>
		public static void ForceUpdateCanvases() { }
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
	public class CanvasRenderer : Component
	{
		public float GetAlpha() => alpha;
		public void SetAlpha(float a) => alpha = a;
		float alpha = 1f;
		public Color GetColor() => color;
		public void SetColor(Color c) => color = c;
		Color color = Color.white;
	}
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 world) => cam != null ? (Vector2)cam.WorldToScreenPoint(world) : (Vector2)world;
		/// <summary>
		/// Ignores cam, maps the point through the rect's transform and always returns true; Unity
		/// casts a ray from cam onto the rect's plane and returns false when the ray misses.
		/// </summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screen, Camera cam, out Vector2 local) { local = rect.InverseTransformPoint(screen); return true; }
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screen) => rect.rect.Contains((Vector2)rect.InverseTransformPoint(screen));
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screen, Camera cam) => RectangleContainsScreenPoint(rect, screen);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public virtual Material material { get; set; }
		public Material materialForRendering => material;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform => transform as RectTransform;
		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
		public Canvas canvas => GetComponentInParent<Canvas>();
		/// <summary>
		/// Sets the alpha at once and ignores duration and ignoreTimeScale; Unity tweens the canvas
		/// renderer's alpha over duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
		/// <summary>
		/// Sets color at once; Unity tweens the canvas renderer's color over duration and leaves
		/// the color property unchanged.
		/// </summary>
		public void CrossFadeColor(Color c, float duration, bool ignoreTimeScale, bool useAlpha) => color = c;
		public virtual void SetAllDirty() { }
		public virtual void SetVerticesDirty() { }
		public virtual void SetMaterialDirty() { }
		public virtual void SetNativeSize() { }
	}
	public class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public class FontData
	{
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool richText { get; set; } = true;
		public TextAnchor alignment { get; set; }
		public static FontData defaultFontData => new FontData();
	}
	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public TextAnchor alignment { get; set; }
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		/// <summary>
		/// Estimates width as half the font size per character; Unity measures the laid-out text
		/// with the font.
		/// </summary>
		public float preferredWidth => m_Text.Length * fontSize * 0.5f;
		public float preferredHeight => fontSize;
	}
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
		public float fillAmount { get; set; } = 1f;
		public bool fillClockwise { get; set; } = true;
		public int fillOrigin { get; set; }
		public bool preserveAspect { get; set; }
		public Texture mainTexture => m_Sprite?.texture;
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}
	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
		public Mode mode { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }
		public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
	}
	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color highlightedColor { get; set; }
		public Color pressedColor { get; set; }
		public Color selectedColor { get; set; }
		public Color disabledColor { get; set; }
		public float colorMultiplier { get; set; }
		public float fadeDuration { get; set; }
		public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.white, selectedColor = Color.white, disabledColor = Color.gray, colorMultiplier = 1f, fadeDuration = 0.1f };
	}
	public class Selectable : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get => m_Interactable; set => m_Interactable = value; }
		public Graphic targetGraphic { get; set; }
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public Navigation navigation { get; set; } = Navigation.defaultNavigation;
		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
		public Animator animator => GetComponent<Animator>();
		/// <summary>
		/// Only the component's own flag counts here; Unity also returns false when an enclosing
		/// CanvasGroup is not interactable.
		/// </summary>
		public bool IsInteractable() => m_Interactable;
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
		public virtual void OnSelect(BaseEventData e) { }
		public virtual void OnDeselect(BaseEventData e) { }
		public virtual void OnPointerEnter(PointerEventData e) { }
		public virtual void OnPointerExit(PointerEventData e) { }
		public virtual void OnPointerDown(PointerEventData e) { }
		public virtual void OnPointerUp(PointerEventData e) { }
		/// <summary>
		/// Returns the explicit link in every mode; Unity returns it only in Explicit mode and
		/// otherwise searches for the nearest selectable in that direction.
		/// </summary>
		public Selectable FindSelectableOnUp() => navigation.selectOnUp;
		public Selectable FindSelectableOnDown() => navigation.selectOnDown;
		public Selectable FindSelectableOnLeft() => navigation.selectOnLeft;
		public Selectable FindSelectableOnRight() => navigation.selectOnRight;
	}
	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
		/// <summary>
		/// Clicks from any mouse button invoke onClick here; Unity ignores clicks that are not from
		/// the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData e) { if (isActiveAndEnabled && interactable) m_OnClick.Invoke(); }
		public virtual void OnSubmit(BaseEventData e) { if (isActiveAndEnabled && interactable) m_OnClick.Invoke(); }
	}
	public class ToggleGroup : MonoBehaviour { public bool allowSwitchOff { get; set; } }
	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group { get; set; }
		public Graphic graphic { get; set; }
		/// <summary>
		/// The group is ignored here; in Unity, turning a grouped toggle on also turns off the
		/// group's other toggles.
		/// </summary>
		public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public void SetIsOnWithoutNotify(bool v) => m_IsOn = v;
	}
	public class Slider : Selectable
	{
		public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_Value, m_MinValue, m_MaxValue = 1f;
		[SerializeField] bool m_WholeNumbers;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, false); } }
		public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, false); } }
		public bool wholeNumbers { get => m_WholeNumbers; set => m_WholeNumbers = value; }
		public Direction direction { get; set; }
		public RectTransform fillRect { get; set; }
		public RectTransform handleRect { get; set; }
		public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value, true); }
		public float normalizedValue { get => Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		public void SetValueWithoutNotify(float v) => Set(v, false);
		void Set(float v, bool notify)
		{
			v = Mathf.Clamp(v, m_MinValue, m_MaxValue);
			if (m_WholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (notify) onValueChanged.Invoke(v);
		}
	}
	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		/// <summary>
		/// Only stores the value here, with no clamping and no onValueChanged; Unity clamps to 0..1
		/// and raises the event when the value changes.
		/// </summary>
		public float value { get; set; }
		public float size { get; set; }
		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
	}
	public class ScrollRect : MonoBehaviour
	{
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		public RectTransform content { get; set; }
		public RectTransform viewport { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 normalizedPosition { get; set; }
		public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
		public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
		public Vector2 velocity { get; set; }
		public Scrollbar verticalScrollbar { get; set; }
		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public void StopMovement() => velocity = Vector2.zero;
	}
	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		[SerializeField] string m_Text = "";
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		/// <summary>
		/// characterLimit is not applied here; Unity cuts the text to the limit when the limit is
		/// above zero.
		/// </summary>
		public string text { get => m_Text; set { value ??= ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); } }
		public bool isFocused { get; private set; }
		public int caretPosition { get; set; }
		public int characterLimit { get; set; }
		public Text textComponent { get; set; }
		public Graphic placeholder { get; set; }
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
		public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
		public void Select(bool b) => Select();
	}
	public class Dropdown : Selectable
	{
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string t) { text = t; } }
		public List<OptionData> options { get; set; } = new List<OptionData>();
		/// <summary>
		/// Only stores the value here; Unity clamps it to the option range, refreshes the shown
		/// value and raises onValueChanged when it changes.
		/// </summary>
		public int value { get; set; }
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public void ClearOptions() => options.Clear();
		public void AddOptions(List<string> o) { foreach (var s in o) options.Add(new OptionData(s)); }
		public void RefreshShownValue() { }
	}
	public class Mask : MonoBehaviour { public bool showMaskGraphic { get; set; } = true; }
	public class RectMask2D : MonoBehaviour { }
	public class Shadow : MonoBehaviour { public Color effectColor { get; set; } public Vector2 effectDistance { get; set; } }
	public class Outline : Shadow { }
	public class LayoutElement : MonoBehaviour { public float minWidth { get; set; } public float minHeight { get; set; } public float preferredWidth { get; set; } public float preferredHeight { get; set; } public bool ignoreLayout { get; set; } }
	public abstract class LayoutGroup : MonoBehaviour { public RectOffset padding { get; set; } = new RectOffset(); public TextAnchor childAlignment { get; set; } }
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } public bool childForceExpandWidth { get; set; } public bool childForceExpandHeight { get; set; } }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } public Vector2 spacing { get; set; } }
	public class ContentSizeFitter : MonoBehaviour { }
	public class CanvasScaler : MonoBehaviour { public Vector2 referenceResolution { get; set; } }
	public class GraphicRaycaster : MonoBehaviour { }
	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform r) { }
		public static void MarkLayoutForRebuild(RectTransform r) { }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class RectOffset { public int left, right, top, bottom; }
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData e); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData e); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData e); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData e); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData e); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData e); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData e); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData e); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData e); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData e); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData e); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData e); }
	public enum MoveDirection { Left, Up, Right, Down, None }
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class BaseEventData
	{
		public BaseEventData(EventSystem es) { }
		public GameObject selectedObject { get; set; }
		public bool used { get; private set; }
		public void Use() => used = true;
	}
	public class AxisEventData : BaseEventData { public AxisEventData(EventSystem es) : base(es) { } public MoveDirection moveDir { get; set; } public Vector2 moveVector { get; set; } }
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem es) : base(es) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public int clickCount { get; set; }
	}
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }
		[SerializeField] GameObject m_FirstSelected;
		GameObject selected;
		public GameObject firstSelectedGameObject { get => m_FirstSelected; set => m_FirstSelected = value; }
		public GameObject currentSelectedGameObject => selected;
		public bool sendNavigationEvents { get; set; } = true;
		public bool alreadySelecting => false;
		public BaseInputModule currentInputModule => GetComponent<BaseInputModule>();
		void OnEnable() { if (current == null) current = this; }
		void OnDisable() { if (current == this) current = null; }
		public void SetSelectedGameObject(GameObject g) => SetSelectedGameObject(g, null);
		public void SetSelectedGameObject(GameObject g, BaseEventData data)
		{
			if (selected == g) return;
			var old = selected;
			selected = g;
			if (old != null) foreach (var h in old.GetComponents<IDeselectHandler>()) h.OnDeselect(data ?? new BaseEventData(this));
			if (g != null) foreach (var h in g.GetComponents<ISelectHandler>()) h.OnSelect(data ?? new BaseEventData(this));
		}
		/// <summary>
		/// Always false here; Unity asks the current input module whether the pointer is over a UI
		/// object.
		/// </summary>
		public bool IsPointerOverGameObject() => false;
		public bool IsPointerOverGameObject(int id) => false;
	}
	public abstract class BaseInputModule : MonoBehaviour
	{
		public abstract void Process();
		public virtual bool IsModuleSupported() => true;
		public virtual bool ShouldActivateModule() => enabled;
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
		public virtual void UpdateModule() { }
		protected EventSystem eventSystem => GetComponent<EventSystem>();
	}
	public class StandaloneInputModule : BaseInputModule { public override void Process() { } }
	/// <summary>
	/// Unlike Unity's EventTrigger, this class implements none of the handler interfaces, so
	/// SetSelectedGameObject and ExecuteEvents never reach it, because both look components up by
	/// those interfaces.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
		[SerializeField] List<Entry> m_Delegates = new List<Entry>();
		public List<Entry> triggers { get => m_Delegates; set => m_Delegates = value; }
		void Run(EventTriggerType t, BaseEventData d) { foreach (var e in m_Delegates) if (e.eventID == t) e.callback.Invoke(d); }
		public virtual void OnPointerEnter(PointerEventData d) => Run(EventTriggerType.PointerEnter, d);
		public virtual void OnPointerExit(PointerEventData d) => Run(EventTriggerType.PointerExit, d);
		public virtual void OnPointerClick(PointerEventData d) => Run(EventTriggerType.PointerClick, d);
		public virtual void OnPointerDown(PointerEventData d) => Run(EventTriggerType.PointerDown, d);
		public virtual void OnPointerUp(PointerEventData d) => Run(EventTriggerType.PointerUp, d);
		public virtual void OnSelect(BaseEventData d) => Run(EventTriggerType.Select, d);
		public virtual void OnDeselect(BaseEventData d) => Run(EventTriggerType.Deselect, d);
		public virtual void OnSubmit(BaseEventData d) => Run(EventTriggerType.Submit, d);
		public virtual void OnCancel(BaseEventData d) => Run(EventTriggerType.Cancel, d);
	}
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T>(T handler, BaseEventData data);
		public static bool Execute<T>(GameObject target, BaseEventData data, EventFunction<T> f) where T : IEventSystemHandler
		{
			if (target == null) return false;
			var hs = target.GetComponents<T>();
			foreach (var h in hs) f(h, data);
			// Nothing here checks whether a handler is active and enabled; Unity skips components
			// that are not active and enabled.
			return hs.Length > 0;
		}
		public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, d) => h.OnPointerClick((PointerEventData)d);
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler => (h, d) => h.OnPointerEnter((PointerEventData)d);
		public static EventFunction<IPointerExitHandler> pointerExitHandler => (h, d) => h.OnPointerExit((PointerEventData)d);
		public static EventFunction<ISubmitHandler> submitHandler => (h, d) => h.OnSubmit(d);
	}
}
