// Stand-in for UnityEngine.WWW (plain .NET replacement, not the engine): local files only, loaded at once.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		readonly byte[] m_Bytes;
		Texture2D m_Texture;
		bool m_TextureTried;

		public WWW(string url)
		{
			this.url = url;
			string path = url ?? "";
			if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				path = path.Substring("file://".Length);
			else if (path.Contains("://"))
			{
				error = "Unsupported URL: " + url;
				return;
			}
			try
			{
				m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				error = "Cannot read " + path + ": " + e.Message;
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return true; } }

		public string error { get; private set; }

		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }

		public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }

		// The file decoded as PNG/JPG, or null when it is not an image.
		public Texture2D texture
		{
			get
			{
				if (!m_TextureTried && m_Bytes != null)
				{
					m_TextureTried = true;
					var t = new Texture2D(0, 0, TextureFormat.ARGB32, false);
					if (t.LoadImage(m_Bytes))
						m_Texture = t;
				}
				return m_Texture;
			}
		}
	}
}
