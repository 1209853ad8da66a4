/*
 * Drives the two standalone level scenes through the Play, Scenes and Host helpers. Each test
 * loads a scene, fetches its manager by object name, and pushes positions or contacts. It then
 * advances frames or seconds and reads UI text, colours and panels. Level one is a distance-judged
 * van chase; level two is a timed waypoint race. Each game over is expected to add exactly one
 * advert.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelOneFollowsTheVanToItsEndAndShowsTheHotelCamera()
    {
        Play.Scene(Scenes.Level1);
        Level1Manager level = Play.Get<Level1Manager>("Level1Manager");
        // At load the distance slider sits at 50 and its fill is green, the in-range state.
        Assert.Equal(50, Scenes.UI<UnityEngine.UI.Slider>("distanceSlider").value);
        Assert.Equal(new Color(0, 1, 0), Scenes.UI<UnityEngine.UI.Image>("slider").color);
        level.InVanTrigger();
        Assert.Equal("Stay close but not too close", Play.Text("mission1"));
        // Colliding the van with VanEnd ends the chase; one frame later the parking text and arrow
        // show and VanEnd is destroyed.
        Play.Hit(level.yellowVan.gameObject, GameObject.Find("VanEnd"));
        Host.Frame();
        Assert.Equal("Park the van at the area shown and enter the shipping yard.", Play.Text("mission1"));
        Assert.True(Play.Shown("ParkArrow"));
        Assert.Null(GameObject.Find("VanEnd"));
        // The hotel camera is on 6.8 seconds later and gone by 7.0, along with the van.
        Host.Run(6.8f);
        Assert.True(level.cameraHotel);
        Host.Run(0.2f);
        Assert.False(level.cameraHotel);
        Assert.False(level.yellowVan);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelOneFailsTooCloseOrTooFarWithOneAdvert()
    {
        Play.Scene(Scenes.Level1);
        Level1Manager level = Play.Get<Level1Manager>("Level1Manager");
        int ads = Play.Ads;
        // At z = -110 the fill turns red; at -20 the too-close failure follows within a second and
        // pauses time, while -130 in a fresh load gives the lost failure.
        level.player.position = new Vector3(0, 0, -110);
        Host.Frame();
        Assert.Equal(new Color(1, 0, 0), Scenes.UI<UnityEngine.UI.Image>("slider").color);
        level.player.position = new Vector3(0, 0, -20);
        Host.Run(1);
        Assert.Equal("You got too close and spooked the driver!", Play.Text("gameOverReason"));
        Assert.True(Play.Shown("gameOverPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(ads + 1, Play.Ads);

        Play.Scene(Scenes.Level1);
        Play.Get<Level1Manager>("Level1Manager").player.position = new Vector3(0, 0, -130);
        Host.Frame();
        Assert.Equal("You lost him. Try and keep up!", Play.Text("gameOverReason"));
    }

    static GameObject Car()
    {
        return Play.Get<Level2Manager>("Level2Manager").greyCar.gameObject;
    }

    [Fact]
    public void LevelTwoRaceThroughThirteenWaypointsEarnsTheReward()
    {
        Play.Scene(Scenes.Level2);
        // Money is seeded at 100, so the finish reward of 2000 reads back as 2100.
        PlayerPrefs.SetInt("Money", 100);
        Host.Run(2.1f);
        Assert.False(Play.Get<Level2Manager>("Level2Manager").cameraHotel);
        Assert.Equal("00:17", Play.Text("raceTime"));
        // Touching RaceWaypoint0 to RaceWaypoint12 brings the static count to 13.
        for (int i = 0; i < 13; i++) Play.Touch(Car(), "OnTriggerEnter", GameObject.Find("RaceWaypoint" + i));
        Assert.Equal(13, Level2Manager.wayPointCount);
        Host.Frame();
        Assert.Equal("01:22", Play.Text("raceTime"));
        Play.Touch(Car(), "OnTriggerEnter", GameObject.Find("EndFlag"));
        Host.Run(1);
        Assert.Equal("Mission Complete", Play.Text("mission1"));
        Assert.True(Play.Shown("missionCompletePanel"));
        Assert.Equal(2100, PlayerPrefs.GetInt("Money"));
        Assert.Null(GameObject.Find("RaceWaypoint0"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelTwoFailsWithWaypointsMissedOrOutOfTime()
    {
        Play.Scene(Scenes.Level2);
        // One waypoint then the flag fails the race with Money left at 0; a fresh load left alone
        // for 20 seconds fails on time instead.
        Play.Touch(Car(), "OnTriggerEnter", GameObject.Find("RaceWaypoint0"));
        Play.Touch(Car(), "OnTriggerEnter", GameObject.Find("EndFlag"));
        Host.Frame();
        Assert.Equal("Did not get all waypoints. Try Again!", Play.Text("gameOverReason"));
        Assert.True(Play.Shown("gameOverPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));

        Play.Scene(Scenes.Level2);
        Assert.False(Play.Shown("gameOverPanel"));
        int ads = Play.Ads;
        Host.Run(20);
        Assert.Equal("Out of time. Must go faster", Play.Text("gameOverReason"));
        Assert.Equal(ads + 1, Play.Ads);
    }
}
