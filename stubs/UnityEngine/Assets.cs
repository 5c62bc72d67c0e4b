// Stand-in for UnityEngine asset classes: Sprite, TextAsset, AudioClip, Texture, Texture2D, Material (plain .NET replacement, not the engine).
using System;
using System.IO;

namespace UnityEngine
{
	// Blank placeholder: only its name is carried.
	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;

		public TextAsset(string text)
		{
			m_Text = text ?? "";
		}

		public string text { get { return m_Text; } }
	}

	// No sound data: a name and a length in samples.
	public class AudioClip : Object
	{
		public AudioClip(string name, int samples)
		{
			this.name = name;
			this.samples = samples;
		}

		public int samples { get; private set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	// Pixels are kept in memory, row 0 at the bottom as in the engine.
	public class Texture2D : Texture
	{
		Color32[] m_Pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Resize(width, height);
		}

		void Resize(int w, int h)
		{
			width = Math.Max(0, w);
			height = Math.Max(0, h);
			m_Pixels = new Color32[width * height];
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < m_Pixels.Length)
				throw new ArgumentException("SetPixels32: array size does not match the texture size");
			Array.Copy(colors, m_Pixels, m_Pixels.Length);
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])m_Pixels.Clone();
		}

		public void Apply()
		{
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = ToRgbaTopDown(m_Pixels, width, height);
			using (var stream = new MemoryStream())
			{
				var writer = new StbImageWriteSharp.ImageWriter();
				writer.WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		// Decodes PNG or JPG bytes and resizes the texture to the image; false if the data is not an image.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
				return false;
			StbImageSharp.ImageResult image;
			try
			{
				image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			if (image == null || image.Data == null)
				return false;
			Resize(image.Width, image.Height);
			for (int row = 0; row < height; row++)
			{
				int src = (height - 1 - row) * width * 4;
				int dst = row * width;
				for (int col = 0; col < width; col++, src += 4)
					m_Pixels[dst + col] = new Color32(image.Data[src], image.Data[src + 1], image.Data[src + 2], image.Data[src + 3]);
			}
			return true;
		}

		// Loads an image file; null if it is missing or not an image.
		public static Texture2D FromFile(string path)
		{
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			var texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
			texture.name = Path.GetFileNameWithoutExtension(path);
			return texture.LoadImage(File.ReadAllBytes(path)) ? texture : null;
		}

		// Texture rows are bottom-up; PNG and ZXing want top-down RGBA.
		internal static byte[] ToRgbaTopDown(Color32[] pixels, int width, int height)
		{
			byte[] data = new byte[width * height * 4];
			for (int row = 0; row < height; row++)
			{
				int src = (height - 1 - row) * width;
				int dst = row * width * 4;
				for (int col = 0; col < width; col++, dst += 4)
				{
					Color32 c = pixels[src + col];
					data[dst] = c.r;
					data[dst + 1] = c.g;
					data[dst + 2] = c.b;
					data[dst + 3] = c.a;
				}
			}
			return data;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}
}
