/*
 * Loads the scene named sceneToBack on the frame after Escape is released, provided no screen GUI
 * was active when the key came up.
 */
using UnityEngine;

[System.Serializable]
public class DoBackButtonToScreen : MonoBehaviour {

   // LevelToLoad
   public string sceneToBack;

   private bool backPressed;

   // Update
   public virtual void  Update (){
      if( InputRedir.GetKeyUp(KeyCode.Escape) && !Globals.IsActiveScreenGUI() )
         backPressed = true;
      else if(    backPressed == true )
      {
         backPressed = false;
         Application.LoadLevel (sceneToBack);
      }
   }

} // class DoBackButtonToScreen
