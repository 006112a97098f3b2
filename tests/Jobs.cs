using UnityEngine;
using Xunit;

public class Jobs : Fresh
{
    [Fact]
    public void SplashAsksForTheGameAfterTwoSeconds()
    {
        Scenes.Load("Splash");
        for (int i = 0; i < 95; i++) Host.Frame();
        Assert.Null(Application.levelToLoad);
        for (int i = 0; i < 10; i++) Host.Frame();
        Assert.Equal("Game", Application.levelToLoad);
    }
}
