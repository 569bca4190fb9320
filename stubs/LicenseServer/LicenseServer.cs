// Stand-in for the licence server that answers the game's LicenseListener: it always refuses. Not the real server.
using System.Reflection;
using UnityEngine;

public static class LicenseServer
{
	public const string Refusal = "REFUSED";

	/// <summary>Sends OnListenTheBaboon(reply) to the listener object and returns the reply. The reply is the
	/// longest messageOK on the object with the refusal appended, so it is longer than every messageOK there
	/// and can never equal one.</summary>
	public static string Answer(GameObject listener)
	{
		string reply = LongestMessageOK(listener) + " " + Refusal;
		listener.SendMessage("OnListenTheBaboon", reply, SendMessageOptions.DontRequireReceiver);
		return reply;
	}

	/// <summary>The longest string field "messageOK" of the components on the object (empty when none).</summary>
	private static string LongestMessageOK(GameObject listener)
	{
		string longest = string.Empty;
		foreach (Component c in listener.GetComponents(typeof(MonoBehaviour)))
		{
			if (c == null) continue;
			FieldInfo f = c.GetType().GetField("messageOK", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			string ok = f != null && f.FieldType == typeof(string) ? (string)f.GetValue(c) : null;
			if (ok != null && ok.Length > longest.Length) longest = ok;
		}
		return longest;
	}
}
