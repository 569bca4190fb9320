/*
 * Immediate-mode dialog asking whether to leave the game, drawn over a full-screen box, with
 * rectangles laid out in Start in Globals.sizeX and sizeY units. Enabling it pauses time unless
 * the scale is already under 0.1. Disabling it resumes at 1 only if this component did the
 * pausing. Yes clears the screen GUI and calls Application.Quit; No just clears it.
 */
using UnityEngine;

[System.Serializable]
public class GuiQuitToSystem : MonoBehaviour {

   // Skin
   public GUISkin mySkin;
   private Rect rectBack;
   private Rect rectYes;
   private Rect rectNo;

   private bool flagTimeScaleChange;

   // Start
   public virtual void  Start (){
      rectBack=new Rect(Globals.sizeX*20,Globals.sizeY*40,Globals.sizeX*60,Globals.sizeY*20);
      rectYes=new Rect(Globals.sizeX*20,Globals.sizeY*50,Globals.sizeX*20,Globals.sizeY*10);
      rectNo=new Rect(Globals.sizeX*60,Globals.sizeY*50,Globals.sizeX*20,Globals.sizeY*10);
   }

   // OnEnable
   public virtual void  OnEnable (){
      if (Time.timeScale<0.1f)
      {
         flagTimeScaleChange=false;
         return;
      }

      flagTimeScaleChange=true;
      Time.timeScale=0;
   }

   // OnDisable
   public virtual void  OnDisable (){
      if(flagTimeScaleChange==true)
      {
         flagTimeScaleChange = false;
         Time.timeScale = 1;
      }
   }

   // OnGUI
   public virtual void  OnGUI (){
      GUI.Box(Globals.rectFullScreen, string.Empty );

      GUI.Box(rectBack, "Leave the game?");

      if(GUI.Button(rectYes,"Yes"))
      {
         Globals.ShowScreen( tScreenType.ScreenNone );
         Application.Quit ();
      }
      if(GUI.Button(rectNo,"No"))
         Globals.ShowScreen( tScreenType.ScreenNone );
   }

} // class GuiQuitToSystem
