// Engine stand-in: UnityEngine.UI (Text, Image, Scrollbar, Slider, ScrollRect, GridLayoutGroup) and RectTransform, written from the scripts' calls.
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The rectangle of a UI object. anchoredPosition is the object's localPosition x and y;
    /// sizeDelta is kept by the Graphic it came from.
    /// </summary>
    public class RectTransform
    {
        readonly UI.Graphic graphic;

        internal RectTransform(UI.Graphic graphic) { this.graphic = graphic; }

        public Vector2 sizeDelta
        {
            get { return graphic.m_SizeDelta; }
            set { graphic.m_SizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 p = graphic.transform.localPosition; return new Vector2(p.x, p.y); }
            set { Vector3 p = graphic.transform.localPosition; graphic.transform.localPosition = new Vector3(value.x, value.y, p.z); }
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
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Scrollbar : Behaviour
    {
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        public ScrollEvent onValueChanged = new ScrollEvent();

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

    public class Slider : Behaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 1f;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public bool vertical = true;
        public bool horizontal = true;
        // 1 is the top of the content, 0 the bottom.
        [SerializeField] float m_VerticalNormalizedPosition = 1f;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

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

    public class GridLayoutGroup : Behaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing = Vector2.zero;
    }
}
