// Stand-in for the Unity engine, written for this project: the part of the engine that a host
// program drives. It keeps the one scene, runs the frame loop, loads scenes through the host's
// builder and notes what the game drew and played, so that the host can show it. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public struct GuiNote
    {
        public string Kind;
        public Rect Rect;
        public string Text;
    }

    public struct SoundNote
    {
        public string Clip;
        public float Volume;
        public float Pitch;
    }

    public static class Host
    {
        // Builds the scene of that name; called by Application.LoadLevel at the end of a frame.
        public static Action<string> SceneBuilder;
        public static float FrameStep = 1f / 30f;
        public static bool Quitting;
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<SoundNote> Sounds = new List<SoundNote>();
        // What OnGUI drew in the last frame, in screen pixels with the origin top left.
        public static readonly List<GuiNote> Gui = new List<GuiNote>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static float clock;
        internal static string levelToLoad;

        // The live scene objects, in the order they were made.
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        // Removes every object, kept ones too, and starts the clock again.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) Remove(go);
            pendingAwake.Clear();
            destroys.Clear();
            levelToLoad = null;
            Quitting = false;
            OpenedUrls.Clear();
            Sounds.Clear();
            Gui.Clear();
            Time.timeScale = 1f;
            clock = 0f;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // The mouse for the next frame: where it is, and whether its button goes down or up.
        public static void Mouse(Vector3 position, bool pressed, bool released)
        {
            Input.mousePosition = position;
            Input.pressed = pressed;
            Input.released = released;
        }

        public static void LoadScene(string name)
        {
            Application.loadedLevelName = name;
            SceneBuilder(name);
        }

        // Takes the object and its children out of the scene: a prefab, which only Instantiate uses.
        public static void Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                behaviours.Remove(c as MonoBehaviour);
                pendingAwake.Remove(c as MonoBehaviour);
            }
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
        }

        public static void Frame()
        {
            Time.deltaTime = FrameStep * Time.timeScale;
            clock += Time.deltaTime;
            MonoBehaviour[] awake = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (MonoBehaviour b in awake)
                if (b != null && !b.awoken) Awake(b);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.awoken && !b.started && b.enabled && b != null)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && !b.dying && b != null) Call(b, "Update");
            Gui.Clear();
            // Unity may call OnGUI several times a frame, once for each GUI event. Here it runs
            // once a frame, after every Update.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && !b.dying && b != null) Call(b, "OnGUI");
            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
                if (d.Value <= clock + 1e-4f)
                {
                    destroys.Remove(d);
                    Remove(d.Key);
                }
            Input.pressed = Input.released = false;
            if (levelToLoad != null)
            {
                string name = levelToLoad;
                levelToLoad = null;
                foreach (GameObject go in objects.ToArray())
                    if (!go.kept && ReferenceEquals(go.transform.parent, null)) Remove(go);
                LoadScene(name);
            }
        }

        internal static void Attach(GameObject go, Component component, bool awakeLater)
        {
            component.owner = go;
            go.components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour == null || go.prefab) return;
            behaviours.Add(behaviour);
            // Unity runs Awake inside AddComponent on an active object. Here a behaviour added
            // with AddComponent is only awoken at the start of the next Frame.
            if (awakeLater) pendingAwake.Add(behaviour);
        }

        internal static void Remove(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component component = (Component)obj;
                component.destroyed = true;
                component.owner.components.Remove(component);
                behaviours.Remove(component as MonoBehaviour);
                return;
            }
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.transform.SetParent(null);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // Copies the whole hierarchy, each component field by field. References into the original's
        // hierarchy point to the copy's counterparts and each renderer gets its own material; the
        // copies' Awake runs before this returns.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(original, null, map);
            root.name = original.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            List<MonoBehaviour> copies = new List<MonoBehaviour>();
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                if (pair.Value is MonoBehaviour b) copies.Add(b);
            }
            foreach (MonoBehaviour b in copies) Awake(b);
            return root;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name);
            go.transform.SetParent(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.rotation = original.transform.rotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, copy, false);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Material material) return new Material { mainTexture = material.mainTexture, color = material.color };
            if (value is Object o) return o != null && map.TryGetValue(o, out Object copy) ? copy : value;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copied = (Array)array.Clone();
                for (int i = 0; i < copied.Length; i++) copied.SetValue(Remap(copied.GetValue(i), map), i);
                return copied;
            }
            return value;
        }

        static void Awake(MonoBehaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Call(MonoBehaviour b, string method)
        {
            string key = b.GetType().FullName + "." + method;
            if (!methods.TryGetValue(key, out MethodInfo info))
            {
                info = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[key] = info;
            }
            if (info != null) info.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
