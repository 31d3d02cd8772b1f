// Stand-in for the game engine's downloader (UnityEngine.WWW): reads file:// URLs (the query after '?' is ignored);
// any other URL answers an error, as there is no network here.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		byte[] data;
		string err;

		public WWW(string url)
		{
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring("file://".Length);
				int q = path.IndexOf('?');
				if (q >= 0) path = path.Substring(0, q);
				path = Uri.UnescapeDataString(path);
				try { data = File.ReadAllBytes(path); }
				catch (Exception e) { err = "Couldn't open file " + path + ": " + e.Message; }
			}
			else err = "Cannot connect to destination host (no network): " + url;
		}

		/// <summary>The file is read when the WWW is made, so it is always done.</summary>
		public bool isDone => true;
		/// <summary>Null on success.</summary>
		public string error => err;
		public byte[] bytes => data ?? new byte[0];
		public string text => data == null ? "" : new StreamReader(new MemoryStream(data), true).ReadToEnd();
		/// <summary>No image decoding here: a blank texture.</summary>
		public Texture2D texture => new Texture2D(8, 8, TextureFormat.ARGB32, false);
		public void Dispose() { data = null; }
	}
}
