// Stand-in for the engine's built-in components and services: time, input, the orthographic camera,
// raycasts over box colliders, rigidbody torque, renderers and materials, text meshes, lights,
// animators, particles, audio that remembers what it was asked to play, the cursor, the application,
// PlayerPrefs kept in a file, and canvas groups. Plain: nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        public static float time { get { return (float)Engine.s_Time; } }
        public static float timeSinceLevelLoad { get { return (float)Engine.s_SinceLoad; } }
        public static float timeScale { get { return Engine.s_TimeScale; } set { Engine.s_TimeScale = value; } }
    }

    public enum KeyCode
    {
        None, Space, Escape, A, C, D, L, S, W, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift
    }

    /// <summary>The host sets the state; "down" and "up" last one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly bool[] s_MouseHeld = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        internal static Vector3 s_MousePosition;

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return s_MouseDown[button]; }

        /// <summary>-1, 0 or 1 from the arrow keys and WASD.</summary>
        public static float GetAxis(string axisName)
        {
            bool plus, minus;
            if (axisName == "Horizontal") { plus = GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D); minus = GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A); }
            else if (axisName == "Vertical") { plus = GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W); minus = GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S); }
            else throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            // The result jumps straight between -1, 0 and 1 in this stub, while Unity's GetAxis
            // moves toward the target gradually, by the sensitivity and gravity set for the axis
            // in the input manager.
            return (plus ? 1f : 0f) - (minus ? 1f : 0f);
        }

        internal static void Set(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key)) s_Down.Add(key);
            if (!held && s_Held.Remove(key)) s_Up.Add(key);
        }

        internal static void SetMouse(int button, bool held)
        {
            if (held && !s_MouseHeld[button]) s_MouseDown[button] = true;
            if (!held && s_MouseHeld[button]) s_MouseUp[button] = true;
            s_MouseHeld[button] = held;
        }

        internal static void EndFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            Array.Clear(s_MouseDown, 0, 3); Array.Clear(s_MouseUp, 0, 3);
        }

        /// <summary>No key held; the mouse far below the window, over nothing.</summary>
        internal static void Clear()
        {
            s_Held.Clear(); EndFrame();
            Array.Clear(s_MouseHeld, 0, 3);
            s_MousePosition = new Vector3(0, -100000, 0);
        }

        static Input() { Clear(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, while Unity reports the current size of the screen or
        /// window; the camera's ray and screen-point maths both rest on these numbers.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    /// <summary>Orthographic, looking along +z, 10 units high.</summary>
    public class Camera : Behaviour
    {
        const float OrthographicSize = 5f;
        static float PixelsPerUnit { get { return Screen.height / (2f * OrthographicSize); } }

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.s_Cameras)
                    if (!c.m_Destroyed && c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Ray(new Vector3(cam.x + (position.x - Screen.width / 2f) / PixelsPerUnit, cam.y + (position.y - Screen.height / 2f) / PixelsPerUnit, cam.z), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3((position.x - cam.x) * PixelsPerUnit + Screen.width / 2f, (position.y - cam.y) * PixelsPerUnit + Screen.height / 2f, position.z - cam.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Engine.Raycast(ray, out hitInfo); }
    }

    public class Collider : Component
    {
        bool m_Enabled = true;
        public bool isTrigger;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        internal virtual void GetBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Centre and size scaled by lossyScale, at the object's position; rotation is left out.</summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.position + Vector3.Scale(center, scale);
            Vector3 h = Vector3.Scale(size, scale) * 0.5f;
            h = new Vector3(Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z));
            min = c - h;
            max = c + h;
        }
    }

    public enum ForceMode { Force, Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;

        /// <summary>
        /// The mode is ignored here, and the torque is added straight to angularVelocity, scaled by
        /// deltaTime; in Unity, ForceMode.Force is divided by the body's inertia while Acceleration
        /// is not, and the physics step applies it.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Rigidbody2D : Component { }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;
        int m_MaterialOwner;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>This renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_MaterialOwner != m_Id)
                {
                    m_Material = m_Material == null ? new Material("Default-Material") : new Material(m_Material);
                    m_MaterialOwner = m_Id;
                }
                return m_Material;
            }
            set { m_Material = value; m_MaterialOwner = m_Id; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        internal readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        public HideFlags hideFlags;
        public Texture mainTexture;

        internal Material(string name) { this.name = name; }
        public Material(Shader shader) { name = shader.name; }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<int, float>(source.m_Floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : name == "_Color" ? Color.white : Color.clear; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_Floats[nameID] = value; }
        public float GetFloat(string name) { float f; return m_Floats.TryGetValue(Shader.PropertyToID(name), out f) ? f : 0f; }
    }

    public class Shader : Object
    {
        internal static readonly Dictionary<string, Shader> s_Added = new Dictionary<string, Shader>();
        internal static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();

        /// <summary>Null unless the host added a shader of that name.</summary>
        public static Shader Find(string name) { Shader s; return s_Added.TryGetValue(name, out s) ? s : null; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_Ids.TryGetValue(name, out id)) { id = s_Ids.Count + 1; s_Ids[name] = id; }
            return id;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        public float speed = 1f;

        public void SetBool(string name, bool value) { m_Bools[name] = value; }
        public bool GetBool(string name) { bool b; return m_Bools.TryGetValue(name, out b) && b; }
        public void SetInteger(string name, int value) { m_Ints[name] = value; }
        public int GetInteger(string name) { int i; return m_Ints.TryGetValue(name, out i) ? i : 0; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        public void Play() { Play(0); }
        public void Play(ulong delay) { Heard(clip, delay); }
        public void PlayOneShot(AudioClip clip) { Heard(clip, 0); }
        /// <summary>
        /// The volume scale is dropped in this stub, while Unity multiplies the source's volume by
        /// it for this one clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { Heard(clip, 0); }

        void Heard(AudioClip c, ulong delay)
        {
            if (c != null) Engine.Heard.Add(new Sound { Clip = c, Source = this, DelaySamples = delay });
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public enum CursorMode { Auto, ForceSoftware }

    /// <summary>
    /// The hotspot and cursor mode are ignored here, while Unity uses the hotspot as the click
    /// point within the texture and the mode to choose hardware or software drawing.
    /// </summary>
    public static class Cursor
    {
        /// <summary>Remembers the texture for the host; null is the system cursor.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Engine.CursorTexture = texture; }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.s_ActiveScene; } }
        public static void LoadLevel(int index) { Engine.RequestLoad(index); }
        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only remembered for the host in this stub, while Unity opens the address in the system's
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.OpenedURL = url; }
    }

    /// <summary>Kept in a text file, written on every change, so a saved game survives the program's end.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_Path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        internal static string FilePath { get { return s_Path; } set { s_Path = value; s_Values = null; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(s_Path))
                    foreach (string line in File.ReadAllLines(s_Path))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        if (parts[0] == "i") s_Values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        else if (parts[0] == "f") s_Values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                    }
                return s_Values;
            }
        }

        /// <summary>
        /// Unity keeps these values in a platform store and writes them on quit or on a public
        /// PlayerPrefs.Save; this private Save runs after every set and after DeleteAll, and unlike
        /// Unity only int and float values are kept.
        /// </summary>
        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in Values)
                lines.Add(kv.Value is int i ? "i\t" + kv.Key + "\t" + i.ToString(CultureInfo.InvariantCulture)
                    : "f\t" + kv.Key + "\t" + ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture));
            File.WriteAllLines(s_Path, lines);
        }

        public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
