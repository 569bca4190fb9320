/*
 * Sets target, or this object when target is null, and its whole hierarchy to doActivate; the
 * root's own flag is assigned both before and after the recursive call, ending at doActivate.
 */
using UnityEngine;

[System.Serializable]
public class DoActivateDeactivate : MonoBehaviour {

   public GameObject target;
   public bool doActivate;

   // DoActivate
   public virtual void  DoActivate (){
      if( target != null )
      {
         target.active = doActivate;
         target.SetActiveRecursively( doActivate );
         target.active = doActivate;
      }else
      {
         gameObject.active = doActivate;
         gameObject.SetActiveRecursively( doActivate );
         gameObject.active = doActivate;
      }
   }

} // class DoActivateDeactivate
