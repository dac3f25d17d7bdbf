// Stand-in for the Unity engine's cameras, renderers, 2D colliders and gizmos, without drawing anything.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect => (float)Screen.width / Screen.height;

        // The camera tagged MainCamera, or else the first active one.
        public static Camera main
        {
            // Unity's Camera.main returns null when no enabled camera is tagged MainCamera; this
            // stub falls back to the first enabled camera it finds.
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled)
                        continue;
                    if (c.CompareTag("MainCamera"))
                        return c;
                    first ??= c;
                }
                return first;
            }
        }

        // An orthographic view centred on the camera, orthographicSize high, over the whole screen.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(((w.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width, ((w.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
        }
    }


    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal Vector2 Center => transform.TransformPoint(offset);

        internal Vector2 Scale
        {
            get
            {
                var s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds => new Bounds(Center, Vector2.Scale(size, Scale));
    }

    public static class Gizmos
    {
        /// <summary>
        /// The empty body draws nothing, while Unity draws a wire sphere in the scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
