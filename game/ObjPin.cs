using UnityEngine;
using System.Collections;

//it's added so that the editor will not delete gameobject not child of copy
[ExecuteInEditMode]

[System.Serializable]
public class ObjPin : MonoBehaviour {
    /// <summary>
    /// Cast to int and used as an index into Globals.pinMat, pinPhysMat, faces and colors.
    /// </summary>
    public tPinType pinType = tPinType.Undefined;
    public bool autoTag = true;//the tag of gameobject will be automatically changed on changement of pintipe
    public bool hitPreview = false;//if true, the pin will be rendered as previewed once clicked
    /// <summary>
    /// Sent only when the hit state changes, in setHit.
    /// </summary>
    public ObjMessage[] onHitMessage;//message to be sent after a pin is hit; will not be sent after the pin has been hit once
    
    private tPinType lastPinType = tPinType.Undefined;
    public bool isMovable;//level script could change this to true
    
    private bool hit = false;

    private float emissiveMult = 0.55f;
    private Color prevEmissive = Color.black;
    private string strEmissive = "_Emission";
    
    private Transform currentFace;
    public Transform [] faces;
    
    public Color[] colors;
    
    /// <summary>
    /// Tag must be right before the ball reaches the pin, so the type is applied as early as
    /// possible.
    /// </summary>
    public virtual void Awake () { //use awake instead of start, otherwise the pin will be wronged tagged when the ball arrived at the pin and "add to score" sent
        updateType();
    }
    
    public virtual void Start () {
        // Without a "Globals" object, Start skips the type update and Rigidbody setup.
        if(!GameObject.Find("Globals"))//we're loading the map; OBSOLETE: when start is called after awake, the coloring windows will be already destroyed
            return;

        updateType();
        
        //make pin moving possible (when added dynamically outside of editor)
        //(hopefully not slowing down the game since it's done once only)
        // A kinematic body without gravity lets scripts move the pin while physics still sees it
        // as moving.
        if(isMovable && (gameObject.GetComponent<Rigidbody>() == null)) {
            Rigidbody rb = null;
            rb = (Rigidbody)gameObject.AddComponent(typeof(Rigidbody));

            rb.mass = 1;
            rb.drag = 0;
            rb.angularDrag = 0.05f;
            rb.useGravity = false;
            rb.isKinematic = true;
            rb.interpolation = RigidbodyInterpolation.None;
            rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
        }
    }

    /// <summary>
    /// Polling runs again each time the pin is enabled, since stopping the object ends the
    /// coroutine.
    /// </summary>
    public virtual void OnEnable () {//use onEnable instead of update; we only need to check if the angry bird has changed it's color
        updateType();
        StartCoroutine("PinUpdate");
    }

    public virtual IEnumerator PinUpdate () {//use onEnable instead of update; we only need to check if the angry bird has changed it's color
        // Checks every 0.1 s instead of every frame; it only reapplies when pinType has changed.
        while (enabled && gameObject.active) {
            if (pinType != lastPinType) {
                lastPinType = pinType;
                updateType();
            }
            
            yield return new WaitForSeconds(0.1f);
        }
    }
    
    
    public virtual void updateType () {
        Transform planeBack;
        bool optPassThroughHitCheck = false;

        //for new shading
        planeBack = transform.Find("face/PlaneBack");
        if (planeBack != null) {
            // Skipped in the editor, where the static Globals arrays may not be filled.
            if (!Application.isEditor)
                planeBack.renderer.material.CopyPropertiesFromMaterial(Globals.pinMat[(int)pinType]);
            
            // New shading uses one plane, so the per-type face objects below are left untouched.
            optPassThroughHitCheck = true;
        }
        
        //for obsolete shading
        if (!optPassThroughHitCheck) {//condition was added so that if the pin uses pinBack, face0 to face16 won't be enabled
            planeBack = transform.Find("PlaneBack");
            planeBack.gameObject.SetActiveRecursively(false);
            
            foreach(Transform child in faces) {
                child.gameObject.SetActiveRecursively(false);
            }
            
            // faces holds normal looks in the first half and hit looks in the second; with 8
            // faces, type 1 hit uses faces[5].
            if (hit || hitPreview) {
                //item on the 2nd half
                currentFace = faces[(int)pinType + (faces.Length / 2)];
            } else {
                currentFace = faces[(int)pinType];
            }
            
            currentFace.gameObject.SetActiveRecursively(true);
        }
        
        //will not work on editor if pin type is changed outside of play mode
        if(Globals.pinPhysMat != null)
            collider.material = Globals.pinPhysMat[(int)pinType];
        
        //adding auto tagging: if the pin tag is not updated automatically, FindGameObjectsWithTag will fail and objPinGroups will be 0, causing BallManager to fail to detect winning ball
        if(autoTag && !hit)//do not change tag if hit was true
        {
            if(pinType != tPinType.Undefined)
                this.tag = "Pin";
            else
                this.tag = "PinUndefined";
        }
    }
    
    /// <summary>
    /// Turns the pin into a trigger so the ball passes through, then shrinks, shifts and spins it.
    /// </summary>
    public virtual void setGhost () {
        //returns if it's already Ghost
        if (gameObject.collider.isTrigger)
            return;
        
        // The isTrigger check above makes this run once; repeated calls would keep shifting and
        // shrinking the pin.
        gameObject.collider.isTrigger = true;
        
        Transform ts = gameObject.transform.Find("shadow/PlaneBack");
        if (ts != null) {
            //it's transition from pin non-ghost to ghost
            ((Renderer)ts.gameObject.GetComponent(typeof(Renderer))).enabled = false;
        }
        
        gameObject.transform.Translate(0, 0, 0.65f);
        gameObject.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        // currentFace is set only by the face-per-type look in updateType; the single-plane look has none.
        DoFlipCoin rotateScript = currentFace == null ? null : (DoFlipCoin)currentFace.gameObject.GetComponent(typeof(DoFlipCoin));
        if (rotateScript != null) {
            rotateScript.gameObject.transform.rotation = Quaternion.identity;
            
            rotateScript.turnAxis = new Vector3(0, 0, 1);
            rotateScript.turnDegree = -10;
        }
    }
    
    public virtual bool getHit () {
        return hit;
    }
    
    public virtual void setHit (bool val) {
        // Only a real change runs, so messages are not sent again for the same state.
        if (hit != val) {//to make it run once only
            hit = val;
            updateType();
            Tutorial tutorial = hit ? (Tutorial)FindObjectOfType(typeof(Tutorial)) : null;
            if (tutorial != null)
                tutorial.OnTutorialPinHit(pinType);
            
            //send message
            if (onHitMessage.Length > 0) {
                foreach(ObjMessage objMessage in onHitMessage) {
                    if (objMessage.target != null)
                    {
                        if (objMessage.message != null && objMessage.message != string.Empty)
                            objMessage.target.SendMessage(objMessage.message, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Modulo wraps the type index if colors is shorter than the enum; throws if colors is empty.
    /// </summary>
    public virtual Color getCurrentPinColor () {
        int currentPinType = (int)(pinType);
        return colors[currentPinType % colors.Length];
    }

    public virtual Color getPinColor (tPinType aPinType) {
        int currentPinType = (int)(aPinType);
        return colors[currentPinType % colors.Length];
    }
}
