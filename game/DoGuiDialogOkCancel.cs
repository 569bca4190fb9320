/*
 * Passes the dialog's OK or Cancel click on as a named message to each object in the matching
 * target list. Because of DontRequireReceiver, objects with no handler for that message are
 * skipped.
 */
using UnityEngine;

[System.Serializable]
public class DoGuiDialogOkCancel : MonoBehaviour
{
	public GameObject[] targetOk;
	public string messageOk = "OnClickOk";
    public GameObject[] targetCancel;
	public string messageCancel = "OnClickCancel";
	
	public virtual void OnClickOk()
	{
        if (null != targetOk)
        {
            foreach (GameObject to in targetOk)
                to.SendMessage(messageOk, SendMessageOptions.DontRequireReceiver);
		}

	}
	
	public virtual void OnClickCancel()
	{
        if (null != targetCancel)
        {
            foreach (GameObject to in targetCancel)
                to.SendMessage(messageCancel, SendMessageOptions.DontRequireReceiver);
		}
		
	}
}
