/*
 * Looks up the shared managers by object name in Start. It then turns pin hit events into sound
 * and score effects through FxManager.
 */
using UnityEngine;

[System.Serializable]
public class PinFX : MonoBehaviour {
    private Globals myGlobals;
    private BallManager myBallManager;
    private FxManager myFxManager;
    private ObjPin myObjPin;
    
    /// <summary>
    /// The handlers below use myFxManager and myObjPin without null checks, so an object named
    /// FxManager must exist when Start runs.
    /// </summary>
    public virtual void Start() {
        if (GameObject.Find("Globals"))
            myGlobals = (Globals)GameObject.Find("Globals").GetComponent("Globals");
        if (GameObject.Find("GameManager"))
            myBallManager = (BallManager)GameObject.Find("GameManager").GetComponent("BallManager");
        if (GameObject.Find("FxManager"))
            myFxManager = (FxManager)GameObject.Find("FxManager").GetComponent("FxManager");
        
        myObjPin = (ObjPin)gameObject.transform.GetComponent("ObjPin");
    }
    
    public virtual void OnPinFirstHit(Collision collision) {
        // A first hit plays the pin sound with the true flag at full volume, then the speed-scaled
        // sound and the score effect.
        myFxManager.PlayPinSound(myObjPin.pinType, true, 1.0f);
        // Volume grows with the squared impact speed. A relative speed of 10 gives 100 / 200 =
        // 0.5; speeds of about 14.1 or more clamp to 1.
        myFxManager.PlayPinSound(myObjPin.pinType, false, Mathf.Clamp01(collision.relativeVelocity.sqrMagnitude / 200.0f));
        myFxManager.FxScorePin(myObjPin);
    }
    
    public virtual void OnPinHit(Collision collision) {
        myFxManager.PlayPinSound(myObjPin.pinType, false, Mathf.Clamp01(collision.relativeVelocity.sqrMagnitude / 200.0f));
    }
    
    public virtual void OnPinWinnerHit(UnityScript.Lang.Array objList) {
        myFxManager.SendMessage("OnWinnerHit", SendMessageOptions.DontRequireReceiver);
    }
    
    public virtual void OnPinGhost() {
    }
}
