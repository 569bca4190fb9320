using UnityEngine;

[System.Serializable]
public class DoLoadLevelAsync : MonoBehaviour {
   // Level to load Asynchronously
   public string levelToLoad;

   public virtual void  OnClick (){
      // The returned operation is not kept, so its progress is not tracked.
      Application.LoadLevelAsync(levelToLoad);
   }

} // class DoLoadLevelAsync
