// Stand-in for the Unity engine: Application, Screen, Time, Input, Debug, Resources, TextAsset, WWW.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		/// <summary>
		/// Fixed at Android on whatever machine runs this code, while Unity reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string version { get { return "1.0.0"; } }

		// POSER_DATA, else ~/.poser; read each time, created when missing.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("POSER_DATA");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".poser");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// OpenURL and Quit only print a line, while Unity opens the link and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Console.WriteLine("Quit"); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		internal static int deviceWidth = 1080, deviceHeight = 1920, curWidth = 1080, curHeight = 1920;

		public static int width { get { return curWidth; } }
		public static int height { get { return curHeight; } }
		// The device's own resolution; SetResolution changes only width and height.
		public static Resolution currentResolution { get { return new Resolution { width = deviceWidth, height = deviceHeight }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			curWidth = width;
			curHeight = height;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		public static bool GetKeyUp(KeyCode key) { return Host.keysUp.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		// A registered prefab, else the text of <base>/Resources/<path>.xml, .txt or .json.
		public static Object Load(string path)
		{
			if (Host.prefabs.TryGetValue(path, out GameObject prefab))
				return prefab;
			foreach (string ext in new[] { ".xml", ".txt", ".json" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public class WWW
	{
		const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

		// As Unity's: spaces become '+', reserved and non-ASCII bytes (UTF-8) become %XX.
		public static string EscapeURL(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ')
					sb.Append('+');
				else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0)
					sb.Append('%').Append(b.ToString("X2"));
				else
					sb.Append((char)b);
			}
			return sb.ToString();
		}
	}
}
