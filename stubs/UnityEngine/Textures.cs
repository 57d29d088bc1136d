// Stand-in for the Unity engine's assets and downloads (UnityEngine.Texture2D, Sprite, Resources, WWW, Sprites.DataUtility): pixels in memory, PNG/JPEG via StbImageSharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGBA32 = 4 }
    public enum FilterMode { Bilinear }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        Color[] px = new Color[0];
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { format = textureFormat; Resize(width, height); }
        void Resize(int w, int h) { width = Math.Max(0, w); height = Math.Max(0, h); px = new Color[width * height]; }

        public Color[] GetPixels() => (Color[])px.Clone();
        /// <summary>
        /// The mip level is ignored and no mip chain is kept (the mipChain flag is dropped too),
        /// unlike Unity, which returns the smaller pixel array of that mip level.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void SetPixels(Color[] colors) => SetPixels(colors, 0);
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length < px.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, px, px.Length);
        }
        static int Wrap(int i, int n) => ((i % n) + n) % n;
        public Color GetPixel(int x, int y) => px.Length == 0 ? default : px[Wrap(y, height) * width + Wrap(x, width)];
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)MathF.Floor(x), y0 = (int)MathF.Floor(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        /// <summary>
        /// Does nothing in this stub, where set pixels are read back at once; in Unity, Apply
        /// uploads the changed pixels to the GPU for drawing.
        /// </summary>
        public void Apply() { }

        // PNG or JPEG bytes replace the pixels; anything else leaves the engine's fixed 8x8 error image and returns false.
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            bool png = data != null && data.Length > 8 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            bool jpg = data != null && data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8;
            format = TextureFormat.RGBA32;
            try
            {
                if (!png && !jpg) throw new InvalidDataException();
                var img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                Resize(img.Width, img.Height);
                for (int row = 0; row < height; row++)
                    for (int col = 0; col < width; col++)
                    {
                        int s = (row * width + col) * 4;
                        px[(height - 1 - row) * width + col] = new Color(img.Data[s] / 255f, img.Data[s + 1] / 255f, img.Data[s + 2] / 255f, img.Data[s + 3] / 255f);
                    }
                return true;
            }
            catch (Exception)
            {
                Resize(8, 8);
                for (int i = 0; i < 64; i++) px[i] = ((i % 8) / 2 + (i / 16)) % 2 == 0 ? Color.red : Color.white;
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        // Loads Resources/<path>.png beside the program as a Texture2D or a Sprite (same object each time, as the engine); null when missing.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (cache.TryGetValue((path, systemTypeInstance), out var hit) && hit != null) return hit;
            // Only a .png file in a Resources folder beside the program is read, unlike Unity,
            // which loads assets of any imported type built into the player.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            var tex = new Texture2D(2, 2) { name = Path.GetFileName(path) };
            tex.LoadImage(File.ReadAllBytes(file));
            Object result = systemTypeInstance == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f))
                : systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) ? tex : null;
            return cache[(path, systemTypeInstance)] = result;
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        Texture2D tex;

        // Downloads Engine.Redirect(url) in the background.
        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using var response = await http.GetAsync(Engine.Redirect(url));
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; }
                done = true;
            });
        }
        public bool isDone => done;
        /// <summary>
        /// Progress jumps straight from 0 to 1 in this stub; Unity's WWW reports fractions while
        /// the download runs.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public Texture2D texture
        {
            get
            {
                if (!done) return new Texture2D(2, 2);
                if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(data); }
                return tex;
            }
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            var t = sprite?.texture;
            if (t == null || t.width == 0 || t.height == 0) return new Vector4(0, 0, 1, 1);
            var r = sprite.rect;
            return new Vector4(r.x / t.width, r.y / t.height, (r.x + r.width) / t.width, (r.y + r.height) / t.height);
        }
    }
}

namespace UnityEngine.Networking
{
    internal sealed class Placeholder { }
}
