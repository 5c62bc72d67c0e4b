// Stand-in for CielaSpike.Unity.Barcode's encode result (EncodeResult, Dots).
using UnityEngine;

namespace CielaSpike.Unity.Barcode
{
	// Size of the encoded image in pixels.
	public struct Dots
	{
		public int Width { get; private set; }
		public int Height { get; private set; }

		public Dots(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public class EncodeResult
	{
		readonly Color32[] m_Pixels;

		public bool Success { get; private set; }
		public string ErrorMessage { get; private set; }
		public Dots Dots { get; private set; }

		internal EncodeResult(Dots dots, Color32[] pixels)
		{
			Success = true;
			Dots = dots;
			m_Pixels = pixels;
		}

		internal EncodeResult(string errorMessage)
		{
			Success = false;
			ErrorMessage = errorMessage;
		}

		// Dots.Width x Dots.Height pixels, rows bottom-up; null after a failure.
		public Color32[] GetPixels()
		{
			return m_Pixels == null ? null : (Color32[])m_Pixels.Clone();
		}
	}
}
