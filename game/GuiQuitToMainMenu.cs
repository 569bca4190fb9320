/*
 * Immediate-mode confirmation dialog for returning to the menu, drawn over a full-screen box.
 * While enabled it holds the game paused: OnEnable sets the time scale to 0 unless it is already
 * below 0.1 and remembers whether it did. OnDisable restores the scale to 1 only in that case, so
 * an earlier pause is left alone. Yes clears the screen GUI and loads build index 2; No only
 * clears it.
 */
using UnityEngine;

[System.Serializable]
public class GuiQuitToMainMenu : MonoBehaviour {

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

      GUI.Box(rectBack, "Quit to Menu?");

      if(GUI.Button(rectYes,"Yes"))
      {
         Globals.ShowScreen( tScreenType.ScreenNone );
         Application.LoadLevel (2);
      }
      if(GUI.Button(rectNo,"No"))
         Globals.ShowScreen( tScreenType.ScreenNone );
   }

} // class GuiQuitToMainMenu
