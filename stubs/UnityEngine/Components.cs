// Stand-in for the Unity engine, written for this project: placeholder art and sound, the camera,
// box colliders and the immediate-mode GUI, each noting what it shows so that the host can print
// it. Nothing is drawn or heard. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip lasts one second here, whatever it holds, while a Unity clip's length is its
        /// real duration. Tools.PlayAudioAtPoint therefore removes its one-shot object after one
        /// second.
        /// </summary>
        public float length = 1f;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public void Play()
        {
            Host.Sounds.Add(new SoundNote { Clip = clip.name, Volume = volume, Pitch = pitch });
        }
    }

    public class Collider : Component
    {
    }

    // A box of that size centred on the object.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        // Hits the live box nearest the camera that holds the ray, which runs along +z.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            // Unlike Unity, the ray's direction is ignored and only box colliders are tested. A
            // box counts as hit when the origin's x and y lie within it and its far face is not
            // behind the origin.
            hit = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (GameObject go in Host.objects)
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    Vector3 centre = box.transform.position;
                    Vector3 half = box.size * 0.5f;
                    float distance = centre.z - half.z - ray.origin.z;
                    if (Mathf.Abs(ray.origin.x - centre.x) <= half.x && Mathf.Abs(ray.origin.y - centre.y) <= half.y
                        && centre.z + half.z >= ray.origin.z && distance < nearest)
                    {
                        nearest = distance;
                        hit.collider = box;
                    }
                }
            return hit.collider != null;
        }
    }

    // Orthographic, looking along +z.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Unity returns the enabled camera tagged MainCamera. This returns the first
                // camera found in creation order, with no tag check.
                foreach (GameObject go in Host.objects)
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null) return camera;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            Vector3 offset = new Vector3(point.x - Screen.width / 2f, point.y - Screen.height / 2f) * UnitsPerPixel;
            return new Ray(transform.position + offset);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + Screen.width / 2f, offset.y / UnitsPerPixel + Screen.height / 2f, offset.z);
        }
    }

    public class GUIStyle
    {
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle style)) styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    // Rects have their origin top left; inside a group they are relative to it.
    public static class GUI
    {
        static readonly Stack<Rect> groups = new Stack<Rect>();

        public static void Label(Rect position, string text, GUIStyle style) { Note("label", position, text); }

        public static void DrawTexture(Rect position, Texture image) { Note("texture", position, image.name); }

        // True in the frame whose mouse release falls inside the rect.
        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            Rect screen = Note("button", position, image.name);
            Vector3 mouse = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && screen.Contains(new Vector3(mouse.x, Screen.height - mouse.y));
        }

        public static void BeginGroup(Rect position, GUIStyle style) { groups.Push(ToScreen(position)); }

        public static void EndGroup() { groups.Pop(); }

        static Rect ToScreen(Rect position)
        {
            if (groups.Count > 0)
            {
                position.x += groups.Peek().x;
                position.y += groups.Peek().y;
            }
            return position;
        }

        static Rect Note(string kind, Rect position, string text)
        {
            Rect screen = ToScreen(position);
            Host.Gui.Add(new GuiNote { Kind = kind, Rect = screen, Text = text });
            return screen;
        }
    }
}
