// The engine's part that Unity's scene files would play: each builder makes a scene's objects in
// code, with blank placeholders for art and UI, each carrying only what the scripts look up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

/// <summary>
/// Builds every scene in code. Each builder clears the shared UI table first, so names resolve to
/// fresh objects in the new scene. Builders pass scripts through Set or Wire so that fields left
/// unset get placeholders by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The key is the UI name, compared case-insensitively, so "moneyText" from a script field and
    /// "MoneyText" from a caller share one object. One name must always be asked for with the same
    /// type, or the cast in UI throws.
    /// </summary>
    static readonly Dictionary<string, UnityEngine.Object> ui = new Dictionary<string, UnityEngine.Object>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Only GameObject-typed UI with these names starts active. Any other panel, such as
    /// "moneyPanel", starts inactive until a script opens it.
    /// </summary>
    static readonly string[] shownAtStart = { "gamePanel", "playerControls", "playerControlsPanel", "playerCamButton", "missionPanel" };
    /// <summary>
    /// These names must match in three places: the mission objects, their "Mission" triggers and
    /// the branches in MissionObject. MissionManager picks missions by name, and the race types are
    /// looked up by the same string.
    /// </summary>
    static readonly string[] Missions = { "Mission1", "Mission2", "Mission3", "Race1", "Race2", "Race3", "Race4" };

    /// <summary>Registers the levels in build order: 0 "Title", 1 the game.</summary>
    public static void Register()
    {
        // Only Title and Game are registered here; the Level1 and Level2 builders are not.
        Host.RegisterLevel("Title", Title);
        Host.RegisterLevel("Game", Game);
    }

    /// <summary>
    /// The parent is set before the position, so the position is in world space even for children.
    /// </summary>
    public static GameObject Obj(string name, Vector3 position = default(Vector3), Transform parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.parent = parent;
        o.transform.position = position;
        return o;
    }

    /// <summary>A blank UI object of that name, shared by every script that names it.</summary>
    public static T UI<T>(string name) where T : UnityEngine.Object
    {
        // UnityEngine.Object's bool is false for a destroyed object, so an entry whose object was
        // destroyed is built again, just like a missing one.
        if (!ui.TryGetValue(name, out UnityEngine.Object found) || !found)
        {
            GameObject o = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup));
            // A requested component always starts active. A requested GameObject starts active
            // only if it is listed in shownAtStart. For example, UI<GameObject>("gamePanel") is
            // active, but "moneyPanel" is not.
            o.SetActive(typeof(T) != typeof(GameObject) || shownAtStart.Contains(name, StringComparer.OrdinalIgnoreCase));
            // A RectTransform request returns the transform itself, because the constructor
            // already added one. Any other component type is added to the blank object.
            found = typeof(T) == typeof(GameObject) ? o : typeof(T) == typeof(RectTransform) ? o.transform : (UnityEngine.Object)o.AddComponent(typeof(T));
            ui[name] = found;
        }
        return (T)found;
    }

    /// <summary>Fills the unset UI fields, and panels and buttons, by their names, as the inspector would.</summary>
    static T Wire<T>(T script) where T : Component
    {
        // Only public fields are visited. The field's name becomes the UI key.
        foreach (FieldInfo f in script.GetType().GetFields())
        {
            // Fields already holding a live object are left alone. This is how values given in a
            // Set lambda win over the placeholders.
            if (f.GetValue(script) as UnityEngine.Object) continue;
            // A GameObject field is filled only if its name ends in one of these words, compared
            // case-sensitively. For example, "enterVehicleBtn" and "playerControls" qualify, but
            // "vehicleSelected" does not and is assigned by hand.
            bool panel = f.FieldType == typeof(GameObject) && new[] { "Panel", "Button", "Btn", "Controls" }.Any(f.Name.EndsWith);
            // The field type must be exactly one of these; a subclass or any other UI type stays
            // unset.
            if (panel || new[] { typeof(Text), typeof(Image), typeof(Slider), typeof(Button) }.Contains(f.FieldType))
                f.SetValue(script, typeof(Scenes).GetMethod("UI").MakeGenericMethod(f.FieldType).Invoke(null, new object[] { f.Name }));
        }
        return script;
    }

    static T Set<T>(T script, Action<T> set) where T : Component
    {
        set(script);
        // The caller's values are set first, then Wire fills only what they left empty.
        return Wire(script);
    }

    static GameObject Prefab(string name, string tag = "Untagged", params Type[] types)
    {
        GameObject o = new GameObject(name, types);
        o.tag = tag;
        // The built object, with its tag and component types, is handed to Host.Prefab, and
        // whatever Host.Prefab returns is used as the prefab.
        return Host.Prefab(o);
    }

    public static void Title()
    {
        ui.Clear();
        GameObject menu = Obj("Title");
        // Each panel animator sits on its own plain object, not on a UI placeholder.
        Set(menu.AddComponent<Title>(), t =>
        {
            t.graphicsPanelAnim = Obj("GraphicsPanel").AddComponent<Animator>();
            t.missionsPanelAnim = Obj("MissionsPanel").AddComponent<Animator>();
            t.graphicLow = UI<Button>("GraphicLow");
            t.graphicMed = UI<Button>("GraphicMed");
            t.graphicHigh = UI<Button>("GraphicHigh");
        });
    }

    /// <summary>A vehicle: kind and number, controller, body, seat, camera point, door and a trigger tagged "Vehicle".</summary>
    static GameObject Vehicle(string name, int vehicleNo, string kind, GameObject explosionPrefab, Vector3 position = default(Vector3))
    {
        // The root carries the "Vehicle" tag and the VehicleScript. ParkingSlot reaches it from
        // any child collider through transform.root.
        GameObject v = Obj(name, position, null, "Vehicle");
        Set(v.AddComponent<VehicleScript>(), s =>
        {
            s.vehicleNo = vehicleNo;
            // Exactly one kind flag is set for "car", "van", "truck" or "bike"; any other string
            // leaves all four false.
            s.isCar = kind == "car";
            s.isVan = kind == "van";
            s.isTruck = kind == "truck";
            s.isBike = kind == "bike";
            s.explosionPrefab = explosionPrefab;
        });
        // The driving controller starts disabled.
        v.AddComponent<RCCCarControllerV2>().enabled = false;
        v.AddComponent<Rigidbody>();
        if (kind == "bike")
        {
            // Bikes also get a disabled motorcycle controller and a Chassis child.
            v.AddComponent<RMCRealisticMotorcycleController>().enabled = false;
            Obj("Chassis", position, v.transform);
        }
        // The child points are offsets from the vehicle's position. For the hotrod in bay 1 at
        // (0,0,0), the seat is at (0,1,0), the camera point at (0,2,-3) and the door at (-2,0,0).
        Obj("DriverPosition", position + new Vector3(0, 1, 0), v.transform);
        Obj("CameraPoint", position + new Vector3(0, 2, -3), v.transform);
        Obj("DoorSpawn", position + new Vector3(-2, 0, 0), v.transform);
        // A child collider with radius 2 that also carries the vehicle tag.
        Obj("Trigger", position, v.transform, "Vehicle").AddComponent<SphereCollider>().radius = 2;
        return v;
    }

    /// <summary>Police, gang members and soldiers: health, a ragdoll, and a trigger a car can run into.</summary>
    static GameObject Enemy(string name, string tag, GameObject ragdollPrefab, Vector3 position = default(Vector3))
    {
        GameObject e = Obj(name, position, null, tag);
        // DoneEnemyHealth.Die sets the "Dead" bool on this Animator, so every enemy needs one.
        e.AddComponent<Animator>();
        e.AddComponent<Rigidbody>();
        e.AddComponent<SphereCollider>();
        // Die reads RagdollCharacter from the spawned ragdoll, so the prefab passed in must carry
        // that component.
        e.AddComponent<DoneEnemyHealth>().ragdollPrefab = ragdollPrefab;
        // The hit child shares the enemy's tag.
        Obj("HitCollider", position, e.transform, tag).AddComponent<EnemyHitCollider>();
        return e;
    }

    public static void Game()
    {
        ui.Clear();
        // Dropped money is tagged "Money" and is worth 50.
        GameObject money = Prefab("Money", "Money", typeof(SphereCollider));
        money.AddComponent<MoneyScript>().moneyValue = 50;
        GameObject ragdoll = Prefab("Ragdoll", "Untagged", typeof(RagdollCharacter));
        // Every ragdoll drops this money prefab.
        ragdoll.GetComponent<RagdollCharacter>().moneyPrefab = money;
        GameObject explosion = Prefab("Explosion");
        // The car explosion has radius 10 and power 20.
        Set(explosion.AddComponent<ExplosionScript>(), e => { e.carExplosion = true; e.radius = 10; e.power = 20; });
        GameObject grenadeExplosion = Prefab("GrenadeExplosion");
        // Added without Set or Wire, so only the grenadeExplosion flag is set.
        grenadeExplosion.AddComponent<ExplosionScript>().grenadeExplosion = true;
        GameObject grenade = Prefab("Grenade", "Untagged", typeof(Rigidbody));
        // Kinematic until thrown.
        grenade.GetComponent<Rigidbody>().isKinematic = true;
        Set(grenade.AddComponent<GrenadeScript>(), g => { g.throwHeight = 5; g.throwWeight = 10; g.grenadeExplosionPrefab = grenadeExplosion; });
        // The order matches vehicleNo, as in vehicles[vehicleNo - 1]: the hotrod, number 1, is at
        // index 0 and the bike, number 4, at index 3.
        GameObject[] vehicles =
        {
            Host.Prefab(Vehicle("Hotrod", 1, "car", explosion)),
            Host.Prefab(Vehicle("Van", 2, "van", explosion)),
            Host.Prefab(Vehicle("Truck", 3, "truck", explosion)),
            Host.Prefab(Vehicle("Bike", 4, "bike", explosion)),
        };
        GameObject police = Host.Prefab(Enemy("Police", "Police", ragdoll));
        // Gang members use the "Enemy" tag rather than a tag of their own.
        GameObject gang = Host.Prefab(Enemy("Gang", "Enemy", ragdoll));
        // The gang vehicle has number 0, so it matches no entry in vehicles.
        GameObject gangVehicle = Vehicle("GangVehicle", 0, "car", explosion);
        gangVehicle.AddComponent<RCCAICarController>();
        Set(gangVehicle.AddComponent<GangVehicle>(), g =>
        {
            g.gangCharacterPrefab = gang;
            g.gangCharacterPrefab2 = gang;
            g.driver = Obj("Driver", Vector3.zero, gangVehicle.transform);
            // The spawn point is found only as a child; no field holds it.
            Obj("SpawnPoint", new Vector3(2, 0, 0), gangVehicle.transform);
        });
        // Handed to Host.Prefab only after the Driver and SpawnPoint children exist.
        Host.Prefab(gangVehicle);

        // A single sighting object is shared by Mission2, Mission3 and all three rival attacks.
        GameObject sighting = Obj("LastPlayerSighting");
        DoneLastPlayerSighting lastPlayerSighting = sighting.AddComponent<DoneLastPlayerSighting>();

        GameObject player = Obj("Player", new Vector3(0, 0, -20), null, "Player");
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        // In its Start, the health component replaces health and armour with saved values when
        // PlayerPrefs holds them.
        DonePlayerHealth playerHealth = player.AddComponent<DonePlayerHealth>();
        player.AddComponent<ThirdPersonUserControl>();
        player.AddComponent<ThirdPersonCharacter>();
        GameObject cameraPoint = Obj("CameraPoint", new Vector3(0, 2, -20), player.transform);

        // The "MainCamera" tag makes this Camera.main. DonePlayerHealth.TakeDamage looks up
        // CameraShake through Camera.main, so CameraShake must sit on this object.
        GameObject playerCamera = Obj("PlayerCamera", new Vector3(0, 3, -25), null, "MainCamera");
        playerCamera.AddComponent<Camera>();
        Set(playerCamera.AddComponent<SmoothFollowCSharp>(), c => { c.player = player; c.playerTarget = cameraPoint.transform; c.camDistance = 5; c.camHeight = 2; c.aimCamDistance = 2; c.aimCamHeight = 1; });
        Set(playerCamera.AddComponent<CameraShake>(), c => c.hitBorder = UI<Image>("HitBorder"));
        GameObject vehicleCamera = Obj("VehicleCamera");
        vehicleCamera.AddComponent<Camera>();
        vehicleCamera.AddComponent<RCCCarCamera>();
        // The vehicle camera starts off.
        vehicleCamera.SetActive(false);

        GameObject missionManagerObject = Obj("MissionManager");
        // Wire gives MissionManager's missionNameText the placeholder named "missionNameText".
        MissionManager missionManager = Set(missionManagerObject.AddComponent<MissionManager>(), m =>
        {
            m.missionDialog = UI<GameObject>("MissionDialog");
            m.waypointSoundPrefab = Prefab("WaypointSound");
            // Each mission object comes back inactive, built with the shared player, sighting and
            // ragdoll.
            m.missions = Missions.Select(n => MissionObject(n, player, lastPlayerSighting, ragdoll)).ToArray();
        });
        // The triggers are named like the missions, because MissionDialogActive takes the name of
        // the trigger it was given. They stand at x = 30 + 10·i: Mission1 at (30,0,30) and Race4
        // at (90,0,30).
        for (int i = 0; i < Missions.Length; i++) Obj(Missions[i], new Vector3(30 + 10 * i, 0, 30), null, "Mission").AddComponent<SphereCollider>();

        GameObject game = Obj("GameManager");
        // The GameManager is created here so the shooter can point to it. Its own fields are
        // filled last, once everything they reference exists.
        GameManager gm = game.AddComponent<GameManager>();
        ThirdPersonShooter shooter = Set(player.AddComponent<ThirdPersonShooter>(), s =>
        {
            s.cameraPoint = cameraPoint;
            s.enterVehicleBtn = UI<GameObject>("EnterVehicleButton");
            s.gameManager = gm;
            s.missionManager = missionManager;
            s.mainCamera = playerCamera;
            s.shootShakeIntensity = 0.05f;
            s.aimDistance = 100;
            s.aimOnColor = new Color32(255, 0, 0, 255);
            s.aimOffColor = new Color32(255, 255, 255, 255);
            s.aimHitPoint = Obj("AimHitPoint");
            s.aimHitPoint.AddComponent<SpriteRenderer>();
            s.aimStartPoint = Obj("AimStart", new Vector3(0, 1, -19), player.transform).transform;
            // Aim runs along z from -19 to 80, about 99 units.
            s.aimStopPoint = Obj("AimStop", new Vector3(0, 1, 80), player.transform).transform;
            s.leftHand = Obj("LeftHand", new Vector3(-0.5f, 1, -20), player.transform);
            s.rightHand = Obj("RightHand", new Vector3(0.5f, 1, -20), player.transform);
            s.leftHandPos1 = Obj("LeftHandPos1", new Vector3(-0.5f, 1, -20), s.leftHand.transform);
            s.leftHandPos2 = Obj("LeftHandPos2", new Vector3(-0.5f, 1.1f, -20), s.leftHand.transform);
            s.rightHandPos1 = Obj("RightHandPos1", new Vector3(0.5f, 1, -20), s.rightHand.transform);
            s.rightHandPos2 = Obj("RightHandPos2", new Vector3(0.5f, 1.1f, -20), s.rightHand.transform);
            s.grenadeSpawn = Obj("GrenadeSpawn", new Vector3(0.5f, 1.2f, -20), s.rightHand.transform).transform;
            s.weapons = new List<GameObject> { Obj("Pistol", new Vector3(0.5f, 1, -20), s.rightHand.transform), Obj("Rifle", new Vector3(0.5f, 1.1f, -20), s.rightHand.transform) };
            foreach (GameObject weapon in s.weapons)
            {
                // Each bullet spawn sits one unit ahead of its weapon along world forward.
                Obj("BulletSpawn", weapon.transform.position + Vector3.forward, weapon.transform);
                // Both weapons start hidden.
                weapon.SetActive(false);
            }
            // Shooting starts from the pistol's spawn point.
            s.bulletSpawnPoint = s.weapons[0].transform.FindChild("BulletSpawn");
            s.grenadePrefab = grenade;
            s.bulletLinePrefab = Prefab("BulletLine");
            s.muzzleFlashPrefab = Prefab("MuzzleFlash");
            s.bulletHolePrefab = Prefab("BulletHole");
            s.cartridgePrefab = Prefab("Cartridge");
            s.bulletSoundPrefab = Prefab("PistolSound");
            s.rifleSoundPrefab = Prefab("RifleSound");
            s.bulletHitPrefab = Prefab("BulletHit");
            s.dryFireSoundPrefab = Prefab("DryFireSound");
            s.reloadSoundPrefab = Prefab("ReloadSound");
            s.moneySoundPrefab = Prefab("MoneySound");
            s.ammoSoundPrefab = Prefab("AmmoSound");
        });

        foreach (string bar in new[] { "Health", "Armour" })
        {
            // The bar objects are built directly, not through UI, so they are not in the shared
            // table.
            GameObject o = new GameObject(bar + "Bar", typeof(RectTransform));
            o.transform.position = new Vector3(400, 50, 0);
            ((RectTransform)o.transform).sizeDelta = new Vector2(320, 40);
            // "HealthText" and "ArmourText" are the texts Program prints.
            Text text = UI<Text>(bar + "Text");
            Image image = UI<Image>(bar + "Image");
            // Both bars use a maximum of 500.
            if (bar == "Health") Set(o.AddComponent<HealthBar>(), h => { h.healthText = text; h.visualHealth = image; h.healthTransform = (RectTransform)o.transform; h.player = player; h.maxHealth = 500; h.fullHealth = new Color32(0, 255, 0, 255); h.lowHealth = new Color32(255, 0, 0, 255); });
            else Set(o.AddComponent<ArmourBar>(), h => { h.healthText = text; h.visualHealth = image; h.healthTransform = (RectTransform)o.transform; h.player = player; h.maxHealth = 500; h.fullArmour = new Color32(0, 0, 255, 255); h.lowArmour = new Color32(255, 0, 0, 255); });
        }
        // GameManager finds this again through GameObject.Find, so the name "MiniMapCamera" must
        // stay.
        Obj("MiniMapCamera").AddComponent<MiniMap>().target = player;

        GameObject[] slots = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The four bays stand at x = 0, 10, 20 and 30, each with a trigger of radius 3 and a
            // DropPoint child.
            slots[i] = Obj("ParkingSlot" + (i + 1), new Vector3(10 * i, 0, 0));
            slots[i].AddComponent<ParkingSlot>();
            slots[i].AddComponent<SphereCollider>().radius = 3;
            Obj("DropPoint", new Vector3(10 * i, 0, 0), slots[i].transform);
        }
        // The starting hotrod stands in bay 1. It is flagged playersVehicle, which ParkingSlot
        // requires before storing its number.
        GameObject hotrod = Vehicle("Hotrod", 1, "car", explosion, slots[0].transform.position);
        hotrod.GetComponent<VehicleScript>().playersVehicle = true;
        // It starts inactive.
        hotrod.SetActive(false);

        // Franklin's point is at x = -30 with a radius of 4.
        GameObject carPoint = Obj("FranklinsCarPoint", new Vector3(-30, 0, 0));
        carPoint.AddComponent<SphereCollider>().radius = 4;
        FranklinsCarPoint franklinsCarPoint = Set(carPoint.AddComponent<FranklinsCarPoint>(), f => f.franklinPanel = UI<RectTransform>("FranklinPanel"));

        // Three attacks, each inactive, each with its own two spawn children at (±100,0,100). All
        // share the same rival and gang panels by name.
        GameObject[] attacks = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            attacks[i] = Obj("RivalAttack" + (i + 1));
            Set(attacks[i].AddComponent<RivalGang1>(), r =>
            {
                r.lastPlayerSighting = lastPlayerSighting;
                r.gangVehiclePrefab = gangVehicle;
                r.rivalPanel = UI<GameObject>("RivalPanel");
                r.gangPanel = UI<GameObject>("GangPanel");
                // The lambda uses i, which is safe here because Set runs it at once, within the
                // same loop pass.
                r.spawn1 = Obj("GangSpawn1", new Vector3(100, 0, 100), attacks[i].transform).transform;
                r.spawn2 = Obj("GangSpawn2", new Vector3(-100, 0, 100), attacks[i].transform).transform;
            });
            attacks[i].SetActive(false);
        }

        // Filled last, so every object it references has already been built.
        Set(gm, g =>
        {
            g.spawnCharacters = true;
            g.player = player;
            g.playerCamera = playerCamera;
            g.vehicleCamera = vehicleCamera;
            g.startingHotrod = hotrod;
            g.driverPrefab = Prefab("Driver");
            g.vehicleSelected = UI<GameObject>("VehicleSelected");
            g.weaponPanel = UI<Animator>("WeaponPanel");
            g.storyText1 = UI<GameObject>("StoryText1");
            g.storyText2 = UI<GameObject>("StoryText2");
            g.storyText3 = UI<GameObject>("StoryText3");
            g.policePrefab = police;
            // Five police spawns at x = 50 and z = 0, 20, 40, 60 and 80.
            g.policeSpawn = Enumerable.Range(0, 5).Select(i => Obj("PoliceSpawn" + i, new Vector3(50, 0, 20 * i)).transform).ToArray();
            g.miniMap = GameObject.Find("MiniMapCamera").GetComponent<MiniMap>();
            // Both lists start empty.
            g.carToSteal = new List<GameObject>();
            g.stealSpawnPoints = new List<Transform>();
            g.duelRaces = Obj("DuelRaces");
            g.rivalAttack1 = attacks[0];
            g.rivalAttack2 = attacks[1];
            g.rivalAttack3 = attacks[2];
            g.parkingSlot = slots;
            g.vehicles = vehicles;
            g.thirdPersonShooter = shooter;
            g.playerHealth = playerHealth;
            g.franklinsCarPoint = franklinsCarPoint;
            g.showroomDropPoint = Obj("ShowroomDropPoint", new Vector3(0, 0, 60)).transform;
            g.maxSpawn = 8;
        });
    }

    /// <summary>A mission or race object, inactive until chosen; races hold their waypoints and finish.</summary>
    static GameObject MissionObject(string name, GameObject player, DoneLastPlayerSighting sighting, GameObject ragdoll)
    {
        GameObject m = Obj(name);
        if (name == "Mission1")
        {
            // The van is not a child of the mission, so it stays active while the mission is off.
            GameObject van = Obj("YellowVan", new Vector3(0, 0, 40), null, "YellowVan");
            van.AddComponent<WaypointProgressTracker>();
            van.AddComponent<SphereCollider>();
            Set(m.AddComponent<Mission1>(), s =>
            {
                s.player = player;
                s.yellowVan = van.transform;
                // The three waypoints stand at z = 100, 200 and 300 and start inactive.
                s.waypoint1 = Waypoint("Mission1Waypoint1", 1, van);
                s.waypoint2 = Waypoint("Mission1Waypoint2", 2, van);
                s.waypoint3 = Waypoint("Mission1Waypoint3", 3, van);
                // The soldiers stand at x = 200 and z = 10 to 40. They have no parent, so they are
                // live before Mission1 starts. Mission1 counts them dead by their Animator's
                // "Dead" bool.
                GameObject[] soldiers = Enumerable.Range(1, 4).Select(i => Enemy("Soldier" + i, "Enemy", ragdoll, new Vector3(200, 0, 10 * i))).ToArray();
                s.soldier1 = soldiers[0];
                s.soldier2 = soldiers[1];
                s.soldier3 = soldiers[2];
                s.soldier4 = soldiers[3];
            });
        }
        else if (name == "Mission2") Set(m.AddComponent<Mission2>(), s => { s.player = player; s.lastPlayerSighting = sighting; });
        else if (name == "Mission3") Set(m.AddComponent<Mission3>(), s => s.lastPlayerSighting = sighting);
        else
        {
            // The race script type is looked up by the mission's name.
            Wire(m.AddComponent(Type.GetType(name + ", Assembly-CSharp")));
            // Race2 gets no waypoints. The other races get 13 each, tagged for example
            // "Race1Waypoint", at z = 100 to 340; every race finishes at z = 400.
            if (name != "Race2")
                for (int i = 0; i < 13; i++) Obj(name + "Waypoint" + i, new Vector3(0, 0, 100 + 20 * i), m.transform, name + "Waypoint").AddComponent<SphereCollider>();
            Obj(name + "Finish", new Vector3(0, 0, 400), m.transform).AddComponent<SphereCollider>();
        }
        // The mission and its children stay off until StartSelectedMission turns it on.
        m.SetActive(false);
        return m;
    }

    static GameObject Waypoint(string name, int number, GameObject van)
    {
        // Waypoint n stands at z = 100·n with a trigger of radius 5.
        GameObject w = Obj(name, new Vector3(0, 0, 100 * number));
        w.AddComponent<SphereCollider>().radius = 5;
        Mission1Waypoints waypoint = w.AddComponent<Mission1Waypoints>();
        waypoint.wayPoint = number;
        waypoint.yellowVan = van;
        // Waypoints start off.
        w.SetActive(false);
        return w;
    }

    /// <summary>Level1Manager's scene: the van to follow, the player, and the van's end.</summary>
    public static void Level1()
    {
        ui.Clear();
        // The player here is only a tagged transform at z = -75, 75 units behind the van. VanEnd
        // is at z = 500.
        GameObject player = Obj("Player", new Vector3(0, 0, -75), null, "Player");
        GameObject van = Obj("YellowVan", Vector3.zero, null, "YellowVan");
        van.AddComponent<VanScript>();
        Obj("VanEnd", new Vector3(0, 0, 500));
        Set(Obj("Level1Manager").AddComponent<Level1Manager>(), m =>
        {
            m.player = player.transform;
            m.yellowVan = van.transform;
            m.cameraHotel = Obj("CameraHotel");
            m.parkArrow = UI<GameObject>("ParkArrow");
            m.parkArrow2 = UI<GameObject>("ParkArrow2");
        });
    }

    /// <summary>Level2Manager's scene: the player's car, thirteen race waypoints and the end flag.</summary>
    public static void Level2()
    {
        ui.Clear();
        // Not passed through Set, so none of this MissionManager's fields are filled.
        Obj("MissionManager").AddComponent<MissionManager>();
        // This car has no explosion prefab.
        GameObject car = Vehicle("GreyCar", 1, "car", null);
        // Its root is retagged "Player", but its children keep the "Vehicle" tag.
        car.tag = "Player";
        car.AddComponent<RaceCarScript>();
        // The race waypoints stand at z = 20 to 260 and the end flag at z = 300.
        for (int i = 0; i < 13; i++) Obj("RaceWaypoint" + i, new Vector3(0, 0, 20 * (i + 1)), null, "RaceWaypoint").AddComponent<SphereCollider>();
        Obj("EndFlag", new Vector3(0, 0, 300), null, "EndFlag").AddComponent<SphereCollider>();
        Set(Obj("Level2Manager").AddComponent<Level2Manager>(), m =>
        {
            // Both fields point to the same car transform.
            m.player = car.transform;
            m.greyCar = car.transform;
            m.cameraHotel = Obj("CameraHotel");
            m.parkArrow = UI<GameObject>("ParkArrow");
            m.parkArrow2 = UI<GameObject>("ParkArrow2");
        });
    }
}
