/*
 * Turns game events into on-screen text and sounds: the event methods spawn message prefabs at HUD
 * anchors and destroy them after a fixed delay, and most also call Invoke on BallManager's
 * ReleasePos methods with the same delay so play resumes as the text vanishes. Start must run
 * first, since it finds BallManager by object name and caches the localized power-up text; the
 * event methods use myBallManager without a null check. pinSoundPitch is shared state: first pin
 * hits raise it and the end-of-round and end-of-game handlers reset it. createdTextWinner links
 * OnWinnerHit to OnPreEndGameWin.
 */
using UnityEngine;

public class FxManager : MonoBehaviour
{
	public Camera gameCamera;
	public Camera hudCamera; //..for HUD to fade away towards the gameCamera
	
	public Transform infoHudCenter; //..texts for PreExtraBall, PreEndRound and PreEndGame
	public Transform infoHudExtraRound; //..texts for PreExtraRound
	
	public AudioSource soundFirstHit;
	public AudioSource soundHit;
	public AudioSource soundWinnerHit;

	public AudioSource soundExtraRound;
	
	public AudioSource soundPin;
	
	public AudioClip clipPinTarget;
	public AudioClip clipPinMultiplier;
	public AudioClip clipPinSpecial;
	public AudioClip clipPinBonus;
	
	public AudioSource soundPot;
	
	public AudioClip clipPotNormal;
	public AudioClip clipPotDouble;
	public AudioClip clipPotQuad;
	public AudioClip clipPotExtra;
	
	public AudioSource soundEndRound;
	
	public AudioClip clipEndBallCount;
	public AudioClip clipEndTryAgain;
	
	public AudioClip clipEndWin;
	public AudioClip clipEndLose;

	public GameObject fxText;
	public GameObject fxTextBig;
	
	public GameObject textMsgExtraBall;
	public GameObject textMsgExtraRound;
	public GameObject textMsgTryAgain;
	public GameObject textMsgCaution;
	public GameObject textMsgBallsRemaining;
	public GameObject textMsgWin;
	public GameObject textMsgCongrats;
	public GameObject textMsgLose;
	public GameObject textValuePot;
	public Color colorValuePot = new Color (0.4f, 0.85f, 0.2f);
	
	public GameObject fxWinBall;
	public GameObject fxWinBoard;

	private Globals myGlobals;
	private BallManager myBallManager;
	
	/// <summary>
	/// Set on each PlayPinSound call to the first-hit or the normal hit source.
	/// </summary>
	private AudioSource curSound;
	/// <summary>
	/// Rises 0.02 per counted first pin hit, clamped to 1.0–2.5, and returns to 1.0 at round or
	/// game end.
	/// </summary>
	private float pinSoundPitch = 1.0f;
	
	/// <summary>
	/// Target scale for the ScaleTo tweens; z is 0.
	/// </summary>
	private Vector3 vectorScale = new Vector3 (3.0f, 3.0f, 0);
	
	/// <summary>
	/// Created by OnWinnerHit with no timer, and removed only when OnPreEndGameWin destroys it
	/// after 3 seconds.
	/// </summary>
	private GameObject createdTextWinner;
	private string cachedTextPowerUp;
	
	public void Start ()
	{
		// Components are fetched by string name; if no object is named GameManager, myBallManager
		// stays null.
		if (GameObject.Find ("Globals"))  myGlobals = (Globals)GameObject.Find ("Globals").GetComponent ("Globals");
		if (GameObject.Find ("GameManager")) myBallManager = (BallManager)GameObject.Find ("GameManager").GetComponent ("BallManager");
					
		pinSoundPitch = 1.0f;
		// Fills cachedTextPowerUp before any Special pin hit; without it FxScorePin would show a
		// null text.
		OnLocalize (Localization.instance);
	}
	
	public void OnLocalize (Localization loc) { cachedTextPowerUp = loc.Get ("Text_PowerUp"); }

