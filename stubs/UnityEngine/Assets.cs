// Stand-in for Unity's assets and their loading: Texture, Texture2D, Font, TextAsset, AudioClip, AssetBundle,
// Resources (files of the output's Resources folder, typed by extension) and WWW/WWWForm (real HTTP on a
// background task; WWW_SERVER, when set, replaces scheme, host and port of every request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// The size in a PNG's header; 8 x 8 (the engine's placeholder) for other data.
		internal static Texture2D FromBytes(byte[] b, string name)
		{
			bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			Texture2D t = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			t.name = name;
			return t;
		}

		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}

	public class Font : Object {}
	public class AudioClip : Object {}
	public class AsyncOperation {}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AssetBundle : Object
	{
		/// <summary>
		/// This stub always gives null, unlike Unity, where Load returns the named asset from the
		/// bundle.
		/// </summary>
		public Object Load(string name) { return null; }
		public void Unload(bool unloadAllLoadedObjects) {}
	}

	public static class Resources
	{
		static Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// The same file gives the same object, as in the engine; null when there is none of that type.
		public static Object Load(string path, Type type)
		{
			foreach(string ext in new string[] { ".txt", ".xml", ".png", ".ttf", ".wav" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				Object o;
				if(!File.Exists(file))
					continue;
				if(!s_loaded.TryGetValue(file, out o) || o == null)
				{
					string name = Path.GetFileName(path);
					if(ext == ".png")
						o = Texture2D.FromBytes(File.ReadAllBytes(file), name);
					else
						o = ext == ".ttf" ? new Font() : ext == ".wav" ? new AudioClip() : (Object)new TextAsset { text = File.ReadAllText(file) };
					o.name = name;
					s_loaded[file] = o;
				}
				if(type.IsInstanceOfType(o))
					return o;
			}
			return null;
		}

		/// <summary>
		/// Nothing is unloaded in this stub, unlike Unity: s_loaded keeps every object, and the
		/// operation it returns does nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW
	{
		static HttpClient s_http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		Task m_task;
		byte[] m_bytes;
		string m_error;
		Texture2D m_texture;
		string m_name;

		public WWW(string url) : this(url, null) {}

		public WWW(string url, WWWForm form)
		{
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			Uri uri;
			if(!string.IsNullOrEmpty(server) && Uri.TryCreate(url, UriKind.Absolute, out uri))
				url = server.TrimEnd('/') + uri.PathAndQuery;
			m_name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
			m_task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await s_http.GetAsync(url) : await s_http.PostAsync(url, new FormUrlEncodedContent(form.m_fields));
					m_bytes = await r.Content.ReadAsByteArrayAsync();
					if(!r.IsSuccessStatusCode)
						m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch(Exception e)
				{
					m_error = e.Message;
				}
			});
		}

		internal void Wait() { m_task.Wait(); }

		public bool isDone { get { return m_task.IsCompleted; } }
		/// <summary>
		/// Reading error, text or texture blocks here until the request finishes, unlike Unity,
		/// which does not wait and gives no result before isDone.
		/// </summary>
		public string error { get { Wait(); return m_error; } }
		public string text { get { Wait(); return m_bytes == null ? "" : Encoding.UTF8.GetString(m_bytes); } }
		/// <summary>
		/// This is always null in this stub, unlike Unity, which gives the bundle that was
		/// downloaded.
		/// </summary>
		public AssetBundle assetBundle { get { return null; } }

		public Texture2D texture
		{
			get
			{
				Wait();
				return m_texture ?? (m_texture = Texture2D.FromBytes(m_bytes, m_name));
			}
		}
	}
}
