/*
 * Drives DifficultyPathManager with wins and losses and reads the path index it keeps in the
 * player's save data. Twenty wins reach HARD with value 1, a single loss does not step back, and
 * two losses in a row step back by one. Sixty more losses pin the index at 0 and EASY.
 */
using Xunit;

public class DifficultyPathTests
{
    [Fact]
    public void WinsClimbThePathAndLossesInARowStepBack() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        DifficultyPathManager path = Singleton<DifficultyPathManager>.SharedInstance();
        PlayerSaveData player = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData;
        Assert.Equal(DifficultyPathManager.Difficulty.EASY, path.GetDifficulty());

        for (int win = 0; win < 20; win++)
            path.IncrementDifficultyPath();
        Assert.Equal(DifficultyPathManager.Difficulty.HARD, path.GetDifficulty());
        Assert.Equal(1f, path.GetDifficultyValue());
        // The top index is kept so the step-backs below are measured from it.
        int top = player.difficultyPathIndex;

        path.IncrementLoseCount();
        Assert.Equal(top, player.difficultyPathIndex);
        path.IncrementDifficultyPath(); // a win ends the losing streak
        path.IncrementLoseCount();
        Assert.Equal(top, player.difficultyPathIndex);
        path.IncrementLoseCount();
        Assert.Equal(top - 1, player.difficultyPathIndex);
        // The flagged value must be at least the plain value at this point on the path.
        Assert.True(path.GetDifficultyValue(true) >= path.GetDifficultyValue());

        // Sixty losses are more than the index can fall, so it must stop at 0.
        for (int loss = 0; loss < 60; loss++)
            path.IncrementLoseCount();
        Assert.Equal(0, player.difficultyPathIndex);
        Assert.Equal(DifficultyPathManager.Difficulty.EASY, path.GetDifficulty());
    });
}
