using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
    [Fact]
    public void PreloaderSetsFirstLaunchDefaults()
    {
        Engine.Reset();
        Engine.RegisterScene("MainMenu_2", () => { });
        new GameObject("Preloader").AddComponent<Preloader>();
        Engine.Step(2);
        Assert.Equal("Player", PlayerPrefs.GetString("Nickname"));
        Assert.Equal(1, PlayerPrefs.GetInt("Cases"));
        Assert.Equal(1, PlayerPrefs.GetInt("IsUpdate_5"));
        Assert.Equal("MainMenu_2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
