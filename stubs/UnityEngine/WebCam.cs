// Stand-in for UnityEngine.WebCamDevice and UnityEngine.WebCamTexture (plain .NET replacement, not the engine): the camera frame is the image file named by GAME_CAMERA_IMAGE.
using System;
using System.IO;

namespace UnityEngine
{
	public struct WebCamDevice
	{
		readonly string m_Name;

		internal WebCamDevice(string name)
		{
			m_Name = name;
		}

		public string name { get { return m_Name; } }
	}

	public class WebCamTexture : Texture
	{
		const string ImageVariable = "GAME_CAMERA_IMAGE";

		Color32[] m_Pixels = new Color32[0];
		bool m_Playing;

		public WebCamTexture(string deviceName)
		{
			this.deviceName = deviceName;
			name = deviceName;
		}

		public string deviceName { get; private set; }

		// One device, "Camera", when GAME_CAMERA_IMAGE names an existing file; otherwise none.
		public static WebCamDevice[] devices
		{
			get
			{
				if (ImagePath() == null)
					return new WebCamDevice[0];
				return new[] { new WebCamDevice("Camera") };
			}
		}

		public bool isPlaying { get { return m_Playing; } }

		public int videoRotationAngle { get { return 0; } }

		// Loads the camera image; stays stopped if it cannot be read.
		public void Play()
		{
			Texture2D frame = Texture2D.FromFile(ImagePath());
			if (frame == null)
			{
				Debug.LogError("WebCamTexture: no camera image (" + ImageVariable + ")");
				m_Playing = false;
				return;
			}
			width = frame.width;
			height = frame.height;
			m_Pixels = frame.GetPixels32();
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}

		// The current frame, row 0 at the bottom.
		public Color32[] GetPixels32()
		{
			return (Color32[])m_Pixels.Clone();
		}

		static string ImagePath()
		{
			string path = Environment.GetEnvironmentVariable(ImageVariable);
			if (string.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			return path;
		}
	}
}
