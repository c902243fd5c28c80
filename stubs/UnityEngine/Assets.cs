// Stand-in for Unity's Texture, Texture2D, TextAsset and Resources, written from Unity's
// documentation. An image is kept as the bytes it was loaded from, with no decoding, and EncodeToPNG
// gives those bytes back. Resources.Load reads a file under the running program's Resources/ folder:
// .txt and .json give a TextAsset, .png and .jpg a Texture2D.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		private readonly byte[] bytes;

		internal Texture2D(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] EncodeToPNG()
		{
			return bytes;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		private static readonly string[] extensions = { ".txt", ".json", ".png", ".jpg" };

		public static Object Load(string path)
		{
			foreach (string extension in extensions) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (!File.Exists(file)) continue;
				Object asset;
				if (extension == ".png" || extension == ".jpg") {
					asset = new Texture2D(File.ReadAllBytes(file));
				} else {
					asset = new TextAsset { text = File.ReadAllText(file) };
				}
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
