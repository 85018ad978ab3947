// Stand-in for Unity: the UI types (UnityEngine.UI), the event system and UnityEvents the scripts use.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : MonoBehaviour { }

    public class Slider : MonoBehaviour
    {
        public class SliderEvent : Events.UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        /// <summary>
        /// Unlike Unity's Slider, this value is never clamped to a minimum and maximum.
        /// </summary>
        float v;
        /// <summary>Setting a different value raises onValueChanged.</summary>
        public float value { get { return v; } set { if (v == value) return; v = value; onValueChanged.Invoke(v); } }
    }

    public class Scrollbar : MonoBehaviour
    {
        float v;
        /// <summary>Kept within 0..1.</summary>
        public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public Transform content;
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        void OnEnable() { current = this; }
        /// <summary>No UI raycasts here: a touch is never over a UI element.</summary>
        public bool IsPointerOverGameObject() { return false; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly System.Collections.Generic.List<UnityAction<T0>> calls = new System.Collections.Generic.List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in calls.ToArray()) call(arg0); }
    }
}