	public void OnPreEndRound ()
	{
		GameObject obj = null;
		
		// Pool-points branch shows the remaining ball count for 1.5 s, and the other branch shows
		// a message for 1 s; in each case the ReleasePosEndRound delay equals the Destroy delay.
		if (myBallManager.IsActivatedPoolPoints ()) {
			obj = (GameObject)Instantiate (textMsgBallsRemaining, infoHudCenter.position, Quaternion.identity);
			// The spawned prefab needs a child named txtBallsTotal; if it is missing,
			// Transform.Find returns null and GetComponent throws.
			var txtBallNum = (Attributes_Label)obj.transform.Find ("txtBallsTotal").GetComponent (typeof (Attributes_Label));
			txtBallNum.text = myBallManager.TotalRounds ().ToString ();
			Destroy (obj, 1.5f);
			myBallManager.Invoke ("ReleasePosEndRound", 1.5f);
			if (Globals.IsSoundEnabled () && clipEndBallCount != null) {
				soundEndRound.clip = clipEndBallCount;
				soundEndRound.Play ();
			}
		} else {
		// Tutorial boards show no text, but still release after 1 s and play the try-again sound.
		if (!Globals.IsSelectedBoardTutorial ()) {
			// Shows the try-again message when IsChuaRoundDecrease is false and the caution
			// message when it is true.
			if(!myBallManager.IsChuaRoundDecrease ())
				Destroy (Instantiate (textMsgTryAgain, infoHudCenter.position, Quaternion.identity), 1);
			else Destroy (Instantiate (textMsgCaution, infoHudCenter.position, Quaternion.identity), 1);
		}
		myBallManager.Invoke ("ReleasePosEndRound", 1);
		if (Globals.IsSoundEnabled () && clipEndTryAgain != null) {
			soundEndRound.clip = clipEndTryAgain;
			soundEndRound.Play ();
			}
		}
	}
	
	public void OnPreEndGameWin ()
	{
		// The winner text gets the same 3 s lifetime as the congratulation text; if no winner text
		// exists, only the new message is timed.
		if (createdTextWinner != null) Destroy (createdTextWinner, 3);
		// Placed 3 units below the HUD centre, where OnWinnerHit put the winner text.
		Destroy (Instantiate (textMsgCongrats, infoHudCenter.position + new Vector3 (0, -3, 0), Quaternion.identity), 3);
		myBallManager.Invoke ("ReleasePosEndRound", 3);
		if (Globals.IsSoundEnabled () && clipEndWin != null) 
		{
			soundEndRound.clip = clipEndWin;
			soundEndRound.Play ();
		}
	}
	
	public void OnPreEndGameLose ()
	{
		Destroy (Instantiate (textMsgLose, infoHudCenter.position, Quaternion.identity), 2.5f);
		myBallManager.Invoke ("ReleasePosEndRound", 2.5f);
		if (Globals.IsSoundEnabled () && clipEndLose != null) 
		{
			soundEndRound.clip = clipEndLose;
			soundEndRound.Play ();
		}
	}
	
	/// <summary>
	/// Resets pitch so the next sequence of first pin hits starts again from 1.0.
	/// </summary>
	public void OnEndRound () { pinSoundPitch = 1.0f; }
	public void OnEndGameWin () { pinSoundPitch = 1.0f; }
	public void OnEndGameLose () { pinSoundPitch = 1.0f; }
	
	public void OnPreExtraBall ()
	{
		Destroy (Instantiate (textMsgExtraBall, infoHudCenter.position, Quaternion.identity), 1);
		// ReleasePosExtraBall fires as the 1 s message is destroyed.
		myBallManager.Invoke ("ReleasePosExtraBall", 1);
		// Uses the soundPot source, so this replaces any pot clip still playing.
		if (Globals.IsSoundEnabled () && clipPotExtra != null) 
		{
			soundPot.clip = clipPotExtra;
			soundPot.Play ();
		}
	}
	
