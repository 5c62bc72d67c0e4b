using UnityEngine;
using System.Collections;
using CielaSpike.Unity.Barcode;

public class FactoryExportQRCode : FactoryBase
{
	IBarcodeEncoder qrEncoder;

	public enum QRStep
	{
		None = 0,
        QRImageCreateEnd,
        QRImageLeadEnd,

		Num,
	};

	void Start()
	{
		CreateQREncoder();
		test.text = GetQRimagePath();
	}

	public UITexture mTexture;
	public string mText;
	public QRStep mQRStep;
	public UILabel test;

    /// <summary>
    /// 保存先 2015/08/12 一時妥協策でハードコードしておきます
    /// </summary>
    static public string GetQRimagePath()
    {
        return Application.persistentDataPath + "/QRimage.png";
    }

    void CreateQREncoder()
    {
        if (qrEncoder == null)
        {
            // Uses high error correction and a one-module margin. The encoder is built once and
            // reused for later calls.
            qrEncoder = Barcode.GetEncoder(BarcodeType.QR_CODE, new QrCodeEncodeOptions
            {
                ECLevel = QrCodeErrorCorrectionLevel.H
            });
            qrEncoder.Options.Margin = 1;
        }
    }

    IEnumerator IeCreateQR(string text)
    {
        CreateQREncoder();
        mText = text;
        if (string.IsNullOrEmpty(mText) == false)
        {
            // Encodes into a 384 by 384 area. The texture is then sized from the result's Dots,
            // not from these numbers.
            var qrResult = qrEncoder.Encode(mText, 384, 384);

            if (qrResult.Success)
            {
                var pixels = qrResult.GetPixels();
                Texture2D t = new Texture2D(qrResult.Dots.Width, qrResult.Dots.Height, TextureFormat.ARGB32, false);
                t.SetPixels32(pixels);
                t.Apply();
                // 画像をPNGにエンコード
                byte[] pngData = t.EncodeToPNG();
                // ファイルに書き出し
                System.IO.File.WriteAllBytes(GetQRimagePath(), pngData);
                // The temporary texture is destroyed as soon as the PNG is written; the image
                // shown later is the copy read back from disk.
                DestroyImmediate(t);

                mQRStep = QRStep.QRImageCreateEnd;
            }
            else
            {
                Debug.LogError(qrResult.ErrorMessage + ", " + mText.Length);
            }
        }

        // mQRStep is not reset at the start, so after an earlier success an empty text or a failed
        // encode still reloads the file already on disk.
        if (mQRStep == QRStep.QRImageCreateEnd)
        {
            WWW www = new WWW("file://" + GetQRimagePath());
            while (!www.isDone)
            {
                yield return null;
            }
            // Each read of www.texture makes a new texture, so it is read once.
            Texture2D texture = www.texture;
            if (string.IsNullOrEmpty(www.error) && texture != null)
            {
                mTexture.mainTexture = texture;
                // Point filtering keeps the square modules sharp when the small image is scaled
                // up.
                mTexture.mainTexture.filterMode = FilterMode.Point;
                mQRStep = QRStep.QRImageLeadEnd;
            }
        }
    }

    public void CreateQR(string text)
    {
        // The coroutine is started by name, so it can also be stopped by name with StopCoroutine.
        StartCoroutine("IeCreateQR", text);
    }
}
