// Stand-in for the Unity engine's cameras, renderers, materials, textures and meshes (UnityEngine namespace): no
// renderer; cameras do the projection maths, the rest hold data. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Projects through its transform (looking along its +z): orthographic (orthographicSize is half the
    /// view height) or perspective (fieldOfView), with aspect and the viewport rect on Screen.width x height.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
        float aspectSet = -1f;
        Rect viewport = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera)))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.gameObject.active && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>Width over height: the viewport's in pixels unless set.</summary>
        public float aspect
        {
            get { Rect p = pixelRect; return aspectSet > 0f ? aspectSet : (p.height > 0f ? p.width / p.height : 1f); }
            set { aspectSet = value; }
        }
        public Rect rect { get { return viewport; } set { viewport = value; } }
        public Rect pixelRect
        {
            get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
            set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        // Half sizes of the view at distance z in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = HalfHeight(position.z), hw = hh * aspect;
            var local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }
        /// <summary>Screen pixels (origin bottom left); z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        /// <summary>From the near plane through the screen point (orthographic: along the camera's forward).</summary>
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            Shader s;
            if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Vector2 mainTextureScale = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset = Vector2.zero;

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { name = source.name; shader = source.shader; CopyPropertiesFromMaterial(source); }

        /// <summary>Blends the colours of two materials (t clamped to 0..1).</summary>
        public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, Mathf.Clamp01(t)); }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            color = mat.color; mainTexture = mat.mainTexture; mainTextureScale = mat.mainTextureScale; mainTextureOffset = mat.mainTextureOffset;
        }
    }

    /// <summary>Enabled flag, materials (material: this renderer's own copy, made on first use) and bounds: the box of
    /// its transform's lossy scale around its position.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[1];
        bool instanced;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material material
        {
            get { Instance(); return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterial = value; }
        }
        public Material[] materials { get { Instance(); return (Material[])shared.Clone(); } set { sharedMaterials = value; } }

        void Instance()
        {
            if (instanced) return;
            if (shared.Length == 0) shared = new Material[1];
            for (int i = 0; i < shared.Length; i++)
                shared[i] = shared[i] != null ? new Material(shared[i]) { name = shared[i].name + " (Instance)" } : new Material { name = "Default (Instance)" };
            instanced = true;
        }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Geometry.BoxBounds(transform.position, transform.rotation, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector2[] uvs = new Vector2[0];
        public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
        internal Mesh Copy() { return new Mesh { name = name + " Instance", uvs = uvs }; }
    }

    /// <summary>mesh is this filter's own copy of sharedMesh (an empty mesh when there is none), made on first use.</summary>
    public class MeshFilter : Component
    {
        Mesh shared;
        bool instanced;
        public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
        public Mesh mesh
        {
            get
            {
                if (!instanced) { shared = shared != null ? shared.Copy() : new Mesh(); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Nothing is drawn or simulated: a data holder.</summary>
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
    }
}
