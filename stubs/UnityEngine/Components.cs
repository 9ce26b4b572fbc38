// Stand-in for the Unity engine, not the engine: audio, animation, rendering, a plain rigidbody
// step and scene loading. Nothing is heard or drawn; the state is kept so it can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Clamped to 0–1, as Unity does.
        /// </summary>
        public float volume
        {
            get => _volume;
            set => _volume = Math.Clamp(value, 0f, 1f);
        }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetTexture(string name, Texture value) => properties[name] = value;
        public Color GetColor(string name) => (Color)properties[name];
        public Texture GetTexture(string name) => properties.GetValueOrDefault(name) as Texture;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPositions(Vector3[] newPositions) => Array.Copy(newPositions, positions, positions.Length);
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public enum ForceMode
    {
        Force,
        VelocityChange
    }

    /// <summary>
    /// Forces wait for the next physics step, which adds gravity, applies drag as
    /// velocity × (1 − drag × dt) and moves the body. No contacts: the host sends them.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 pendingVelocityChange;

        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            pendingVelocityChange += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass) : force;

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) =>
            AddForce(new Vector3(x, y, z), mode);

        /// <summary>
        /// Only the linear part: no torque here.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) => AddForce(force);

        public void AddRelativeForce(float x, float y, float z) => AddForce(transform.rotation * new Vector3(x, y, z));

        internal void Step(float dt)
        {
            velocity = (velocity + pendingVelocityChange + Vector3.down * (9.81f * dt)) * (1 - drag * dt);
            pendingVelocityChange = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public void Move(Vector3 motion) => transform.position += motion;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    /// <summary>
    /// Built by the host, which finds the contacts.
    /// </summary>
    public class Collision
    {
        private readonly ContactPoint contact;

        public Collision(Collider collider, Vector3 relativeVelocity, Vector3 normal)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            contact = new ContactPoint { normal = normal };
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }

        public ContactPoint GetContact(int index) => contact;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>
        /// Sweeps the sphere in small steps against the axis-aligned BoxColliders of active objects
        /// whose layer is in layerMask, and reports the nearest.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance, int layerMask)
        {
            var boxes = Engine.objects.Where(o => o.activeInHierarchy && (layerMask & (1 << o.layer)) != 0)
                .SelectMany(o => o.components.OfType<BoxCollider>()).ToList();
            for (int i = 0; i <= 64; i++)
            {
                Vector3 point = origin + direction.normalized * (maxDistance * i / 64);
                foreach (var box in boxes)
                {
                    Vector3 offset = point - box.transform.TransformPoint(box.center);
                    var outside = new Vector3(Math.Max(Math.Abs(offset.x) - box.size.x / 2, 0),
                        Math.Max(Math.Abs(offset.y) - box.size.y / 2, 0), Math.Max(Math.Abs(offset.z) - box.size.z / 2, 0));
                    if (outside.magnitude <= radius)
                    {
                        hitInfo = new RaycastHit { collider = box, distance = maxDistance * i / 64 };
                        return true;
                    }
                }
            }
            hitInfo = default;
            return false;
        }
    }

    /// <summary>
    /// A held scene load: it finishes on the frame after activation is allowed.
    /// </summary>
    public class AsyncOperation
    {
        internal int sceneBuildIndex;

        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Finish() => completed?.Invoke(this);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// There are no scene files here: a load only changes which scene is the active one.
    /// </summary>
    public static class SceneManager
    {
        private static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        private static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex) => active = new Scene { buildIndex = sceneBuildIndex };

        public static void LoadScene(string sceneName) => active = new Scene { name = sceneName, buildIndex = -1 };

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex };
            loading.Add(operation);
            return operation;
        }

        internal static void Update()
        {
            foreach (var operation in loading.Where(o => o.allowSceneActivation).ToList())
            {
                loading.Remove(operation);
                LoadScene(operation.sceneBuildIndex);
                operation.Finish();
            }
        }

        internal static void Reset()
        {
            loading.Clear();
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
