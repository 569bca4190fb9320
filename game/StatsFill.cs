/*
 * Fills the statistics screen for one level at a time. Start shows the level buttons whose last
 * board has been won at least once, plus the currently selected level, lays their table out, and
 * then calls SetLevel. SetLevel merges the stats of every unlocked board of the level through
 * SumExtraStats. It writes each figure into a named row via CreateField, which reuses an existing
 * row object or clones the template. oldSelectedLevel lets SetLevel skip all of this when the same
 * level is asked for again.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class StatsFill : MonoBehaviour
{
	public UITable dataParent;
	public StatsDataField dataFieldTemplate;
	public Attributes_Label txtChap;
	public GameObject[] radioButtons;
	public int selectedLevel;
	private int oldSelectedLevel;
	/// <summary>
	/// Localization keys read by position in SetLevel; position 0 holds a placeholder so the keys
	/// used start at 1.
	/// </summary>
	private UnityScript.Lang.Array statsKey;
	public StatsFill ()
	{
		// Starts at -1, below any clamped level, so the first SetLevel always runs to the end.
		oldSelectedLevel = -1;
		statsKey = new UnityScript.Lang.Array (new object[] {"none", "Label_Stats_BX.HMR_", "Label_Stats_BX.HPWM_", "Label_Stats_BX.HPVGR_", "Label_Stats_BX.LPV_", "Label_Stats_BX.HPV_", "Label_Stats_BX.HREBG_", "Label_Stats_BX.HGEBG_", "Label_Stats_BX.TEBG_", "Label_Stats_BX.TRP_", "Label_Stats_BX.TERG_", "Label_Stats_BX.HtC_", "Label_Stats_BX.HtT_", "Label_Stats_BX.HtM_", "Label_Stats_BX.HtS_", "Label_Stats_BX.HtB_", "Label_Stats_BX.TGS_", "Label_Stats_BX.TPTE_", "Label_Stats_BX.TW_", "Label_Stats_BX.HERG_", "Label_Stats_BX.CalcHtA_", "Label_Stats_BX.CalcWin_"});
	}
	public virtual System.Collections.IEnumerator Start ()
	{
		// Ocultamos los checkbox del nivel hasta que no esté desbloqueado
		BaboonUtils.SetLayer (radioButtons [0].transform.parent.gameObject, "Default");
		ClassBoardExtraStats getExtraStats = null;
		for (int idxLevel = 0; idxLevel < radioButtons.Length; idxLevel++) {
			// coged los ultimos datos del ultimo tablero del nivel 
			getExtraStats = Globals.GetBoardExtraStats (idxLevel, Globals.GetLevelBoardsCount (idxLevel) - 1);
			// The currently selected level keeps its button even if it was never won.
			if (getExtraStats.timesWin == 0 && idxLevel != Globals.GetSelectedLevel ()) {
				radioButtons [idxLevel].gameObject.SetActiveRecursively (false);
			} else {
				radioButtons [idxLevel].gameObject.SetActiveRecursively (true);
			}
		}
		if (radioButtons.Length > 0) {
			// DontRequireReceiver keeps these messages from raising errors when the parent has no
			// Reposition or DoAlign handler.
			radioButtons [0].transform.parent.SendMessage ("Reposition", SendMessageOptions.DontRequireReceiver);
			// wait one frame, because some of table's children may update their positions
			// in their Start() functions, and we don't want to lose that offset
			yield return null;
			radioButtons [0].transform.parent.SendMessage ("DoAlign", SendMessageOptions.DontRequireReceiver);
			radioButtons [0].transform.parent.SendMessage ("Reposition", SendMessageOptions.DontRequireReceiver);
		}
		SetLevel (Globals.GetSelectedLevel ());
	}
	public virtual void SetLevel (int theLevel)
	{
		// pulsa el boton del nivel correspondiente si se ha elegido uno
		theLevel = Mathf.Clamp (theLevel, 0, Globals.GetLevelsCount () - 1);
		// theLevel has been clamped to 0 .. levels - 1; with 4 levels, 7 becomes 3 and -2 becomes
		// 0. radioButtons is indexed by this value, so it needs one entry per level.
		selectedLevel = theLevel;
		if (oldSelectedLevel == selectedLevel) {
			return;
		}
		// A checkbox is switched on through its Set handler; any other button is treated as
		// clicked.
		if (radioButtons [selectedLevel].GetComponent<UICheckbox> () != null) {
			radioButtons [selectedLevel].SendMessage ("Set", true, SendMessageOptions.DontRequireReceiver);
		} else {
			radioButtons [selectedLevel].SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		ClassBoardExtraStats currentLevelStats = null;
		// Only unlocked boards contribute. The total is rebuilt from a fresh ClassBoardExtraStats
		// on every call, and each SumExtraStats call returns a new object.
		ClassBoardExtraStats sumLevelStats = new ClassBoardExtraStats ();
		int tmpLevel = selectedLevel;
		int idxBoard = 0;
		for (idxBoard = 0; idxBoard < Globals.GetLevelBoardsCount (tmpLevel); idxBoard++) {
			if (Globals.IsBoardUnlocked (tmpLevel, idxBoard)) {
				currentLevelStats = Globals.GetBoardExtraStats (tmpLevel, idxBoard);
				sumLevelStats = SumExtraStats (sumLevelStats, currentLevelStats);
			}
		}
		// actualiza las estadísticas: highMultiplierRound
		CreateField (7, statsKey [1] as string, sumLevelStats.highMultiplierRound);
		// highPotWithMutiplier
		CreateField (9, statsKey [2] as string, sumLevelStats.highPotWithMutiplier);
		// highPotValueGatheredRound
		CreateField (8, statsKey [3] as string, sumLevelStats.highPotValueGatheredRound);
		// lowPotValue
		CreateField (11, statsKey [4] as string, sumLevelStats.lowPotValue);
		// highPotValue
		CreateField (10, statsKey [5] as string, sumLevelStats.highPotValue);
		// highRoundExtraBallsGained
		CreateField (12, statsKey [6] as string, sumLevelStats.highRoundExtraBallsGained);
		// highGameExtraBallsGained
		CreateField (13, statsKey [7] as string, sumLevelStats.highGameExtraBallsGained);
		// Total extra balls earned
		CreateField (14, statsKey [8] as string, sumLevelStats.totalExtraBallsGained);
		// Total rounds played
		CreateField (17, statsKey [9] as string, sumLevelStats.totalRoundsPlayed);
		// Total extra round played
		CreateField (16, statsKey [10] as string, sumLevelStats.totalExtraRoundsGained);
		// hittedCommon
		CreateField (1, statsKey [11] as string, sumLevelStats.hittedCommon);
		// hittedTarget
		CreateField (2, statsKey [12] as string, sumLevelStats.hittedTarget);
		// hittedMultiplier
		CreateField (3, statsKey [13] as string, sumLevelStats.hittedMultiplier);
		// hittedSpecial
		CreateField (4, statsKey [14] as string, sumLevelStats.hittedSpecial);
		// hittedBonus
		CreateField (5, statsKey [15] as string, sumLevelStats.hittedBonus);
		// timesPlayedTilEnd
		CreateField (19, statsKey [17] as string, sumLevelStats.timesPlayedTilEnd);
		// timesWin
		CreateField (20, statsKey [18] as string, sumLevelStats.timesWin);
		// calc ends win ratio
		CreateField (21, statsKey [21] as string, sumLevelStats.timesPlayedTilEnd > 0 ? (UnityScript.Lang.UnityBuiltins.parseFloat (sumLevelStats.timesWin) / sumLevelStats.timesPlayedTilEnd) * 100.0f : 0f);
		// highExtraRoundsGained
		CreateField (15, statsKey [19] as string, sumLevelStats.highExtraRoundsGained);
		// calc hitted items
		CreateField (6, statsKey [20] as string, sumLevelStats.hittedCommon + sumLevelStats.hittedTarget + sumLevelStats.hittedMultiplier + sumLevelStats.hittedSpecial + sumLevelStats.hittedBonus);
		// actualiza el título del nivel 
		txtChap.ForceLocalize (null, new string[] {(tmpLevel + 1).ToString ()});
		// The rows are children of dataParent, so the table is laid out again once they are all
		// written. Each row is named by its first CreateField argument (7 gives "07.DataField"),
		// not by call order. The win-ratio row is timesWin / timesPlayedTilEnd × 100, so 3 wins in
		// 12 finished games gives 25.00, and it is 0 when no game was finished.
		dataParent.Reposition ();
		// Recorded only after a full rebuild, so asking again for the same level returns early.
		oldSelectedLevel = selectedLevel;
		// Returns the button parent to the NGUI layer that Start moved it off.
		BaboonUtils.SetLayer (radioButtons [0].transform.parent.gameObject, "NGUI");
	}
	/// <summary>
	/// Finds the row by its scene name; GameObject.Find only matches active objects. If no row
	/// exists, it clones dataFieldTemplate under dataParent, copies the parent's local x and scale,
	/// and names the clone so the next call finds it. Integers use "#,0", so 12345 shows group
	/// separators, e.g. "12,345" in an English culture.
	/// </summary>
	public virtual StatsDataField CreateField (int id, string locKey, int value)
	{
		StatsDataField tmpStatsDataField = null;
		GameObject tmpFieldObject = GameObject.Find (id.ToString ("00") + ".DataField");
		if (tmpFieldObject != null) {
			tmpStatsDataField = tmpFieldObject.GetComponent ("StatsDataField") as StatsDataField;
		}
		if (tmpStatsDataField == null) {
			tmpStatsDataField = (StatsDataField)(Object.Instantiate (dataFieldTemplate, Vector3.zero, Quaternion.identity));
			tmpStatsDataField.gameObject.transform.parent = dataParent.gameObject.transform;
			tmpStatsDataField.gameObject.transform.localPosition = new Vector3 (dataParent.gameObject.transform.localPosition.x, tmpStatsDataField.gameObject.transform.localPosition.y, tmpStatsDataField.gameObject.transform.localPosition.z);
			tmpStatsDataField.gameObject.transform.localScale = dataParent.gameObject.transform.localScale;
			tmpStatsDataField.name = id.ToString ("00") + ".DataField";
		}
		tmpStatsDataField.SetLocalizationKey (locKey);
		tmpStatsDataField.SetData (value.ToString ("#,0"));
		return tmpStatsDataField;
	}
	/// <summary>
	/// Same lookup-or-create as the int overload, but the value is written with two decimals
	/// ("F2"), so 25 becomes "25.00".
	/// </summary>
	public virtual StatsDataField CreateField (int id, string locKey, float value)
	{
		StatsDataField tmpStatsDataField = null;
		GameObject tmpFieldObject = GameObject.Find (id.ToString ("00") + ".DataField");
		if (tmpFieldObject != null) {
			tmpStatsDataField = tmpFieldObject.GetComponent ("StatsDataField") as StatsDataField;
		}
		if (tmpStatsDataField == null) {
			tmpStatsDataField = (StatsDataField)(Object.Instantiate (dataFieldTemplate, Vector3.zero, Quaternion.identity));
			tmpStatsDataField.gameObject.transform.parent = dataParent.gameObject.transform;
			tmpStatsDataField.gameObject.transform.localPosition = new Vector3 (dataParent.gameObject.transform.localPosition.x, tmpStatsDataField.gameObject.transform.localPosition.y, tmpStatsDataField.gameObject.transform.localPosition.z);
			tmpStatsDataField.gameObject.transform.localScale = dataParent.gameObject.transform.localScale;
			tmpStatsDataField.name = id.ToString ("00") + ".DataField";
		}
		tmpStatsDataField.SetLocalizationKey (locKey);
		tmpStatsDataField.SetData (value.ToString ("F2"));
		return tmpStatsDataField;
	}
	/// <summary>
	/// Combines two stat sets into a new one without changing either: "high" fields keep the larger
	/// value, while totals and hit counters are added.
	/// </summary>
	public virtual ClassBoardExtraStats SumExtraStats (ClassBoardExtraStats currentExtraStats, ClassBoardExtraStats newExtraStats)
	{
		ClassBoardExtraStats tmpNewExtraStats = new ClassBoardExtraStats ();
		tmpNewExtraStats.highMultiplierRound = Mathf.Max (currentExtraStats.highMultiplierRound, newExtraStats.highMultiplierRound);
		tmpNewExtraStats.highPotWithMutiplier = Mathf.Max (currentExtraStats.highPotWithMutiplier, newExtraStats.highPotWithMutiplier);
		tmpNewExtraStats.highPotValueGatheredRound = Mathf.Max (currentExtraStats.highPotValueGatheredRound, newExtraStats.highPotValueGatheredRound);
		tmpNewExtraStats.highPotValue = Mathf.Max (currentExtraStats.highPotValue, newExtraStats.highPotValue);
		// guarda el valor del pozo más bajo solo si es menor al que hay y no tiene valor 0 
		// o si no tiene el valor que nos pasan es 0.
		if ((newExtraStats.lowPotValue < currentExtraStats.lowPotValue && newExtraStats.lowPotValue > 0) || currentExtraStats.lowPotValue == 0) {
			tmpNewExtraStats.lowPotValue = newExtraStats.lowPotValue;
		} else {
			tmpNewExtraStats.lowPotValue = currentExtraStats.lowPotValue;
		}
		tmpNewExtraStats.highRoundExtraBallsGained = Mathf.Max (currentExtraStats.highRoundExtraBallsGained, newExtraStats.highRoundExtraBallsGained);
		tmpNewExtraStats.highGameExtraBallsGained = Mathf.Max (currentExtraStats.highGameExtraBallsGained, newExtraStats.highGameExtraBallsGained);
		tmpNewExtraStats.highExtraRoundsGained = Mathf.Max (currentExtraStats.highExtraRoundsGained, newExtraStats.highExtraRoundsGained);
		tmpNewExtraStats.totalRoundsPlayed = currentExtraStats.totalRoundsPlayed + newExtraStats.totalRoundsPlayed;
		tmpNewExtraStats.totalExtraBallsGained = currentExtraStats.totalExtraBallsGained + newExtraStats.totalExtraBallsGained;
		tmpNewExtraStats.totalExtraRoundsGained = currentExtraStats.totalExtraRoundsGained + newExtraStats.totalExtraRoundsGained;
		tmpNewExtraStats.hittedCommon = currentExtraStats.hittedCommon + newExtraStats.hittedCommon;
		tmpNewExtraStats.hittedTarget = currentExtraStats.hittedTarget + newExtraStats.hittedTarget;
		tmpNewExtraStats.hittedMultiplier = currentExtraStats.hittedMultiplier + newExtraStats.hittedMultiplier;
		tmpNewExtraStats.hittedSpecial = currentExtraStats.hittedSpecial + newExtraStats.hittedSpecial;
		tmpNewExtraStats.hittedBonus = currentExtraStats.hittedBonus + newExtraStats.hittedBonus;
		tmpNewExtraStats.timesGameStarted = currentExtraStats.timesGameStarted + newExtraStats.timesGameStarted;
		tmpNewExtraStats.timesPlayedTilEnd = currentExtraStats.timesPlayedTilEnd + newExtraStats.timesPlayedTilEnd;
		tmpNewExtraStats.timesWin = currentExtraStats.timesWin + newExtraStats.timesWin;
		return tmpNewExtraStats;
	}
	public virtual void Main ()
	{
	}
}
