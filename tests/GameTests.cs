/*
 * Xunit tests that run the game through the stub engine and assert on what a player would see.
 * Play.Game builds a fresh game; the lambda passed to it seeds PlayerPrefs before the game starts.
 * After that, the tests move simulated time forward with Host.Run and Host.Frame. They then read
 * UI text and panels through Play.Text and Play.Shown, and find spawned copies by their "(Clone)"
 * names. Time.timeScale and GameManager.money are static, so the tests check them directly after
 * each action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Worked trace with 60 money: the first 50 buys 25 rounds and leaves "10". The second 50 is
    /// more than 10, so the stock stays at 25. The money panel then shows the balance and time
    /// stops (timeScale 0).
    /// </summary>
    [Fact]
    public void BuyPistolAmmoWithEnoughAndWithTooLittleMoney()
    {
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("Money", 60));
        ThirdPersonShooter shooter = game.thirdPersonShooter;
        game.BuyPistolAmmo(50);
        Assert.Equal("10", Play.Text("moneyText"));
        Assert.Equal("25/0", Play.Text("ammoText"));
        Assert.Equal(25, shooter.weapon1StockAmmo);

        game.BuyPistolAmmo(50);
        Assert.Equal(25, shooter.weapon1StockAmmo);
        Assert.True(Play.Shown("moneyPanel"));
        Assert.Equal("10", Play.Text("moneyPanelText"));
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// ParkingLvl 3 should turn on the first three of the four slots. ParkingBay2 = 2 should place
    /// a Van clone at the DropPoint of slot index 1 and mark it as the player's.
    /// </summary>
    [Fact]
    public void GameStartShowsMoneyParkingBaysSavedCarsAndTheFirstStoryPanel()
    {
        GameManager game = Play.Game(() =>
        {
            PlayerPrefs.SetInt("Money", 250);
            PlayerPrefs.SetInt("ParkingLvl", 3);
            PlayerPrefs.SetInt("ParkingBay2", 2);
        });
        Assert.Equal("250", Play.Text("moneyText"));
        Assert.Equal(new[] { true, true, true, false }, game.parkingSlot.Select(s => s.activeSelf));
        GameObject van = GameObject.Find("Van(Clone)");
        Assert.Equal(game.parkingSlot[1].transform.FindChild("DropPoint").position, van.transform.position);
        Assert.True(van.GetComponent<VehicleScript>().playersVehicle);
        Assert.True(game.startingHotrod.activeSelf);
        Assert.False(game.rivalAttacksOn);

        // The first story panel must still be hidden at 4.8 s and showing by 5.0 s. The two runs
        // bracket the moment it opens.
        Host.Run(4.8f);
        Assert.False(Play.Shown("storyMission1Panel"));
        Host.Run(0.2f);
        Assert.True(Play.Shown("storyMission1Panel") && Play.Shown("StoryText1"));
    }

    /// <summary>
    /// Story progress 1 with ParkingBay1 = 3 should put the Hotrod at franklinsCarPoint, spawn a
    /// Truck clone and hide the starting hotrod. Three seconds later, story text 2 replaces text 1.
    /// </summary>
    [Fact]
    public void StoryProgressStepsOpenTheirPanelsAndDropTheCar()
    {
        GameManager game = Play.Game(() => { PlayerPrefs.SetInt("StartingMissionsProgress", 1); PlayerPrefs.SetInt("ParkingBay1", 3); });
        GameObject hotrod = GameObject.Find("Hotrod(Clone)");
        Assert.Equal(game.franklinsCarPoint.transform.position, hotrod.transform.position);
        Assert.True(hotrod.GetComponent<VehicleScript>().playersVehicle);
        Assert.NotNull(GameObject.Find("Truck(Clone)"));
        Assert.False(game.startingHotrod.activeSelf);
        Host.Run(3);
        Assert.True(Play.Shown("StoryText2"));
        Assert.False(Play.Shown("StoryText1"));

        // A second Play.Game with progress 2 starts rival attacks with the timer between 480 and
        // 481. Two seconds later, story text 3 shows, and no Hotrod clone is in the new scene.
        game = Play.Game(() => PlayerPrefs.SetInt("StartingMissionsProgress", 2));
        Assert.True(game.rivalAttacksOn);
        Assert.InRange(game.rivalAttackTimer, 480, 481);
        Host.Run(2);
        Assert.True(Play.Shown("StoryText3"));
        Assert.Null(GameObject.Find("Hotrod(Clone)"));
    }

    /// <summary>
    /// With maxSpawn 2, the first police car appears between 0.9 and 1.1 s at spawn 0, and the next
    /// one 5 s later at spawn 1. Ticks at about 1, 6, 11, 16 and 21 s make five steps. So after
    /// 21.1 s the count is capped at 2 and currentSpawn has wrapped back to 0.
    /// </summary>
    [Fact]
    public void PoliceComeEveryFiveSecondsUpToMaxSpawnCyclingFiveSpawns()
    {
        GameManager game = Play.Game();
        game.maxSpawn = 2;
        Host.Run(0.9f);
        Assert.Empty(Host.FindAll("Police(Clone)"));
        Host.Run(0.2f);
        Assert.Equal(game.policeSpawn[0].position, Host.FindAll("Police(Clone)").Single().transform.position);
        Host.Run(5);
        Assert.Equal(game.policeSpawn[1].position, Host.FindAll("Police(Clone)")[1].transform.position);
        Host.Run(15);
        Assert.Equal(2, Host.FindAll("Police(Clone)").Length);
        Assert.Equal(0, game.currentSpawn);
    }

    /// <summary>
    /// 30000 money covers every purchase, so the money panel stays hidden. The expected balance is
    /// 30000 - 500 - 20000 = 9500: 500 for the five 100 purchases and 20000 for car 2. After the
    /// buys, health and armour should both read 500, and story progress should be 3.
    /// </summary>
    [Fact]
    public void ShopPurchasesGiveWhatTheyPromise()
    {
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("Money", 30000));
        game.BuyRifleAmmo(100);
        game.BuyGrenades(100);
        Assert.Equal(100, game.thirdPersonShooter.weapon2StockAmmo);
        Assert.Equal("5", Play.Text("grenadeText"));
        Assert.Equal(3, PlayerPrefs.GetInt("StartingMissionsProgress"));
        game.playerHealth.health = 20;
        game.BuyHealth(100);
        game.BuyArmour(100);
        Assert.Equal(500, game.playerHealth.health);
        Assert.Equal(500, game.playerHealth.armour);
        game.BuyParkingSlot(100);
        Assert.True(game.parkingSlot[1].activeSelf);
        game.BuyCar(2);
        GameObject van = GameObject.Find("Van(Clone)");
        Assert.Equal(game.showroomDropPoint.position, van.transform.position);
        Assert.True(van.GetComponent<VehicleScript>().playersVehicle);
        Assert.Equal(30000 - 500 - 20000, PlayerPrefs.GetInt("Money"));
        Assert.Equal("9500", Play.Text("moneyText"));
        Assert.False(Play.Shown("moneyPanel"));
    }

    /// <summary>
    /// 99 is one short of every 100 price, so no purchase may change stock, health, parking level,
    /// cars or saved data. Money stays 99, the money panel opens and time stops.
    /// </summary>
    [Fact]
    public void EveryPurchaseThatMoneyDoesNotCoverOpensTheMoneyPanel()
    {
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("Money", 99));
        game.BuyGrenades(100);
        game.BuyHealth(100);
        game.BuyArmour(100);
        game.BuyParkingSlot(100);
        game.BuyCar(1);
        game.SaveProgress(100);
        game.BuyRifleAmmo(100);
        Assert.Equal(0, game.thirdPersonShooter.grenadeStockAmmo + game.thirdPersonShooter.weapon2StockAmmo);
        Assert.Equal(100, game.playerHealth.health);
        Assert.Equal(1, game.parkingLevel);
        Assert.Null(GameObject.Find("Hotrod(Clone)"));
        Assert.False(PlayerPrefs.HasKey("Health"));
        Assert.Equal(99, GameManager.money);
        Assert.True(Play.Shown("moneyPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, PlayerPrefs.GetInt("StartingMissionsProgress"));
    }

    /// <summary>
    /// The Hotrod is moved into slot 0 and OnTriggerStay is sent to the slot, so the save records
    /// ParkingBay1 = 1 and leaves ParkingBay2 at 0. Saving for 200 out of 1000 leaves 800. The save
    /// should also move story progress from 1 to 2, with the rival timer near 300.
    /// </summary>
    [Fact]
    public void SaveProgressStoresTheGameAndMovesStoryOneToTwo()
    {
        GameManager game = Play.Game(() => { PlayerPrefs.SetInt("Money", 1000); PlayerPrefs.SetInt("StartingMissionsProgress", 1); });
        GameObject car = GameObject.Find("Hotrod(Clone)");
        car.transform.position = game.parkingSlot[0].transform.position;
        Play.Touch(game.parkingSlot[0], "OnTriggerStay", Play.Trigger(car));
        game.thirdPersonShooter.grenadeStockAmmo = 4;
        game.playerHealth.armour = 70;
        game.SaveProgress(200);
        Assert.Equal(new[] { 800, 100, 70, 1, 4, 1 }, new[] { "Money", "Health", "Armour", "ParkingLvl", "GrenadeAmmo", "ParkingBay1" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(0, PlayerPrefs.GetInt("ParkingBay2"));
        Assert.Equal(2, PlayerPrefs.GetInt("StartingMissionsProgress"));
        Assert.True(game.rivalAttacksOn);
        Assert.InRange(game.rivalAttackTimer, 300, 300.1f);
        Assert.Equal("Saving", Play.Text("savingText"));
        // The saving text should go "Saving", then "- Saved -" by 4 s, then be empty by 8 s. Story
        // text 3 appears at 2 s.
        Host.Run(2);
        Assert.True(Play.Shown("StoryText3"));
        Host.Run(2);
        Assert.Equal("- Saved -", Play.Text("savingText"));
        Host.Run(4);
        Assert.Equal("", Play.Text("savingText"));
    }

    /// <summary>
    /// A timer of 600.5 should fire on the next frame. That frame resets the timer into 0..180 and
    /// turns on exactly one of the three rival attacks, whose spawn1 places the first gang vehicle.
    /// </summary>
    [Fact]
    public void RivalAttackSendsTwoGangVehiclesThatLetTheirGangOutAtAStopZone()
    {
        GameManager game = Play.Game();
        game.rivalAttackTimer = 600.5f;
        Host.Frame();
        Assert.InRange(game.rivalAttackTimer, 0, 180);
        GameObject attack = new[] { game.rivalAttack1, game.rivalAttack2, game.rivalAttack3 }.Single(a => a.activeSelf);
        Host.Frame();
        Assert.True(Play.Shown("RivalPanel") && Play.Shown("GangPanel"));
        GameObject gangVehicle = GameObject.Find("GangVehicle(Clone)");
        Assert.Equal(attack.GetComponent<RivalGang1>().spawn1.position, gangVehicle.transform.position);
        // After 5 s a second gang vehicle exists and the rival panel has closed.
        Host.Run(5);
        Assert.Equal(2, Host.FindAll("GangVehicle(Clone)").Length);
        Assert.False(Play.Shown("RivalPanel"));

        GameObject driver = gangVehicle.GetComponent<GangVehicle>().driver;
        Assert.Same(gangVehicle.transform, driver.transform.parent);
        // The player is put at (7, 0, 7) so the test can check that reaching a StopZone reports
        // that spot to LastPlayerSighting.
        game.player.transform.position = new Vector3(7, 0, 7);
        Play.Touch(gangVehicle, "OnTriggerEnter", Scenes.Obj("StopZone", Vector3.zero, null, "StopZone").AddComponent<SphereCollider>().gameObject);
        Assert.Equal(new Vector3(7, 0, 7), Play.Get<DoneLastPlayerSighting>("LastPlayerSighting").position);
        // The gang must not appear by 3.9 s and must be out by 4.5 s. By then the driver, which
        // was parented to the vehicle, has been destroyed. Host.Errors must stay empty through all
        // of it.
        Host.Run(3.9f);
        Assert.Empty(Host.FindAll("Gang(Clone)"));
        Host.Run(0.6f);
        Assert.Equal(2, Host.FindAll("Gang(Clone)").Length);
        Assert.False(driver);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Escape is held for exactly one frame so the exit panel opens once; the key is released
    /// before the asserts.
    /// </summary>
    [Fact]
    public void PauseEscapeQuitAndRetry()
    {
        GameManager game = Play.Game();
        game.Pause();
        Assert.True(Play.Shown("pausePanel"));
        Assert.Equal(0, Time.timeScale);
        game.UnPause();
        Assert.False(Play.Shown("pausePanel"));
        Assert.Equal(1, Time.timeScale);

        Host.HoldKey("escape", true);
        Host.Frame();
        Host.HoldKey("escape", false);
        Assert.True(Play.Shown("exitPanel"));
        Assert.Equal(0, Time.timeScale);

        // LoadLevel only sets a pending level in the stub, so the Host.Frame call is needed before
        // loadedLevel changes. The old GameManager is gone after that, so Quit is called on the
        // new scene's instance.
        game.Retry();
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(game);
        Assert.False(Play.Shown("exitPanel"));
        Play.Get<GameManager>("GameManager").Quit();
        Host.Frame();
        Assert.Equal(0, Application.loadedLevel);
        Assert.NotNull(GameObject.Find("Title"));
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so each water hit is followed by Host.Frame
    /// before the test checks the result. A vehicle not tagged Player is destroyed with one splash
    /// and no game over.
    /// </summary>
    [Fact]
    public void PlayersVehicleInWaterEndsTheGameAndOtherVehiclesSink()
    {
        GameManager game = Play.Game();
        int ads = Play.Ads;
        GameObject water = Scenes.Obj("Water");
        water.AddComponent<WaterCollider>().waterSplashAudio = Host.Prefab(new GameObject("Splash"));
        GameObject other = Play.Spawn(game.vehicles[1], new Vector3(5, 0, 5));
        Play.Hit(water, other);
        Host.Frame();
        Assert.False(other);
        Assert.Single(Host.FindAll("Splash(Clone)"));
        Assert.False(GameManager.gameOver);

        // Once tagged Player, the hotrod should halve timeScale. The game over panel should open
        // between 4.9 and 5.1 s. Exactly one ad is counted, and no second ad follows a second
        // later.
        game.startingHotrod.tag = "Player";
        Play.Hit(water, game.startingHotrod);
        Host.Frame();
        Assert.Equal(0.5f, Time.timeScale);
        Host.Run(4.9f);
        Assert.False(Play.Shown("gameOverPanel"));
        Host.Run(0.2f);
        Assert.True(Play.Shown("gameOverPanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(ads + 1, Play.Ads);
        Host.Run(1);
        Assert.Equal(ads + 1, Play.Ads);
    }

    /// <summary>
    /// The stub Animator keeps the last state passed to Play in lastState, so the test can read
    /// which panel animation ran.
    /// </summary>
    [Fact]
    public void WeaponPanelPlaysItsAnimations()
    {
        GameManager game = Play.Game();
        game.WeaponPanelIn();
        Assert.Equal("WeaponPanelIn", game.weaponPanel.lastState);
        game.WeaponPanelOut();
        Assert.Equal("WeaponPanelOut", game.weaponPanel.lastState);
    }
}
