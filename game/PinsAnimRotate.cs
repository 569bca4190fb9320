using UnityEngine;
using System.Collections;

/// <summary>
/// Spins this object round z with iTween while angle is non-zero.
/// </summary>
[System.Serializable]
public class PinsAnimRotate : MonoBehaviour {
    public float angle = 0;
    
    private Transform parentTrans;
    private Transform cameraTrans;
    
    private int updateCount;
    
    
    public virtual void Awake() {
        parentTrans = transform;
        // Falls back to this object's own transform when there is no main camera.
        if ((Camera.main != null) && !(typeof(Camera) == null)) {
            cameraTrans = Camera.main.transform;
        } else {
            cameraTrans = transform;
        }
    }

    public virtual void Start() {
        StartCoroutine("RotateUpdate");
    }

    //update when camera rotate only (to immune frame rate drop)
    //there will be no "GetEnumerator()" for hierarchy other than first depth (just waste)
	public virtual IEnumerator CustomUpdate() {

        while (true) {
            IEnumerator enumerator = parentTrans.GetEnumerator();
            
            while (enumerator.MoveNext()) {//foreach is not recognized on UnityJS plugin at this time
                Transform childTrans = (Transform)enumerator.Current;
            
                // The first child already facing the camera stops the pass, so later children wait
                // for the next frame.
                if (childTrans.up == cameraTrans.up) {
                    break;
                } else {
                    if (childTrans.gameObject.active) {
                        childTrans.up = cameraTrans.up;
                    }
                }
            }
            
            yield return null;
        }
    }
    
    //it's more wise to dissable the rotation of the child object from the script attached to them
	public virtual IEnumerator RotateUpdate() {    
        iTween objTween = null;
        bool iTweenEnabled = false;
        
        while (true) {
            // Checks once per frame; the tween itself does the rotating.
            yield return null;//sort of refresh rate
            
            if ((angle != 0) && parentTrans.gameObject.active) {
                if (!iTweenEnabled) {
                    iTweenEnabled = true;
                    
                    //time for one full turn
                    float aTime = 1/(Mathf.Abs(angle) * (100f/3.0f)/360f);
                    float aDirection = (angle >= 0)?1f:-1f;
                    // RotateBy counts whole turns, so z of 1 or -1 is one full turn per loop, in
                    // the sign of angle.
                    iTween.RotateBy (parentTrans.gameObject, iTween.Hash("z", aDirection, "time", aTime, "loopType", "loop", "easeType", "linear"));
                }
            } else {
                if (iTweenEnabled) {
                    iTweenEnabled = false;
                    
                    //itweens are destroyed after play completed, we need to target its container (named iTween)
                    objTween = parentTrans.gameObject.GetComponent<iTween>();
                    if (objTween != null)
                        iTween.Stop (objTween.gameObject);
                }
            }
        }
    }
}
