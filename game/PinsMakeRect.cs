/*
 * Lays pins on a grid of numRows by numCols, centred on this object inside a rectangle of the
 * given size in local XY. When oddPinRow is set, every second row has one pin fewer and moves half
 * a cell over, which gives a staggered pattern. Pins are numbered from 1 row by row, counting only
 * slots that exist, and numbers listed in indexDisablePinCreation are skipped. Start instantiates
 * the pins, and DrawGizmos draws the rectangle outline and the same slots.
 */
using UnityEngine;

[System.Serializable]
public class PinsMakeRect : MonoBehaviour
{
        public int numCols;         // number of columns
        public int numRows;			// number of rows
        public bool oddPinRow = true;
        public PhysicMaterial normalPinPhysMat;
        public GameObject pinTemplate;
        public tPinType setPinsTypeTo;
        public Vector2 size = new Vector2(1, 1); // size of rectangle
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
			
            // The corners go from local to world space: p0 top-left, p1 bottom-left, p2 top-right,
            // p3 bottom-right.
            Vector3 p0 = transform.TransformPoint(-size.x/2, size.y/2, 0);
            Vector3 p1 = transform.TransformPoint(-size.x/2, -size.y/2, 0);
            Vector3 p2 = transform.TransformPoint(size.x/2, size.y/2, 0);
            Vector3 p3 = transform.TransformPoint(size.x/2, -size.y/2, 0);
            Gizmos.DrawLine(p0, p1);
            Gizmos.DrawLine(p1, p3);
            Gizmos.DrawLine(p3, p2);
            Gizmos.DrawLine(p2, p0);

			// Cell size. For example, a size of (4, 2) with 4 columns and 2 rows gives 1 by 1
			// cells.
			float disX = size.x/numCols;
			float disY = size.y/numRows;

            int nIdx = 0;
			for (int i = 0; i < numRows; i++)
			{	
				int nOffset = 0;
				if ((i % 2) != 0 && true == oddPinRow)
					nOffset = 1;
					
				for (int j = 0; j < numCols - nOffset; j++)
				{
                    if (CanCreatePin(nIdx + j + 1))
                    {
					    // Centres the columns using integer division. With 4 columns of width 1, x
					    // is -1.5, -0.5, 0.5 and 1.5, and a shortened row gives -1, 0 and 1. Rows
					    // run from top to bottom: with 2 rows, y is 0.5 and then -0.5.
					    Vector3 pos = new Vector3((j - numCols/2 + 0.5f*((numCols+1)%2) + 0.5f)* disX - disX/2 + disX/2 * nOffset,
						    -(i - numRows/2 + 0.5f*((numRows+1)%2))*disY,
						    0  );
					    pos = transform.TransformPoint (pos);
					    
					    Gizmos.DrawWireSphere(pos, gizmoPinRadius);
				    }
				}
				
				// With 4 columns and staggering, row 0 holds pins 1 to 4, row 1 holds 5 to 7 and
				// row 2 holds 8 to 11.
				nIdx += numCols - nOffset;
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
			float disX = size.x/numCols;
			float disY = size.y/numRows;
            GameObject newObj = null;
			int idx = 0;
            int posIdx = 0;
	
			for (int i = 0; i < numRows; i++)
			{	
				int nOffset = 0;
				if ((i % 2) != 0 && true == oddPinRow)
					nOffset = 1;
					
				for (int j = 0; j < numCols - nOffset; j++)
                {
                    if (CanCreatePin(posIdx + j + 1))
                    {
                        idx = i * numCols + j;
                        newObj = (GameObject)GameObject.Instantiate(pinTemplate);
                        ObjPin objPin = newObj.GetComponent<ObjPin>();
                        newObj.transform.parent = transform;
                        newObj.transform.Translate(transform.TransformPoint((j - numCols / 2 + 0.5f * ((numCols + 1) % 2) + 0.5f) * disX - disX / 2 + disX / 2 * nOffset,
                            -(i - numRows / 2 + 0.5f * ((numRows + 1) % 2)) * disY,
                            0));

                        if (null != objPin)
                        {
                            // Each pin starts as Undefined with the "PinUndefined" tag. An
                            // explicit type replaces the type and calls updateType, but the tag
                            // stays.
                            objPin.pinType = tPinType.Undefined;
                            newObj.gameObject.tag = "PinUndefined";
                            if (setPinsTypeTo != tPinType.Undefined)
                            {
                                objPin.pinType = setPinsTypeTo;
                                objPin.updateType();
                            }
                        }
                    }
				}
				
				posIdx += numCols - nOffset;
			}
        }

        /// <summary>
        /// idx is the one-based slot number. The array is iterated directly, so it must not be
        /// null, and an empty array allows every pin.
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
