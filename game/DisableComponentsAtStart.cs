/*
 * On Awake, turns off each non-null object in objToDisable together with its children, but only if
 * this object is active and this component is enabled.
 */
using UnityEngine;

[System.Serializable]
public class DisableComponentsAtStart : MonoBehaviour
{
    public GameObject[] objToDisable;

	public virtual void Awake()
	{
		DisableTree(gameObject);
	}

	public virtual void DisableTree(GameObject rootObj)
	{
		if (!gameObject.active || !enabled) {
			return;
		}
	
		foreach (GameObject obj in objToDisable)
		{
            if (null != obj)
			    obj.SetActiveRecursively(false);
		}
		
	}

}
