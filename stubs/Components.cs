// Stand-in for the Unity engine (UnityEngine), written from the calls of the scripts in src/; not
// Unity's code. Components that hold what the scripts set: no physics is simulated, nothing is
// drawn and no sound is heard. The host moves the bodies and reports contacts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, drag, angularVelocity;
        public bool isKinematic;
    }

    /// <summary>Its bounds are the object's scale around its position: a unit box, scaled.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Bounds bounds => new Bounds { center = transform.position, extents = transform.localScale / 2 };
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
    }

    public class RelativeJoint2D : Joint2D
    {
        public float maxForce;
    }

    public class TargetJoint2D : Joint2D
    {
        public float maxForce, frequency;
        public Vector2 target;
    }

    public class DistanceJoint2D : Joint2D
    {
        public float distance;
        public bool maxDistanceOnly;
    }

    public class SpringJoint2D : Joint2D
    {
        public bool autoConfigureDistance = true;
        public float distance, frequency;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
        public Material material;
        public Material sharedMaterial { get => material; set => material = value; }

        /// <summary>True while the object's position lies in the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                Camera camera = Camera.main;
                if (camera == null) return false;
                Vector3 offset = transform.position - camera.transform.position;
                return Math.Abs(offset.x) <= camera.halfWidth && Math.Abs(offset.y) <= camera.orthographicSize;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public Color startColor, endColor;
        public float startWidth, endWidth;

        public int positionCount => positions.Length;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    /// <summary>Alive for its duration of game time from when it was made or last played.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1;
        float startTime;

        internal override void Awake() => Play();
        public void Play() => startTime = Time.time;
        public bool IsAlive() => Time.time - startTime < duration;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps the clips it played, so that a run can tell which effects sounded.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class Toggle : Behaviour
    {
        bool value;
        public Action<bool> onValueChanged;

        /// <summary>Setting a new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                onValueChanged?.Invoke(value);
            }
        }

        public void Select() { }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current = new EventSystem();
        /// <summary>Set by the host: whether the pointer is over a UI element.</summary>
        public bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name, path;
    }

    /// <summary>
    /// One scene is loaded at a time. LoadScene takes "Scene/chapter1/mission2",
    /// "Assets/Scene/chapter1/mission2" or a name loaded before; it destroys the old scene's objects
    /// and tells the host, through sceneLoaded, to build the new one's.
    /// </summary>
    public static class SceneManager
    {
        static Scene active;
        static readonly Dictionary<string, string> paths = new Dictionary<string, string>();
        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static Scene GetSceneByName(string name) => name == active.name ? active : default;

        public static void LoadScene(string sceneName)
        {
            string path = sceneName.StartsWith("Assets/") ? sceneName.Substring(7) : sceneName;
            if (!path.Contains('/')) path = paths.TryGetValue(path, out string known) ? known : path;
            foreach (GameObject g in GameObject.all.ToArray()) Engine.Remove(g);
            active = new Scene { name = path.Substring(path.LastIndexOf('/') + 1), path = "Assets/" + path + ".unity" };
            paths[active.name] = path;
            sceneLoaded?.Invoke(active);
        }

        /// <summary>The only loaded scene is never unloaded.</summary>
        public static void UnloadScene(string sceneName) { }
        public static void UnloadScene(Scene scene) { }
    }
}
