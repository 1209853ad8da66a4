/*
 * Checks cameras, shake timing and scene objects that react to contacts, using the same Play and
 * Host helpers as the vehicle tests. Scenes.Obj creates bare objects, each test attaches one
 * component, and a hit, trigger or elapsed time then drives it. The assertions read back tags,
 * flags, velocities and PlayerPrefs. Static flags on Mission1 and Level2Manager are reset before
 * use because static fields keep their values across tests in one process.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void CamerasFollowZoomAndShake()
    {
        GameManager game = Play.Game();
        SmoothFollowCSharp follow = game.playerCamera.GetComponent<SmoothFollowCSharp>();
        Host.Run(1);
        // After a second of play the follow camera sits at distance 5 on its player target.
        Assert.Equal(5, follow.distance);
        Assert.Same(follow.playerTarget, follow.target);
        Vector3 before = game.playerCamera.transform.position;
        // Aiming up pulls the camera in to distance 2 and moves it.
        game.player.GetComponent<ThirdPersonShooter>().AimUp();
        Host.Frame();
        Assert.Equal(2, follow.distance);
        Assert.NotEqual(before, game.playerCamera.transform.position);
        // One CameraPositionChange sets height 25; three calls in all leave cameraPosition at 1.
        follow.CameraPositionChange();
        Host.Frame();
        Assert.Equal(25, follow.height);
        follow.CameraPositionChange();
        follow.CameraPositionChange();
        Assert.Equal(1, follow.cameraPosition);
        GameManager.vehicle = game.startingHotrod;
        game.EnterVehicle();
        // EnterVehicle deactivates the player camera, so it is turned back on here to let its
        // follow script retarget to the hotrod's CameraPoint.
        game.playerCamera.SetActive(true);
        Host.Frame();
        Assert.Same(game.startingHotrod.transform.FindChild("CameraPoint"), follow.target);
        Assert.Equal(new Vector3(0, 50, 0), GameObject.Find("MiniMapCamera").transform.position);

        GameObject aimer = Scenes.Obj("Aimer", new Vector3(0, 0, 20));
        // With aimSizeOff 10, the aimer's x scale must equal its camera distance divided by 10, to
        // three decimals, and its forward must point back at the camera.
        aimer.AddComponent<Aimer>().aimSizeOff = 10;
        GameObject laser = Scenes.Obj("Laser");
        laser.AddComponent<LineRenderer>();
        laser.AddComponent<LaserSight>();
        Host.Frame();
        float distance = Vector3.Distance(aimer.transform.position, Camera.main.transform.position);
        Assert.Equal(distance / 10, aimer.transform.localScale.x, 3);
        Assert.Equal(Camera.main.transform.position, aimer.transform.position + aimer.transform.TransformDirection(Vector3.forward) * distance);
        Assert.Equal(new Vector3(0, 0, 1000), laser.GetComponent<LineRenderer>().positions[1]);

        CameraShake shake = Camera.main.GetComponent<CameraShake>();
        // The follow script is disabled so that only the shake moves the camera; after a second
        // shot and one second of running, the camera is back exactly where it started.
        follow.enabled = false;
        Vector3 still = Camera.main.transform.position;
        shake.ShootShake(0.5f);
        Host.Frame();
        Assert.NotEqual(still, Camera.main.transform.position);
        shake.ShootShake(0.5f);
        Host.Run(1);
        Assert.Equal(still, Camera.main.transform.position);
    }

    [Fact]
    public void ASecondHitDuringTheHitShakeOrItsCooldownIsIgnored()
    {
        Play.Game();
        CameraShake shake = Camera.main.GetComponent<CameraShake>();
        // After 0.2 seconds the hit shake has ended and its cooldown sits between 1.8 and 2.
        shake.HitShake(0.1f);
        Host.Run(0.2f);
        Assert.False(shake.Shaking);
        Assert.InRange(shake.hitCoolDown, 1.8f, 2);
        // A hit during the cooldown does not start shaking.
        shake.HitShake(0.1f);
        Assert.False(shake.Shaking);
        // Two more seconds bring the cooldown to exactly 0, and the next hit shakes again.
        Host.Run(2);
        Assert.Equal(0, shake.hitCoolDown);
        shake.HitShake(0.1f);
        Assert.True(shake.Shaking);
    }

    [Fact]
    public void WorldObjectsReactToContacts()
    {
        Play.Game();
        GameObject light = Scenes.Obj("TrafficLight");
        light.AddComponent<Rigidbody>().useGravity = false;
        light.AddComponent<TrafficLight>();
        // A hit from a car turns gravity on for the traffic light.
        Play.Hit(light, Scenes.Obj("Car"));
        Assert.True(light.GetComponent<Rigidbody>().useGravity);

        // The static flag is cleared first so that a value left by another test cannot pass the
        // check.
        Mission1.vanEnd = false;
        GameObject van = Scenes.Obj("Van");
        van.AddComponent<VanScript>();
        GameObject vanEnd = Scenes.Obj("VanEnd");
        // The van hitting VanEnd sets both static vanEnd flags and destroys VanEnd within a frame;
        // the van itself is gone one second later.
        Play.Hit(van, vanEnd);
        Host.Frame();
        Assert.True(Mission1.vanEnd && Level1Manager.vanEnd);
        Assert.False(vanEnd);
        Host.Run(1);
        Assert.False(van);

        GameObject bullet = Scenes.Obj("Bullet");
        bullet.AddComponent<Bullet>();
        GameObject bullet2 = Scenes.Obj("Bullet");
        bullet2.AddComponent<Bullet>();
        Host.Frame();
        // bullet2 is destroyed by its hit, while the untouched bullet lives until somewhere
        // between 9.9 and 10.1 seconds.
        Play.Hit(bullet2, light);
        Host.Run(9.9f);
        Assert.True(bullet);
        Assert.False(bullet2);
        Host.Run(0.2f);
        Assert.False(bullet);

        GameManager game = Play.Get<GameManager>("GameManager");
        // The explosion at x = 100 pushes the van 3 units away towards positive x but leaves the
        // one 30 units away still.
        GameObject near = Play.Spawn(game.vehicles[1], new Vector3(103, 0, 100));
        GameObject far = Play.Spawn(game.vehicles[1], new Vector3(130, 0, 100));
        Play.Spawn(game.vehicles[0].GetComponent<VehicleScript>().explosionPrefab, new Vector3(100, 0, 100));
        Host.Frame();
        Assert.True(near.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);

        Level2Manager.mission2Complete = false;
        GameObject flagged = Scenes.Obj("Car");
        flagged.AddComponent<EndFlag>();
        // Only a contact with the EndFlag-tagged object completes mission two; a vehicle's trigger
        // leaves the flag false.
        Play.Touch(flagged, "OnTriggerEnter", Play.Trigger(near));
        Assert.False(Level2Manager.mission2Complete);
        GameObject flag = Scenes.Obj("EndFlag", Vector3.zero, null, "EndFlag");
        flag.AddComponent<SphereCollider>();
        Play.Touch(flagged, "OnTriggerEnter", flag);
        Assert.True(Level2Manager.mission2Complete);

        GameObject holder = Scenes.Obj("VehicleCollider");
        holder.AddComponent<VehicleCollider>();
        // A vehicle staying in the collider is tagged Player and becomes GameManager.vehicle.
        // Exits by other objects change nothing, and the vehicle's own exit restores its Vehicle
        // tag and clears the reference.
        Play.Touch(holder, "OnTriggerStay", Play.Trigger(near));
        Assert.Equal("Player", near.tag);
        Assert.Same(near, GameManager.vehicle);
        Play.Touch(holder, "OnTriggerExit", flag);
        Assert.Equal("EndFlag", flag.tag);
        Assert.Same(near, GameManager.vehicle);
        Play.Touch(holder, "OnTriggerExit", Play.Trigger(near));
        Assert.Equal("Vehicle", near.tag);
        Assert.Null(GameManager.vehicle);
        // The money prefab is reached through the police ragdoll; two stays before the frame leave
        // Money at 50 and destroy the pickup.
        GameObject money = Play.Spawn(game.policePrefab.GetComponent<DoneEnemyHealth>().ragdollPrefab.GetComponent<RagdollCharacter>().moneyPrefab, Vector3.zero);
        Play.Touch(holder, "OnTriggerStay", money);
        Play.Touch(holder, "OnTriggerStay", money);
        Host.Frame();
        Assert.Equal(50, PlayerPrefs.GetInt("Money"));
        Assert.False(money);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ParkingBaysKeepThePlayersVehicleOnly()
    {
        GameManager game = Play.Game();
        ParkingSlot bay = game.parkingSlot[0].GetComponent<ParkingSlot>();
        // A freshly spawned vehicles[2] is not stored, while the starting hotrod is stored as 1
        // and cleared to 0 when it leaves.
        Play.Touch(bay.gameObject, "OnTriggerStay", Play.Trigger(Play.Spawn(game.vehicles[2], Vector3.zero)));
        Assert.Equal(0, bay.currentVehicleNoStored);
        Play.Touch(bay.gameObject, "OnTriggerStay", Play.Trigger(game.startingHotrod));
        Assert.Equal(1, bay.currentVehicleNoStored);
        Play.Touch(bay.gameObject, "OnTriggerExit", Play.Trigger(game.startingHotrod));
        Assert.Equal(0, bay.currentVehicleNoStored);
    }
}
