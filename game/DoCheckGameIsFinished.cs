/*
 * On click, forwards OnClick to targetIsFinished when the board is finished or the current pot is
 * zero, and to targetIsPlaying otherwise; without a GameManager holding a BallManager, nothing is
 * sent.
 */
using UnityEngine;

[System.Serializable]
public class DoCheckGameIsFinished : MonoBehaviour {

   public GameObject targetIsPlaying;
   public GameObject targetIsFinished;

   public virtual void  OnClick (){
      BallManager ballManagerScript = null;           
      if( GameObject.Find("GameManager") )
         ballManagerScript = GameObject.Find("GameManager").GetComponent<BallManager>();			
      if( ballManagerScript != null ){
         if( ballManagerScript.IsBoardFinished() || ballManagerScript.GetCurrentPot() == 0 )
            targetIsFinished.SendMessage("OnClick");
         else
            targetIsPlaying.SendMessage("OnClick");
      }
   }

} // class DoCheckGameIsFinished
