/*
 * Scans QR codes with the device camera and hands the first one that SaveManager accepts as robot
 * data to the FactoryManager. Start finds the scene objects named Plane and FactoryManager, sets
 * the decoder to look for QR codes only, opens the first camera, starts decoding and shows the
 * camera image on the plane. OnGUI then polls the decoder's result while the manager is in the
 * ImportData sequence. On an accepted result it stops scanning and sends the text with the
 * ImportQR flag. Stop runs on disable and on a memory warning; the warning also loads another
 * scene.
 */
using UnityEngine;
using System.Collections;
using CielaSpike.Unity.Barcode;

public class FactoryImportQRCode : MonoBehaviour
{
	WebCamTexture cameraTexture;
    Material cameraMat;
	GameObject plane;
	WebCamDecoder decoder;

	string mText;
	FactoryManager mMangaer;

	bool successFlag = false;		// 成功フラグ（連続処理回避対応

	bool mInit = false;


    IEnumerator Start()
    {
		plane = GameObject.Find("Plane");
		cameraMat = plane.GetComponent<MeshRenderer>().material;
		GameObject managerObject = GameObject.Find("FactoryManager");
		mMangaer = managerObject.GetComponent<FactoryManager>();
        decoder = GetComponent<WebCamDecoder>();
        decoder.Options = new DecodeOptions
        {
            AutoRotate = false,
            TryInverted = false,
			PossibleTypes = new []{ BarcodeType.QR_CODE }
        };

		// Only web player builds request webcam permission here, and Start waits for that request
		// before listing devices.
		if (Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer) {
			yield return Application.RequestUserAuthorization (UserAuthorization.WebCam);
		}

		var devices = WebCamTexture.devices;
		if (devices.Length > 0) {
			// Only the first camera device is ever used.
			var deviceName = devices[ 0 ].name;
			cameraTexture = new WebCamTexture (deviceName);
			if (cameraTexture != null) {
				mInit = true;
				cameraTexture.Play();
				Debug.Log("CamDevice:" + devices + ", " + deviceName + ", " + cameraTexture);
				successFlag = false;
				// Waits for the decoder's start coroutine to finish before starting its worker and
				// showing the camera image.
				yield return StartCoroutine(decoder.StartDecoding(cameraTexture));
				
				decoder.ThreadPool_DecodingWorker();
                cameraMat.mainTexture = cameraTexture;
                // Turns the plane once by the camera's reported rotation, applied on top of its
                // current rotation.
                plane.transform.rotation = plane.transform.rotation * Quaternion.AngleAxis(cameraTexture.videoRotationAngle, Vector3.up);
			} else {
				Debug.Log("Err null cameraTexture");
			}
		} else {
			Debug.Log("Err NoDevices");
		}
    }

	void OnDisable()
	{
		Stop();
	}

	void Update()
	{
		if (plane == null)
		{
			return;
		}
		if (cameraTexture == null)
		{
			return;
		}
		// The plane's width follows the camera's aspect ratio; for example, 1280 by 720 gives an x
		// scale of about 1.78. The scale is written only when it differs.
		float scale_x = (float) cameraTexture.width / cameraTexture.height;
		if (scale_x != plane.transform.localScale.x) {
			var scale = plane.transform.localScale;
			scale.x = scale_x;
			plane.transform.localScale = scale;
		}
	}
    
    /// <summary>
    /// とりあえずスキャンを止める処理
    /// </summary>
    public void Stop()
	{
		decoder.StopDecoding();
		// The camera texture stays null when no device was found, so it is the only reference
		// checked here.
		if(cameraTexture != null)
		{
			cameraTexture.Stop();
		}
    }

	/// <summary>
	/// <memory症状報告>暫定的に初期状態へ強制帰還させます
	/// </summary>
	public void DidReceiveMemoryWarning(string message)
	{
		Debug.Log("memory Error : DidReciveMemoryWarnig Hangerback");
		
		Stop();
		Application.LoadLevel("RcHangarNgui");
    }

    void OnGUI()
    {
		if (mInit == false)
		{
			return;
		}
		// Results are read only during ImportData. A result that SaveManager rejects leaves
		// successFlag false, so polling continues on later calls.
		if (mMangaer.GetFactorySeq() == FactoryManager.FactorySequence.ImportData)
		{
			if (successFlag != true)
			{
		        var result = decoder.Result;
		        if (result.Success)
				{
					if (SingletonMonoBehaviour<SaveManager>.Instance.ImportRobotDataEnable(result.Text))
					{
						successFlag = true;
						Stop();
						mText = result.Text;
						mMangaer.SetFlagQRdata(FactoryManager.FlagType.ImportQR, mText);
					}
		        }
			}
		}
    }
}
