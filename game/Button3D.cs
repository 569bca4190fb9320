/*
 * Turns an object with a collider into a pressable button. Mouse presses arrive through Unity's
 * OnMouseDown and OnMouseUp, and touches are raycast by hand in Update. Both paths share
 * wasHitted, so a release counts as a click only after a press on this collider. Pressing
 * highlights the button with the lit colour plus scaleOffset and sends the start-click message.
 * Releasing restores it and, if the pointer is still over this collider, sends the click message
 * and plays soundOnClick; messages go to each configured CustomMessage target, or to this object
 * when none are set.
 */
using UnityEngine;

[System.Serializable]
public class CustomMessage{
   public GameObject target;
   public string messageOnClick = Button3D.kStrDefaultMessageOnClick;
   public string messageOnStartClick = Button3D.kStrDefaultMessageOnStartClick;   
}

[System.Serializable]
public class Button3D : MonoBehaviour {

   // Colors
   public Color normalColor = Color.gray;
   /// <summary>
   /// 180/255 on each channel, about 0.71 grey, fully opaque.
   /// </summary>
   public Color selectedColor   = new Color (1.0F/255*180,1.0F/255*180, 1.0F/255*180);

   public bool useColorLit = true;

   public Camera customCamera;
   public string findCustomCamera;
   public bool isScreenGUI;

   /// <summary>
   /// When this array has entries, messages go only to them and not to this object.
   /// </summary>
   public CustomMessage[] customMessageTarget;
   public string defaultMessageOnClick = kStrDefaultMessageOnClick;
   public string defaultMessageOnStartClick = kStrDefaultMessageOnStartClick;

   // Other objects that use shader material lit
   public Renderer[] litObjects;

   [System.NonSerialized]
   public static string kStrDefaultMessageOnClick = "OnClick";
   [System.NonSerialized]
   public static string kStrDefaultMessageOnStartClick = "OnStartClick";

   /// <summary>
   /// True between a press that landed on this collider and the matching release or cancel; one
   /// flag serves the mouse and every touch.
   /// </summary>
   private bool wasHitted;

   private Vector3 currentPos;
   private Vector3 currentScale;
   private Vector3 pressOffset = new Vector3(0,0,-1.0f);
   /// <summary>
   /// Added to the scale captured in Awake while selected; with the default, a scale of (1,1,1)
   /// becomes (2,2,1).
   /// </summary>
   public Vector3 scaleOffset = new Vector3(1.0f,1.0f,0);


   private bool down;

   private Camera cam;

   private Ray ray;
   private RaycastHit hit;

   // The sound when button pressed
   public tSoundGUI soundOnClick = tSoundGUI.None;


   public void  Awake (){
      SetColorLit(normalColor);
      currentPos = transform.position;
      // Captured once, so any scale change made elsewhere afterwards is overwritten by
      // SetButtonState.
      currentScale = transform.localScale;
   }

   // Start
   public void  Start (){
      down = false;

      // Camera.main is used when no custom camera is assigned; Update and SetCustomCamera may
      // replace it later.
      cam = customCamera==null ? Camera.main : customCamera;
   }

   // Update is called once per frame
   public void  Update (){
      // Ignore the ScreenGUI
      if( !isScreenGUI && Globals.IsActiveScreenGUI() )
         return;

      // Looked up by name every frame until a Camera is found; SetCustomCamera then makes
      // customCamera non-null, which stops the search.
      if( ( customCamera == null ) && (findCustomCamera != null) && (findCustomCamera != string.Empty) ){
         GameObject findGO = GameObject.Find( findCustomCamera );
         // Try to find the camera in scene, it it exists
         if( ( findGO != null ) && (findGO.GetComponent(typeof(Camera)) as Camera != null))
            SetCustomCamera( findGO.GetComponent(typeof(Camera)) as Camera );
      }

      foreach (Touch touch in Input.touches) {
         if (touch.phase == TouchPhase.Began)
         {
            // Construct a ray from the current touch coordinates
            ray = cam.ScreenPointToRay (touch.position);
            // Only the nearest collider along the ray counts, so another collider in front of this
            // one blocks the press.
            if (Physics.Raycast (ray, out hit))
            {
               if (hit.collider == collider)
               {
                  SetButtonState( tButtonHighlightType.Selected );
                  wasHitted = true;
                  CallSendMessageOnStartClick();
               }
            }
         }

         if (touch.phase == TouchPhase.Ended)
         {
            // Construct a ray from the current touch coordinates
            ray = cam.ScreenPointToRay (touch.position);
            // Any release after a press restores the normal look, but the click fires only when
            // the release ray also hits this collider first.
            if (Physics.Raycast (ray, out hit) && wasHitted)
            {
               SetButtonState( tButtonHighlightType.Normal );

               if (hit.collider == collider)
               {
                  CallSendMessageOnClick();
                  Globals.PlaySoundGUI(soundOnClick);
               }
            } else if( wasHitted )
               SetButtonState( tButtonHighlightType.Normal );

            wasHitted = false;
         }
            
         // Check if we cancel our touch, for some reasons
         if (touch.phase == TouchPhase.Canceled) 
         {
            if( wasHitted )
               SetButtonState( tButtonHighlightType.Normal );
            
            wasHitted = false;
         }
      }

   }

