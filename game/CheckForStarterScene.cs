/*
 * In the editor only, a scene opened without a Globals object carrying its Globals component loads
 * scene 0 and freezes time.
 */
using UnityEngine;

[System.Serializable]
public class CheckForStarterScene : MonoBehaviour {
    public virtual void Awake() {
	    GameObject objGlobals = null;
        if (Application.isEditor) {
            if (!enabled) return;
            objGlobals = GameObject.Find("Globals");
            if (objGlobals == null) {
                Application.LoadLevel(0);
                Time.timeScale = 0;
            } else {
                Globals objGlobalsScript = (Globals)objGlobals.GetComponent(typeof(Globals));
                if (objGlobalsScript == null) {
                    Application.LoadLevel(0);
                    Time.timeScale = 0;
                }
            }
        }
    }

    public virtual void Start() {
        // Removes only this component, so the check runs once per scene load.
        Destroy(this);
    }
}
