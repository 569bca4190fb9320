/*
 * On click, clears any screen GUI and closes the BallManager's scores (when GameManager exists)
 * before loading levelToLoad, so the cleanup runs in the scene being left.
 */
using UnityEngine;

[System.Serializable]
public class DoLoadLevelCleanup : MonoBehaviour {

   // Level to load
   public string levelToLoad;

   public virtual void  OnClick (){
      BallManager ballManagerScript = null;
      if( GameObject.Find("GameManager") )
         ballManagerScript = GameObject.Find("GameManager").GetComponent<BallManager>();

      Globals.ShowScreen( tScreenType.ScreenNone );
      if( ballManagerScript != null )
         ballManagerScript.CloseScores();
      Application.LoadLevel(levelToLoad);
   }

} // class DoLoadLevelCleanup
