// Stand-in for Unity's services (Debug, Application, PlayerPrefs, Resources, JsonUtility, Camera, Input): plain
// replacements over files, the console and System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log
	}

	public enum SystemLanguage
	{
		English,
		Russian,
		Unknown
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Write(message, LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, LogType.Error);
		}

		private static void Write(object message, LogType type)
		{
			Console.WriteLine(message);
			// Listeners get an empty stack trace in this stub, whereas Unity passes the trace of
			// the logging call.
			Application.RaiseLog(Convert.ToString(message), type);
		}
	}

	public static class Application
	{
		private static string dataPath;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>
		/// A folder in the user's data directory, created when missing; tests set their own.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "FootballFight");
				return dataPath;
			}
			set
			{
				dataPath = value;
				Directory.CreateDirectory(dataPath);
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (!culture.IsNeutralCulture && culture.Parent != CultureInfo.InvariantCulture) culture = culture.Parent;
				// Only English and Russian map to a language here; any other culture gives
				// Unknown, unlike Unity, which names many more languages.
				return Enum.TryParse(culture.EnglishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
			}
		}

		internal static void RaiseLog(string message, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(message, "", type);
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> Values;
		private static string LoadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		private static Dictionary<string, string> Prefs
		{
			get
			{
				if (Values == null || LoadedFrom != FilePath)
				{
					LoadedFrom = FilePath;
					Values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return Values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Prefs.TryGetValue(key, out string value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Prefs[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			return Prefs.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			Prefs.Clear();
			File.Delete(FilePath);
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		private static Dictionary<string, string> Files;

		/// <summary>
		/// Finds a file under the Resources folder beside the assembly by its path without extension, case-insensitively.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (Files == null)
			{
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				Files = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
					.GroupBy(f => Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/').ToLowerInvariant())
					.ToDictionary(g => g.Key, g => g.First());
			}
			if (!Files.TryGetValue(path.ToLowerInvariant(), out string file)) return null;
			T asset = (T)Activator.CreateInstance(typeof(T), true);
			asset.name = Path.GetFileNameWithoutExtension(file);
			if (asset is TextAsset textAsset) textAsset.text = File.ReadAllText(file);
			return asset;
		}
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } }
		};

		public static string ToJson(object obj)
		{
			return JsonSerializer.Serialize(obj, obj.GetType(), Options);
		}

		public static T FromJson<T>(string json)
		{
			return JsonSerializer.Deserialize<T>(json, Options);
		}

		/// <summary>
		/// Keeps public fields and adds private [SerializeField] ones; properties are not serialized.
		/// </summary>
		private static void SerializedFieldsOnly(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
			}
			foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
			{
				JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
				property.Get = field.GetValue;
				property.Set = field.SetValue;
				info.Properties.Add(property);
			}
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			// Any Camera found serves as main in this stub; Unity returns the first enabled camera
			// tagged MainCamera.
			get { return Object.FindObjectOfType<Camera>(); }
		}

		/// <summary>
		/// One screen unit is one world unit, measured from the camera's position.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// The z of the position is dropped here, whereas Unity takes it as the distance in
			// front of the camera.
			return transform.position + new Vector3(position.x, position.y, 0);
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
	}
}
