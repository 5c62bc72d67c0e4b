// Stand-in for CielaSpike.Unity.Barcode.WebCamDecoder (component reading QR codes from a camera texture), handing on to ZXing.Net.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZXing;

namespace CielaSpike.Unity.Barcode
{
	public class WebCamDecoder : MonoBehaviour
	{
		WebCamTexture m_Texture;
		bool m_Started;
		bool m_Working;

		public DecodeOptions Options { get; set; } = new DecodeOptions();

		// The last code read since StartDecoding; Success is false until one is read.
		public DecodeResult Result { get; private set; } = new DecodeResult(false, null);

		// Ends once the camera delivers frames (or decoding is stopped).
		public IEnumerator StartDecoding(WebCamTexture texture)
		{
			m_Texture = texture;
			m_Started = true;
			m_Working = false;
			Result = new DecodeResult(false, null);
			while (m_Started && (texture.width <= 0 || texture.height <= 0))
				yield return null;
		}

		// Starts reading one camera frame per engine frame until StopDecoding; returns at once.
		// Frames are decoded on the main thread, so results follow the frame clock.
		public void ThreadPool_DecodingWorker()
		{
			if (m_Started)
				m_Working = true;
		}

		public void StopDecoding()
		{
			m_Started = false;
			m_Working = false;
			m_Texture = null;
		}

		void Update()
		{
			if (!m_Working || m_Texture == null)
				return;
			DecodeFrame();
		}

		void DecodeFrame()
		{
			int w = m_Texture.width, h = m_Texture.height;
			Color32[] pixels = m_Texture.GetPixels32();
			if (w <= 0 || h <= 0 || pixels == null || pixels.Length < w * h)
				return;

			byte[] rgba = Texture2D.ToRgbaTopDown(pixels, w, h);

			DecodeOptions options = Options ?? new DecodeOptions();
			var reader = new BarcodeReaderGeneric
			{
				AutoRotate = options.AutoRotate,
				TryInverted = options.TryInverted,
			};
			// QR_CODE is the only type.
			reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
			reader.Options.CharacterSet = "UTF-8";

			var result = reader.Decode(rgba, w, h, RGBLuminanceSource.BitmapFormat.RGBA32);
			if (result != null)
				Result = new DecodeResult(true, result.Text);
		}
	}
}
