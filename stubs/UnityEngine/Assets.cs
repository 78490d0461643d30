// Stand-in for Unity: the asset types src uses (Material, Shader, textures with real pixels, TextAsset,
// AudioClip, animator controllers, AnimationCurve, ScriptableObject); leaves out GPU upload, shaders,
// compression, clip data and curve keys.
using System;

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

        /// An 8-bit RGBA PNG (top row first, as PNG stores it), written by the BigGustave package.
        public byte[] EncodeToPNG()
        {
            BigGustave.PngBuilder png = BigGustave.PngBuilder.Create(width, height, true);
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    Color c = m_pixels[row * width + col];
                    png.SetPixel(new BigGustave.Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), col, height - 1 - row);
                }
            }
            return png.Save();
        }

        static byte ToByte(float f)
        {
            return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f);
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
