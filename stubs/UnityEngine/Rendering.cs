// Stand-in for the Unity engine (UnityEngine renderers, Camera, ParticleSystem, Animation, 2D colliders/physics): only what the game calls. Nothing is drawn or simulated; the 2D queries find the colliders where they stand, and a clip that ends shows the parts it names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_Material;
        bool m_Defaulted;
        // Not carried over by Instantiate: the copy shares this material until it asks for its own.
        [NonSerialized] bool m_Instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }

        // A renderer of a prefab carries its material; the plain one here gets a default one.
        public Material sharedMaterial
        {
            get
            {
                if (!m_Defaulted) { m_Defaulted = true; m_Material = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" }; }
                return m_Material;
            }
            set { m_Defaulted = true; m_Material = value; m_Instanced = false; }
        }

        // As in Unity, reading it gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (!m_Instanced && shared != null)
                {
                    m_Material = new Material(shared) { name = shared.name + " (Instance)" };
                    m_Instanced = true;
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials { get { Material m = material; return m == null ? new Material[0] : new[] { m }; } }
    }

    public class SpriteRenderer : Renderer
    {
        Vector2? m_Size;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public Vector2 size
        {
            get
            {
                if (m_Size.HasValue) return m_Size.Value;
                Sprite s = sprite;
                return s == null ? Vector2.zero : new Vector2(s.rect.width / s.pixelsPerUnit, s.rect.height / s.pixelsPerUnit);
            }
            set { m_Size = value; }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public AnimationCurve widthCurve { get; set; } = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        public float widthMultiplier { get; set; } = 1f;
    }

    public class ParticleSystemRenderer : Renderer { }

    // Simulates no particles: it keeps whether it emits and until when the particles sent out would
    // live, with Unity's defaults (plays on awake, loops, 5 s lifetime).
    public class ParticleSystem : Component
    {
        const float StartLifetime = 5f;
        bool m_Playing = true;
        float m_ParticlesUntil = float.NegativeInfinity;

        Vector3 m_ShapeScale = Vector3.one;

        public struct EmitParams { }

        public struct ShapeModule
        {
            readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem system) { m_System = system; }
            public Vector3 scale { get { return m_System.m_ShapeScale; } set { m_System.m_ShapeScale = value; } }
        }

        public ShapeModule shape => new ShapeModule(this);

        public void Play() { m_Playing = true; }

        public void Stop()
        {
            if (m_Playing) m_ParticlesUntil = Math.Max(m_ParticlesUntil, Time.time + StartLifetime);
            m_Playing = false;
        }

        public void Clear() { m_ParticlesUntil = Time.time; }

        public void Emit(EmitParams emitParams, int count)
        {
            if (count > 0) m_ParticlesUntil = Math.Max(m_ParticlesUntil, Time.time + StartLifetime);
        }

        public bool IsAlive() => m_Playing || Time.time < m_ParticlesUntil;
    }

    // A placeholder carries only the clips that prefabs.json describes for it (else Play finds nothing to play, as Unity's does
    // then); at a clip's end the parts that the clip names are shown.
    public class Animation : Behaviour
    {
        internal List<AnimationClip> clips = new List<AnimationClip>();
        Action ending;

        public bool Play() => false;

        public bool Play(string animation)
        {
            Stop();
            AnimationClip clip = clips.Find(c => c.name == animation);
            if (clip == null) return false;
            float end = Time.time + clip.length;
            ending = () =>
            {
                if (this != null && Time.time < end) return;
                Stop();
                if (this != null) foreach (string path in clip.shows) transform.Find(path)?.gameObject.SetActive(true);
            };
            EngineLoop.FrameEnd += ending;
            return true;
        }

        public void Stop()
        {
            EngineLoop.FrameEnd -= ending;
            ending = null;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
        // The paths of the parts, from the animated object, that the clip shows when it ends.
        internal List<string> shows = new List<string>();
    }

    // A collider without a shape of its own is a point at its offset.
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal Vector2 Centre => transform.TransformPoint(offset);

        internal virtual Vector2 NearestPoint(Vector2 point) => Centre;
    }

    // Its box is its size times the object's scale; rotation is not applied.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 NearestPoint(Vector2 point)
        {
            Vector2 centre = Centre;
            Vector3 scale = transform.lossyScale;
            float halfW = Math.Abs(size.x * scale.x) / 2f, halfH = Math.Abs(size.y * scale.y) / 2f;
            return new Vector2(Mathf.Clamp(point.x, centre.x - halfW, centre.x + halfW), Mathf.Clamp(point.y, centre.y - halfH, centre.y + halfH));
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Collider2D collider { get; set; }
    }

    // No physics runs: a query looks at the shapes of the active, enabled colliders where they stand now.
    public static class Physics2D
    {
        /// <summary>The colliders that the circle overlaps where it starts (the game casts with distance 0, so the circle is not swept),
        /// each hit at the collider's point nearest the origin; nearest first, and of equally near ones the one drawn on top
        /// (later in the hierarchy) first.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity)
        {
            return EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<Collider2D>(false))
                .Select((c, order) => (collider: c, order, point: c.NearestPoint(origin)))
                .Where(h => h.collider.isActiveAndEnabled && Vector2.Distance(h.point, origin) <= radius)
                .OrderBy(h => Vector2.Distance(h.point, origin)).ThenByDescending(h => h.order)
                .Select(h => new RaycastHit2D { point = h.point, collider = h.collider }).ToArray();
        }
    }

    // Maps between the screen and the world as an orthographic camera does, one world unit to a screen pixel, the
    // screen's centre on the camera: the game's distances in the world are canvas units (BetOperations' tap radius,
    // SaveMouseDown's drag limit), and the canvas's centre is the world's origin. It renders nothing.
    public class Camera : Behaviour
    {
        // The first camera on an active object.
        public static Camera main => FindObjectOfType<Camera>();

        public RenderTexture targetTexture { get; set; }

        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.TransformPoint(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            return new Vector3(local.x + Screen.width / 2f, local.y + Screen.height / 2f, local.z);
        }
    }
}