   // OnMouseDown
   public virtual void  OnMouseDown (){
      if( !enabled )
         return;

      // Skipped when a touch has already registered the press, so the start message is not sent
      // twice.
      if( !wasHitted )
      {
         SetButtonState( tButtonHighlightType.Selected );
         CallSendMessageOnStartClick();
      }

      wasHitted = true;
   }

   // OnMouseUp
   public virtual void  OnMouseUp (){
      if( !enabled )
         return;

      if( wasHitted )
         SetButtonState( tButtonHighlightType.Normal );      

      // To make sure that our collider was hit
      var ray = new Ray();
      var hit = new RaycastHit();

      // Construct a ray from the current mouse coordinates
      ray = cam.ScreenPointToRay (Input.mousePosition);
      // OnMouseUp fires on the collider where the press began even if the pointer has moved away,
      // so this raycast confirms the release is still over this button.
      if (Physics.Raycast (ray, out hit))
      {
         if( wasHitted && hit.collider == collider ){
            CallSendMessageOnClick();
            Globals.PlaySoundGUI(soundOnClick);
         }
      }
      wasHitted = false;
   }



   // SetButtonState
   public virtual void  SetButtonState ( tButtonHighlightType state  ){
      switch (state){

            // in normal state
         case (tButtonHighlightType.Normal) :
         {
            SetColorLit(normalColor);
            transform.localScale = currentScale;
         }
         break;

            // in selected
         case (tButtonHighlightType.Selected) :
         {
            SetColorLit(selectedColor);
            transform.localScale = currentScale + scaleOffset;
         }
         break;

      }
   }

   public virtual void  SetColorLit ( Color litColor  ){
      // Does nothing when useColorLit is off. Without litObjects only this object's renderer is
      // tinted; with them, only the listed renderers are, and null entries are skipped. Going
      // through material gives each renderer its own material instance rather than changing the
      // shared one.
      if( ( litColor != null ) && (useColorLit == true ) )
      {
         if( litObjects.Length == 0 )
         {
            if( renderer != null )
               renderer.material.color = litColor;

            return;
         }

         for(int i = 0; i < litObjects.Length;i++)
         {
            if( litObjects[i] != null )
               litObjects[i].material.color = litColor;
         }
      }
   }

   /// <summary>
   /// Each valid target receives its own messageOnClick, or defaultMessageOnClick when that is
   /// empty; DontRequireReceiver means a target without a handler is passed over without error.
   /// </summary>
   public virtual void  CallSendMessageOnClick (){
      // Support for multiple objects
      if( (customMessageTarget != null) && (customMessageTarget.Length > 0 )  )
      {
         foreach(CustomMessage elm in customMessageTarget)
            if( (elm != null) && (elm.target != null) )
            {
               if( elm.messageOnClick != string.Empty )
                  elm.target.SendMessage( elm.messageOnClick, SendMessageOptions.DontRequireReceiver);
               else
                  elm.target.SendMessage( defaultMessageOnClick, SendMessageOptions.DontRequireReceiver);
            }
      } else
         SendMessage(defaultMessageOnClick, SendMessageOptions.DontRequireReceiver);
   }

   /// <summary>
   /// Same routing as CallSendMessageOnClick, using the start-click message names.
   /// </summary>
   public virtual void  CallSendMessageOnStartClick (){
      // Support for multiple objects
      if( (customMessageTarget != null) && (customMessageTarget.Length > 0 )  )
      {
         foreach(CustomMessage elm in customMessageTarget)
            if( (elm != null) && (elm.target != null) )
            {
               if( elm.messageOnStartClick != string.Empty )
                  elm.target.SendMessage( elm.messageOnStartClick, SendMessageOptions.DontRequireReceiver);
               else
                  elm.target.SendMessage( defaultMessageOnStartClick, SendMessageOptions.DontRequireReceiver);
            }
      } else
         SendMessage(defaultMessageOnStartClick, SendMessageOptions.DontRequireReceiver);
   }

   // Set custom camera
   public virtual void  SetCustomCamera ( Camera paramCamera  ){
      customCamera = paramCamera;
      // Passing null reverts to Camera.main and also resumes the per-frame name search in Update.
      cam = customCamera==null ? Camera.main : customCamera;
   }

} // class Button3D
