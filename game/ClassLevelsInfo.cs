/// <summary>
/// Serializable per-level record of lock state, board indexes and board unlock flags.
/// </summary>
[System.Serializable]
public class ClassLevelsInfo
{
public bool comingSoon;
public bool levelUnlocked;

public bool bonusLevel;
public int[] boardIndex;
public bool[] boardUnlocked;

	public ClassLevelsInfo ()
	{
		comingSoon = true; //..ever begins as true
	}
}
