/*
 * Tells the StatsFill to show its level when its toggle reports being selected; deselection is
 * ignored.
 */
using UnityEngine;

[System.Serializable]
public class StatsDoSelectLevel : MonoBehaviour
{
	public StatsFill statistics;
	public int level;
	public virtual void OnActivate (bool isSelected)
	{
		if (isSelected) {
			statistics.SetLevel (level);
		}
	}
	public virtual void Main ()
	{
	}
}
