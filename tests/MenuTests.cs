using EnergySuite;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void M1_FirstStartSeedsOnceAndShowsOnboarding()
    {
        Assert.True(GameObject.Find("OnBoarding").activeSelf);
        Assert.Equal(5, EnergySuiteManager.GetAmount(TimeValue.Life));
        Assert.Equal((10, 50), (Diamonds, Coins));
        Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("LevelsCompleted"), PlayerPrefs.GetInt("IsGlassesPurchased"), PlayerPrefs.GetInt("AddedTimeTotal")));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Contains("Diamonds \"10\"", GameHost.Show("TopBar"));
        EnergySuiteManager.Use(TimeValue.Life, 1);
        GameHost.Load(1);
        Assert.Null(GameObject.Find("OnBoarding"));
        Assert.Equal(4, EnergySuiteManager.GetAmount(TimeValue.Life));
    }
}
