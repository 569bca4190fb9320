/*
 * Shows the number of balls left by stretching one gauge object's y scale and texture tiling to
 * the count, clamped to gaugeBallsCap. A "more" marker appears when the count exceeds the cap, and
 * a bottom cap is placed against the gauge's lower end. With no balls left, the gauge is hidden
 * and the cap moves up to the gauge origin.
 */
using UnityEngine;

public class GaugeBalls : MonoBehaviour
{
	public GameObject gaugeBalls;
	
	public GameObject bottomMore;
	public float bottomMoreOffsetY;
	
	public GameObject bottomCap;
	public float bottomCapOffsetY;
	
	public int gaugeBallsCap;
	
	public GaugeBalls ()
	{
		gaugeBallsCap = 15;
	}
	
	//..call it every KeyBall is Spent
	public void UpdateGauge (int ballsToLaunch)
	{
		// A cap of zero or less disables clamping; with a cap of 15, a count of 20 shows as 15.
		var realBalls = (ballsToLaunch > gaugeBallsCap && gaugeBallsCap > 0) ? gaugeBallsCap : ballsToLaunch;
		float gaugePosY;
		Vector3 gaugePos;
		
		if (realBalls > 0)
		{
			if (gaugeBalls != null)
			{
				gaugeBalls.SetActiveRecursively (true);
				// The y scale becomes the x scale times the count, and the texture tiles once per
				// ball. For example, an x scale of 0.5 with 4 balls gives a y scale of 2.
				var val = gaugeBalls.transform.localScale.x * realBalls;
				var scale = gaugeBalls.transform.localScale;
				scale.y = val;
				gaugeBalls.transform.localScale = scale;
				gaugeBalls.renderer.material.mainTextureScale = new Vector2 (1, realBalls);
			}
			
			if (bottomMore != null && gaugeBalls != null)
				if (ballsToLaunch > gaugeBallsCap && gaugeBallsCap > 0) 
				{
					// While the count stays over the cap, realBalls stays at the cap, so the
					// position set when the marker turns on remains valid.
					if (bottomMore.active == false)
					{
						bottomMore.SetActiveRecursively (true);
						gaugePosY = gaugeBalls.transform.localPosition.y - gaugeBalls.transform.localScale.y + bottomMoreOffsetY;
						gaugePos = bottomMore.transform.localPosition;
						gaugePos.y = gaugePosY;
						bottomMore.transform.localPosition = gaugePos;
					}
				}
				else if (bottomMore.active)
					bottomMore.SetActiveRecursively (false);
			
			if (bottomCap != null && gaugeBalls != null)
			{
				// The gauge y minus its y scale plus the offset. For example, a y of 5, a scale of
				// 2 and an offset of 0.3 place the cap at 3.3.
				gaugePosY = gaugeBalls.transform.localPosition.y - gaugeBalls.transform.localScale.y + bottomCapOffsetY;
				gaugePos = bottomCap.transform.localPosition;
				gaugePos.y = gaugePosY;
				bottomCap.transform.localPosition = gaugePos;
			}

		}
		else
		{
			if (gaugeBalls != null)
				gaugeBalls.SetActiveRecursively (false);

			if (bottomCap != null && gaugeBalls != null)
			{
				// With no balls left, the scale is not subtracted, so the cap sits at the gauge's
				// own y plus its offset.
				gaugePosY = gaugeBalls.transform.localPosition.y + bottomCapOffsetY;
				gaugePos = bottomCap.transform.localPosition;
				gaugePos.y = gaugePosY;
				bottomCap.transform.localPosition = gaugePos;
			}
		}
	}
}
