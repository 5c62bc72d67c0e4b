// Stand-in for CielaSpike.Unity.Barcode's encoder factory (Barcode, BarcodeType, IBarcodeEncoder), handing on to ZXing.Net.
using System;
using System.Collections.Generic;
using UnityEngine;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace CielaSpike.Unity.Barcode
{
	public enum BarcodeType
	{
		QR_CODE,
	}

	public interface IBarcodeEncoder
	{
		EncodeOptions Options { get; }
		EncodeResult Encode(string text, int width, int height);
	}

	public static class Barcode
	{
		// QR_CODE is the only type.
		public static IBarcodeEncoder GetEncoder(BarcodeType type, EncodeOptions options)
		{
			return new QrCodeEncoder(options ?? new QrCodeEncodeOptions());
		}
	}

	internal class QrCodeEncoder : IBarcodeEncoder
	{
		public EncodeOptions Options { get; private set; }

		public QrCodeEncoder(EncodeOptions options)
		{
			Options = options;
		}

		// The text is written as UTF-8; the image is at least width x height, larger if the code needs it.
		public EncodeResult Encode(string text, int width, int height)
		{
			var level = Options is QrCodeEncodeOptions qr ? qr.ECLevel : QrCodeErrorCorrectionLevel.L;
			var hints = new Dictionary<EncodeHintType, object>
			{
				{ EncodeHintType.ERROR_CORRECTION, ToZXing(level) },
				{ EncodeHintType.MARGIN, Options.Margin },
				{ EncodeHintType.CHARACTER_SET, "UTF-8" },
			};
			try
			{
				var matrix = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, width, height, hints);
				int w = matrix.Width, h = matrix.Height;
				var pixels = new Color32[w * h];
				var black = new Color32(0, 0, 0, 255);
				var white = new Color32(255, 255, 255, 255);
				// Rows bottom-up, as in an engine texture.
				for (int y = 0; y < h; y++)
				{
					int row = (h - 1 - y) * w;
					for (int x = 0; x < w; x++)
						pixels[row + x] = matrix[x, y] ? black : white;
				}
				return new EncodeResult(new Dots(w, h), pixels);
			}
			catch (Exception e) when (e is WriterException || e is ArgumentException)
			{
				return new EncodeResult(e.Message);
			}
		}

		static ErrorCorrectionLevel ToZXing(QrCodeErrorCorrectionLevel level)
		{
			switch (level)
			{
			case QrCodeErrorCorrectionLevel.M: return ErrorCorrectionLevel.M;
			case QrCodeErrorCorrectionLevel.Q: return ErrorCorrectionLevel.Q;
			case QrCodeErrorCorrectionLevel.H: return ErrorCorrectionLevel.H;
			default: return ErrorCorrectionLevel.L;
			}
		}
	}
}