	public void OnExtraBall ()
	{
	}

	public void OnExtraRound ()
	{
		Destroy (Instantiate (textMsgExtraRound, infoHudExtraRound.position, Quaternion.identity), 1.5f); //..exceptional pos
		// Checks the source rather than a clip, and plays whatever clip that source already holds.
		if (Globals.IsSoundEnabled () && soundExtraRound != null) soundExtraRound.Play ();
	}
	
	/// <summary>
	/// objList[0] must be a tPotType and objList[1] the pot GameObject; a wrong type in slot 0
	/// throws on the cast.
	/// </summary>
	public void OnPotHit (UnityScript.Lang.Array objList)
	{
		// Pot-type multiplier times round multiplier. For example, a type value of 2 and a round
		// value of 3 give 6, and a current pot of 50 then shows 300.
		int potMultiplier = Globals.GetPotMultiplier ((tPotType)objList[0]) * myBallManager.GetRoundMultiplier ();
		
		GameObject potObj = objList[1] as GameObject;
		// The pot needs a child named positionCue; the text starts 10 units toward negative z and
		// 2 units up from it.
		Vector3 potPos = potObj.transform.Find ("positionCue").transform.position;

		int potTotal = potMultiplier * myBallManager.GetCurrentPot ();
		var objPos = potPos + Vector3.forward * -10 + Vector3.up * 2;
		
		GameObject obj = null;

		// A zero pot shows no text, but the pot sound below still plays.
		if (potTotal > 0)
		{
			obj = (GameObject)Instantiate (fxTextBig, objPos, Quaternion.identity);
			obj.transform.parent = transform;

			if (obj != null)
			{
				(obj.GetComponent ("Attributes_Label") as Attributes_Label).text = potTotal.ToString ();
				(obj.GetComponent ("Attributes_Label") as Attributes_Label).color = colorValuePot;
				
				// The text rises 1 unit over 1 s and grows to vectorScale in 0.2 s. From 0.5 s it
				// fades from 1 to 0 over 0.5 s through SetAlpha updates, and it is destroyed at 1
				// s, just as the fade ends.
				iTween.MoveBy (obj, iTween.Hash ("y", 1f,
					"easeType", "easeOutExpo", "loopType", "none", "delay", 0f, "time", 1f)); 

				iTween.ScaleTo (obj, iTween.Hash ("scale", vectorScale, "time", 0.2f)); 
	
				iTween.ValueTo (obj, iTween.Hash ("from", 1f, "to", 0f, "time", 1f - 0.5f, "delay", 0.5f, "onupdate", "SetAlpha")); 

				Destroy (obj, 1);
			}

		}
		
		PlayPotSound ((tPotType)objList[0]);			
	}

	public void OnWinnerHit ()
	{
		PlayWinnerHit ();
		// Kept in createdTextWinner and left on screen until OnPreEndGameWin times it out.
		createdTextWinner = (GameObject)Instantiate (textMsgWin, infoHudCenter.position, Quaternion.identity);
		
		if (fxWinBall != null) {
			GameObject[] ballObjs = null;
			GameObject instFx = null;
			// Every object tagged Ball gets its own effect, parented so it follows the ball.
			ballObjs = GameObject.FindGameObjectsWithTag ("Ball");
			for (var i = 0;i < ballObjs.Length;i++) {
				instFx = (GameObject)Instantiate (fxWinBall, ballObjs[i].transform.position, ballObjs[i].transform.rotation);
				instFx.transform.parent = ballObjs[i].transform;
			}
		}
		
		// Activates a scene object rather than spawning one, so repeated wins reuse the same board
		// effect.
		if (fxWinBoard != null) fxWinBoard.SetActiveRecursively (true);
	}
	
