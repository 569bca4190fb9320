/*
 * Places pins along the CRSpline on the same object at evenly spaced spline parameters. Pins are
 * numbered from 1: the start cap at parameter 0, then numMiddleObjects inner pins, then the end
 * cap at parameter 1 as number numMiddleObjects + 2. Numbers listed in indexDisablePinCreation are
 * skipped. Start instantiates fillTemplate at each point and parents it. It can also point the
 * pin's up axis along the spline direction, and it tags or types the pin. DrawGizmos draws the
 * same points as wire spheres so the editor preview matches.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CRSpline))]
public class PinsMakeObjPath : MonoBehaviour
{
        public GameObject fillTemplate;
        public int numMiddleObjects = 1;
        public bool capStart = true;
        public bool capEnd = true;
        public bool bank = false;
        /// <summary>
        /// When this is set and the type is Undefined, pins get the "PinUndefined" tag and
        /// updateType is not called.
        /// </summary>
        public bool setPinUndefinedTag = true;
        public tPinType setPinsTypeTo = tPinType.Undefined;
        public int[] indexDisablePinCreation;
        private Color sceneViewDisplayColor = new Color(1, 1, 0, 0.75F);
        private float gizmoPinRadius = 0.4f;

        public virtual void DrawGizmos(bool selected)
        {
            if (selected)
        		Gizmos.color = new Color(1, 1, 1, 0.75F);
            else
        		Gizmos.color = sceneViewDisplayColor;

			
			// Basically a TextArea at fixed pixel size.
			GUIStyle TextStyle = new GUIStyle("TextField");
			TextStyle.normal.textColor = new Color(0, 0, 0);
			TextStyle.fontSize = 20;
			
			Vector3 p;	// current position
			p = new Vector3();
			
			CRSpline path = (CRSpline)transform.GetComponent(typeof(CRSpline));
			
			// With no spline there is nothing to sample, so nothing is drawn.
			if(path == null)
				return;

			// START CAP
			if (capStart)
			{
                if (CanCreatePin(1))
                {
                    p = path.Interp(0);
			        Gizmos.DrawWireSphere(p, gizmoPinRadius);
                }
			}
			
			for (int i = 1; i <= numMiddleObjects; i++)
			{
			    // Example: with three middle objects pm is 0.25, 0.5 and 0.75, these become pins 2
			    // to 4, and the end cap is pin 5. Numbers stay the same when capStart is off, so
			    // slot 1 is still reserved for it.
			    float pm = 1/((float)numMiddleObjects + 1.0f) * i;

                if (CanCreatePin(i + 1))
                {
				    p = path.Interp(pm);
			        Gizmos.DrawWireSphere(p, gizmoPinRadius);
                }
			}

			// END CAP
			if (capEnd)
			{
                if (CanCreatePin(numMiddleObjects + 2))
                {
                    p = path.Interp(1.0f);
			        Gizmos.DrawWireSphere(p, gizmoPinRadius);
                }
			}
        }
		
	    // Called in the editor, only when the object is selected, after everything has been drawn
	    // Good for making clickable widgets
	    public virtual void OnDrawGizmosSelected ()
	    {
		        DrawGizmos(true);
	    }

	    // Called in the editor, every frame, after everything has been drawn
	    // Good for decorative Gizmos
	    public virtual void OnDrawGizmos ()
	    {
		        DrawGizmos(false);
	    }
		
        public virtual void Start()
        {
			// With no template, no pins are made at all.
			if (fillTemplate == null)
				return;

			Vector3 p;
            p = new Vector3();

            GameObject newObj = null;
            ObjPin objPin = null;

			CRSpline path = (CRSpline)transform.GetComponent(typeof(CRSpline));
			
			if(path == null)
				return;
		
			if (capStart)
			{
                if (CanCreatePin(1))
                {
                    p = path.Interp(0);
				    newObj = (GameObject)GameObject.Instantiate(fillTemplate);
                    objPin = newObj.GetComponent<ObjPin>();
				    newObj.transform.parent = transform;
				    // p is used directly as a world position, the same way the gizmos draw it, so
				    // the parent's transform does not shift it.
				    newObj.transform.position = p;
				    // Banking turns the pin's y axis along the normalized spline velocity at the
				    // same parameter.
				    if (bank)
					    newObj.transform.up = path.Velocity(0).normalized;
					
                    if (null != objPin)
                        if (setPinUndefinedTag && setPinsTypeTo == tPinType.Undefined)
                        {
                            newObj.tag = "PinUndefined";	
                            objPin.pinType = tPinType.Undefined;
                        }
                        else
                        {
                            // This branch also runs for an Undefined type when setPinUndefinedTag
                            // is off; in that case updateType is called and no tag is set.
                            objPin.pinType = setPinsTypeTo;
                            objPin.updateType();
                        }
                }
			}
			
			for (int i = 1; i <= numMiddleObjects; i++)
			{
			    float pm =  1 / ((float)numMiddleObjects + 1.0f) * i;

                if (CanCreatePin(i + 1))
                {
				    p = path.Interp(pm);
				    newObj = (GameObject)GameObject.Instantiate(fillTemplate);
                    objPin = newObj.GetComponent<ObjPin>();
				    newObj.transform.parent = transform;
				    newObj.transform.position = p;
				    if (bank)
					    newObj.transform.up = path.Velocity(pm).normalized;

					
                    if (null != objPin)
                        if (setPinUndefinedTag && setPinsTypeTo == tPinType.Undefined)
                        {
                            newObj.tag = "PinUndefined";	
                            objPin.pinType = tPinType.Undefined;
                        }
                        else
                        {
                            objPin.pinType = setPinsTypeTo;
                            objPin.updateType();
                        }
                }
			}
			if (capEnd)
			{
                // The end cap's number counts every middle slot, including disabled ones.
                if (CanCreatePin(numMiddleObjects + 2))
                {
                    p = path.Interp(1.0f);
				    newObj = (GameObject)GameObject.Instantiate(fillTemplate);
                    objPin = newObj.GetComponent<ObjPin>();
                    newObj.transform.parent = transform;
				    newObj.transform.position = p;
				    if (bank)
                        newObj.transform.up = path.Velocity(1.0f).normalized;

                    if (null != objPin)
                        if (setPinUndefinedTag && setPinsTypeTo == tPinType.Undefined)
                        {
                            newObj.tag = "PinUndefined";	
                            objPin.pinType = tPinType.Undefined;
                        }
                        else
                        {
                            objPin.pinType = setPinsTypeTo;
                            objPin.updateType();
                        }
                }
			}
        }

        public virtual bool CanCreatePin(int idx)
        {
            bool canCreate = true;
            // A null or empty list allows every pin.
            if (null != indexDisablePinCreation &&
                indexDisablePinCreation.Length > 0)
            {
                foreach (int id in indexDisablePinCreation)
                {
                    if (id == idx)
                    {
                        canCreate = false;
                        break;
                    }
                }
            }

            return canCreate;
        }
}
