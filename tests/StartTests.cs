using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheStartReachesTheMenuScene() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        Assert.Equal("MenuScene", Application.loadedLevelName);
        Assert.True(AppInitialization.GetIsInitialized());
    });
}
