/*
 * Keeps one ad controller alive across scene loads and sends ad enable and disable requests to a
 * single shared AdMgr. The first instance's Awake claims the static slot and creates the AdMgr,
 * and any later copy destroys itself. Start calls Init, which enables ads only outside the editor
 * in the ad build. Returning from pause re-enables them. The static EnableAds and DisableAds do
 * nothing until Awake has created the AdMgr.
 */
using UnityEngine;

[System.Serializable]
public class AdMgrController : MonoBehaviour
{
    [System.NonSerialized]
    static AdMgrController instance;

    [System.NonSerialized]
    static string appName = "CalteMex: Pirates!";

    [System.NonSerialized]
	static string id = "YOUR_AD_PUBLISHER_ID";

    [System.NonSerialized]
    static bool isAdControllerOn = true;
	
    [System.NonSerialized]
	static AdMgr adMgr = null;
	
    // Use this for initialization
    public virtual void Awake ()
	{
        if (instance == null)
		{

			instance = this;
            DontDestroyOnLoad(this);
		}
		else
		{
            Destroy(gameObject);
            // A duplicate being destroyed leaves the shared AdMgr alone.
            return;
		}

        // The AdMgr is created only when the switch is on and this component is enabled and
        // active. Otherwise adMgr stays null and every static call below does nothing.
        if (isAdControllerOn &&
            enabled && gameObject.active)
        {
            adMgr = new AdMgr();
        }
	}

	public virtual void Start ()
	{
        Init();
	}
	
	public static void Init ()
    {
        if (false == Application.isEditor && Globals.IsAdVersion () )
            EnableAds ();
	}

	public static void EnableAds ()
	{
        if (null != adMgr)
        {
		    if (false == Application.isEditor && Globals.IsAdVersion () && true == isAdControllerOn)
		    {
                // Init runs with the publisher id before every enable, so each resume from pause
                // initialises again.
                adMgr.Init(id);
                adMgr.EnableAds();
		    }
	    }
    }
	
	public static void DisableAds ()
	{
        if (null != adMgr)
        {
		    if (false == Application.isEditor && Globals.IsAdVersion () && true == isAdControllerOn)
                adMgr.DisableAds();
		}
	}
	
	public virtual void OnApplicationPause(bool pause)
	{
		if(false == pause)
		{
            if (Globals.IsAdVersion())
			    EnableAds ();
		}
	}
}
