/*
 * Quits the application once the game is marked ready and a reply other than messageOK has arrived
 * through OnListenTheBaboon, first waiting timeToWait seconds when that is positive.
 * OnListenTheBaboon, SetGameReady and the CustomUpdate loop share the reply and readiness flags,
 * so the quit fires whichever of the two events comes second.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class LicenseListener : MonoBehaviour
{
	public float timeToWait;

	public string messageOK;

	private bool isGameReady;

	private bool isBadReply;

	private bool isListenningBaboonCalled;

public virtual void Awake()
{
	// Kept across scene loads so the flags and checks persist between levels.
	DontDestroyOnLoad(transform.gameObject);
}

public virtual void OnEnable()
{
	StartCoroutine(CustomUpdate());

	InvokeRepeating("PostCheck",30,5);
}

public virtual IEnumerator PostCheck()
{
	bool u = true;
	yield return null;

	if(!gameObject.active ||!enabled)
	yield break;

	// Once ready, a reply that never arrived counts the same as a bad one.
	if(isGameReady == u)
	if(!isListenningBaboonCalled || isBadReply==u)
	{
	    if(!(timeToWait <=0))
	      yield return new WaitForSeconds(timeToWait);
  		 Application.Quit();		
	}
}


public virtual IEnumerator CustomUpdate()
{
	bool u= true;
	while (gameObject.active && enabled)
	{
		yield return null;
	    if(isBadReply == u && isGameReady == u)
	    {
	    	if(!(timeToWait <= 0))
	           yield return new WaitForSeconds(timeToWait);
 		   Application.Quit();		
	    }
	}

}

public virtual IEnumerator OnListenTheBaboon(string param)
{
	isListenningBaboonCalled = true;

	if(param == messageOK)
	 isBadReply = false;
	else 
	{
	 isBadReply = true;

	 if(isGameReady)
	 {
	   if(!(timeToWait <=0))
		  yield return new WaitForSeconds(timeToWait);
	   Application.Quit();	
	  }
	}


}

public virtual IEnumerator SetGameReady(bool value)
{
	bool u = true;
	isGameReady = value;
	if(value== u && isBadReply == u)
	{
  	   if(!(timeToWait <= 0))
            yield return new WaitForSeconds(timeToWait);
	    Application.Quit();
	}
}

public virtual void DoSetGameReadyOn ()
{
	StartCoroutine(SetGameReady(true));
}

public virtual void DoSetGameReadyOff ()
{
	StartCoroutine(SetGameReady(false));
}

public virtual void Main()
{}
}
