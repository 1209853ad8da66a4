using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using System;

/// <summary>
/// Central controller for the gameplay scene, holding shared state in statics so other scripts can
/// read it without a reference to this instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public bool spawnCharacters;                            // Public bool used to spawn all characters (gangs & police).
    public GameObject player;                               // Public GameObject refference to the player.
    public GameObject playerCamera;                         // Public GameObject refference to the players camera.
    public GameObject vehicleCamera;                        // Public GameObject refference to the vehicle camera.
    public GameObject startingHotrod;                       // Public GameObject refference to the starting hotrod in the parking slot.
    public GameObject playerCamButton;                      // Public GameObject refference to the players camera button.
    public GameObject vehicleCamButton;                     // Public GameObject refference to the vehicle camera button.
    GameObject driverClone;                                 // GameObject that stores the spawned driver.
    public GameObject driverPrefab;                         // Public GameObject refference to driver prefab.
    /// <summary>
    /// Shared with other scripts: EnterVehicle and ExitVehicle both read it without a null check,
    /// so it must be set to the chosen vehicle before either is called.
    /// </summary>
    public static GameObject vehicle;                       // Public static GameObject refference to a vehicle.
    public GameObject enterVehicleButton;                   // Public GameObject refference to the enter vehicle button on the players hud.
    public GameObject vehicleSelected;                      // Public GameObject refference to the particle selector on the players hud.
    /// <summary>
    /// GangVehicle reads this to aim gang members at the player or the vehicle they are driving, so
    /// it must always point at whichever one is currently visible.
    /// </summary>
    public static GameObject currentTarget;                 // Public static GameObject refference to the current player/veicle on the minimap.
    public GameObject vehicleControls;                      // Public GameObject refference to vehicles controls on the players hud.
    public GameObject playerControls;                       // Public GameObject refference to players controls on the players hud.
    public GameObject gameOverPanel;                        // Public GameObject refference to the gameover panel.
    public GameObject pausePanel;                           // Public GameObject refference to the pause panel.
    public GameObject bombPanel;                            // Public GameObject refference to the bomb panel.
    public Animator weaponPanel;                            // Public GameObject refference to the weapon panel.
    public GameObject exitPanel;                            // Public GameObject refference to exit panel.
    public GameObject moneyPanel;                           // Public GameObject refference to money panel.
    public Text moneyPanelText;                             // Public GameObject refference to money panel money.
    public Text savingText;                                 // Public GameObject refference to saving text.

    public static bool gameOver;                            // Public static bool used to check when game is over.
    public bool gameEnding;                                 // Public bool used to check when the game has ended.
    public static bool acceleratorOn;                       // Public static bool used to check when thr accelerator is on.
    public static bool inVehicle;                           // Public static bool used to check when player is in a vehicle.
    public bool rivalAttacksOn;                             // Public bool used to check if rival gang attacks for player assets have started.
    /// <summary>
    /// Static, so it lives on across scene reloads from Retry and Quit until Start reads it back
    /// from PlayerPrefs.
    /// </summary>
    public static int money;                                // Public static int used for money amount.

    public Text moneyText;                                  // Public text used for displaying money on hud.

    GameObject policeClone;                                 // GameObject used to store spawned police.
    public GameObject policePrefab;                         // Public GameObject refferencee for police prefab.
    public Transform[] policeSpawn;                         // Public array refference for police spawn positions.
    public int currentSpawn;                                // Public int used to pick next spawn point.
    public float spawnCount;                                // Public float used to limit the number of police spawns.
    public float maxSpawn = 8;                              // Public float used to define maximum number of police spawns.
    
    public MiniMap miniMap;                                 // Public refference to miniMap behaviour.
    public List<GameObject> carToSteal;                     // Public List refference for carToSteal based on level.
    public List<Transform> stealSpawnPoints;                // Public List refference of spawn positions for carToSteal.
    public float stealTimer;                                // Public float used for carToSteal countdown.
    public bool stealing;                                   // Public bool used if user is stealing.
    public int thiefLevel;                                  // Public int used for playerpreferences to set next car to steal.

    public GameObject duelRaces;                            // GameObject used for duel race.
    public GameObject rivalAttack1;                         // GameObject refference for rival attack 1.
    public GameObject rivalAttack2;                         // GameObject refference for rival attack 2.
    public GameObject rivalAttack3;                         // GameObject refference for rival attack 3.
    public float rivalAttackTimer;                          // Timer used to count to the rival attack time.

    public int parkingLevel;                                // Int used for parking slot level.
    public GameObject[] parkingSlot;                        // Array of all can on parking slots.
    public GameObject[] vehicles;                           // Public array refference of all vehicles (full prefab).

    public ThirdPersonShooter thirdPersonShooter;           // ThirdPersonShooter behaviour refference for savegame.
    public DonePlayerHealth playerHealth;                   // DonePlayerHealth behaviour refference for savegame.
    public FranklinsCarPoint franklinsCarPoint;             // FranklinsCarPoint behaviour refference for savegame.
    
    public bool carBombMissionGo;                           // Bool used to check if carBoombMission is in progress.
    public Text bombTimerText;                              // Text for carBomb timer.
    public Transform showroomDropPoint;                     // Transform for drop point position in showroom.
    public float bombTimer = 90f;                           // Bomb mission timer for boom start.
    
    public GameObject storyMission1Panel;
    public GameObject storyText1;
    public GameObject storyText2;
    public GameObject storyText3;

    /// <summary>
    /// Placed below the ground so the on-foot player is out of sight while driving, rather than
    /// being deactivated.
    /// </summary>
    Vector3 characterHidePosition = new Vector3(0, -10, 0);     // Position to hide characters


    void Start ()
    {
        Time.timeScale = 1;                                     // Set time scale to 1
        gameEnding = false;                                     // Set gameending to false.
        gameOver = false;                                       // Set game over to false.
        // GetInt returns 0 when the key is missing, so a new game starts with no money.
        money = PlayerPrefs.GetInt("Money");                    // Set money when booting Gameplay.
        moneyText.text = "" + money;                            // Set money display on hud.
        inVehicle = false;                                      // Set inVehicle to false.
        currentTarget = player;                                 // Set current target to player.

        currentSpawn = 0;                                       // Set Current Spawn to 0.
        if (spawnCharacters)                                    // Of the public bool is ticked
        {
            // Calls SpawnPolice one second after start and then every five seconds; each call
            // spends one of the maxSpawn slots.
            InvokeRepeating("SpawnPolice", 1, 5);               // Spawn Polcie on Invoke.

        }
        stealTimer = 0;                                         // Set Steal timer to 0.
        thiefLevel = PlayerPrefs.GetInt("ThiefLevel");          // Load thief level from player preferences.

        duelRaces.SetActive(false);                             // Dissabke duelRace gameObject.

        // The key is created here so that the equality checks below find it on the very first run.
        if (!PlayerPrefs.HasKey("StartingMissionsProgress"))    // If player preference key doesn't exist
        {
            PlayerPrefs.SetInt("StartingMissionsProgress", 0);  // Create key and put value to 0

        }
        // These checks read the stored progress once each at startup, so only the matching mission
        // coroutine starts.
        if(PlayerPrefs.GetInt("StartingMissionsProgress") == 0) // If the progress in story is equal to 0
        {
            StartCoroutine(StartStoryMission1());               // Start Coroutine for story mission 1 on slight delay

        }
        if (PlayerPrefs.GetInt("StartingMissionsProgress") == 1) // If the progress in story is equal to 1
        {
            StartCoroutine(StartStoryMission2());               // Start Coroutine for story mission 2 on slight delay

        }
        if (PlayerPrefs.GetInt("StartingMissionsProgress") == 2) // If the progress in story is equal to 2
        {
            StartCoroutine(StartStoryMission3());               // Start Coroutine for story mission 3 on slight delay

        }

        // The random value is overwritten straight away, so the first attack always comes from
        // 480. Since the trigger is above 600, that means about 120 seconds of play.
        if(PlayerPrefs.GetInt("StartingMissionsProgress") >= 2) // If the progress in story is greater than or equal to 2
        {
            rivalAttackTimer = UnityEngine.Random.Range (0, 180);// Random between 0 and 180 secounds for rival attack will occur. 

            rivalAttackTimer = 480;  // Set first rival attack time.

            rivalAttacksOn = true;                              // Set rivalAttacksOn to true.
        }

        // A parking level of 1 means only the first bay is active. UpdateParking shows slot
        // indices 1 to 3 only at levels 2 to 4.
        if (!PlayerPrefs.HasKey("ParkingLvl"))                  // If player preference key doesn't exist
            {
                PlayerPrefs.SetInt("ParkingLvl", 1);            // Create key and put value to 1

            }
            parkingLevel = PlayerPrefs.GetInt("ParkingLvl");    // Get the parking level from player preferences and place it in parking level.

            // This must run before LoadVehicles so that the bay props are in the right state when
            // saved cars are dropped into them.
            UpdateParking();                                    // Call UpdateParking function.

        LoadVehicles();
    }
    
    void FixedUpdate() 
    {
        // This is checked every physics step, but with timeScale at 0 physics steps stop, so the
        // check does not keep firing while the exit panel is open.
        if (Input.GetKey("escape"))                             // If escape key is pressed
            {
            Time.timeScale = 0;                                 // Stop game
            exitPanel.SetActive(true);                          // Activate exit panel
        }
        if (gameOver)                                           // If game over is true.
        {
            // Started on every step while gameOver is true; the gameEnding flag inside EndGame
            // lets only the first of these run.
            StartCoroutine(EndGame());                          // Start game ended Coroutine

        }
        if (rivalAttacksOn)                                     // If rivalAttacksOn is true.
        {
            // FixedUpdate's deltaTime is the fixed timestep, so this counts seconds of scaled game
            // time.
            rivalAttackTimer += 1 * Time.deltaTime;             // Start rival attack timer.

        }
        if (carBombMissionGo)                                   // If carBombMissionGo is true.
        {
            bombTimer -= 1 * Time.deltaTime;                    // Start bomb timer countdown.

            // Example: bombTimer 75.4 formats to 01:15. The display shows only minutes and
            // seconds, so anything of an hour or more wraps.
            var t = TimeSpan.FromSeconds(bombTimer);            // Process timer format to display on screen.
            string minutesAndSeconds = string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            bombTimerText.text = "" + minutesAndSeconds;        // Set bomb timer text to processed time format.

            if (bombTimer <= 0)                                 // If bombTimer reachers 0
                {
                CarBombGo();                                    // Detonate bomb

                }
        }
            // This runs whether or not rivalAttacksOn is set. It fires once the timer passes 600
            // and then resets it to 0 to 180, so the next attack comes 420 to 600 seconds later.
            if (rivalAttackTimer > 600)                         // If rivalAttackTimer reaches greater than 600 (10 minutes)
            {
                // The float Range covers 0 to 300. A result of exactly 0 matches none of the
                // branches, so no attack starts that time.
                float rand = UnityEngine.Random.Range(0, 300);  // Get random float between 0 and 300.
               
                if (rand > 0 && rand < 100)                     // if first rand check is less than 100
                {
                    rivalAttack1.SetActive(true);               // Activate attack gameObject 1.

                }
                else if (rand >= 100 && rand < 200)             // if first rand check is greater than 100 and less than 200
                {
                    rivalAttack2.SetActive(true);               // Activate attack gameObject 2.

                }
                else if (rand >= 200)                           // if first rand check is greater than 200
                {
                    rivalAttack3.SetActive(true);               // Activate attack gameObject 3.

                }
                rivalAttackTimer = UnityEngine.Random.Range(0, 180);
            }
    }


    public void EnterVehicle()                                  // Function to enter vehicle
    {
        // Set first so that other scripts reading inVehicle see the new state during the rest of
        // this frame.
        inVehicle = true;                                       // Set In Vehicle to true

        // The on-foot player is untagged and the vehicle is tagged "Player" further down, so only
        // one object carries that tag at a time.
        player.tag = ("Untagged");                              // Set players tag to untagged
        player.transform.position = characterHidePosition;      // Set players new position
        player.GetComponent<Animator>().enabled = false;        // Disable Animator
        // Made kinematic so that physics does not move the hidden body while it sits at
        // characterHidePosition.
        player.GetComponent<Rigidbody>().isKinematic = true;    // Set kenimatic to true
        player.GetComponent<ThirdPersonShooter>().enabled = false; // Disable Script
        player.GetComponent<ThirdPersonUserControl>().enabled = false; // Disable Script
        player.GetComponent<ThirdPersonCharacter>().enabled = false; // Disable Script
        // Removing the AI controller hands the vehicle to player control. It is destroyed rather
        // than disabled, so ExitVehicle does not bring it back.
        if (vehicle.GetComponent<RCCAICarController>())         // If vehicle has ai controller
        {
            Destroy(vehicle.GetComponent<RCCAICarController>()); // Destroy it

        }
        playerCamButton.SetActive(false);                       // Disable playercam button
        vehicleCamButton.SetActive(true);                       // Activate vehicle cam button

        // Copying the pose before switching cameras avoids a visible jump when the camera changes.
        vehicleCamera.transform.position = playerCamera.transform.position; // Set Vehicle cam position to player cam position.
        vehicleCamera.transform.rotation = playerCamera.transform.rotation; // Set Vehicle cam rotation to player cam rotation

        playerCamera.SetActive(false);                          // Disable Player camera
        vehicleCamera.SetActive(true);                          // Enable vehicle camera

        // The vehicle needs child transforms named "DriverPosition" and "CameraPoint", and bikes
        // also need "Chassis"; FindChild returns null if a name is missing.
        driverClone = Instantiate(driverPrefab, vehicle.transform.FindChild("DriverPosition").position, vehicle.transform.FindChild("DriverPosition").rotation) as GameObject; // Spawn driver in driver seat

        vehicleCamera.GetComponent<RCCCarCamera>().playerCar = vehicle.transform.FindChild("CameraPoint"); // Set veicle camera to point camera

            // Only the first matching flag applies. If none is set, no controller is enabled and
            // the driver is not parented, so the driver stays behind when the vehicle moves.
            if (vehicle.GetComponent<VehicleScript>().isCar)        // If its a car
            {
                vehicle.GetComponent<RCCCarControllerV2>().enabled = true; // Enable script
                // KillOrStartEngine is called here and again in ExitVehicle, so entering and
                // leaving are expected to pair up one to one.
                vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(); // Start Engine
                vehicleCamera.GetComponent<RCCCarCamera>().distance = 6.5f; // Set distance
                vehicleCamera.GetComponent<RCCCarCamera>().height = 1f; // Set Height
                vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 0.2f; // Set Height offset
                driverClone.transform.parent = vehicle.gameObject.transform; // Set driver as child of vehicle

            }
            else if (vehicle.GetComponent<VehicleScript>().isVan)   // If its a van
            {
                vehicle.GetComponent<RCCCarControllerV2>().enabled = true; // Enable script
                vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(); // Start engine
                vehicleCamera.GetComponent<RCCCarCamera>().distance = 8.5f; // Set distance
                vehicleCamera.GetComponent<RCCCarCamera>().height = 2f; // Set Height
                vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 1f; // Set Height offset
                driverClone.transform.parent = vehicle.gameObject.transform; // Set driver as child of vehicle

            }
            else if (vehicle.GetComponent<VehicleScript>().isTruck) // If its a truck
            {
                vehicle.GetComponent<RCCCarControllerV2>().enabled = true; // Enable script
                vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(); // Start engine
                vehicleCamera.GetComponent<RCCCarCamera>().distance = 10f; // Set distance
                vehicleCamera.GetComponent<RCCCarCamera>().height = 6f; // Set Height
                vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 3f; // Set Height offset
                driverClone.transform.parent = vehicle.gameObject.transform; // Set driver as child of vehicle

            }
            else if (vehicle.GetComponent<VehicleScript>().isBike)  // If its a bike
            {
                // Bikes use a different controller. ExitVehicle only turns off RCCCarControllerV2,
                // so leaving a bike needs that component to be present.
                vehicle.GetComponent<RMCRealisticMotorcycleController>().enabled = true; // Enable script
                vehicle.GetComponent<Rigidbody>().isKinematic = false;  // Set kinimatic to false
                vehicleCamera.GetComponent<RCCCarCamera>().distance = 5f; // Set distance
                vehicleCamera.GetComponent<RCCCarCamera>().height = 2f; // Set Height
                vehicleCamera.GetComponent<RCCCarCamera>().heightOffset = 0.5f; // Set Height offset
                driverClone.transform.parent = vehicle.gameObject.transform.FindChild("Chassis").transform; // Set driver as child of vehicle

            }
            playerControls.SetActive(false);                        // Disable player controls

            vehicleControls.SetActive(true);                        // Activate vehicle controls

            vehicle.tag = ("Player");                               // Set tag to player
            currentTarget = vehicle;                                // Set current taget to players vehicle
            miniMap.target = vehicle;                               // Set player icon on minimap to vehicle

            // A new RaceCarScript is added on every entry. ExitVehicle destroys it, which keeps it
            // at one per vehicle.
            vehicle.AddComponent(typeof(RaceCarScript));                // Add race script to vehicle.
            duelRaces.SetActive(true);

            // Entering a booby-trapped vehicle resets bombTimer to 30 and starts the countdown.
            if (vehicle.GetComponent<VehicleScript>().boobyTrapped)     // If the vehicle is boobytrapped
            {
                UnityEngine.Debug.Log("Entered Car Bomb Car");
                CarBombMission();                                       // Set car bomb mission
            }

    }

    public void ExitVehicle()                                   // Function to exit vehicle
    {
        inVehicle = false;                                      // Set InVehice to false

        // The player was never deactivated on entry; SetActive(true) here makes sure the player is
        // active whatever happened in between.
        player.SetActive(true);                                 // Set player to active
        player.tag = ("Player");                                // Set tag to player
        player.GetComponent<Animator>().enabled = true;         // Enable Animator
        player.GetComponent<Rigidbody>().isKinematic = false;   // Disable kinematic
        player.GetComponent<ThirdPersonShooter>().enabled = true; // Enable Scripts
        player.GetComponent<ThirdPersonUserControl>().enabled = true; // Enable Scripts
        player.GetComponent<ThirdPersonCharacter>().enabled = true; // Enable Scripts

        playerCamButton.SetActive(true);                        // Activate Player cam button
        vehicleCamButton.SetActive(false);                      // Disable vehicle cam button
		
        // Only velocity is cleared, not angular velocity.
        vehicle.GetComponent<Rigidbody>().velocity = Vector3.zero;  // Set vehicle velocity to 0
        vehicle.GetComponent<RCCCarControllerV2>().KillOrStartEngine(); // Stop Engine
        vehicle.GetComponent<RCCCarControllerV2>().enabled = false; // Disable vehicle script
        playerCamera.transform.position = vehicleCamera.transform.position; // Set player cam position to vehicle cam position
        playerCamera.transform.rotation = vehicleCamera.transform.rotation; // Set player cam rotation to vehicle cam rotation

        playerCamera.SetActive(true);                               // Set player cam to active
        vehicleCamera.SetActive(false);                             // Disable vehicle cam

        // The driver clone from EnterVehicle is destroyed here, so the next entry creates exactly
        // one new driver.
        Destroy(driverClone);                                       // Destroy the driver that spawned
        
        // The player reappears at the vehicle's "DoorSpawn" child, and the vehicle must have one.
        Vector3 veh = vehicle.transform.FindChild("DoorSpawn").position; // Set driver exit point
        player.transform.position = veh;                            // Set player position to driver exit point

        playerControls.SetActive(true);                         // Activate player controls
        vehicleControls.SetActive(false);                       // Disable vehicle controls

        vehicle.tag = "Vehicle";                                // Set tag to vehicle
        currentTarget = player;                                 // Set current target to player
        miniMap.target = player;                                // Set vehicle minimap icon to players

        Destroy(vehicle.GetComponent<RaceCarScript>());                                  // Destroy Race Script on Vehicle

        duelRaces.SetActive(false);

    }
    
    IEnumerator EndGame()                                       // Coroutine to end game
    {

        // The flag makes this a one-shot: later coroutine starts from FixedUpdate end here without
        // doing anything.
        if (!gameEnding)                                        // If game ending equals false
        {
            gameEnding = true;                                  // Set it to true
            // WaitForSeconds uses scaled time, so at half speed the 2.5 second wait takes about 5
            // real seconds.
            Time.timeScale = 0.5f;                              // Set time scale to half time to slow game down
            yield return new WaitForSeconds(2.5f);              // Wait 2.5 seconds while slowmo water death
            gameOverPanel.SetActive(true);                      // Set Game Over UI to active
            // Stopping time here ends the game, and it stays stopped until Retry or Quit loads a
            // scene.
            Time.timeScale = 0;                                 // Stop Game
            Advert();                                           // Call advert function

        }
    }
    public void Quit()                                          // Function used for quiting app
    {
        Application.LoadLevel("Title");                         // Load Title screen
    }

    public void Retry()                                         // Function used for retrying app
    {
        Application.LoadLevel(Application.loadedLevel);        // Load current level
    }

    public void Pause()                                         // Function used to pause app
    {
        Time.timeScale = 0;                                     // Pause game timescale
        pausePanel.SetActive(true);                             // Activate pause panel
    }

    public void UnPause()                                       // Function used for resuming app after pause
    {
        Time.timeScale = 1;                                      // Unpause game
        pausePanel.SetActive(false);                             // Disable pause panel
    }
    
    void Advert()                                                // advert function used to call interstitial advert
    {
        AdmobAd.Instance().LoadInterstitialAd();                // Call the admobad function to ad interstitial advert
        Debug.Log("Advert");

    }

    void SpawnPolice()                                          // Spawn Police used to spawn police at given times
    {
        // Once maxSpawn police exist, no more are created, but the spawn index keeps cycling.
        if(spawnCount < maxSpawn)                               // If spawn count is less than max spawn
        {
            policeClone = Instantiate(policePrefab, policeSpawn[currentSpawn].position, Quaternion.identity) as GameObject; // Instantiate Police Prefab
            spawnCount += 1;
        }

        // The index cycles through 0 to 4, so policeSpawn needs at least five entries.
        if (currentSpawn == 4)                                  // If currentSpawn equals 4
        {
            currentSpawn = 0;                                   // Set it to 0

        }
        else {
            currentSpawn += 1;                                  // Else set it to +1
        }

    }

    public void WeaponPanelOut() 
    {
        weaponPanel.Play("WeaponPanelOut");
    }

    public void WeaponPanelIn() 
    {
        weaponPanel.Play("WeaponPanelIn");
    }

    void StealTime()                                            // Steal Time function used for spawning steal time car
    {
        thiefLevel = PlayerPrefs.GetInt("ThiefLevel");          // Get thief level from player preferences

        // thiefLevel indexes both lists, so carToSteal and stealSpawnPoints need more entries than
        // the highest stored level.
        GameObject carStoleClone = carToSteal[thiefLevel];                  // Get correct car from list based on steal level
        Transform carSpawnPoint = stealSpawnPoints[thiefLevel];             // Get correct position from list based on steal level
        GameObject carSpawnClone = Instantiate(carStoleClone, carSpawnPoint.position, carSpawnPoint.rotation) as GameObject; // Instantate the correct car at correct spawn position
    }

    /// <summary>
    /// Nothing stops the balance going negative; callers check CheckMonies first.
    /// </summary>
    public void TakeMoney(int amount)                           // Function to take money away from player
    {
        money = money - amount;                                 // Remove X amount from players money
        PlayerPrefs.SetInt("Money", money);                     // Store the money in player prefs
        moneyText.text = "" + money;                            // Display money amount on hud

    }

   /// <summary>
   /// Unlike TakeMoney, this does not write to PlayerPrefs. Money gained is only stored at the next
   /// purchase or at SaveProgress.
   /// </summary>
   public void AddMoney(int amount)                             // Function to add money from player
    {
        money = money + amount;                                 // Add X amount to players money
        moneyText.text = "" + money;                            // Display money amount on hud

    }

    public void DisplayMoneyPanel() {                           // Function to display money panel
        // Stops the game while the panel is open; whatever closes the panel has to restore
        // timeScale.
        Time.timeScale = 0;                                     // Stop game
        moneyPanel.SetActive(true);                             // Activate money panel
        moneyPanelText.text = "" + money;                       // Set money amount in panel

    }

    public void BuyPistolAmmo(int objectPrice)                  // Function to buy pistol ammo on nagatives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);            // Check if player has enough monies
        // Progress is set to 3 before the money check, so even a failed purchase completes the
        // story step.
        PlayerPrefs.SetInt("StartingMissionsProgress", 3);      // Complete story mission at first Negatives purchase
        if (enoughMoney)                                        // If player has enough money
        {
            UnityEngine.Debug.Log("Bought Pistol Ammo");
            TakeMoney(objectPrice);                             // Take the money
            thirdPersonShooter.weapon1StockAmmo += 25;               // Give the player pistol ammo
            thirdPersonShooter.AmmoUpdate();                         // Update ammo
        }

        else {
            DisplayMoneyPanel();                                // Display not enough money panel

        }

    }

    public void BuyRifleAmmo(int objectPrice)                   // Function to buy rifle ammo on nagitives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);            // Check if player has enough monies
        PlayerPrefs.SetInt("StartingMissionsProgress", 3);      // Complete story mission at first Negatives purchase
        if (enoughMoney)                                        // If player has enough money
        {
            UnityEngine.Debug.Log("Bought Rifle Ammo");
            TakeMoney(objectPrice);                             // Take the money
            thirdPersonShooter.weapon2StockAmmo += 100;              // Give the player rifle ammo
            thirdPersonShooter.AmmoUpdate();                        // Update ammo

        }

        else
        {
            DisplayMoneyPanel();                                // Display not enough money panel
        }

    }

    public void BuyGrenades(int objectPrice)                    // Function to buy grenades on Negatives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);            // Check if player has enough monies
        if (enoughMoney)                                        // If player has enough money
        {
            UnityEngine.Debug.Log("Bought Grenades");
            TakeMoney(objectPrice);                             // Take the money
            thirdPersonShooter.grenadeStockAmmo += 5;             // Give the player 5 grenades
            thirdPersonShooter.AmmoUpdate();                        // Update Ammo
        }

        else
        {
            DisplayMoneyPanel();                                // Display not enough money panel
        }

    }

    public void BuyHealth(int objectPrice)                      // Buy health function for Negatives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);            // Check if player has enough monies
        if (enoughMoney)                                        // If player has enough money
        {
            UnityEngine.Debug.Log("Bought Health");
            TakeMoney(objectPrice);                             // Take the money
            // Health and armour are set to 500 rather than added to, so the amount bought is the
            // same whatever the current value.
            playerHealth.health = 500;                               // Fill up players health 
            playerHealth.HealthUpdate();                            // Update heath

        }

        else {
            DisplayMoneyPanel();                                // Display not enough money panel

        }
    }

    public void BuyArmour(int objectPrice)                      // Buy armour function for Negatives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);            // Check if player has enough monies
        if (enoughMoney)                                        // If player has enough money
        {
            UnityEngine.Debug.Log("Bought Armour");
            TakeMoney(objectPrice);                             // Take the money
            playerHealth.armour = 500;                               // Fill up players Armour 
            playerHealth.HealthUpdate();                        // Update Armour

        }

        else
        {
            DisplayMoneyPanel();                                // Display not enough money panel

        }

    }
    
    public void BuyParkingSlot(int objectPrice)                     // Buy new parking slot fucntion for Negatives screen
    {
        bool enoughMoney = CheckMonies(objectPrice);                // Check if player has enough monies
        if (enoughMoney)                                            // If player has enough money
        {
            UnityEngine.Debug.Log("Parking Slot: " + enoughMoney);
            TakeMoney(objectPrice);                                 // Take the money
            // The new level is not written here; it is only kept once SaveProgress stores
            // ParkingLvl.
            parkingLevel += 1;                                        // Add another available parking slot
            UpdateParking();                                        // Update parking

        }

        else {
            DisplayMoneyPanel();                                    // Display not enough money panel
        }
    }

    public void SellCar(int objectPrice)                            // Function to sell car on Negatives screen
    {
        UnityEngine.Debug.Log("Sold Car: " + objectPrice);
        AddMoney(objectPrice);                                      // Give the player the money

        // The car's root object is destroyed, so franklinsCarPoint.currentVehicle must be set
        // before this is called.
        Destroy(franklinsCarPoint.currentVehicle.transform.root.gameObject); // Destroy the car
        franklinsCarPoint.ClosePanel();                             // ClosePanel

        if (carBombMissionGo)
        {
            StopBombMission();
        }

        // Selling a car at progress 0 moves the story to mission 2, and StartStoryMission2 then
        // sets progress to 1.
        if (PlayerPrefs.GetInt("StartingMissionsProgress") == 0)     // If the progress in story is equal to 0
        {
            StartCoroutine(StartStoryMission2());               // Start Coroutine for story mission 2 on slight delay

        }
    }

    public void BuyCar(int carNumber)                               // Function to buy car on Negatives screen
    {
        // Every car costs a fixed 20000 whatever the catalogue button says.
        bool enoughMoney = CheckMonies(20000);                      // Check if player has enough monies
        if (enoughMoney)                                            // If player has enough money
        {
            TakeMoney(20000);                                       // Take Money

            // carNumber starts at 1: car 1 is vehicles[0]. The same numbering is used for saved
            // bay numbers in LoadVehicles.
            GameObject carClone = Instantiate(vehicles[carNumber - 1], showroomDropPoint.position, showroomDropPoint.rotation) as GameObject;  // Spawn the car in the showroom
            carClone.GetComponent<VehicleScript>().playersVehicle = true;                       // Set the car to the players
        }

        else
        {
            DisplayMoneyPanel();                                    // Display panel
        }
        
    }

    public void BuyBombDiffuse(int objectPrice)                             // Function used to diffuse car on credit score
    {
        bool enoughMoney = CheckMonies(objectPrice);                        // Check if player has money
        if (enoughMoney)                                                    // If player has money
        {
           UnityEngine.Debug.Log(" Bomb Diffused: " + enoughMoney);
            TakeMoney(objectPrice);                                         // Take money
            DiffuseCarBomb();                                               // Call function to diffuse bomb
            franklinsCarPoint.ClosePanel();                                 // Close credit panel
        }

        else
        {
            DisplayMoneyPanel();                                            // Display not enough money panel
        }
        
    }

    void DiffuseCarBomb()                                                   // Function used to diffuse car bomb
    {
        StopBombMission();
        // This clears the trap on the car at the car point, which may not be the car that started
        // the countdown.
        franklinsCarPoint.currentVehicle.transform.root.gameObject.GetComponent<VehicleScript>().boobyTrapped = false; // Set boobytrap to false
    }

    /// <summary>
    /// parkingSlot needs at least four entries. Index 0 is never hidden here, so the first bay is
    /// always available.
    /// </summary>
    public void UpdateParking()                                             // Update parking function to update player props.
    {
        parkingSlot[1].SetActive(false);                                    // Disable all props
        parkingSlot[2].SetActive(false);
        parkingSlot[3].SetActive(false);

        if (parkingLevel > 1)                                               // If parking level is greater than 1
        {
            parkingSlot[1].SetActive(true);                                 // Display props for 1

        }
        if (parkingLevel > 2)                                               // If parking level is greater than 2
        {
            parkingSlot[2].SetActive(true);                                 // Display props for 2

        }
        if (parkingLevel > 3)                                               // If parking level is greater than 3
        {
            parkingSlot[3].SetActive(true);                                 // Display props for 3

        }

    }

    public void SaveProgress(int savePrice)                                 // Function used to save game on unike screen
    {
        bool enoughMoney = CheckMonies(savePrice);                          // Check if player has money
        if (enoughMoney)                                                    // If player has money
        {

            // Saving while on mission 2 finishes it, moves progress to 2 and starts the rival
            // attack timer 300 seconds, or 5 minutes, short of the 600 trigger.
            if (PlayerPrefs.GetInt("StartingMissionsProgress") == 1)        // If player is on starting mission 2
            {
                UnityEngine.Debug.Log("Story Mission 2 Over");
                PlayerPrefs.SetInt("StartingMissionsProgress", 2);          // Player resved story mission 2
                rivalAttacksOn = true;                                      // Set rival attack to start
                rivalAttackTimer = 300;                                     // Set rival attack timer to 5 minutes

                // Always true, since progress was set to 2 just above.
                if (PlayerPrefs.GetInt("StartingMissionsProgress") == 2)    // If the progress in story is equal to 2
                {
                    StartCoroutine(StartStoryMission3());               // Start Coroutine for story mission 3 on slight delay

                }
            }
            UnityEngine.Debug.Log("Saved: " + enoughMoney);
            // Money is taken before the values below are written, so the stored total already has
            // the save price removed.
            TakeMoney(savePrice);                                           // Take the money

            PlayerPrefs.SetInt("Health", playerHealth.health);                          // Store player health
            PlayerPrefs.SetInt("Armour", playerHealth.armour);                          // Store player armour
            PlayerPrefs.SetInt("ParkingLvl", parkingLevel);                             // Store parking level
            PlayerPrefs.SetInt("Money", money);                                         // Store money amount

            PlayerPrefs.SetInt("PistolAmmo", player.GetComponent<ThirdPersonShooter>().weapon1StockAmmo);  // Store pistol ammo
            PlayerPrefs.SetInt("RifleAmmo", player.GetComponent<ThirdPersonShooter>().weapon2StockAmmo);    // Store rifle ammo
            PlayerPrefs.SetInt("GrenadeAmmo", player.GetComponent<ThirdPersonShooter>().grenadeStockAmmo);  // Store grenade ammo

       

            // All four bays are written whatever the parking level. LoadVehicles uses the level to
            // decide which of them to read back.
            int parkSlot1 = parkingSlot[0].gameObject.GetComponent<ParkingSlot>().currentVehicleNoStored; // Store parking slot 1 no
            UnityEngine.Debug.Log(parkSlot1);
            PlayerPrefs.SetInt("ParkingBay1", parkSlot1);

            int parkSlot2 = parkingSlot[1].gameObject.GetComponent<ParkingSlot>().currentVehicleNoStored; // Store parking slot 2 no
            PlayerPrefs.SetInt("ParkingBay2", parkSlot2);

            int parkSlot3 = parkingSlot[2].gameObject.GetComponent<ParkingSlot>().currentVehicleNoStored; // Store parking slot 3 no
            PlayerPrefs.SetInt("ParkingBay3", parkSlot3);

            int parkSlot4 = parkingSlot[3].gameObject.GetComponent<ParkingSlot>().currentVehicleNoStored; // Store parking slot 4 no
            PlayerPrefs.SetInt("ParkingBay4", parkSlot4);

            StartCoroutine(Saving());                                       // Start corotine to dislpay saved game
        }

        else {
            DisplayMoneyPanel();                                            // Display not enough money panel
        }


    }

    /// <summary>
    /// Eight steps of 0.5 seconds, about 4 seconds, then the "Saved" message shows for 4 more
    /// seconds. Both waits use scaled time and pause while timeScale is 0.
    /// </summary>
    IEnumerator Saving() {                                              // Saving syncs used for players feedback
        savingText.text = "Saving";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving.";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving..";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving...";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving.";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving..";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "Saving...";
        yield return new WaitForSeconds(0.5f);
        savingText.text = "- Saved -";
        yield return new WaitForSeconds(4f);
        savingText.text = "";

    }
    /// <summary>
    /// Money equal to the price is enough; a price of 0 always passes.
    /// </summary>
    bool CheckMonies(int objectPrice)                                       // Function to check Monies
    {
        if (money >= objectPrice)
        {
            return true;
        }
        return false;

    }

    void LoadVehicles()                                                     // Function to load vehicle in parking bays
    {
        // A bay value of 0, or a missing key, means the bay is empty. Bay 1 being empty brings out
        // the starting hotrod.
        if (PlayerPrefs.GetInt("ParkingBay1") > 0)
        {
            int vehicleNoToSpawn1 = PlayerPrefs.GetInt("ParkingBay1");
            GameObject carClone = Instantiate(vehicles[vehicleNoToSpawn1 - 1], parkingSlot[0].transform.FindChild("DropPoint").position, parkingSlot[0].transform.FindChild("DropPoint").rotation) as GameObject; 
            carClone.GetComponent<VehicleScript>().playersVehicle = true;
        }
        else
        {
            startingHotrod.SetActive(true);

        }
        // These thresholds are one lower than the ones UpdateParking uses to show props. The
        // ParkingLvl key always exists by now, because Start creates it with a value of 1 if
        // missing.
        if (PlayerPrefs.GetInt("ParkingLvl") > 0 && PlayerPrefs.GetInt("ParkingBay2") > 0)
        {
            int vehicleNoToSpawn2 = PlayerPrefs.GetInt("ParkingBay2");
            GameObject carClone = Instantiate(vehicles[vehicleNoToSpawn2 - 1], parkingSlot[1].transform.FindChild("DropPoint").position, parkingSlot[1].transform.FindChild("DropPoint").rotation) as GameObject; 
            carClone.GetComponent<VehicleScript>().playersVehicle = true;
        }

        if (PlayerPrefs.GetInt("ParkingLvl") > 1 && PlayerPrefs.GetInt("ParkingBay3") > 0)
        {
            int vehicleNoToSpawn3 = PlayerPrefs.GetInt("ParkingBay3");
            GameObject carClone = Instantiate(vehicles[vehicleNoToSpawn3 - 1], parkingSlot[2].transform.FindChild("DropPoint").position, parkingSlot[2].transform.FindChild("DropPoint").rotation) as GameObject;
            carClone.GetComponent<VehicleScript>().playersVehicle = true;
        }
        if (PlayerPrefs.GetInt("ParkingLvl") > 2 && PlayerPrefs.GetInt("ParkingBay4") > 0)
        {
            int vehicleNoToSpawn4 = PlayerPrefs.GetInt("ParkingBay4");
            GameObject carClone = Instantiate(vehicles[vehicleNoToSpawn4 - 1], parkingSlot[3].transform.FindChild("DropPoint").position, parkingSlot[3].transform.FindChild("DropPoint").rotation) as GameObject;
            carClone.GetComponent<VehicleScript>().playersVehicle = true;
        }
    }

    void CarBombMission() 
    {
        UnityEngine.Debug.Log("Mission Started: Car Bomb");
        bombPanel.SetActive(true);
        // The countdown is 30 seconds, replacing the 90 second field default.
        bombTimer = 30;
        carBombMissionGo = true;
    }

    void CarBombGo()
    {
        // The car at the car point takes the blast if there is one. Otherwise the current target's
        // root takes it when that is a vehicle; a player on foot only sees the countdown stop.
        if (franklinsCarPoint.currentVehicle)
        {
            // 100000 damage is far above any health value set in this file, so the vehicle is
            // destroyed in one hit.
            franklinsCarPoint.currentVehicle.transform.root.gameObject.GetComponent<VehicleScript>().TakeDamage(this.gameObject, 100000, "Grenade");
        }
        else if (currentTarget && currentTarget.transform.root.gameObject.GetComponent<VehicleScript>())
        {
            currentTarget.transform.root.gameObject.GetComponent<VehicleScript>().TakeDamage(this.gameObject, 100000, "Grenade");
        }
        
        StopBombMission();
    }

    void StopBombMission()
    {
      
        carBombMissionGo = false;
        bombPanel.SetActive(false);
    }

    IEnumerator StartStoryMission1() 
    {
        yield return new WaitForSeconds(5);
        storyMission1Panel.SetActive(true);
        storyText1.SetActive(true);
    }

    IEnumerator StartStoryMission2() 
    {
        // Only moves progress from 0 to 1, so a call at any later stage does not set the story
        // back.
        if (PlayerPrefs.GetInt("StartingMissionsProgress") == 0)
        {
            PlayerPrefs.SetInt("StartingMissionsProgress", 1);
        }
        
        // Spawns the first vehicles entry at the car point for the player before the mission text
        // is shown.
        GameObject vehicle1 = Instantiate(vehicles[0], franklinsCarPoint.transform.position, franklinsCarPoint.transform.rotation) as GameObject;
        vehicle1.GetComponent<VehicleScript>().playersVehicle = true;
        yield return new WaitForSeconds(3);
        storyMission1Panel.SetActive(true);
        storyText2.SetActive(true);
    }

    IEnumerator StartStoryMission3()
    {
        yield return new WaitForSeconds(2);
        storyMission1Panel.SetActive(true);
        storyText3.SetActive(true);
    }
}
