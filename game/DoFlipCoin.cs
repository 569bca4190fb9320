/*
 * Spins its object about turnAxis every 0.02 s while enabled. OnEnable cancels any existing
 * schedule before adding one, so only one repeat runs at a time.
 */
using UnityEngine;
[System.Serializable]
public class DoFlipCoin : MonoBehaviour
{
	public Vector3 turnAxis = new Vector3(0f, 1f, 0f);
	public float turnDegree = -5;
	public void Start()
	{
	}
	public void OnEnable()
	{
		CancelInvoke("CustomUpdate");
		InvokeRepeating("CustomUpdate", 0f, 0.02f);
	}
	public void OnDisable()
	{
		CancelInvoke("CustomUpdate");
	}
	public void CustomUpdate()
	{
		if (enabled && gameObject.active)
			transform.Rotate(turnAxis, turnDegree * 100 * Time.deltaTime);
	}
	public void Main()
	{
	}
}
