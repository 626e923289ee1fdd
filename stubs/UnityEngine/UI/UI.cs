// Stand-in for the Unity engine's UI (UnityEngine.UI): components that keep their state; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform => GetComponent<RectTransform>();
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        // Measured as 15 units per character (about half of a 30-point font).
        public float preferredWidth => (text ?? "").Length * 15f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class GraphicRaycaster : MonoBehaviour
    {
        public enum BlockingObjects { None = 0, TwoD = 1 }
        public BlockingObjects blockingObjects { get; set; }
    }
}
