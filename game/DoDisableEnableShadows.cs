/*
 * Each click switches the x and y scale of the "shadow" child of every ObjPin under the object
 * named "Board", inactive ones included, between 0.2 and 1.2. The first click picks 0.2.
 */
using UnityEngine;

[System.Serializable]
public class DoDisableEnableShadows : MonoBehaviour
{
    private bool clickOnOff = false;
    
    public virtual void OnClick()
    {
        clickOnOff = !clickOnOff;

        // find the board

        GameObject objBoard = GameObject.Find("Board");
        
        //find all shadows
        Component[] objPinsComp = objBoard.GetComponentsInChildren(typeof(ObjPin), true);
        Transform objShadowTrans;
        
        foreach (ObjPin objPinComp in objPinsComp)
        {
            objShadowTrans = objPinComp.transform.Find("shadow");
            if (clickOnOff)
                objShadowTrans.localScale = new Vector3(0.2f, 0.2f, 1.0f);
            else
                objShadowTrans.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }
    }
} 
