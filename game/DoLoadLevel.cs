using UnityEngine;

[System.Serializable]
public class DoLoadLevel : MonoBehaviour {

   // Level to load
   public string levelToLoad;

   public virtual void  OnClick (){
      // levelToLoad is a scene name and loads synchronously.
      Application.LoadLevel(levelToLoad);
   }

} // class DoLoadLevel
