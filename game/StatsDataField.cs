/*
 * A statistics table row with a name label, set by text or by localization key, and a data label.
 */
using UnityEngine;

[System.Serializable]
public class StatsDataField : MonoBehaviour
{
	public Attributes_Label txtName;
	public Attributes_Label txtData;
	public virtual void SetName (string strName)
	{
		txtName.text = strName;
	}
	public virtual void SetLocalizationKey (string strKey)
	{
		UILocalize tmpLocCmp = txtName.GetComponent<UILocalize> ();
		if (tmpLocCmp != null) {
			tmpLocCmp.key = strKey;
		}
		txtName.ForceLocalize (null, new string[0]);
	}
	/// <summary>
	/// If the name label has a UILocalize, the value becomes the format argument of the data
	/// label's localized text; otherwise it is set as plain text.
	/// </summary>
	public virtual void SetData (string strData)
	{
		UILocalize tmpLocCmp = txtName.GetComponent<UILocalize> ();
		if (tmpLocCmp != null) {
			txtData.ForceLocalize (null, new string[] {strData});
		} else {
			txtData.text = strData;
		}
	}
	public virtual void Main ()
	{
	}
}
