/*
 * Opens the quit-to-system screen on the frame after Escape is released, provided no screen GUI
 * was active at the release.
 */
using UnityEngine;

[System.Serializable]
public class CheckQuitToSystem : MonoBehaviour {

   private bool backPressed;

   // Update
   public virtual void  Update (){
      if( InputRedir.GetKeyUp(KeyCode.Escape) && !Globals.IsActiveScreenGUI() )
         backPressed = true;
      else if(    backPressed == true )
      {
         backPressed = false;
         Globals.ShowScreen(tScreenType.ScreenQuitToSystem);
      }
   }

} // class CheckQuitToSystem
