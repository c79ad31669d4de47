// Engine stand-in: UnityEngine.UI (Text, Image, Button, Scrollbar, Slider, ScrollRect, GridLayoutGroup) and RectTransform, written from the scripts' calls.
using UnityEngine.Events;

namespace UnityEngine
{
    // The rectangle of a UI object; sizeDelta is kept by the Graphic it came from.
    public class RectTransform
    {
        readonly UI.Graphic graphic;

        internal RectTransform(UI.Graphic graphic) { this.graphic = graphic; }

        public Vector2 sizeDelta
        {
            get { return graphic.m_SizeDelta; }
            set { graphic.m_SizeDelta = value; }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public RectTransform rectTransform => new RectTransform(this);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    // A press calls the listeners of onClick, in the order they were added.
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // Scrollbar and Slider: a value from 0 to 1; a change calls the listeners.
    public abstract class Selectable : Behaviour
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable { }

    public class Slider : Selectable { }

    public class ScrollRect : Behaviour
    {
        public bool vertical = true;
        // 1 is the top of the content, 0 the bottom.
        [SerializeField] float m_VerticalNormalizedPosition = 1f;
        public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set
            {
                if (value == m_VerticalNormalizedPosition) return;
                m_VerticalNormalizedPosition = value;
                onValueChanged.Invoke(new Vector2(0, value));
            }
        }
    }

    public class GridLayoutGroup : Behaviour { }
}
