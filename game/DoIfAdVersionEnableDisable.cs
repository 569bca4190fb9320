/*
 * At Awake, this object's active state becomes doEnable in the ad version (either Globals check)
 * and its opposite otherwise.
 */
using UnityEngine;

[System.Serializable]
public class DoIfAdVersionEnableDisable : MonoBehaviour {

   public bool doEnable;

   public virtual void  Awake (){
      if( Globals.IsAdVersion() || Globals.isAdVersion )
         gameObject.active = doEnable;
      else
         gameObject.active = !doEnable;
   }

} // class DoIfAdVersionEnableDisable
