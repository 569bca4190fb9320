/*
 * An empty component, plus a serializable pair of target GameObject and message string.
 */
using System;
using UnityEngine;

[Serializable]
public class BGSetup : MonoBehaviour
{
    public BGSetup()
    {
    }

    public virtual void Main()
    {
    }
}

[Serializable]
public class TargetAndMessage
{
    public GameObject target;
    public string message;

    public TargetAndMessage()
    {
    }
}
