/*
 * Covers the title scene. First run stores default preferences, and saved money and quality are
 * kept. The graphics buttons store a level and disable only the chosen button. The panel buttons
 * play their animator states, and Play loads the game scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    [Fact]
    public void FirstRunStoresDefaultsShowsMoneyAndAppliesQuality()
    {
        // The quality is set to 2 first, so the drop to 0 shows the title applied the stored
        // default.
        QualitySettings.SetQualityLevel(2);
        Play.Level(0);
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.True(PlayerPrefs.HasKey("ThiefLevel") && PlayerPrefs.HasKey("GraphicLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("GraphicLevel"));
        Assert.Equal("100", Play.Text("moneyText"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Scenes.UI<Button>("GraphicLow").interactable);
    }

    [Fact]
    public void SavedMoneyAndQualityAreKept()
    {
        // Saved money of 5000 and graphics level 3 are shown and applied, disabling High and
        // re-enabling Low.
        Play.Level(0, () => { PlayerPrefs.SetInt("Money", 5000); PlayerPrefs.SetInt("GraphicLevel", 3); });
        Assert.Equal("5000", Play.Text("moneyText"));
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.False(Scenes.UI<Button>("GraphicHigh").interactable);
        Assert.True(Scenes.UI<Button>("GraphicLow").interactable);
    }

    [Fact]
    public void GraphicsButtonsApplyStoreAndLeaveOnlyTheChosenDisabled()
    {
        Play.Level(0);
        Title title = Play.Get<Title>("Title");
        title.GraphicsHigh();
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(3, PlayerPrefs.GetInt("GraphicLevel"));
        // Medium applies quality level 1; each choice disables only its own button.
        title.GraphicsMed();
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { true, false, true }, new[] { "GraphicLow", "GraphicMed", "GraphicHigh" }.Select(b => Scenes.UI<Button>(b).interactable));
        title.GraphicsLow();
        Assert.Equal(0, PlayerPrefs.GetInt("GraphicLevel"));
        Assert.Equal(new[] { false, true, true }, new[] { "GraphicLow", "GraphicMed", "GraphicHigh" }.Select(b => Scenes.UI<Button>(b).interactable));

        title.GraphicsIn();
        // The panel's animator records the last state played, which is checked after each button.
        Assert.Equal("GraphicsIn", Play.Get<Animator>("GraphicsPanel").lastState);
        title.GraphicsOut();
        Assert.Equal("GraphicsOut", Play.Get<Animator>("GraphicsPanel").lastState);
        title.MissionsIn();
        Assert.Equal("MissionsIn", Play.Get<Animator>("MissionsPanel").lastState);
        title.MissionsOut();
        Assert.Equal("MissionsOut", Play.Get<Animator>("MissionsPanel").lastState);
    }

    [Fact]
    public void PlayLoadsTheGame()
    {
        Play.Level(0);
        Play.Get<Title>("Title").Play();
        Host.Frame();
        // After one frame level 1 is loaded, the title object is gone and a GameManager exists.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(GameObject.Find("Title"));
        Assert.NotNull(GameObject.Find("GameManager"));
    }
}
