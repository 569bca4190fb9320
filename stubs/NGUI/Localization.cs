// Stand-in for the NGUI plug-in's Localization (and UILocalize): small working replacement written from its
// callers. Not the real plug-in.
// The language files are plain "key = value" text files, one per language, named <Language>.txt. They are read
// from the folder named by the environment variable GAME_LOCALIZATION_DIR, or else from the first
// "002_part/Localization" (or "Localization") folder found walking up from the working folder, from the
// folder of the running assembly, or from this source file's folder at build time (the repository).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEngine
{
	/// <summary>Stand-in for the engine's TextAsset (a text file as an asset): name and text.</summary>
	public class TextAsset : Object
	{
		private string mText;
		public TextAsset() { }
		public TextAsset(string name, string text) { this.name = name; mText = text; }
		public string text { get { return mText; } set { mText = value; } }
		public override string ToString() { return mText; }
	}
}

/// <summary>The one localization component: holds the languages and the current one's texts.</summary>
public class Localization : MonoBehaviour
{
	public const string FolderVariable = "GAME_LOCALIZATION_DIR";

	private static Localization mInst;

	/// <summary>Language chosen when the component wakes (the first language when this one is missing).</summary>
	public string startingLanguage = "English";

	[SerializeField] private TextAsset[] mLanguages;
	private string mLanguage;
	private Dictionary<string, string> mDictionary;

	static Localization() { Host.Resetting += delegate { mInst = null; }; }

	/// <summary>The localization that woke up; null when none.</summary>
	public static Localization instance { get { return mInst == null ? null : mInst; } }

	/// <summary>The existing instance, without creating one (null when none).</summary>
	internal static Localization existing { get { return mInst == null ? null : mInst; } }

	/// <summary>The language files (name = language). Loaded from the language folder when none were set.</summary>
	public TextAsset[] languages
	{
		get { EnsureLoaded(); return mLanguages; }
		set { mLanguages = value; }
	}

	/// <summary>Name of the current language. Setting it loads that language's texts and sends
	/// OnLocalize(this) to every active object.</summary>
	public string currentLanguage
	{
		get { EnsureLoaded(); return mLanguage; }
		set
		{
			EnsureLoaded();
			if (value == mLanguage && mDictionary != null) return;
			if (!Load(value))
			{
				Debug.LogWarning("Localization: language '" + value + "' not found");
				return;
			}
			Broadcast();
		}
	}

	/// <summary>The text of key in the current language, or the key itself when it has none.</summary>
	public string Get(string key)
	{
		EnsureLoaded();
		string val;
		if (key != null && mDictionary != null && mDictionary.TryGetValue(key, out val)) return val;
		return key;
	}

	void Awake()
	{
		if (mInst == null || mInst == this)
		{
			mInst = this;
			Object.DontDestroyOnLoad(gameObject);
			EnsureLoaded();
		}
		else
		{
			Object.Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (mInst == this) mInst = null;
	}

	private void EnsureLoaded()
	{
		if (mLanguages == null || mLanguages.Length == 0) mLanguages = LoadLanguageFiles(null);
		if (mDictionary == null && mLanguages.Length > 0)
		{
			if (!Load(startingLanguage)) Load(mLanguages[0].name);
		}
	}

	private bool Load(string language)
	{
		if (mLanguages == null) return false;
		foreach (TextAsset asset in mLanguages)
		{
			if (asset != null && asset.name == language)
			{
				mDictionary = Parse(asset.text);
				mLanguage = language;
				return true;
			}
		}
		return false;
	}

	private void Broadcast()
	{
		var targets = new List<GameObject>();
		foreach (Object o in Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = o as Transform;
			if (t != null && t.gameObject.active) targets.Add(t.gameObject);
		}
		foreach (GameObject go in targets)
			if (go != null && go.active) go.SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>"key = value" per line; blank lines, lines without '=' and lines starting with "//" are skipped.
	/// The value is kept as written (a literal \n stays two characters).</summary>
	public static Dictionary<string, string> Parse(string text)
	{
		var dict = new Dictionary<string, string>();
		if (text == null) return dict;
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			if (line.TrimStart().StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			dict[key] = line.Substring(eq + 1).Trim();
		}
		return dict;
	}

	/// <summary>Every <Language>.txt in the folder (null: the language folder), sorted by name.</summary>
	public static TextAsset[] LoadLanguageFiles(string folder)
	{
		if (folder == null) folder = FindLanguageFolder();
		if (folder == null || !Directory.Exists(folder)) return new TextAsset[0];
		string[] files = Directory.GetFiles(folder, "*.txt");
		System.Array.Sort(files, StringComparer.Ordinal);
		var list = new List<TextAsset>();
		foreach (string f in files)
			list.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllText(f)));
		return list.ToArray();
	}

	/// <summary>GAME_LOCALIZATION_DIR, or the first 002_part/Localization (or Localization) folder found
	/// walking up from the working folder, then from the assembly's folder, then from this source file's
	/// folder as it was when built (the repository); null when none.</summary>
	public static string FindLanguageFolder()
	{
		string env = Environment.GetEnvironmentVariable(FolderVariable);
		if (!string.IsNullOrEmpty(env)) return env;
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, SourceFolder() })
		{
			if (string.IsNullOrEmpty(start) || !Directory.Exists(start)) continue;
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "002_part", "Localization");
				if (Directory.Exists(candidate)) return candidate;
				candidate = Path.Combine(dir.FullName, "Localization");
				if (Directory.Exists(candidate)) return candidate;
			}
		}
		return null;
	}

	private static string SourceFolder([CallerFilePath] string path = "")
	{
		return string.IsNullOrEmpty(path) ? null : Path.GetDirectoryName(path);
	}
}

/// <summary>Gives its object's label the text of key, at Start, when enabled again and on every language change.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
	private bool mStarted;

	void Start()
	{
		mStarted = true;
		Localize();
	}

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void OnLocalize(Localization loc)
	{
		Localize();
	}

	/// <summary>Asks the object's label (the game's Attributes_Label answers "Relocalize") to localize itself:
	/// with the arguments a script forced on it, else with this key.</summary>
	public void Localize()
	{
		gameObject.SendMessage("Relocalize", SendMessageOptions.DontRequireReceiver);
	}
}
