using System.Collections;
using UnityEngine;

[System.Serializable]
public class RefreshSize : MonoBehaviour
{
	public UITable uiTable;

	public virtual void Start()
	{
		DoReposition();
	}

	// Wait until languages have been localized
	public virtual IEnumerator OnLocalize(Localization loc)
	{
           // One frame is skipped so the labels hold their new strings before the table measures
           // them.
           yield return null;		// give localizer a chance to rebuild language strings if needs be
	
	   DoReposition();
	}
	
	public virtual void DoReposition()
	{
        if (true == enabled && true == gameObject.active &&
            null != uiTable)
        {
		    uiTable.Reposition();
        }
	}
}
