// Stand-in for the Unity engine: canvas, renderers, text mesh and 2D colliders. Nothing is drawn; they keep their state.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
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

    public class Collider2D : Behaviour
    {
        protected virtual Vector3 Extents => Vector3.zero;
        public Bounds bounds => new Bounds(transform.position, Extents * 2);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        protected override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * System.Math.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Vector3(r, r, 0);
            }
        }
    }
}