	/// <summary>
	/// ExtraBallPot plays clipPotQuad, and any pot type without a case plays nothing.
	/// </summary>
	public void PlayPotSound (tPotType potType)
	{
		if (!Globals.IsSoundEnabled ()) return;
		
		switch (potType)
		{
			case tPotType.NormalPot: 
			if (clipPotNormal != null)
			{
				soundPot.clip = clipPotNormal;
				soundPot.Play ();
			}
			break;
			
			case tPotType.DoublePot:
			if (clipPotDouble != null)
			{
				soundPot.clip = clipPotDouble;
				soundPot.Play ();
			}
			break;
			
			case tPotType.ExtraBallPot:
			if (clipPotQuad != null)
			{
				soundPot.clip = clipPotQuad;
				soundPot.Play ();
			}
			break;
		}
	}
	
	public void PlayWinnerHit ()
	{
		if (!Globals.IsSoundEnabled ()) return;
		soundWinnerHit.Play ();
	}
	
	/// <summary>
	/// With sound off, first hits still raise the pitch, and with sound on it rises only when no
	/// type clip played; both paths use the same 0.02 step and the same clamp.
	/// </summary>
	public void PlayPinSound (tPinType pinType, bool firstHit, float volume)
	{
		if (!Globals.IsSoundEnabled ()) {
			if (firstHit) pinSoundPitch = Mathf.Clamp (pinSoundPitch + 0.02f, 1.0f, 2.5f);
			return;
		}
		
		if (firstHit) curSound = soundFirstHit;
		else curSound = soundHit;
		
		// Only non-first hits louder than 0.1 play here, at the given volume; first hits skip this
		// block.
		if (volume > 0.1f && !firstHit)
		{
			curSound.volume = volume;
			curSound.Play ();
		}
		
		// A first hit plays its type's clip on soundPin. Common pins, and types whose clip is
		// null, fall back to soundFirstHit at the current pitch. For example, 25 fallback hits
		// raise the pitch to 1.5, and it stops at 2.5 after 75.
		if (firstHit) {
			bool isPlayClip = false;
			switch (pinType)
			{
				case tPinType.Common:
				break;
				
				case tPinType.Target:
				if (clipPinTarget != null)
				{
					soundPin.clip = clipPinTarget;
					soundPin.Play ();
					isPlayClip = true;
				}
				break;
				
				case tPinType.Multiplier:
				if (clipPinMultiplier != null)
				{
					soundPin.clip = clipPinMultiplier;
					soundPin.Play ();
					isPlayClip = true;
				}
				break;
				
				case tPinType.Special:
				if (clipPinSpecial != null)
				{
					soundPin.clip = clipPinSpecial;
					soundPin.Play ();
					isPlayClip = true;
				}
				break;
				
				case tPinType.Bonus:
				if (clipPinBonus != null)
				{
					soundPin.clip = clipPinBonus;
					soundPin.Play ();
					isPlayClip = true;
				}
				break;
			}
			
			if (!isPlayClip)
			{
				curSound.pitch = pinSoundPitch;
				curSound.Play ();
				
				pinSoundPitch = Mathf.Clamp (pinSoundPitch + 0.02f, 1.0f, 2.5f);
			}
		}
	}
	
