/// <summary>
/// Serializable records of one board's results. ClassBoardExtraStats holds integer counters and
/// highs, either all zero or copied field by field from another instance. ClassBoardsInfo adds the
/// board's stars, level name, low/high ranges for score, balls used and percent, and one
/// extra-stats instance.
/// </summary>
[System.Serializable]
public class ClassBoardExtraStats
{
public int highMultiplierRound;
public int highPotWithMutiplier;
public int highPotValueGatheredRound;
public int lowPotValue;
public int highPotValue;
public int highRoundExtraBallsGained;
public int highGameExtraBallsGained;
public int totalExtraBallsGained;
public int totalRoundsPlayed;
public int totalExtraRoundsGained;
public int highExtraRoundsGained;
public int hittedCommon;
public int hittedTarget;
public int hittedMultiplier;
public int hittedSpecial;
public int hittedBonus;
public int timesGameStarted;
public int timesPlayedTilEnd;
public int timesWin;
	
	/// <summary>
	/// Sets every counter to zero explicitly, which matches the C# default for int fields.
	/// </summary>
	public ClassBoardExtraStats ()
	{
		highMultiplierRound = 0;
		highPotWithMutiplier = 0;
		highPotValueGatheredRound = 0;
		lowPotValue = 0;
		highPotValue = 0;
		highRoundExtraBallsGained = 0;
		highGameExtraBallsGained = 0;
		totalExtraBallsGained = 0;
		totalRoundsPlayed = 0;
		totalExtraRoundsGained = 0;
		highExtraRoundsGained = 0;
		hittedCommon = 0;
		hittedTarget = 0;
		hittedMultiplier = 0;
		hittedSpecial = 0;
		hittedBonus = 0;
		timesGameStarted = 0;
		timesPlayedTilEnd = 0;
		timesWin = 0;
	}	
	
	//..create new object from another
	public ClassBoardExtraStats (ClassBoardExtraStats val)
	{
		// Every field is an int, so the copy shares no state with val and later changes to either
		// leave the other unchanged; a null val throws at this first read.
		highMultiplierRound = val.highMultiplierRound;
		highPotWithMutiplier = val.highPotWithMutiplier;
		highPotValueGatheredRound = val.highPotValueGatheredRound;
		lowPotValue = val.lowPotValue;
		highPotValue = val.highPotValue;
		highRoundExtraBallsGained = val.highRoundExtraBallsGained;
		highGameExtraBallsGained = val.highGameExtraBallsGained;
		totalExtraBallsGained = val.totalExtraBallsGained;
		totalRoundsPlayed = val.totalRoundsPlayed;
		totalExtraRoundsGained = val.totalExtraRoundsGained;
		highExtraRoundsGained = val.highExtraRoundsGained;
		hittedCommon = val.hittedCommon;
		hittedTarget = val.hittedTarget;
		hittedMultiplier = val.hittedMultiplier;
		hittedSpecial = val.hittedSpecial;
		hittedBonus = val.hittedBonus;
		timesGameStarted = val.timesGameStarted;		
		timesPlayedTilEnd = val.timesPlayedTilEnd;		
		timesWin = val.timesWin;
	}
}

[System.Serializable]
public class ClassBoardsInfo
{ 
public int stars;
public string levelName;
public int lowScore;
public int highScore;
public int lowBallsUsed;
public int highBallsUsed;
public int lowPercent;
public int highPercent;
/// <summary>
/// Has no initializer here, so it is null unless assigned.
/// </summary>
public ClassBoardExtraStats boardExtraStats;

public bool isTutorial;
}
