/*
 * Shows one tutorial screen per pin type the first time ObjPin reports a hit of that type. Later
 * hits of the same type are ignored.
 */
using UnityEngine;

[System.Serializable]
public class Tutorial : MonoBehaviour {
    public GameObject [] screenPin;
    
    private bool [] tutorialPinDone;

    public virtual void Awake() {
        // Holds one flag per tPinType name, indexed by casting the enum to int.
        tutorialPinDone = new bool [System.Enum.GetNames(typeof(tPinType)).Length];
        for(int i = 0; i < tutorialPinDone.Length; i++)
            tutorialPinDone[i] = false;
    }

    public virtual void Start() {
    }

    public virtual void ShowTutorialScreenPin(tPinType pinType) {
        // The type is marked done even when no screen exists for it, so a missing screen is never
        // retried.
        tutorialPinDone[(int)pinType] = true;
        if ((int)pinType < screenPin.Length && screenPin[(int)pinType] != null)
            screenPin[(int)pinType].SetActiveRecursively(true);
    }

    public virtual void OnTutorialPinHit(tPinType pinType) {//called by ObjPin
        if (tutorialPinDone[(int)pinType])
            return;

        ShowTutorialScreenPin(pinType);
    }
}
