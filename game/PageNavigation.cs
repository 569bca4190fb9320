/*
 * Shows one page at a time from the pages list. DoShowPage, DoShowPrevPage and DoShowNextPage all
 * call ShowPage with the current index shifted by zero, minus one or plus one. ShowPage corrects
 * an out-of-range index, updates the back and next buttons, hides every page, reveals the current
 * one and then reschedules auto-advance. Start plays the chosen music and defers the first page
 * display through Invoke.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PageNavigation : MonoBehaviour
{
	public GameObject[] pages;
	public float autoAdvanceTime;
	public bool cyclePages;
	public bool disableEnablePages;
	public GameObject cmdNext;
	public GameObject cmdBack;
	public tMusicType musicToPlay;
	/// <summary>
	/// Index into pages of the page on show; only ShowPage writes it.
	/// </summary>
	private int currentPage;
	public PageNavigation ()
	{
		autoAdvanceTime = 3f;
		disableEnablePages = true;
	}
	public virtual void Start ()
	{
		if (musicToPlay != tMusicType.None) {
			Globals.PlayMusic (musicToPlay);
		}
		Invoke ("DoShowPage", 0);
	}
	public virtual void DoShowPage ()
	{
		ShowPage (currentPage);
	}
	public virtual void DoShowPrevPage ()
	{
		ShowPage (currentPage - 1);
	}
	public virtual void DoShowNextPage ()
	{
		ShowPage (currentPage + 1);
	}
	public virtual void ShowPage (int pageNum)
	{
		// With fewer than two pages nothing changes and no auto-advance is scheduled.
		if (pages.Length < 2) {
			return;
		}
		// With three pages and cycling, 3 wraps to 0 and -1 wraps to 2; without cycling, 3 is
		// clamped to 2 and -1 to 0.
		if (pageNum < 0 || pageNum >= pages.Length) {
			if (cyclePages) {
				if (pageNum < 0) {
					currentPage = pages.Length - 1;
				} else {
					currentPage = 0;
				}
			} else {
				if (pageNum < 0) {
					currentPage = 0;
				} else {
					currentPage = pages.Length - 1;
				}
			}
		} else {
			currentPage = pageNum;
		}
		// Actives/desactive el boton back/next en la primera y ultima pagina 
		if (!cyclePages) {
			if (currentPage == 0) {
				if (cmdBack != null) {
					cmdBack.SetActiveRecursively (false);
				}
				if (cmdNext != null && !cmdNext.active) {
					cmdNext.SetActiveRecursively (true);
				}
			} else {
				if (currentPage == pages.Length - 1) {
					if (cmdNext != null) {
						cmdNext.SetActiveRecursively (false);
					}
					if (cmdBack != null && !cmdBack.active) {
						cmdBack.SetActiveRecursively (true);
					}
				} else {
					if (cmdBack != null && !cmdBack.active) {
						cmdBack.SetActiveRecursively (true);
					}
					if (cmdNext != null && !cmdNext.active) {
						cmdNext.SetActiveRecursively (true);
					}
				}
			}
		}
		int tmpPage;
		float tmpXPosition;
		Vector3 tmpUntouchablePagePos;
		Vector3 tmpPage0Pos;
		for (tmpPage = 0; tmpPage < pages.Length; tmpPage++) {
			// A page is hidden either by deactivating it or by moving it to x = 200; afterwards
			// the current page is reactivated or moved to x = 0.
			if (disableEnablePages) {
				pages [tmpPage].SetActiveRecursively (false);
			} else {
				// mueve el objeto
				tmpXPosition = 200;
				tmpUntouchablePagePos = pages [tmpPage].transform.position;
				tmpUntouchablePagePos.x = tmpXPosition;
				pages [tmpPage].transform.position = tmpUntouchablePagePos;
			}
		}
		if (disableEnablePages) {
			pages [currentPage].SetActiveRecursively (true);
		} else {
			tmpXPosition = 0;
			tmpPage0Pos = pages [currentPage].transform.position;
			tmpPage0Pos.x = tmpXPosition;
			pages [currentPage].transform.position = tmpPage0Pos;
		}
		if (autoAdvanceTime > 0) {
			// CancelInvoke clears every pending Invoke on this component, so changing page by hand
			// restarts the timer instead of stacking a second one.
			CancelInvoke ();
			Invoke ("DoShowNextPage", autoAdvanceTime);
		}
	}
	public virtual void Main ()
	{
	}
}
