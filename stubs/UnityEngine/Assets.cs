// Stand-in for Unity: the asset types src uses (Material, Shader, textures with real pixels, TextAsset,
// AudioClip, animator controllers, AnimationCurve, ScriptableObject); leaves out GPU upload, shaders,
// compression, clip data and curve keys.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Shader : Object
    {
    }

    public class Material : Object
    {
        internal Shader shader;
        internal Vector2 mainTextureOffset;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public Texture mainTexture { get; set; }

        /// Only the main texture's offset is kept.
        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            mainTextureOffset = offset;
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; internal set; }

        public virtual int height { get; internal set; }
    }

    /// Holds its pixels (rows from the bottom, as in Unity); Apply does nothing.
    public sealed class Texture2D : Texture
    {
        Color[] m_pixels;

        internal Texture2D()
        {
            m_pixels = new Color[0];
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            m_pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int row = 0; row < blockHeight; row++)
            {
                for (int col = 0; col < blockWidth; col++)
                {
                    m_pixels[(y + row) * width + x + col] = colors[row * blockWidth + col];
                }
            }
        }

        public void Apply()
        {
        }

        /// An 8-bit RGBA PNG (top row first, as PNG stores it).
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int row = height - 1; row >= 0; row--)
            {
                raw.WriteByte(0);
                for (int col = 0; col < width; col++)
                {
                    Color c = m_pixels[row * width + col];
                    raw.WriteByte(ToByte(c.r));
                    raw.WriteByte(ToByte(c.g));
                    raw.WriteByte(ToByte(c.b));
                    raw.WriteByte(ToByte(c.a));
                }
            }
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(zs);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] ihdr = new byte[13];
            PutInt(ihdr, 0, width);
            PutInt(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte ToByte(float f)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f);
        }

        static void PutInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4];
            PutInt(len, 0, data.Length);
            s.Write(len, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++)
            {
                body[i] = (byte)type[i];
            }
            Array.Copy(data, 0, body, 4, data.Length);
            s.Write(body, 0, body.Length);
            byte[] crc = new byte[4];
            PutInt(crc, 0, (int)Crc32(body));
            s.Write(crc, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
            }
            return c ^ 0xFFFFFFFF;
        }
    }

    public class TextAsset : Object
    {
        /// A blank asset from a bundle has no text.
        public string text { get; internal set; } = "";
    }

    public class AudioClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// A blank controller has no clips.
        public AnimationClipPair[] clips
        {
            get { return new AnimationClipPair[0]; }
        }
    }

    public class AnimationClipPair
    {
    }

    /// Has no keys: evaluates to 0.
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return 0f;
        }
    }

    public class ScriptableObject : Object
    {
    }
}
