// Stands in for Unity's engine: textures, sprites, shaders, materials, meshes and renderers (data holders; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum IndexFormat { UInt16, UInt32 }
}

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public class Texture : Object
    {
        internal int mWidth, mHeight;

        public virtual int width { get { return mWidth; } set { mWidth = value; } }
        public virtual int height { get { return mHeight; } set { mHeight = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        Color[] mPixels;

        internal Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            mWidth = width; mHeight = height; format = textureFormat;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        Color[] Pixels { get { return mPixels ?? (mPixels = new Color[mWidth * mHeight]); } }

        public Color GetPixel(int x, int y)
        {
            if (mWidth == 0 || mHeight == 0) return Color.clear;
            // Out-of-range coordinates are always clamped here, whatever wrapMode is; Unity clamps
            // or repeats them according to the texture's wrap mode.
            x = Mathf.Clamp(x, 0, mWidth - 1); y = Mathf.Clamp(y, 0, mHeight - 1);
            return Pixels[y * mWidth + x];
        }
        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < mWidth && y < mHeight) Pixels[y * mWidth + x] = color;
        }
        public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, mWidth, mHeight, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32()
        {
            Color[] p = Pixels;
            Color32[] r = new Color32[p.Length];
            for (int i = 0; i < p.Length; i++) r[i] = p[i];
            return r;
        }
        public void SetPixels32(Color32[] colors)
        {
            Color[] p = Pixels;
            for (int i = 0; i < p.Length && i < colors.Length; i++) p[i] = colors[i];
        }
        // No frame buffer: reading the screen leaves the pixels as they are.
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        /// <summary>
        /// The pixels live only in the managed array, so Apply has nothing to upload; in Unity it
        /// copies the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void Resize(int width, int height) { mWidth = width; mHeight = height; mPixels = null; }
        // No image encoder in the stand-in.
        public byte[] EncodeToPNG() { return new byte[0]; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { mWidth = width; mHeight = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// Nothing is allocated, so this always reports success.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.texture = texture; s.rect = rect; s.pixelsPerUnit = pixelsPerUnit;
            s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            return s;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> sPropertyIds = new Dictionary<string, int>();

        internal Shader() { }

        // One instance per name, so shaders compare as in Unity.
        public static Shader Find(string name)
        {
            // Any non-null name gives a shader here, made on first request; Unity's Find returns
            // null for a name that matches no shader in the build.
            if (name == null) return null;
            Shader s;
            if (!sShaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; sShaders[name] = s; }
            return s;
        }
        public static int PropertyToID(string name)
        {
            int id;
            // Ids count up from 1 in the order names are first asked for, so they hold only within
            // one run.
            if (!sPropertyIds.TryGetValue(name, out id)) { id = sPropertyIds.Count + 1; sPropertyIds[name] = id; }
            return id;
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> mValues;
        HashSet<string> mKeywords;
        Shader mShader;

        internal Material() { }
        public Material(Shader shader) { mShader = shader; }
        public Material(Material source)
        {
            mShader = source.mShader;
            name = source.name;
            renderQueue = source.renderQueue;
            CopyPropertiesFromMaterial(source);
        }

        Material mValuesOwner;

        // A memberwise copy (Instantiate) takes its own property tables on first use.
        Dictionary<string, object> Values { get { Own(); return mValues; } }
        HashSet<string> Keywords { get { Own(); return mKeywords; } }
        void Own()
        {
            if (ReferenceEquals(mValuesOwner, this) && mValues != null && mKeywords != null) return;
            mValues = mValues == null ? new Dictionary<string, object>() : new Dictionary<string, object>(mValues);
            mKeywords = mKeywords == null ? new HashSet<string>() : new HashSet<string>(mKeywords);
            mValuesOwner = this;
        }

        public Shader shader { get { return mShader; } set { mShader = value; } }
        public int renderQueue { get; set; } = -1;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public string[] shaderKeywords { get { return new List<string>(Keywords).ToArray(); } set { Own(); mKeywords = new HashSet<string>(value); } }

        T Get<T>(string name, T fallback) { object v; return Values.TryGetValue(name, out v) && v is T ? (T)v : fallback; }

        /// <summary>
        /// This is true only once the property has been set on this material; Unity asks the shader
        /// whether it declares the property.
        /// </summary>
        public bool HasProperty(string name) { return Values.ContainsKey(name); }
        public void SetFloat(string name, float value) { Values[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { Values[name] = (float)value; }
        public int GetInt(string name) { return (int)Get(name, 0f); }
        public void SetColor(string name, Color value) { Values[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { Values[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { Values[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { Values[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { Values[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
        /// <summary>
        /// An id is stored under its own "#" key, apart from the name it came from, so
        /// SetFloat(PropertyToID("_Glow"), 1f) is not seen by GetFloat("_Glow"); in Unity both
        /// forms reach the same property.
        /// </summary>
        public void SetFloat(int nameID, float value) { SetFloat("#" + nameID, value); }
        public float GetFloat(int nameID) { return GetFloat("#" + nameID); }
        public void SetColor(int nameID, Color value) { SetColor("#" + nameID, value); }
        public Color GetColor(int nameID) { return GetColor("#" + nameID); }
        public void EnableKeyword(string keyword) { Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return Keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material source)
        {
            mValues = new Dictionary<string, object>(source.Values);
            mKeywords = new HashSet<string>(source.Keywords);
            mValuesOwner = this;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0], mNormals = new Vector3[0];
        Vector2[] mUv = new Vector2[0], mUv2 = new Vector2[0];
        Color[] mColors = new Color[0];
        int[] mTriangles = new int[0];

        public Mesh() { }

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])mNormals.Clone(); } set { mNormals = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])mUv2.Clone(); } set { mUv2 = Copy(value); } }
        public Color[] colors { get { return (Color[])mColors.Clone(); } set { mColors = Copy(value); } }
        /// <summary>
        /// Setting triangles leaves bounds as they were here, while Unity recalculates the bounds
        /// when triangles are assigned; call RecalculateBounds to get the box.
        /// </summary>
        public int[] triangles { get { return (int[])mTriangles.Clone(); } set { mTriangles = Copy(value); } }
        public int vertexCount { get { return mVertices.Length; } }
        public Bounds bounds { get; set; }
        public Rendering.IndexFormat indexFormat { get; set; }

        static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public void Clear()
        {
            mVertices = new Vector3[0]; mNormals = new Vector3[0]; mUv = new Vector2[0]; mUv2 = new Vector2[0];
            mColors = new Color[0]; mTriangles = new int[0]; bounds = new Bounds();
        }
        public void RecalculateBounds()
        {
            if (mVertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = mVertices[0], hi = mVertices[0];
            foreach (Vector3 v in mVertices) { lo = Vector3.Min(lo, v); hi = Vector3.Max(hi, v); }
            Bounds b = new Bounds();
            b.SetMinMax(lo, hi);
            bounds = b;
        }
        // No lighting: the normals are only sized to the vertices.
        public void RecalculateNormals()
        {
            if (mNormals.Length != mVertices.Length) mNormals = new Vector3[mVertices.Length];
        }
        public void MarkDynamic() { }
    }

    public sealed class MeshFilter : Component
    {
        Mesh mSharedMesh;
        [NonSerialized] Mesh mOwnMesh;

        public Mesh sharedMesh { get { return mSharedMesh; } set { mSharedMesh = value; } }
        // As in Unity, reading mesh gives this filter its own copy of a shared mesh.
        public Mesh mesh
        {
            get
            {
                if (mSharedMesh == null) mSharedMesh = new Mesh();
                else if (!ReferenceEquals(mSharedMesh, mOwnMesh)) mSharedMesh = CopyMesh(mSharedMesh);
                return mOwnMesh = mSharedMesh;
            }
            set { mSharedMesh = mOwnMesh = value; }
        }

        static Mesh CopyMesh(Mesh m)
        {
            Mesh c = new Mesh();
            c.name = m.name + " Instance";
            c.vertices = m.vertices; c.normals = m.normals; c.uv = m.uv; c.uv2 = m.uv2; c.colors = m.colors;
            c.triangles = m.triangles; c.bounds = m.bounds;
            return c;
        }
    }

    public class Renderer : Component
    {
        bool mEnabled = true;
        Material[] mSharedMaterials = new Material[0];
        [NonSerialized] Material[] mOwnMaterials;

        public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
        /// <summary>
        /// No camera exists, so this only means enabled and active in the hierarchy; Unity's
        /// isVisible means that some camera sees the renderer.
        /// </summary>
        public bool isVisible { get { return mEnabled && gameObject.activeInHierarchy; } }
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return mSharedMaterials.Length > 0 ? mSharedMaterials[0] : null; }
            set { SetFirst(value); }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])mSharedMaterials.Clone(); }
            set { mSharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }
        // As in Unity, reading material gives this renderer its own copy of a shared material.
        public Material material
        {
            get { return OwnMaterials().Length > 0 ? mSharedMaterials[0] : null; }
            set { SetFirst(value); }
        }
        public Material[] materials
        {
            get { return (Material[])OwnMaterials().Clone(); }
            set { sharedMaterials = value; }
        }

        void SetFirst(Material m)
        {
            if (mSharedMaterials.Length == 0) mSharedMaterials = new Material[1];
            else mSharedMaterials = (Material[])mSharedMaterials.Clone();
            mSharedMaterials[0] = m;
        }
        Material[] OwnMaterials()
        {
            if (mOwnMaterials == null || mOwnMaterials.Length != mSharedMaterials.Length) mOwnMaterials = new Material[mSharedMaterials.Length];
            for (int i = 0; i < mSharedMaterials.Length; i++)
            {
                Material m = mSharedMaterials[i];
                if (m == null || ReferenceEquals(m, mOwnMaterials[i])) continue;
                Material copy = new Material(m);
                copy.name = m.name + " (Instance)";
                mSharedMaterials[i] = mOwnMaterials[i] = copy;
            }
            return mSharedMaterials;
        }

        // The world box of the mesh of this object (from its MeshFilter).
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                Bounds local = f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds();
                Vector3 c = transform.TransformPoint(local.center), e = local.extents;
                Vector3 ax = transform.TransformVector(new Vector3(e.x, 0f, 0f)), ay = transform.TransformVector(new Vector3(0f, e.y, 0f)),
                    az = transform.TransformVector(new Vector3(0f, 0f, e.z));
                Vector3 w = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x), Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(c, w * 2f);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
    }

    public static class QualitySettings
    {
        static int sLevel = 2;

        /// <summary>
        /// The six names are fixed here; Unity takes them from the project's quality settings.
        /// </summary>
        public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
        public static int GetQualityLevel() { return sLevel; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { sLevel = Mathf.Clamp(index, 0, names.Length - 1); }
        public static float shadowDistance { get; set; } = 40f;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; } = 1;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    // A 1920x1080 phone held in landscape.
    public static class Screen
    {
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static float dpi { get { return 420f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// The call is ignored, so width and height stay as they are; Unity switches the
        /// resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class GUI
    {
        // Nothing is drawn or clicked.
        public static bool Button(Rect position, string text) { return false; }
    }
}
