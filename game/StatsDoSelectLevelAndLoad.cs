/*
 * On click, clamps level to an existing index, stores it as the selected level with board 0, and
 * loads the 9_Statistics scene.
 */
using UnityEngine;

[System.Serializable]
public class StatsDoSelectLevelAndLoad : MonoBehaviour
{
	public int level;
	public virtual void OnClick ()
	{
		level = Mathf.Clamp (level, 0, Globals.GetLevelsCount () - 1);
		Globals.SetSelectedLevel (level);
		Globals.SetSelectedBoard (0);
		Application.LoadLevel ("9_Statistics");
	}
	public virtual void Main ()
	{
	}
}
