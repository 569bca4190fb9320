using UnityEngine;

/// <summary>
/// The game's text label: the text and colour it shows. ForceLocalize fills it from a localized pattern
/// (the given key, or the key of the UILocalize on the same object) with {0}, {1}, ... replaced by the
/// arguments; the key and arguments are kept so the label localizes again when the language changes
/// (OnLocalize, after which OnLocalizeDone goes to its object) or when it is shown again after a change.
/// Setting text directly drops the kept key and arguments.
/// </summary>
public class Attributes_Label : MonoBehaviour
{
	[SerializeField] private string mText = string.Empty;
	[SerializeField] private Color mColor = Color.white;

	private bool mForced;
	private string mForcedKey;
	private string[] mArgs;
	private string mAppliedLanguage;

	public string text
	{
		get { return mText; }
		set
		{
			mForced = false;
			mForcedKey = null;
			mArgs = null;
			mText = value;
		}
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>Sets the colour's alpha (the fades of FxManager call it each frame through iTween's onupdate).</summary>
	public void SetAlpha(float alpha)
	{
		Color c = mColor;
		c.a = alpha;
		mColor = c;
	}

	/// <summary>text = the localized pattern of key (null or empty: the UILocalize key) with {n} = args[n].</summary>
	public void ForceLocalize(string key, params string[] args)
	{
		mForced = true;
		mForcedKey = key;
		mArgs = args ?? new string[0];
		Relocalize();
	}

	/// <summary>Applies the kept key and arguments, or the UILocalize key when no script forced any.
	/// Also the message UILocalize sends.</summary>
	public void Relocalize()
	{
		string key = mForcedKey;
		if (string.IsNullOrEmpty(key))
		{
			UILocalize uiLocalize = GetComponent<UILocalize>();
			key = uiLocalize != null ? uiLocalize.key : null;
		}
		if (!mForced && string.IsNullOrEmpty(key)) return;   // a plain label: nothing to localize

		Localization loc = Localization.instance;
		string pattern = string.IsNullOrEmpty(key) ? null : loc.Get(key);
		mText = Fill(pattern, mArgs);
		mAppliedLanguage = loc.currentLanguage;
	}

	void OnLocalize(Localization loc)
	{
		Relocalize();
		SendMessage("OnLocalizeDone", SendMessageOptions.DontRequireReceiver);
	}

	void OnEnable()
	{
		// Shown again after a language change it missed while hidden.
		if (mAppliedLanguage != null && Localization.instance.currentLanguage != mAppliedLanguage)
			Relocalize();
	}

	/// <summary>Replaces each {n} with args[n] (null: empty); a {n} without an argument stays. With no pattern
	/// at all the arguments are shown, separated by spaces. A written "\n" becomes a line break.</summary>
	public static string Fill(string pattern, string[] args)
	{
		if (args == null) args = new string[0];
		if (pattern == null) return string.Join(" ", args);
		var sb = new System.Text.StringBuilder(pattern.Length + 16);
		int i = 0;
		while (i < pattern.Length)
		{
			char c = pattern[i];
			if (c == '{')
			{
				int close = pattern.IndexOf('}', i + 1);
				int index;
				if (close > i + 1 && int.TryParse(pattern.Substring(i + 1, close - i - 1), System.Globalization.NumberStyles.None,
				        System.Globalization.CultureInfo.InvariantCulture, out index) && index < args.Length)
				{
					sb.Append(args[index] ?? string.Empty);
					i = close + 1;
					continue;
				}
			}
			sb.Append(c);
			i++;
		}
		return sb.ToString().Replace("\\n", "\n");
	}
}
