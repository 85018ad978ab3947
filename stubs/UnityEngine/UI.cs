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
        public float value;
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
}
