using UnityEngine;

/// <summary>
/// The player's difficulty path in the league. Every win moves one step up the path, every
/// LOSSES_PER_STEP_BACK losses in a row move one step back. The step is kept in the save data
/// (PlayerSaveData.difficultyPathIndex and difficultyPathLoseCounter) and turned into a difficulty
/// value between 0 and 1.
/// </summary>
public class DifficultyPathManager : Singleton<DifficultyPathManager>
{
	public enum Difficulty
	{
		NONE,
		EASY,
		MEDIUM,
		HARD
	}

	private const float DIFFICULTY_START		= 0.3f;	// value at step 0
	private const int DIFFICULTY_STEPS_MAX		= 14;	// the step that reaches 1
	private const float ARCH_ENEMY_BONUS		= 0.15f;
	private const float MIN_SCORE_MODIFIER		= 0.4f;	// an opponent reaches at least 40 % of the level's score
	private const int LOSSES_PER_STEP_BACK		= 2;

	private const float MEDIUM_FROM				= 0.45f;
	private const float HARD_FROM				= 0.75f;

	private PlayerSaveData GetPlayerSaveData()
	{
		return Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
	}

	/// <summary>
	/// 0 is the easiest, 1 the hardest. The arch enemy plays a bit harder than the others.
	/// </summary>
	public float GetDifficultyValue(bool isArchEnemy = false)
	{
		float value = DIFFICULTY_START + (1f - DIFFICULTY_START) * GetPlayerSaveData().difficultyPathIndex / DIFFICULTY_STEPS_MAX;
		if (isArchEnemy)
		{
			value += ARCH_ENEMY_BONUS;
		}
		return Mathf.Clamp01(value);
	}

	public Difficulty GetDifficulty()
	{
		float value = GetDifficultyValue();
		if (value >= HARD_FROM)
		{
			return Difficulty.HARD;
		}
		if (value >= MEDIUM_FROM)
		{
			return Difficulty.MEDIUM;
		}
		return Difficulty.EASY;
	}

	/// <summary>
	/// Share of the level's score an opponent reaches at difficulty 0; difficulty 1 reaches all of it.
	/// </summary>
	public float GetMinScoreModifier()
	{
		return MIN_SCORE_MODIFIER;
	}

	/// <summary>
	/// League points the arch enemy gains in a level it does not play against the player.
	/// </summary>
	public int GetArchenemyScoreWeight(int levelScoreMax)
	{
		return Mathf.RoundToInt(levelScoreMax * GetScorePercentage(true));
	}

	/// <summary>
	/// League points for count other rivals, each between the minimum share and the share of a
	/// normal opponent at the current difficulty.
	/// </summary>
	public int[] GetNormalOpponentWeightArray(int count, int levelScoreMax)
	{
		int[] weights = new int[Mathf.Max(count, 0)];
		float maxPercentage = GetScorePercentage(false);
		for (int i = 0; i < weights.Length; i++)
		{
			weights[i] = Mathf.RoundToInt(levelScoreMax * Random.Range(MIN_SCORE_MODIFIER, maxPercentage));
		}
		return weights;
	}

	/// <summary>
	/// After a won match: one step up to the last one, and the losing streak ends.
	/// </summary>
	public void IncrementDifficultyPath()
	{
		PlayerSaveData playerSaveData = GetPlayerSaveData();
		playerSaveData.difficultyPathIndex = Mathf.Min(playerSaveData.difficultyPathIndex + 1, DIFFICULTY_STEPS_MAX);
		playerSaveData.difficultyPathLoseCounter = 0;
	}

	/// <summary>
	/// After a lost match: every LOSSES_PER_STEP_BACK losses in a row go one step back, never below 0.
	/// </summary>
	public void IncrementLoseCount()
	{
		PlayerSaveData playerSaveData = GetPlayerSaveData();
		playerSaveData.difficultyPathLoseCounter++;
		if (playerSaveData.difficultyPathLoseCounter >= LOSSES_PER_STEP_BACK)
		{
			playerSaveData.difficultyPathLoseCounter = 0;
			playerSaveData.difficultyPathIndex = Mathf.Max(playerSaveData.difficultyPathIndex - 1, 0);
		}
	}

	// Same mapping as LeagueManager uses for the current opponent.
	private float GetScorePercentage(bool isArchEnemy)
	{
		return (1f - MIN_SCORE_MODIFIER) * GetDifficultyValue(isArchEnemy) + MIN_SCORE_MODIFIER;
	}
}
