// Stand-in for Unity's camera, renderers, materials, textures, 3D text and immediate-mode GUI. Nothing
// is drawn: they hold what the scripts set, and the camera turns screen and viewport points into rays
// and world points.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera on a GameObject tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.components)
                    if (c is Camera && c.gameObject.active && c.tag == "MainCamera")
                        return (Camera)c;
                return null;
            }
        }

        float tanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
        float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Viewport x and y run 0..1 from the bottom left; z is the distance ahead.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var local = new Vector3((v.x * 2 - 1) * tanHalf * aspect * v.z, (v.y * 2 - 1) * tanHalf * v.z, v.z);
            return transform.TransformPoint(local);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            var far = ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, 1));
            return new Ray(transform.position, far - transform.position);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = transform.InverseTransformPoint(p);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1) / 2 * Screen.width, (local.y / (local.z * tanHalf) + 1) / 2 * Screen.height, local.z);
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
        public string text;
    }

    public static class GUI
    {
        /// <summary>True in the frame the mouse button is released inside the rectangle (from the top left).</summary>
        public static bool Button(Rect rect, Texture image)
        {
            var p = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && rect.Contains(new Vector2(p.x, Screen.height - p.y));
        }
    }
}
