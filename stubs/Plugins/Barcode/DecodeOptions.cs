// Stand-in for CielaSpike.Unity.Barcode's decode options and result (DecodeOptions, DecodeResult).
namespace CielaSpike.Unity.Barcode
{
	public class DecodeOptions
	{
		public bool AutoRotate { get; set; }
		public bool TryInverted { get; set; }
		public BarcodeType[] PossibleTypes { get; set; }
	}

	public class DecodeResult
	{
		public bool Success { get; private set; }
		public string Text { get; private set; }

		internal DecodeResult(bool success, string text)
		{
			Success = success;
			Text = text;
		}
	}
}