	/// <summary>
	/// Common, Target and Bonus pins show score text, where the text is scoreValue at the pin
	/// type's index times the round multiplier. Multiplier pins show "X" plus the multiplier, and
	/// Special pins show the cached power-up text.
	/// </summary>
	public void FxScorePin (ObjPin objPin)
	{
		GameObject obj = null;
		GameObject objScale = null;
		bool showText = false;
		bool showPower = false;
		string txt = null;
		string pwr = null;
		
		switch (objPin.pinType)
		{
			case tPinType.Common:
			showText = true;
			// For example, a scoreValue of 10 with a round multiplier of 2 shows "20".
			txt = (Globals.scoreValue[(int)tPinType.Common] * myBallManager.GetRoundMultiplier ()).ToString ();
			break;
			
			case tPinType.Target:
			showText = true;
			txt = (Globals.scoreValue[(int)tPinType.Target] * myBallManager.GetRoundMultiplier ()).ToString ();
			break;
			
			case tPinType.Multiplier:
			showPower = true;
			pwr = "X " + myBallManager.GetRoundMultiplier ();
			break;
			
			case tPinType.Special:
			showPower = true;
			pwr = cachedTextPowerUp;
			break;
			
			case tPinType.Bonus:
			showText = true;
			txt = (Globals.scoreValue[(int)tPinType.Bonus] * myBallManager.GetRoundMultiplier ()).ToString ();
			break;
		}
		
		Vector3 basePos;
		
		if (showText)
		{
			basePos = objPin.transform.position + Vector3.forward * -10;
				
			obj = (GameObject)Instantiate (fxText, basePos, Quaternion.identity);
			obj.transform.parent = transform;
			
			if (obj != null)
			{
				(obj.GetComponent ("Attributes_Label") as Attributes_Label).text = txt;
				(obj.GetComponent ("Attributes_Label") as Attributes_Label).color = objPin.getCurrentPinColor ();
				
				iTween.MoveBy (obj, iTween.Hash ("y", 1f,
					"easeType", "easeOutExpo", "loopType", "none", "delay", 0f, "time", 1.5f)); 
				
				// The fade starts from the pin colour's alpha, so the text never becomes more
				// opaque than the pin.
				iTween.ValueTo (obj, iTween.Hash ("from", objPin.getCurrentPinColor ().a, "to", 0f, "time", 1f - 0.5f, "delay", 0.5f, "onupdate", "SetAlpha")); 
				
				Destroy (obj, 1);
			}
		}
		
		if (showPower)
		{
			// Projects the pin through gameCamera to screen space and back out through hudCamera,
			// so the HUD camera draws the power text over the pin. The layer is then set to that
			// camera's layer so it renders the text.
			basePos = hudCamera.ScreenToWorldPoint (gameCamera.WorldToScreenPoint (objPin.transform.position));
			basePos.z = -4; //..objPin.transform.position.z - 4 cause lack of space
			objScale = (GameObject)Instantiate (fxTextBig, basePos, Quaternion.identity);
			objScale.layer = hudCamera.gameObject.layer;
			objScale.transform.parent = transform;
			
			if (objScale != null)
			{
				(objScale.GetComponent ("Attributes_Label") as Attributes_Label).text = pwr;
				(objScale.GetComponent ("Attributes_Label") as Attributes_Label).color = objPin.getCurrentPinColor ();
				
				iTween.ScaleTo (objScale, iTween.Hash ("scale", vectorScale, "time", 0.3f)); 
				
				iTween.ValueTo (objScale, iTween.Hash ("from", objPin.getCurrentPinColor ().a, "to", 0f, "time", 1f - 0.5f, "delay", 0.5f, "onupdate", "SetAlpha")); 
				Destroy (objScale, 1);
			}
		}
	}
	
	/// <summary>
	/// The fade begins at once and lasts fadeTime, while the object is destroyed at messageTime; if
	/// messageTime is shorter, the text vanishes before it finishes fading.
	/// </summary>
	public void FxShowMessage (string messageText, Color messageColor, float messageTime, float fadeTime)
	{
		GameObject obj = null;
		var basePos = infoHudCenter.position;
		
		obj = (GameObject)Instantiate (fxTextBig, basePos, Quaternion.identity);
		obj.transform.parent = transform;
		
		if (obj != null)
		{
			(obj.GetComponent ("Attributes_Label") as Attributes_Label).text = messageText;
			(obj.GetComponent ("Attributes_Label") as Attributes_Label).color = messageColor;
			
			iTween.ScaleTo (obj, iTween.Hash ("scale", vectorScale, "time", 0.2f)); 
				
			iTween.ValueTo (obj, 
					iTween.Hash ("from", messageColor.a, "to", 0f, 
					             "time", fadeTime, 
					             "onupdate", "SetAlpha")); 
			Destroy (obj, messageTime);
		}
	}
}
