/*
 * Wraps one array of text objects, so PrizeTexts can hold an array of arrays that Unity can
 * serialize.
 */
using UnityEngine;

[System.Serializable]
public class PrizeTextArray {
    public GameObject [] textObjects;
}
