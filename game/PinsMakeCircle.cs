/*
 * Places numberOfObjects pins evenly on a circle of the given radius in this object's local XY
 * plane. The first slot sits at the top and the next one toward +x. Start instantiates pinTemplate
 * at each slot, parents it here and sets its pin type. The gizmo methods draw the same slots as
 * wire spheres in the editor. Slots whose one-based number is listed in indexDisablePinCreation
 * are skipped in both.
 */
using UnityEngine;

[System.Serializable]
public class PinsMakeCircle : MonoBehaviour
{
        public float radius;		// radius of the circle
        public int numberOfObjects;			// number of objects to place
        public PhysicMaterial normalPinPhysMat;
        public GameObject pinTemplate;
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
			
			for (int x = 0; x < numberOfObjects; x++)
			{
                if (CanCreatePin(x + 1))
                {
				    // With four objects, slots 1 to 4 land at local (0, r), (r, 0), (0, -r) and
				    // (-r, 0).
				    float angle = x * Mathf.PI * 2 / numberOfObjects + Mathf.PI/2; 
				    Vector3 pos = new Vector3(-Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
				    pos = transform.TransformPoint(pos);
				    Gizmos.DrawWireSphere(pos, gizmoPinRadius);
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
            GameObject newObj = null;
			for (int x = 0; x < numberOfObjects; x++)
			{
                if (CanCreatePin(x + 1))
                {
				    float angle = x * Mathf.PI * 2 / numberOfObjects + Mathf.PI/2; 
				    Vector3 pos = new Vector3(-Mathf.Cos(angle), Mathf.Sin(angle), 0) * radius;
			        newObj = (GameObject)GameObject.Instantiate(pinTemplate);
			        newObj.transform.parent = transform;
			        pos = transform.TransformPoint(pos);
			        // pos is in world space, and Translate adds it as an offset along the copy's
			        // own axes from where Instantiate placed it.
			        newObj.transform.Translate(pos);

                    ObjPin objPin = newObj.GetComponent<ObjPin>();
                    if (null != objPin)
                    {
                        // The type is applied through updateType even when it is Undefined.
                        objPin.pinType = setPinsTypeTo;
                        objPin.updateType();
                    }
                }
			}
        }

        /// <summary>
        /// idx is the one-based slot number. A linear scan returns false on any match. The array is
        /// iterated directly, so it must not be null.
        /// </summary>
        public virtual bool CanCreatePin(int idx)
        {
            bool canCreate = true;
            foreach (int id in indexDisablePinCreation)
            {
                if (id == idx)
                {
                    canCreate = false;
                    break;
                }
            }
            
            return canCreate;
        }
}
