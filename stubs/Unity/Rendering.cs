// Stand-in for Unity's rendering types as plain data: renderers, materials, shaders, textures, sprites, Animator, AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField]
        private Material m_SharedMaterial;
        // This renderer's own copy, made on the first read of material (not carried by Instantiate).
        private Material instance;

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; }
        }

        public Material material
        {
            get
            {
                if (instance == null)
                {
                    // The copy keeps the shared material's name unchanged, while Unity names a
                    // renderer's instance material with " (Instance)" appended.
                    instance = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material { name = name };
                    m_SharedMaterial = instance;
                }
                return instance;
            }
            set
            {
                instance = value;
                m_SharedMaterial = value;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            hideFlags = source.hideFlags;
            shader = source.shader;
            shaderKeywords = source.shaderKeywords == null ? null : (string[])source.shaderKeywords.Clone();
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
            floats = new Dictionary<string, float>(source.floats);
        }

        public Shader shader { get; set; }

        public string[] shaderKeywords { get; set; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public Texture GetTexture(string propertyName)
        {
            textures.TryGetValue(propertyName, out Texture value);
            return value;
        }

        internal override Object CloneValues()
        {
            return new Material(this);
        }
    }

    public class Shader : Object
    {
        internal Shader()
        {
        }
    }

    public class Texture : Object
    {
        [SerializeField]
        private int m_Width;
        [SerializeField]
        private int m_Height;

        internal Texture()
        {
        }

        public int width
        {
            get { return m_Width; }
            internal set { m_Width = value; }
        }

        public int height
        {
            get { return m_Height; }
            internal set { m_Height = value; }
        }
    }

    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        [SerializeField]
        private Texture2D m_Texture;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // rect, pivot and pixelsPerUnit are ignored and only the texture is kept, while a
            // Unity sprite also stores its rect, pivot and size.
            return new Sprite { m_Texture = texture };
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }
    }

    public class Animator : Behaviour
    {
    }

    [Serializable]
    public class AnimationCurve
    {
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // The arguments are ignored and the curve has no keys, while Unity's Linear returns a
            // curve with two keys from start to end.
            return new AnimationCurve();
        }
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (Object o in Object.registry.ToArray())
            {
                if (o is T t && !o.destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
