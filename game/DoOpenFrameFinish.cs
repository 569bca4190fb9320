/*
 * On click, asks the assigned ball manager to show scores; with none assigned the click does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class DoOpenFrameFinish : MonoBehaviour
{
    public BallManager objBallManager;

    public virtual void OnClick()
    {
        if (objBallManager != null) {
            objBallManager.ShowScores();
        }
        return;
    }

    public virtual void Main()
    {
        return;
    }
}
