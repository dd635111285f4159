// Stand-in for Unity: cameras, renderers, materials, shaders, textures (PNG through SkiaSharp), sprites and sound. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;

        /// <summary>The enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

        // The point at depth z in front of the camera, in camera space.
        Vector3 Lokalny(Vector3 p, float z)
        {
            float wysokosc = orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float szerokosc = wysokosc * Screen.width / Screen.height;
            return new Vector3((p.x / Screen.width * 2 - 1) * szerokosc, (p.y / Screen.height * 2 - 1) * wysokosc, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * Lokalny(p, p.z);

        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
            return new Ray(transform.position, transform.rotation * Lokalny(p, 1));
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> znane = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader here, created and cached on first request, so this never returns
        /// null; Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string nazwa)
        {
            if (!znane.TryGetValue(nazwa, out Shader s)) znane[nazwa] = s = new Shader { name = nazwa };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material zrodlo)
        {
            name = zrodlo.name;
            shader = zrodlo.shader;
            mainTexture = zrodlo.mainTexture;
            color = zrodlo.color;
        }
        // Shader keywords only choose among a shader's variants when drawing.
        public void EnableKeyword(string s) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        [Wewnetrzne] HashSet<Material> wlasne = new HashSet<Material>();

        internal override void PoKlonowaniu() => wlasne = new HashSet<Material>();

        // Reading gives this renderer's own copies, "<name> (Instance)".
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    Material m = sharedMaterials[i];
                    if (m == null || wlasne.Contains(m)) continue;
                    sharedMaterials[i] = new Material(m) { name = m.name + " (Instance)" };
                    wlasne.Add(sharedMaterials[i]);
                }
                return (Material[])sharedMaterials.Clone();
            }
            set => sharedMaterials = (Material[])value.Clone();
        }

        public Material material { get => materials.FirstOrDefault(); set => sharedMaterials = new[] { value }; }

        /// <summary>The object's world box: a unit box through its position and scale.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, Kolizje.Obrocony(new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), transform.rotation));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color32[] piksele;

        public Texture2D(int szerokosc, int wysokosc)
        {
            width = szerokosc;
            height = wysokosc;
            piksele = Enumerable.Repeat(new Color32(255, 255, 255, 255), szerokosc * wysokosc).ToArray();
        }

        /// <summary>Row 0 is the bottom row.</summary>
        public Color32[] GetPixels32() => (Color32[])piksele.Clone();
        public void SetPixels32(Color32[] nowe)
        {
            if (nowe.Length != piksele.Length) throw new ArgumentException("Array size must be at least width*height");
            piksele = (Color32[])nowe.Clone();
        }
        /// <summary>
        /// Does nothing in this stub, because the pixels live only in the managed array; Unity's
        /// Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public bool LoadImage(byte[] dane)
        {
            using SKCodec kodek = SKCodec.Create(new SKMemoryStream(dane));
            if (kodek == null) return false;
            SKImageInfo info = new SKImageInfo(kodek.Info.Width, kodek.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using SKBitmap obraz = SKBitmap.Decode(dane, info);
            if (obraz == null) return false;
            width = obraz.Width;
            height = obraz.Height;
            piksele = new Color32[width * height];
            byte[] bajty = obraz.Bytes;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int z = ((height - 1 - y) * width + x) * 4;
                    piksele[y * width + x] = new Color32(bajty[z], bajty[z + 1], bajty[z + 2], bajty[z + 3]);
                }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using SKBitmap obraz = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            byte[] bajty = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = piksele[y * width + x];
                    int z = ((height - 1 - y) * width + x) * 4;
                    bajty[z] = c.r; bajty[z + 1] = c.g; bajty[z + 2] = c.b; bajty[z + 3] = c.a;
                }
            System.Runtime.InteropServices.Marshal.Copy(bajty, 0, obraz.GetPixels(), bajty.Length);
            using SKData png = obraz.Encode(SKEncodedImageFormat.Png, 100);
            return png.ToArray();
        }
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Only sets the flag, which stays true until Stop; Unity plays the clip, and isPlaying
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }
}
