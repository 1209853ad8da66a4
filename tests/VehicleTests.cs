/*
 * Exercises the game's vehicle flow through xUnit facts. Each test builds a fresh game with
 * Play.Game, sometimes seeding PlayerPrefs first, then calls GameManager's enter, exit, sell and
 * defuse methods or fakes trigger contacts with Play.Touch. Host.Frame advances one frame and
 * Host.Run advances the given seconds, so assertions after them see Update-driven results such as
 * timers and destroyed objects. The static GameManager.vehicle carries the chosen car into
 * EnterVehicle, so tests set it, or let a trigger set it, before entering.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class VehicleTests
{
    [Fact]
    public void EnterAndExitTheStartingHotrod()
    {
        GameManager game = Play.Game();
        GameObject car = game.startingHotrod;
        GameObject player = game.player;
        Play.Touch(player, "OnTriggerStay", Play.Trigger(car));
        Assert.True(Play.Shown("EnterVehicleButton"));
        // The trigger stay alone records the car in the static GameManager.vehicle, which
        // EnterVehicle then uses.
        Assert.Same(car, GameManager.vehicle);

        game.EnterVehicle();
        Host.Frame();
        Assert.True(GameManager.inVehicle);
        // Entering moves the player to y = -10, turns off both control scripts and clears the tag,
        // so the car can carry the Player tag instead, as checked below.
        Assert.Equal(-10, player.transform.position.y);
        Assert.False(player.GetComponent<ThirdPersonShooter>().enabled || player.GetComponent<ThirdPersonUserControl>().enabled);
        Assert.Equal("Untagged", player.tag);
        // Find relies on the spawned clone's name; if no driver exists, the parent check below
        // throws.
        GameObject driver = GameObject.Find("Driver(Clone)");
        Assert.Same(car.transform, driver.transform.parent);
        Assert.False(game.playerCamera.activeSelf);
        Assert.True(game.vehicleCamera.activeSelf && Play.Shown("vehicleControls") && Play.Shown("vehicleCamButton"));
        Assert.False(Play.Shown("playerControls"));
        RCCCarCamera carCamera = game.vehicleCamera.GetComponent<RCCCarCamera>();
        // 6.5 is the distance expected for the starting hotrod; the other kinds are checked in the
        // next test.
        Assert.Equal(6.5f, carCamera.distance);
        Assert.Same(car.transform.FindChild("CameraPoint"), carCamera.playerCar);
        Assert.True(car.GetComponent<RCCCarControllerV2>().enabled && car.GetComponent<RCCCarControllerV2>().engineRunning);
        Assert.Equal("Player", car.tag);
        Assert.Same(car, game.miniMap.target);
        Assert.Same(car, GameManager.currentTarget);
        Assert.NotNull(car.GetComponent<RaceCarScript>());
        Assert.True(game.duelRaces.activeSelf);

        game.ExitVehicle();
        Host.Frame();
        Assert.False(GameManager.inVehicle);
        // Exiting places the player exactly at the car's DoorSpawn child and swaps the two tags
        // back.
        Assert.Equal(car.transform.FindChild("DoorSpawn").position, player.transform.position);
        Assert.Equal("Player", player.tag);
        Assert.Equal("Vehicle", car.tag);
        // Unity's bool conversion of a destroyed object is false, so this checks that exiting
        // destroyed the driver clone.
        Assert.False(driver);
        Assert.Null(car.GetComponent<RaceCarScript>());
        Assert.False(car.GetComponent<RCCCarControllerV2>().engineRunning);
        Assert.True(game.playerCamera.activeSelf && Play.Shown("playerControls"));
        Assert.Same(player, game.miniMap.target);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EachKindOfVehicleSetsItsCameraAndSeat()
    {
        GameManager game = Play.Game();
        float[] distances = { 8.5f, 10f, 5f };
        // Indices 1 to 3 of game.vehicles pair with distances[i - 1]; for example, i = 3 expects
        // distance 5 and a seat on the Chassis child.
        for (int i = 1; i <= 3; i++)
        {
            // Spawning at z = 10 * i places the three vehicles at 10, 20 and 30.
            GameObject vehicle = Play.Spawn(game.vehicles[i], new Vector3(0, 0, 10 * i));
            // The AI controller is added so the test can see EnterVehicle remove it.
            vehicle.AddComponent<RCCAICarController>();
            GameManager.vehicle = vehicle;
            game.EnterVehicle();
            Host.Frame();
            Assert.Equal(distances[i - 1], game.vehicleCamera.GetComponent<RCCCarCamera>().distance);
            Assert.Null(vehicle.GetComponent<RCCAICarController>());
            Transform seat = GameObject.Find("Driver(Clone)").transform.parent;
            // The driver sits under Chassis only for vehicles[3], which the last assertion
            // confirms is a bike.
            Assert.Same(i == 3 ? vehicle.transform.FindChild("Chassis") : vehicle.transform, seat);
            // Exiting destroys the driver, so the next pass's Find returns the new clone.
            game.ExitVehicle();
            Host.Frame();
        }
        Assert.True(game.vehicles[3].GetComponent<VehicleScript>().isBike);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CarPointOpensItsPanelAndSellingPaysAndStartsStoryMissionTwo()
    {
        // The setup callback seeds Money before the game starts, so the sale below lands at 100 +
        // 3000 = 3100.
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("Money", 100));
        GameObject carPoint = game.franklinsCarPoint.gameObject;
        GameObject van = Play.Spawn(game.vehicles[1], carPoint.transform.position);
        van.GetComponent<VehicleScript>().boobyTrapped = true;
        Play.Touch(carPoint, "OnTriggerStay", Play.Trigger(van));
        // A single stay by a trapped vehicle opens the panel to height 20 and offers the defuse
        // button.
        Assert.Equal(20, game.franklinsCarPoint.franklinPanel.sizeDelta.y);
        Assert.True(Play.Shown("diffuseButton"));

        game.SellCar(3000);
        Host.Frame();
        Assert.Equal("3100", Play.Text("moneyText"));
        Assert.False(van);
        Assert.False(Play.Shown("diffuseButton"));
        Assert.Equal(0, game.franklinsCarPoint.franklinPanel.sizeDelta.y);
        // The sale also advances StartingMissionsProgress to 1 and spawns a Hotrod clone marked as
        // the player's vehicle.
        Assert.Equal(1, PlayerPrefs.GetInt("StartingMissionsProgress"));
        GameObject hotrod = GameObject.Find("Hotrod(Clone)");
        Assert.True(hotrod.GetComponent<VehicleScript>().playersVehicle);
        // Three seconds are run before StoryText2 is expected to show.
        Host.Run(3);
        Assert.True(Play.Shown("StoryText2"));
    }

    [Fact]
    public void CarPointPanelRestsAt260ClosesOnExitAndIgnoresTheStoryHotrod()
    {
        // Progress 1 matches the state after a sale, where a story Hotrod clone exists that the
        // car point must not open its panel for.
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("StartingMissionsProgress", 1));
        GameObject carPoint = game.franklinsCarPoint.gameObject;
        Play.Touch(carPoint, "OnTriggerStay", Play.Trigger(GameObject.Find("Hotrod(Clone)")));
        Assert.Equal(0, game.franklinsCarPoint.franklinPanel.sizeDelta.y);
        GameObject trapped = Play.Spawn(game.vehicles[1], carPoint.transform.position);
        trapped.GetComponent<VehicleScript>().boobyTrapped = true;
        Play.Touch(carPoint, "OnTriggerStay", Play.Trigger(trapped));
        // Exiting with the trapped van closes the panel before a plain van is tested.
        Play.Touch(carPoint, "OnTriggerExit", Play.Trigger(trapped));
        GameObject van = Play.Spawn(game.vehicles[1], carPoint.transform.position);
        // Twenty stays check that the panel stops at 260 instead of growing further; an untrapped
        // van gets no defuse button.
        for (int i = 0; i < 20; i++) Play.Touch(carPoint, "OnTriggerStay", Play.Trigger(van));
        Assert.Equal(260, game.franklinsCarPoint.franklinPanel.sizeDelta.y);
        Assert.False(Play.Shown("diffuseButton"));
        // Leaving closes the panel to 0 and clears currentVehicle.
        Play.Touch(carPoint, "OnTriggerExit", Play.Trigger(van));
        Assert.Equal(0, game.franklinsCarPoint.franklinPanel.sizeDelta.y);
        Assert.Null(game.franklinsCarPoint.currentVehicle);
    }

    [Fact]
    public void EnteringATrappedCarStartsAThirtySecondCountdown()
    {
        GameManager game = Play.Game();
        GameObject van = Play.Spawn(game.vehicles[1], new Vector3(0, 0, 10));
        van.GetComponent<VehicleScript>().boobyTrapped = true;
        GameManager.vehicle = van;
        game.EnterVehicle();
        Assert.True(Play.Shown("bombPanel"));
        // 30 - 1.5 = 28.5 seconds remain, which the timer text must show as 00:28, dropping the
        // fraction.
        Host.Run(1.5f);
        Assert.Equal("00:28", Play.Text("bombTimerText"));

        game.ExitVehicle();
        // 1.5 + 29 = 30.5 seconds is past the limit, yet the van survives and the panel is hidden,
        // so exiting stops the countdown.
        Host.Run(29);
        Assert.False(Play.Shown("bombPanel"));
        Assert.True(van);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void BombExplodesAtZeroUnlessDefused()
    {
        GameManager game = Play.Game(() => PlayerPrefs.SetInt("Money", 1000));
        GameObject van = Play.Spawn(game.vehicles[1], game.franklinsCarPoint.transform.position);
        van.GetComponent<VehicleScript>().boobyTrapped = true;
        GameManager.vehicle = van;
        game.EnterVehicle();
        // After 10 of the 30 seconds the van reaches the car point, and buying the defuse for 400
        // takes Money from 1000 to 600.
        Host.Run(10);
        Play.Touch(game.franklinsCarPoint.gameObject, "OnTriggerStay", Play.Trigger(van));
        game.BuyBombDiffuse(400);
        // Defusing clears carBombMissionGo, hides the panel and removes the van's boobyTrapped
        // flag.
        Assert.False(game.carBombMissionGo || Play.Shown("bombPanel"));
        Assert.False(van.GetComponent<VehicleScript>().boobyTrapped);
        Assert.Equal("600", Play.Text("moneyText"));
        // 25 more seconds, 35 in all, would pass the limit; the defused van survives.
        Host.Run(25);
        Assert.True(van);

        game.ExitVehicle();
        GameObject car = Play.Spawn(game.vehicles[0], new Vector3(0, 0, 30));
        car.GetComponent<VehicleScript>().boobyTrapped = true;
        GameManager.vehicle = car;
        game.EnterVehicle();
        // 29.9 seconds leaves the car intact; another 0.2, 30.1 in all, destroys it, leaves
        // exactly one explosion and ends the game.
        Host.Run(29.9f);
        Assert.True(car);
        Host.Run(0.2f);
        Assert.False(car);
        Assert.Single(Host.FindAll("Explosion(Clone)"));
        Assert.False(Play.Shown("bombPanel"));
        Assert.True(GameManager.gameOver);
        Assert.Empty(Host.Errors);
    }
}
