// Stand-in for the Unity engine: UI controls; their values are held in fields and their setters raise their events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A press on a control that takes input selects it in the event system.
    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public Graphic targetGraphic { get; set; }
        public bool interactable { get; set; } = true;
        // A control whose target was never set falls back to its own Image, as the editor sets it up.
        public Image image
        {
            get { if (targetGraphic == null) targetGraphic = GetComponent<Image>(); return targetGraphic as Image; }
            set { targetGraphic = value; }
        }
        public virtual bool IsInteractable() { return interactable && GetComponentsInParent<CanvasGroup>().All(g => g.interactable); }
        public void Select() { if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject; }
        public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable()) Select(); }
    }

    // A tap on a button that is shown and interactable raises onClick.
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    // A tap turns the toggle over.
    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        bool m_IsOn;
        ToggleGroup m_Group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; if (value != null && !value.toggles.Contains(this)) value.toggles.Add(this); }
        }
        // In a group that may not be all off, the last toggle that is on stays on.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && (m_IsOn || !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn())) { m_IsOn = true; m_Group.NotifyToggleOn(this); }
                if (m_IsOn == value) onValueChanged.Invoke(m_IsOn);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
        // As Unity's toggle: an enabled toggle stands in its group, so a copy of a grouped toggle joins its group too.
        void OnEnable() { group = m_Group; }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
        public bool allowSwitchOff { get; set; }
        internal void NotifyToggleOn(Toggle toggle) { foreach (var t in toggles.ToArray()) if (t != toggle) t.isOn = false; }
        internal bool AnyTogglesOn() { return toggles.Any(t => t != null && t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t != null && t.isOn); }
        public void SetAllTogglesOff() { bool keep = allowSwitchOff; allowSwitchOff = true; foreach (var t in toggles.ToArray()) t.isOn = false; allowSwitchOff = keep; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public float value { get { return m_Value; } set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    public class Scrollbar : Selectable
    {
        public class ScrollEvent : UnityEvent<float> { }
        float m_Value, m_Size = 0.2f;
        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
        public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
    }

    // Scroll position is held as a normalized position (0..1 on each axis, starting at the top); setting it moves no content.
    // A drag moves the content by the pointer's move on the list's axes, at the speed of that move in a frame, and the
    // position follows where the content is the larger; the list stops where the drag lets it go (no inertia).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 m_Position = new Vector2(0f, 1f);
        public RectTransform content;  // wired as a blank child in a placeholder prefab
        public RectTransform viewport;  // likewise
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float elasticity { get; set; } = 0.1f;
        public Vector2 velocity { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return m_Position; }
            set
            {
                if (value == m_Position) return;
                m_Position = value;
                if (horizontalScrollbar != null) horizontalScrollbar.value = value.x;
                if (verticalScrollbar != null) verticalScrollbar.value = value.y;
                onValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition { get { return m_Position.x; } set { normalizedPosition = new Vector2(value, m_Position.y); } }
        public float verticalNormalizedPosition { get { return m_Position.y; } set { normalizedPosition = new Vector2(m_Position.x, value); } }
        public void StopMovement() { velocity = Vector2.zero; }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var move = new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
            content.localPosition += (Vector3)move;
            velocity = move / Time.Step;
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            Vector2 room = view == null ? Vector2.zero : content.rect.size - view.rect.size, at = m_Position;
            if (room.x > 0f) at.x = Mathf.Clamp01(-content.localPosition.x / room.x);
            if (room.y > 0f) at.y = Mathf.Clamp01(1f - content.localPosition.y / room.y);
            normalizedPosition = at;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { velocity = Vector2.zero; }
    }

    public class InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber }
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        string m_Text = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public OnValidateInput onValidateInput { get; set; }
        public int characterLimit { get; set; }
        public ContentType contentType { get; set; }
        public TouchScreenKeyboardType keyboardType { get; set; }
        public bool shouldHideMobileInput { get; set; }
        public Graphic placeholder { get; set; }
        public Text textComponent;  // wired as a blank child in a placeholder prefab
        public bool isFocused { get { return EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject; } }

        // Cut to characterLimit, shown in textComponent, and reported to onValueChanged when it changed.
        public string text
        {
            get { return m_Text; }
            set
            {
                var v = value ?? "";
                if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
                if (v == m_Text) return;
                m_Text = v;
                if (textComponent != null) textComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }
        public void MoveTextEnd(bool shift) { }  // no caret is kept
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }
        public class DropdownEvent : UnityEvent<int> { }
        int m_Value;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value { get { return m_Value; } set { int v = Mathf.Clamp(value, 0, options.Count - 1 < 0 ? 0 : options.Count - 1); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
        public void AddOptions(List<OptionData> list) { options.AddRange(list); }
        public void AddOptions(List<string> list) { options.AddRange(list.Select(s => new OptionData(s))); }
    }
}

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default }
}
