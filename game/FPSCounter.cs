/*
 * Measures the frame rate with a coroutine that runs once per frame while the component is
 * enabled. It averages the instant FPS over each updateInterval of real time. At the end of each
 * interval it stores the average and writes it to the label. When useAlertIcon is set, it shows
 * the alert icon only while the rate is below minFpsThreshold. OnEnable and OnDisable start and
 * stop the coroutine, and the isEnabled flag stops it from starting twice. HasFPS turns true after
 * three intervals.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]

public class FPSCounter : MonoBehaviour
{
    public float updateInterval = 1.0F;
    public Attributes_Label textComponent;
    public bool useAlertIcon = true;
    public GameObject alertIcon;
    public float minFpsThreshold;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
	/// <summary>
	/// Until the first interval ends, GetFPS returns this starting value of 15.
	/// </summary>
	private float fps = 15f;
	private double lastSample;
	private int gotIntervals = 0;

	private bool isEnabled = false;

    public virtual void Start()
    {
        timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
    }

    public virtual void OnEnable()
    {
        if (false == isEnabled)
        {
            isEnabled = true;
            StartCoroutine("FPSUpdate");
        }
    }

    public virtual void OnDisable()
    {
        if (isEnabled)
        {
            isEnabled = false;
            StopCoroutine("FPSUpdate");
        }
    }

	public virtual float GetFPS()
	{
		return fps;
	}
	
    public virtual bool HasFPS()
	{
		return gotIntervals > 2;
	}

	public virtual IEnumerator FPSUpdate()
	{
        while (true)
		{
			frames++;
            float newSample = Time.realtimeSinceStartup;
            // Real time is used, so Time.timeScale does not affect the reading. Each frame adds
            // 1/delta. For example, frames of 0.02 s and 0.04 s add 50 and 25, which average to
            // 37.5.
            double deltaTime = newSample - lastSample;
			lastSample = newSample;
						timeleft -= (float) deltaTime;
                        accum += (float)(1.0f / deltaTime);
			
			// Interval ended - update GUI text and start new interval
			if( timeleft <= 0.0 )
			{
				fps = accum / frames;
				timeleft = updateInterval;
				accum = 0.0F;
				frames = 0;						
				gotIntervals++;
				
                if (null != textComponent)
                    textComponent.text = fps.ToString("f2");

				if (true == useAlertIcon)
				{
					if (null != textComponent && true == textComponent.gameObject.active)
					{
					    // Turns off this object and its children, then turns only this object back
					    // on, so its children stay hidden.
					    gameObject.SetActiveRecursively(false);
						gameObject.active = true;
					}
					if (null != alertIcon)
					{
					    if (fps < minFpsThreshold)
					    {
                            if (false == alertIcon.gameObject.active)
						        alertIcon.gameObject.SetActiveRecursively(true);
					    }
					    else
					    {
						    if (true == alertIcon.gameObject.active)
							    alertIcon.SetActiveRecursively(false);
					    }
					}
				}
				else
				{
					if (null != textComponent && false == textComponent.gameObject.active || (null != alertIcon && true == alertIcon.gameObject.active))
					{
					    gameObject.SetActiveRecursively(true);
                        if (null != alertIcon)
						    alertIcon.SetActiveRecursively(false);
					}
				}
			}
				
			yield return null;
		}
    }


	public virtual void OFF_OnGUI()
    {
        if (Globals.IsAdVersion())
            GUI.Box(new Rect(5, Screen.height * 0.875f, 50, 22), fps.ToString("f2"));
        else
            GUI.Box(new Rect(5, Screen.height * 0.080f + 5, 50, 22), fps.ToString("f2"));
    }
}
