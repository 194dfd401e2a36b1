// Stand-in for UnityEngine.UI: Button with onClick, Text, ScrollRect, RectTransform and Canvas. Nothing
// is drawn; the start program prints what the texts hold.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        [SerializeField]
        private string m_Text = string.Empty;
        [SerializeField]
        private Color m_Color = new Color(1, 1, 1);

        public string text { get => m_Text; set => m_Text = value; }

        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform viewport;
        public RectTransform content;
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// No layout runs here, so positions are always current.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform { }
}
