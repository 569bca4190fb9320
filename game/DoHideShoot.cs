/*
 * On click, tweens the parent object 4 units down in y with easeOutExpo, starting at once.
 */
using UnityEngine;

[System.Serializable]
public class DoHideShoot : MonoBehaviour {

   public virtual void  OnClick (){
      iTween.MoveBy(transform.parent.gameObject, iTween.Hash("y",-4, "easeType", "easeOutExpo", "loopType", "none", "delay", 0f));
   }

} // class DoHideShoot
