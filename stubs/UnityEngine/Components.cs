// Stand-in for the Unity engine: canvas, renderers, text mesh and the 2D circle collider. Nothing is drawn; they keep their state.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // A circle of radius 0.5, scaled by the larger of the object's x and y scales.
    public class CircleCollider2D : Behaviour
    {
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Bounds(transform.position, new Vector3(d, d, 0));
            }
        }
    }
}
