// Stand-in for CielaSpike.Unity.Barcode's encode options (EncodeOptions, QrCodeEncodeOptions, QrCodeErrorCorrectionLevel).
namespace CielaSpike.Unity.Barcode
{
	public enum QrCodeErrorCorrectionLevel
	{
		L,
		M,
		Q,
		H,
	}

	public class EncodeOptions
	{
		// Quiet zone around the code, in modules.
		public int Margin { get; set; } = 4;
	}

	public class QrCodeEncodeOptions : EncodeOptions
	{
		public QrCodeErrorCorrectionLevel ECLevel { get; set; } = QrCodeErrorCorrectionLevel.L;
	}
}
