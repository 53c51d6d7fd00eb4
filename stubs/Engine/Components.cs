// Stand-in for the Unity 4 engine (UnityEngine): the built-in components. Nothing is drawn, simulated or heard:
// cameras project with real math, rigidbodies and colliders keep their values, animations and audio sources
// play for their clip's length over the host's frames, and raycasts test the box colliders of active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// Read-only here and always the screen's ratio; Unity's aspect can also be set.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's height and width at the given depth.</summary>
        Vector2 HalfExtents(float depth)
        {
            float h = orthographic ? orthographicSize : Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(c.z);
            return new Vector3((c.x / half.x * 0.5f + 0.5f) * Screen.width, (c.y / half.y * 0.5f + 0.5f) * Screen.height, c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 c = new Vector3((position.x / Screen.width - 0.5f) * 2f * half.x, (position.y / Screen.height - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * c;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic) return new Ray(near, transform.forward);
            // Unity starts a perspective ray on the near plane; here it starts at the camera, so
            // hit distances are longer by about the near-plane distance.
            return new Ray(transform.position, near - transform.position);
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    /// <summary>
    /// Only None and FreezeAll exist here; Unity also has per-axis position and rotation flags.
    /// </summary>
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public RigidbodyConstraints constraints;

        /// <summary>Changes the velocity as the physics step would; nothing moves, since physics is not simulated.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }
    public class CapsuleCollider : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
    }
    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
    }

    /// <summary>What a collision message carries about the other side.</summary>
    public class Collision
    {
        readonly Collider m_Collider;
        public Collision(Collider other) { m_Collider = other; }
        public GameObject gameObject { get { return m_Collider.gameObject; } }
        public Transform transform { get { return m_Collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>All enabled box colliders of active objects on the mask that the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in EngineHost.AllObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float d;
                    if (box.enabled && HitBox(box, ray, out d) && d <= distance)
                        hits.Add(new RaycastHit { collider = box, distance = d });
                }
            }
            // Unity does not promise any order for RaycastAll hits; here they are sorted nearest
            // first.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        static bool HitBox(BoxCollider box, Ray ray, out float distance)
        {
            Transform t = box.transform;
            distance = 0f;
            Vector3 sc = t.lossyScale;
            if (sc.x == 0f || sc.y == 0f || sc.z == 0f) return false;   // scaled to nothing: no box to meet
            Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { box.size.x / 2f, box.size.y / 2f, box.size.z / 2f };
            for (int i = 0; i < 3; i++)
            {
                if (System.Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            // An origin inside the box gives a hit at distance 0 here, whereas Unity's raycasts do
            // not detect a collider their origin is inside.
            distance = Mathf.Max(tmin, 0f);
            return true;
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
    public class Mesh : Object { }
    public class TextAsset : Object
    {
        public string text;
    }
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        /// <summary>Where the texture starts on the surface; nothing is drawn here, so nothing keeps it.</summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] bool m_OwnMaterial;
        /// <summary>This renderer's own copy of its material, made on first use as in Unity.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    Material shared = sharedMaterial;
                    // Unity names the copy after the shared material with " (Instance)" added;
                    // here it keeps the shared name unchanged.
                    sharedMaterial = shared == null ? new Material { name = name } : new Material { name = shared.name, color = shared.color, mainTexture = shared.mainTexture };
                    m_OwnMaterial = true;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; m_OwnMaterial = true; }
        }
    }
    public class MeshRenderer : Renderer { }

    public sealed class AnimationState { }

    /// <summary>Plays named clips for their lengths (the layout gives each clip's length in seconds), and sends a clip's
    /// events (method name and time in the clip, from the layout) to its object as the play passes them.</summary>
    public class Animation : Behaviour
    {
        public Dictionary<string, float> clips = new Dictionary<string, float>();
        public Dictionary<string, Dictionary<string, float>> events = new Dictionary<string, Dictionary<string, float>>();
        [NonSerialized] string m_Playing;
        [NonSerialized] float m_Time;
        readonly Queue<string> m_Queue = new Queue<string>();

        public bool isPlaying { get { return m_Playing != null; } }
        public bool IsPlaying(string name) { return m_Playing == name; }

        public bool Play(string animation)
        {
            if (!clips.ContainsKey(animation)) return false;
            m_Queue.Clear();
            m_Playing = animation;
            m_Time = 0f;
            return true;
        }
        /// <summary>
        /// The fade length is ignored and the clip starts at once, where Unity blends the two clips
        /// over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength)
        {
            if (!clips.ContainsKey(animation)) return null;
            if (m_Playing == null) Play(animation);
            else m_Queue.Enqueue(animation);
            return new AnimationState();
        }
        public void Stop() { m_Playing = null; m_Queue.Clear(); }
        public void Stop(string name) { if (m_Playing == name) Stop(); }

        internal void Tick(float dt)
        {
            if (m_Playing == null || !enabled) return;
            float from = m_Time;
            m_Time += dt;
            while (m_Playing != null)
            {
                string clip = m_Playing;
                bool ends = m_Time >= clips[clip];
                Dictionary<string, float> clipEvents;
                if (events.TryGetValue(clip, out clipEvents))
                    foreach (KeyValuePair<string, float> e in clipEvents)
                        if (e.Value >= from && (e.Value < m_Time || ends)) gameObject.SendMessage(e.Key, null);
                // Wrap modes are not modelled: a clip always ends after its length, where Unity
                // would repeat a clip set to loop.
                if (!ends || m_Playing != clip) break;
                m_Time -= clips[clip];
                from = 0f;
                m_Playing = m_Queue.Count > 0 ? m_Queue.Dequeue() : null;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1f;
    }

    /// <summary>Plays its clip from Play until the clip's length has passed (or until Stop when looping).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] float m_Time = -1f;
        [NonSerialized] bool m_Paused;
        internal readonly List<KeyValuePair<AudioClip, float>> m_OneShots = new List<KeyValuePair<AudioClip, float>>();

        public bool isPlaying { get { return m_Time >= 0f && !m_Paused; } }
        public float time { get { return m_Time < 0f ? 0f : m_Time; } }

        /// <summary>Plays the clip from its start, or resumes it where Pause left it (Unity 4 has no UnPause).</summary>
        public void Play() { if (!m_Paused || m_Time < 0f) m_Time = clip == null ? -1f : 0f; m_Paused = false; }
        public void Stop() { m_Time = -1f; m_Paused = false; }
        public void Pause() { m_Paused = true; }
        public void PlayOneShot(AudioClip clip) { if (clip != null) m_OneShots.Add(new KeyValuePair<AudioClip, float>(clip, 0f)); }

        /// <summary>The clips sounding now: its own and its one-shots.</summary>
        public IEnumerable<AudioClip> Sounding()
        {
            if (isPlaying) yield return clip;
            foreach (var shot in m_OneShots) yield return shot.Key;
        }

        internal void Tick(float dt)
        {
            if (AudioListener.pause || !enabled) return;
            if (m_Time >= 0f && !m_Paused)
            {
                m_Time += dt;
                if (clip == null || (!loop && m_Time >= clip.length)) m_Time = -1f;
                else if (loop && clip.length > 0f) m_Time %= clip.length;
            }
            for (int i = m_OneShots.Count - 1; i >= 0; i--)
            {
                float t = m_OneShots[i].Value + dt;
                if (t >= m_OneShots[i].Key.length) m_OneShots.RemoveAt(i);
                else m_OneShots[i] = new KeyValuePair<AudioClip, float>(m_OneShots[i].Key, t);
            }
        }
    }
}
