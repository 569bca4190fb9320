/*
 * Pairs a target object with a method name, which ObjPin sends via SendMessage.
 */
using UnityEngine;

[System.Serializable]
public class ObjMessage {
    public GameObject target;
    
    public string message;
}
