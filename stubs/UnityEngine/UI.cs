// Stand-in of the Unity engine: UnityEngine.UI widgets, keeping their state and firing their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
        public int fillOrigin { get; set; }
    }

    public class Mask : UIBehaviour { }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // A null eventData counts as a left click in this stub. Unity's Button reads
            // eventData.button with no null check, so a null there throws.
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            // The copy starts with an empty onClick here. A Unity copy keeps the listeners set in
            // the Inspector and drops only those added by AddListener at run time.
            m_OnClick = new ButtonClickedEvent();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // A Toggle here belongs to no group, so turning it on turns no other toggle off.
                // In Unity, a Toggle in a ToggleGroup switches the group's other toggles off.
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            onValueChanged = new ToggleEvent();
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        string m_Text = string.Empty;

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v) return;
                m_Text = v;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>
        /// Does nothing in this stub. In Unity it gives the field the keyboard focus so that typing
        /// goes into it.
        /// </summary>
        public void ActivateInputField() { }

        // Stand-in only (Unity has no such method): what a user's typing then pressing Enter does. Sets text, then fires onEndEdit.
        public void SubmitText(string value)
        {
            text = value;
            m_OnEndEdit.Invoke(m_Text);
        }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            m_OnEndEdit = new SubmitEvent();
            m_OnValueChanged = new OnChangeEvent();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        SliderEvent m_OnValueChanged = new SliderEvent();
        float m_MinValue, m_MaxValue = 1f, m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                // The minimum and maximum stay at 0 and 1 here, since this stub gives no way to
                // set them, so a value clamps to [0, 1]. A Unity Slider clamps to whatever
                // minValue and maxValue are set.
                float v = Math.Clamp(value, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            m_OnValueChanged = new SliderEvent();
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        ScrollEvent m_OnValueChanged = new ScrollEvent();
        float m_Value;

        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Math.Clamp(value, 0f, 1f);
                if (m_Value == v) return;
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            m_OnValueChanged = new ScrollEvent();
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            m_OnValueChanged = new ScrollRectEvent();
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
            public string text { get; set; }
            public Sprite image { get; set; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        DropdownEvent m_OnValueChanged = new DropdownEvent();
        List<OptionData> m_Options = new List<OptionData>();
        int m_Value;

        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public Text captionText { get; set; }

        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Math.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText == null) return;
            captionText.text = m_Options.Count > 0 ? m_Options[Math.Clamp(m_Value, 0, m_Options.Count - 1)].text : string.Empty;
        }

        public void AddOptions(List<string> options) { foreach (var s in options) m_Options.Add(new OptionData(s)); RefreshShownValue(); }

        protected internal override void OnClone(Component original)
        {
            base.OnClone(original);
            m_OnValueChanged = new DropdownEvent();
            var copy = new List<OptionData>();
            foreach (var o in m_Options) copy.Add(new OptionData(o.text, o.image));
            m_Options = copy;
        }
    }
}
