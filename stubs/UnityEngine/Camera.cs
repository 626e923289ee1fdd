// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera looking along +z at the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static Camera current;
        public float orthographicSize => 5f;

        // The scene's camera, or a new one (at z = -10, as in a new Unity scene) when there is none.
        public static Camera main
        {
            get
            {
                if (current == null) current = FindObjectOfType<Camera>();
                if (current == null)
                {
                    var go = new GameObject("Main Camera");
                    go.transform.position = new Vector3(0, 0, -10);
                    current = go.AddComponent<Camera>();
                }
                return current;
            }
        }

        private Vector2 HalfSize => new Vector2(orthographicSize * Screen.width / Screen.height, orthographicSize);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3(0.5f + p.x / HalfSize.x / 2, 0.5f + p.y / HalfSize.y / 2, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfSize;
            return transform.position + new Vector3((position.x / Screen.width * 2 - 1) * half.x,
                (position.y / Screen.height * 2 - 1) * half.y, position.z);
        }
    }
}
