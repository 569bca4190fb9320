// Stand-in for the NGUI plug-in's Localization (and UILocalize): small working replacement written from its
// callers. Not the real plug-in.
// The language files are plain "key = value" text files, one per language, named <Language>.txt, read from the
// folder "Localization" beside the running program (the game's build copies game/Localization there).
using System;
using System.Collections.Generic;
using System.IO;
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
	private static Localization mInst;

	/// <summary>Language chosen when the component wakes (the first language when this one is missing).</summary>
	public string startingLanguage = "English";

	[SerializeField] private TextAsset[] mLanguages;
	private string mLanguage;
	private Dictionary<string, string> mDictionary;

	static Localization() { Host.Resetting += delegate { mInst = null; }; }

	/// <summary>The localization that woke up; null when none.</summary>
	public static Localization instance { get { return mInst == null ? null : mInst; } }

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
		if (mLanguages == null || mLanguages.Length == 0) mLanguages = LoadLanguageFiles();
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

	/// <summary>Every <Language>.txt in the folder "Localization" beside the running program, sorted by name.</summary>
	static TextAsset[] LoadLanguageFiles()
	{
		string folder = Path.Combine(AppContext.BaseDirectory, "Localization");
		if (!Directory.Exists(folder)) return new TextAsset[0];
		string[] files = Directory.GetFiles(folder, "*.txt");
		System.Array.Sort(files, StringComparer.Ordinal);
		var list = new List<TextAsset>();
		foreach (string f in files)
			list.Add(new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllText(f)));
		return list.ToArray();
	}
}

/// <summary>The key of its object's label. At Start it asks the label (the game's Attributes_Label answers
/// "Relocalize", and itself follows language changes) to show the key's text.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	void Start()
	{
		gameObject.SendMessage("Relocalize", SendMessageOptions.DontRequireReceiver);
	}
}
