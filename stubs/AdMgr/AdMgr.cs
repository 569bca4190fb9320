// Stand-in for the ad service (the AdMgr plug-in): records what the game asks for; no ads are served. Not the real service.
using UnityEngine;

public class AdMgr
{
	/// <summary>The last ad manager made (null after Host.Reset), so a host can see what the game asked for.</summary>
	public static AdMgr last { get; private set; }

	public string publisherId { get; private set; }
	public bool initialized { get; private set; }
	public bool adsEnabled { get; private set; }
	public int initCount { get; private set; }
	public int enableCount { get; private set; }
	public int disableCount { get; private set; }

	static AdMgr() { Host.Resetting += delegate { last = null; }; }

	public AdMgr() { last = this; }

	public void Init(string id)
	{
		publisherId = id;
		initialized = true;
		initCount++;
	}

	public void EnableAds()
	{
		adsEnabled = true;
		enableCount++;
	}

	public void DisableAds()
	{
		adsEnabled = false;
		disableCount++;
	}
}
