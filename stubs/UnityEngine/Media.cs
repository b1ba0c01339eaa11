// Stand-in for the Unity engine's web requests, textures, sprites, renderers, animation, particles
// and sound (UnityEngine). Nothing is drawn or played: sound prints its object's name.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A file:// URL reads the file. Where UNITY_WEB_ROOT names a folder, http(s)://HOST/PATH reads
	/// $UNITY_WEB_ROOT/HOST/PATH; otherwise the URL is fetched over the network.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task fetch;
		public byte[] bytes;
		public string error;

		public WWW(string url)
		{
			string root = Environment.GetEnvironmentVariable("UNITY_WEB_ROOT");
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
					Read(uri.LocalPath);
				else if (!string.IsNullOrEmpty(root))
				{
					string path = Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/');
					Read(Path.Combine(root, uri.Host, path == "" ? "index.html" : path));
				}
				else
					fetch = Fetch(url);
			}
			catch (UriFormatException e) { error = e.Message; }
		}

		public bool isDone => fetch == null || fetch.IsCompleted;
		public string text => bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes ?? new byte[0]);

		void Read(string path)
		{
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "404 Not Found";
		}

		async Task Fetch(string url)
		{
			try { bytes = await client.GetByteArrayAsync(url); }
			catch (Exception e) { error = e.Message; }
		}
	}

	public class Texture2D
	{
		public int width, height;
		byte[] pixels;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Decodes a PNG or JPEG; the texture takes the image's size.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				StbImageSharp.ImageResult image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				width = image.Width;
				height = image.Height;
				pixels = image.Data;
				return true;
			}
			catch (Exception) { return false; }
		}

		public byte[] EncodeToJPG()
		{
			MemoryStream stream = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(pixels ?? new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
			return stream.ToArray();
		}
	}

	public class Sprite
	{
		public string name = "";
		public Rect rect;
		public Texture2D texture;
		/// <summary>100 pixels per unit.</summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100, rect.height / 100, 0));
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Component
	{
		public Bounds bounds;
	}

	public class Animator : Behaviour
	{
		public string state;
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Nothing is played, so no sound is still playing when asked.</summary>
		public bool isPlaying => false;
		public void Play() => Console.WriteLine("sound: " + gameObject.name);
	}

	public class Canvas : Behaviour { }
}
