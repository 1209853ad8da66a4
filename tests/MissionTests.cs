/*
 * Exercises the open-world missions and street races inside the main game scene. A mission is
 * picked by touching its trigger object, which opens a dialog, and StartSelectedMission begins it
 * on the next frame. The tests then move the van, player or car to drive each mission's stages,
 * success and failure. Each ending is checked against the finish or game-over panel, the paused
 * time scale and the per-mission best time in PlayerPrefs. Reset is also checked to return a
 * mission to an inactive state that can be chosen again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    /// <summary>The player walks into the mission's trigger and accepts it; the mission starts on the next frame.</summary>
    static GameObject Choose(string mission)
    {
        GameManager game = Play.Get<GameManager>("GameManager");
        Play.Touch(game.player, "OnTriggerEnter", GameObject.Find(mission));
        Play.Get<MissionManager>("MissionManager").StartSelectedMission();
        Host.Frame();
        // Single throws unless exactly one entry in missions has the given name, so a misspelt
        // mission fails the test here.
        return Play.Get<MissionManager>("MissionManager").missions.Single(m => m.name == mission);
    }

    /// <summary>The player drives the starting hotrod, which carries RaceCarScript while driven.</summary>
    static GameObject Drive()
    {
        GameManager game = Play.Game();
        // The static vehicle is pointed at the starting hotrod before EnterVehicle is called, and
        // the hotrod is returned so races can be driven with it.
        GameManager.vehicle = game.startingHotrod;
        game.EnterVehicle();
        Host.Frame();
        return game.startingHotrod;
    }

    static void Pass(GameObject car, string waypoint)
    {
        // Simulates the car entering a race waypoint or finish trigger found by name.
        Play.Touch(car, "OnTriggerEnter", GameObject.Find(waypoint));
    }

    [Fact]
    public void ChoosingAMissionOpensTheDialogAndAcceptingStartsIt()
    {
        GameObject car = Drive();
        // Driving into Race2 records it as the selected mission and opens the dialog; accepting
        // hides the dialog and stores Race2 as the car's current race.
        Play.Touch(car, "OnTriggerEnter", GameObject.Find("Race2"));
        Assert.True(Play.Shown("MissionDialog"));
        Assert.Equal("Race2", MissionManager.currentSelectdMission);
        Play.Get<MissionManager>("MissionManager").StartSelectedMission();
        Host.Frame();
        Assert.False(Play.Shown("MissionDialog"));
        Assert.Equal("Carpark Race", Play.Text("missionHeader"));
        Assert.Equal("Race2", car.GetComponent<RaceCarScript>().currentRace);
        Assert.False(Play.Get<MissionManager>("MissionManager").missions[0].activeSelf);
    }

    [Fact]
    public void MissionOneWhiteVanManRunsThroughItsStagesToCompletion()
    {
        // Seeding Mission1Best with 300 seconds makes the header show Best: 05:00, as 300 s is
        // five minutes in mm:ss.
        Play.Game(() => PlayerPrefs.SetFloat("Mission1Best", 300));
        GameObject mission = Choose("Mission1");
        Mission1 m = mission.GetComponent<Mission1>();
        Host.Frame();
        Assert.Equal("White Van Man", Play.Text("missionHeader"));
        Assert.Equal("Follow the Van", Play.Text("missionText"));
        Assert.True(m.waypoint1.activeSelf);
        Assert.Equal(35, Scenes.UI<UnityEngine.UI.Slider>("distanceSlider").value, 3);
        Assert.Equal(new Color(0, 1, 0), Scenes.UI<UnityEngine.UI.Image>("slider").color);
        Assert.Equal("Best: 05:00", Play.Text("bestTime"));

        GameObject player = m.player;
        // The van reaching waypoint1 changes the instruction; only the player reaching it moves
        // the stage on to waypoint2 and hides the distance fill.
        Play.Touch(m.waypoint1, "OnTriggerEnter", m.yellowVan.gameObject);
        Host.Frame();
        Assert.Equal("Stop in the zone & get out of car", Play.Text("missionText"));
        Play.Touch(m.waypoint1, "OnTriggerEnter", player);
        Host.Frame();
        Assert.True(m.waypoint2.activeSelf && !m.waypoint1.activeSelf);
        Assert.False(Scenes.UI<UnityEngine.UI.Image>("slider").enabled);
        Play.Touch(m.waypoint2, "OnTriggerEnter", player);
        Host.Frame();
        Assert.Equal("Take out the soldiers", Play.Text("missionText"));
        // Each soldier takes 100 damage; the text changes only after two frames.
        foreach (GameObject soldier in new[] { m.soldier1, m.soldier2, m.soldier3, m.soldier4 }) soldier.GetComponent<DoneEnemyHealth>().Damage(Vector3.zero, Vector3.zero, 100);
        Host.Frame();
        Host.Frame();
        Assert.Equal("Get the van and drive out of there!", Play.Text("missionText"));
        Assert.True(m.waypoint3.activeSelf);
        Play.Touch(m.waypoint3, "OnTriggerEnter", player);
        Host.Run(1);
        Assert.Equal("Mission 1 Complete", Play.Text("missionCompleteHeader"));
        Assert.True(Play.Shown("missionFinishPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Best Mission Time: 00:00", Play.Text("endBestTime"));
        // Finishing almost at once stores a best under one second, replacing the seeded 300.
        Assert.InRange(PlayerPrefs.GetFloat("Mission1Best"), 0, 1);

        m.yellowVan.position = new Vector3(9, 9, 9);
        m.yellowVan.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().progressNum = 4;
        // Reset puts the van back at (0, 0, 40), clears its tracker progress from 4 to 0 and
        // deactivates the mission object.
        m.Reset();
        Assert.Equal(0, m.yellowVan.GetComponent<UnityStandardAssets.Utility.WaypointProgressTracker>().progressNum);
        Assert.False(mission.activeSelf);
        Assert.Equal(new Vector3(0, 0, 40), m.yellowVan.position);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionOneFailsWhenTooCloseOrLostWithoutTouchingTheBest()
    {
        Play.Game();
        Mission1 m = Choose("Mission1").GetComponent<Mission1>();
        int ads = Play.Ads;
        // The van is moved to z = -30 for the too-close failure, and to z = 200 in the second run
        // for the lost failure.
        m.yellowVan.position = new Vector3(0, 0, -30);
        Host.Frame();
        Host.Frame();
        Assert.Equal("Mission Failed", Play.Text("missionCompleteHeader"));
        Assert.Equal("You got too close and spooked the driver!", Play.Text("missionCompleteText"));
        Assert.Equal(ads + 1, Play.Ads);

        Play.Game(() => PlayerPrefs.SetFloat("Mission1Best", 5));
        m = Choose("Mission1").GetComponent<Mission1>();
        m.yellowVan.position = new Vector3(0, 0, 200);
        Host.Frame();
        Host.Frame();
        Assert.Equal("You lost him. Try and keep up!", Play.Text("missionCompleteText"));
        // A failed run leaves the stored best of 5 untouched.
        Assert.Equal(5, PlayerPrefs.GetFloat("Mission1Best"));
    }

    [Fact]
    public void MissionsTwoAndThreeTimeTheSurvivalAndShowTheBestOnDeath()
    {
        Play.Game();
        Mission2 m2 = Choose("Mission2").GetComponent<Mission2>();
        Assert.Equal("Cops Most Wanted", Play.Text("missionHeader"));
        // With no stored best the header shows --:-- instead of a time.
        Assert.Equal("Best: --:--", Play.Text("bestTime"));
        Host.Run(2);
        Assert.Equal("00:02", Play.Text("time"));
        // Moving the player makes Mission2's last sighting follow the same position one frame
        // later.
        Play.Get<GameManager>("GameManager").player.transform.position = new Vector3(3, 0, 3);
        Host.Frame();
        Assert.Equal(new Vector3(3, 0, 3), m2.lastPlayerSighting.position);
        // Health below zero ends the survival mission and reports the 2 seconds lasted as both
        // result and best.
        m2.GetComponent<Mission2>().player.GetComponent<DonePlayerHealth>().health = -1;
        Host.Frame();
        Assert.Equal("You Lasted: 00:02", Play.Text("missionCompleteText"));
        Assert.Equal("Best Time: 00:02", Play.Text("endBestTime"));
        Assert.True(Play.Shown("gameOverPanel"));
        m2.Reset();
        Assert.False(m2.gameObject.activeSelf);
        Assert.Equal(0, m2.timer);

        float best = PlayerPrefs.GetFloat("Mission2Best");
        // The Mission2 best is read out and passed into the next game setup so the stored value
        // carries over.
        Play.Game(() => PlayerPrefs.SetFloat("Mission2Best", best));
        Mission3 m3 = Choose("Mission3").GetComponent<Mission3>();
        Assert.Equal("Best: 00:02", Play.Text("bestTime"));
        Host.Run(1);
        CanvasGroup panel = Scenes.UI<GameObject>("gameOverPanel").GetComponent<CanvasGroup>();
        // The panel alpha is zeroed first so the jump back to 1 proves the death handler restored
        // it.
        panel.alpha = 0;
        m3.player.GetComponent<DonePlayerHealth>().health = -1;
        Host.Frame();
        Assert.Equal(1, panel.alpha);
        Assert.Equal("You Lasted: 00:01", Play.Text("missionCompleteText"));
        // A 1-second survival keeps the earlier 00:02 best.
        Assert.Equal("Best Time: 00:02", Play.Text("endBestTime"));
        Assert.Equal("Mission Over", Play.Text("missionCompleteHeader"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void RaceOneCountsDownAddsTimePerWaypointAndFinishesWithTheBest()
    {
        GameObject car = Drive();
        GameObject race = Choose("Race1");
        Assert.Equal("Street Race 1", Play.Text("missionHeader"));
        for (int i = 0; i < 13; i++) Pass(car, "Race1Waypoint" + i);
        // The static counter falls from 13 to 0 as each waypoint is passed, and the timer ends
        // between 79.9 and 80 seconds, with one waypoint sound spawned per pass.
        Assert.Equal(0, Race1.waypointCount);
        Assert.InRange(Race1.timer, 79.9f, 80);
        Assert.Equal(13, Host.FindAll("WaypointSound(Clone)").Length);
        Host.Run(2);
        CanvasGroup panel = Scenes.UI<GameObject>("missionFinishPanel").GetComponent<CanvasGroup>();
        panel.alpha = 0;
        Pass(car, "Race1Finish");
        Host.Frame();
        Assert.Equal("Finished", Play.Text("missionCompleteHeader"));
        Assert.Equal("Race Time: 00:02", Play.Text("missionCompleteText"));
        Assert.Equal("Best: 00:02", Play.Text("endBestTime"));
        Assert.True(Play.Shown("missionFinishPanel"));
        Assert.Equal(1, panel.alpha);
        // Reset deactivates the race and turns its waypoint and finish triggers back on, so
        // choosing Race1 again restores a count of 13 and a race time near zero.
        race.GetComponent<Race1>().Reset();
        Assert.False(race.activeSelf);
        Assert.True(race.transform.FindChild("Race1Waypoint0").gameObject.activeSelf && race.transform.FindChild("Race1Finish").gameObject.activeSelf);

        Choose("Race1");
        Assert.Equal(13, Race1.waypointCount);
        Assert.InRange(race.GetComponent<Race1>().raceTime, 0, 0.1f);
        panel.alpha = 0;
        // 35 seconds with no waypoints runs the countdown out.
        Host.Run(30 + 5);
        Assert.Equal("Time Up. To Slow!", Play.Text("missionCompleteHeader"));
        Assert.Equal(1, panel.alpha, 1);
    }

    [Fact]
    public void RacesFinishedWithWaypointsLeftFailAndTimeRunsOut()
    {
        GameObject car = Drive();
        PlayerPrefs.SetFloat("Race3Best", 30);
        Race3 race3 = Choose("Race3").GetComponent<Race3>();
        Pass(car, "Race3Waypoint0");
        Host.Run(1);
        // Crossing the finish with waypoints left fails the race and leaves the stored best of 30
        // as it was.
        Pass(car, "Race3Finish");
        Host.Frame();
        Assert.Equal("Failed Race", Play.Text("missionCompleteHeader"));
        Assert.Equal("Did not get all waypoints!", Play.Text("missionCompleteText"));
        Assert.Equal("Best: 00:30", Play.Text("endBestTime"));
        Assert.Equal(30, PlayerPrefs.GetFloat("Race3Best"));
        race3.Reset();
        Choose("Race3");
        // After Reset and a new choice, Race3's counter is 12 while Race4's below is 13.
        Assert.Equal(12, Race3.waypointCount);
        Assert.InRange(race3.raceTime, 0, 0.1f);

        car = Drive();
        int ads = Play.Ads;
        Race4 race4 = Choose("Race4").GetComponent<Race4>();
        Assert.Equal("Street Race 4", Play.Text("missionHeader"));
        Pass(car, "Race4Waypoint0");
        // Race4 still runs at 14.9 seconds and is out of time by 15.1, showing 00:00, pausing time
        // and counting one advert.
        Host.Run(14.9f);
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal("00:00", Play.Text("time"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Time Up. To Slow!", Play.Text("missionCompleteHeader"));
        Assert.Equal(ads + 1, Play.Ads);
        race4.Reset();
        Choose("Race4");
        Assert.Equal(13, Race4.waypointCount);
        Assert.InRange(race4.raceTime, 0, 0.1f);
    }

    [Fact]
    public void RaceTwoTimesTheClimbAndKeepsOnlyABetterBest()
    {
        GameObject car = Drive();
        PlayerPrefs.SetFloat("Race2Best", 30);
        Choose("Race2");
        // A 31-second run keeps the better stored 30, while a 1-second run against a stored 60
        // replaces it.
        Host.Run(31);
        Pass(car, "Race2Finish");
        Host.Frame();
        Assert.Equal("Race Time: 00:31", Play.Text("missionCompleteText"));
        Assert.Equal("Best: 00:30", Play.Text("endBestTime"));
        Assert.Equal(0, Time.timeScale);

        car = Drive();
        PlayerPrefs.SetFloat("Race2Best", 60);
        Choose("Race2");
        Host.Run(1);
        Pass(car, "Race2Finish");
        Host.Frame();
        Assert.Equal("Best: 00:01", Play.Text("endBestTime"));
    }
}
