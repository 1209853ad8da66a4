/*
 * Tests the on-foot player: aiming, shooting, reloading and weapon choice, grenade throws,
 * crouching and pickups. They also cover health and armour and enemy deaths by bullet or vehicle.
 * Most tests build a game through the Shooter helper, which seeds the ammunition preferences
 * before the scene starts. They then call ThirdPersonShooter or health methods directly. Animator
 * values, spawned effect clones and UI text are read back after frames or timed runs. The test
 * bodies rely on state set earlier in the same test, such as clip and stock counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    static ThirdPersonShooter Shooter(int pistolAmmo, int rifleAmmo = 0, int grenades = 0)
    {
        // The setup action stores pistol, rifle and grenade counts in PlayerPrefs, which the
        // shooter reads as its starting ammunition.
        Play.Game(() => { PlayerPrefs.SetInt("PistolAmmo", pistolAmmo); PlayerPrefs.SetInt("RifleAmmo", rifleAmmo); PlayerPrefs.SetInt("GrenadeAmmo", grenades); });
        return Play.Get<ThirdPersonShooter>("Player");
    }

    [Fact]
    public void AimAndShootAPoliceman()
    {
        ThirdPersonShooter shooter = Shooter(16);
        // The policeman is placed 10 units along negative z, in the shooter's line of aim.
        GameObject police = Play.Spawn(Play.Get<GameManager>("GameManager").policePrefab, new Vector3(0, 1, -10));
        shooter.AimUp();
        Host.Frame();
        // Aiming at an enemy turns the crosshair red and shows the hit marker.
        Assert.Equal(new Color(1, 0, 0, 1), shooter.aimHUD.color);
        Assert.True(shooter.aimHitPoint.activeSelf);
        shooter.FireWeapon();
        Host.Frame();
        shooter.StopFireWeapon();
        // One shot leaves the policeman at 90 health and spawns one muzzle flash and one pistol
        // sound.
        Assert.Equal(90, police.GetComponent<DoneEnemyHealth>().health);
        Assert.Single(Host.FindAll("MuzzleFlash(Clone)"));
        Assert.Single(Host.FindAll("PistolSound(Clone)"));
        Assert.True(shooter.mainCamera.GetComponent<CameraShake>().Shaking);
        Assert.Equal("8/7", Play.Text("ammoText"));
        Assert.Empty(Host.Errors);

        Host.Run(1);
        // With 1 round in the clip and 3 in stock, held fire lands four 10-damage shots: 90 drops
        // to 50 and the text reads 0/0. Later fire does no further damage.
        shooter.weapon1ClipAmmo = 1;
        shooter.weapon1StockAmmo = 3;
        shooter.FireWeapon();
        Host.Run(3);
        Assert.Equal("0/0", Play.Text("ammoText"));
        Assert.Equal(50, police.GetComponent<DoneEnemyHealth>().health);
        Host.Run(3);
        Assert.Equal(50, police.GetComponent<DoneEnemyHealth>().health);
    }

    [Fact]
    public void ShotsHitVehiclesOrLeaveHolesAndAnEmptyClipReloadsWithDryFireMeanwhile()
    {
        ThirdPersonShooter shooter = Shooter(16);
        GameObject van = Play.Spawn(Play.Get<GameManager>("GameManager").vehicles[1], new Vector3(0, 1, -12));
        shooter.AimUp();
        Host.Frame();
        shooter.FireWeapon();
        Host.Frame();
        // A bullet on the van takes its health to 90 and spawns one hit effect.
        Assert.Equal(90, van.GetComponent<VehicleScript>().health);
        Assert.Single(Host.FindAll("BulletHit(Clone)"));
        van.transform.position = new Vector3(0, 1, 1000);
        // With the van moved far away, a wall collider takes the next shot and the single bullet
        // hole is parented to it.
        GameObject wall = Scenes.Obj("Wall", new Vector3(0, 1, -12));
        wall.AddComponent<SphereCollider>();
        Host.Run(0.6f);
        Assert.Same(wall.transform, Host.FindAll("BulletHole(Clone)").Single().transform.parent);

        shooter.StopFireWeapon();
        Host.Run(3);
        // Firing the last clip round leaves 0/8. Holding fire for 2.5 more seconds plays exactly
        // one dry-fire sound and the text stays 0/8.
        shooter.weapon1ClipAmmo = 1;
        shooter.weapon1StockAmmo = 8;
        shooter.FireWeapon();
        Host.Frame();
        Assert.Equal("0/8", Play.Text("ammoText"));
        Host.Run(2.5f);
        Assert.Single(Host.FindAll("DryFireSound(Clone)"));
        Assert.Equal("0/8", Play.Text("ammoText"));
        shooter.StopFireWeapon();

        shooter.AimDown();
        Host.Frame();
        // Facing away from every target, aiming shows a white crosshair and parks the hit marker
        // at aimStopPoint.
        shooter.transform.rotation = Quaternion.Euler(0, 180, 0);
        shooter.AimUp();
        Host.Frame();
        Assert.Equal(new Color(1, 1, 1, 1), shooter.aimHUD.color);
        Assert.Equal(shooter.aimStopPoint.position, shooter.aimHitPoint.transform.position);
    }

    [Fact]
    public void WeaponSelectAndAimDown()
    {
        // Forty rifle rounds split into a 36-round clip and 4 in stock when the rifle is selected.
        ThirdPersonShooter shooter = Shooter(0, 40);
        shooter.WeaponSelect(1);
        Assert.True(shooter.weapons[1].activeSelf);
        Assert.False(shooter.weapons[0].activeSelf);
        Assert.Equal(0.2f, shooter.aimAccurancy);
        Assert.Equal(5, shooter.weaponPower);
        // The rifle also sets accuracy 0.2, power 5 and the animator's Weapon integer to 1.
        Assert.Equal(36, shooter.weapon2ClipAmmo);
        Assert.Equal(4, shooter.weapon2StockAmmo);
        Assert.Equal(1, shooter.GetComponent<Animator>().GetInteger("Weapon"));
        shooter.AimDown();
        // Aiming down hides every weapon and clears the Aim flag.
        Assert.DoesNotContain(shooter.weapons, w => w.activeSelf);
        Assert.False(shooter.GetComponent<Animator>().GetBool("Aim"));
    }

    [Fact]
    public void GrenadeIsTakenThrownByTheCurvesAndExplodesOnContact()
    {
        ThirdPersonShooter shooter = Shooter(0, 0, 1);
        Animator anim = shooter.GetComponent<Animator>();
        // Throwing takes the only grenade at once and moves the pistol to the left hand.
        shooter.ThrowGrenade();
        Assert.Equal(0, shooter.grenadeStockAmmo);
        Assert.Equal("0", Play.Text("grenadeText"));
        Assert.Same(shooter.leftHand.transform, shooter.weapons[0].transform.parent);
        // Raising the GrenadePickUp curve to 1 spawns the grenade in the right hand. Raising
        // GrenadeThrow to 1 releases it as a non-kinematic body moving along positive z.
        anim.SetFloat("GrenadePickUp", 1);
        Host.Frame();
        GameObject grenade = GameObject.Find("Grenade(Clone)");
        Assert.Same(shooter.rightHand.transform, grenade.transform.parent);
        anim.SetFloat("GrenadeThrow", 1);
        Host.Frame();
        Assert.Null(grenade.transform.parent);
        Assert.False(grenade.GetComponent<Rigidbody>().isKinematic);
        Assert.True(grenade.GetComponent<Rigidbody>().velocity.z > 0);
        // Touching the ground destroys the grenade and spawns one explosion.
        Play.Hit(grenade, Scenes.Obj("Ground"));
        Host.Frame();
        Assert.False(grenade);
        Assert.Single(Host.FindAll("GrenadeExplosion(Clone)"));
        // A throw with no grenades leaves the count at 0. After 2.6 seconds the pistol is back in
        // the right hand at rightHandPos1.
        shooter.ThrowGrenade();
        Assert.Equal(0, shooter.grenadeStockAmmo);
        Host.Run(2.6f);
        Assert.Same(shooter.rightHand.transform, shooter.weapons[0].transform.parent);
        Assert.Equal(shooter.rightHandPos1.transform.position, shooter.weapons[0].transform.position);
    }

    [Fact]
    public void CrouchAndStandMoveTheCameraPoint()
    {
        ThirdPersonShooter shooter = Shooter(0);
        float y = shooter.cameraPoint.transform.position.y;
        shooter.CrouchDown();
        // Crouching lowers the camera point by 0.7 and standing returns it to the same height.
        Assert.Equal(y - 0.7f, shooter.cameraPoint.transform.position.y, 4);
        Assert.True(shooter.GetComponent<Animator>().GetBool("Crouch"));
        shooter.StandUp();
        Assert.Equal(y, shooter.cameraPoint.transform.position.y, 4);
    }

    [Fact]
    public void ContactsPickUpMoneyHurtTheWalkerAndOpenTheMissionDialog()
    {
        ThirdPersonShooter shooter = Shooter(0);
        GameManager game = Play.Get<GameManager>("GameManager");
        // The money prefab is reached through the police prefab's ragdoll, since no money object
        // exists in the scene.
        GameObject money = Play.Spawn(game.policePrefab.GetComponent<DoneEnemyHealth>().ragdollPrefab.GetComponent<RagdollCharacter>().moneyPrefab, Vector3.zero);
        Play.Touch(shooter.gameObject, "OnTriggerEnter", money);
        Host.Frame();
        Assert.Equal("50", Play.Text("moneyText"));
        Assert.False(money);
        Assert.Single(Host.FindAll("MoneySound(Clone)"));

        GameObject car = game.startingHotrod;
        // A car speed of about 0.92 leaves health at 100, while a speed of 2 drops it by 500 to
        // -400.
        car.GetComponent<Rigidbody>().velocity = new Vector3(0.6f, 0, 0.7f);
        Play.Touch(shooter.gameObject, "OnTriggerEnter", Play.Trigger(car));
        Assert.Equal(100, game.playerHealth.health);
        car.GetComponent<Rigidbody>().velocity = new Vector3(-2, 0, 0);
        Play.Touch(shooter.gameObject, "OnTriggerEnter", Play.Trigger(car));
        Assert.Equal(-400, game.playerHealth.health);

        // Walking into a mission trigger opens its dialog with the mission name and sets the
        // static missionStart flag.
        Play.Touch(shooter.gameObject, "OnTriggerEnter", GameObject.Find("Mission2"));
        Assert.True(Play.Shown("MissionDialog"));
        Assert.Equal("Mission2", Play.Text("missionNameText"));
        Assert.True(MissionManager.missionStart);
    }

    [Fact]
    public void HealthAndArmourAreRestoredTakenArmourFirstAndShownOnTheBars()
    {
        Play.Game(() => { PlayerPrefs.SetInt("Health", 300); PlayerPrefs.SetInt("Armour", 50); });
        DonePlayerHealth health = Play.Get<DonePlayerHealth>("Player");
        Assert.Equal(300, health.health);
        // With 50 armour, 80 damage flagged true uses all the armour and takes the other 30 from
        // health, leaving 270 and hiding the armour text.
        health.TakeDamage(80, true);
        Assert.Equal(0, health.armour);
        Assert.Equal(270, health.health);
        Host.Frame();
        Assert.Equal("HEALTH: 270", Play.Text("HealthText"));
        Assert.Equal("", Play.Text("ArmourText"));
        Assert.Equal(new Color(0, 1, 0, 1), Scenes.UI<UnityEngine.UI.Image>("HealthImage").color);
        // The bar's x is 400 - 220 plus 220 scaled by 270/500, which is 180 + 118.8 = 298.8.
        Assert.Equal(400 - 220 + 220 * 270 / 500f, Play.Get<HealthBar>("HealthBar").healthTransform.position.x, 3);
        Assert.True(Scenes.UI<UnityEngine.UI.Image>("HitBorder").color.a > 0);
        Assert.True(Camera.main.GetComponent<CameraShake>().Shaking);

        health.armour = 400;
        Host.Frame();
        Assert.Equal("ARMOUR: 400", Play.Text("ArmourText"));
        // With 400 armour, 200 damage flagged false leaves health at 270 and turns the armour bar
        // red.
        health.TakeDamage(200, false);
        Host.Frame();
        Assert.Equal(new Color(1, 0, 0, 1), Scenes.UI<UnityEngine.UI.Image>("ArmourImage").color);
        Assert.Equal(270, health.health);
    }

    [Fact]
    public void PlayerDiesOnceBelowZeroHealthAndTheGameEnds()
    {
        GameManager game = Play.Game();
        DonePlayerHealth health = game.playerHealth;
        // 100 damage leaves health at exactly 0, which is not yet game over; one more point
        // crosses below zero.
        health.TakeDamage(100, false);
        Host.Frame();
        Assert.False(GameManager.gameOver);
        Assert.Equal("HEALTH: 0", Play.Text("HealthText"));
        health.TakeDamage(1, false);
        Assert.True(GameManager.gameOver);
        int ads = Play.Ads;
        // The game-over panel is shown within 5.1 seconds, with one advert counted.
        Host.Run(5.1f);
        Assert.True(Play.Shown("gameOverPanel"));
        Assert.Equal(ads + 1, Play.Ads);
        game.Retry();
        Host.Frame();
        // After Retry, a health of -5 pushed through HealthUpdate ends the game. Once the flag is
        // cleared, more damage does not set it again.
        Play.Get<DonePlayerHealth>("Player").health = -5;
        Play.Get<DonePlayerHealth>("Player").HealthUpdate();
        Assert.True(GameManager.gameOver);
        GameManager.gameOver = false;
        Play.Get<DonePlayerHealth>("Player").TakeDamage(10, false);
        Assert.False(GameManager.gameOver);
    }

    [Fact]
    public void EnemiesDieShotOrRunOverLeavingARagdollThatPushesBodiesAndDropsMoney()
    {
        GameManager game = Play.Game();
        GameObject police = Play.Spawn(game.policePrefab, new Vector3(20, 0, 20));
        GameObject body = Scenes.Obj("Body", new Vector3(22, 0, 20));
        body.AddComponent<SphereCollider>();
        body.AddComponent<Rigidbody>();
        DoneEnemyHealth enemy = police.GetComponent<DoneEnemyHealth>();
        // Nine 10-damage hits keep the policeman active and the tenth kills him. The ragdoll
        // records the last hit point.
        for (int i = 0; i < 9; i++) enemy.Damage(new Vector3(20, 1, 19), Vector3.zero, 10);
        Assert.True(police.activeSelf);
        enemy.Damage(new Vector3(20, 1, 19), Vector3.zero, 10);
        Assert.False(police.activeSelf);
        Assert.True(police.GetComponent<Animator>().GetBool("Dead"));
        Assert.Equal(new Vector3(20, 1, 19), GameObject.Find("Ragdoll(Clone)").GetComponent<RagdollCharacter>().hitPos);
        // Damage after death spawns no second ragdoll. The dropped money lands at the enemy's
        // position, and the body at x = 22 is pushed along positive x.
        enemy.Damage(Vector3.zero, Vector3.zero, 10);
        Host.Frame();
        Assert.Single(Host.FindAll("Ragdoll(Clone)"));
        Assert.Equal(new Vector3(20, 0, 20), GameObject.Find("Money(Clone)").transform.position);
        Assert.True(body.GetComponent<Rigidbody>().velocity.x > 0);

        GameObject gangman = Play.Spawn(game.policePrefab, new Vector3(-20, 0, 20));
        GameObject gangCar = Play.Spawn(game.rivalAttack1.GetComponent<RivalGang1>().gangVehiclePrefab, new Vector3(-20, 0, 20));
        GameObject hitCollider = gangman.transform.FindChild("HitCollider").gameObject;
        gangCar.GetComponent<RCCCarControllerV2>().enabled = true;
        // A gang car does not knock the man down, and neither does the hotrod until its car
        // controller is enabled; then he falls and a second ragdoll appears.
        Play.Touch(hitCollider, "OnTriggerEnter", Play.Trigger(gangCar));
        Assert.True(gangman.activeSelf);
        GameObject car = game.startingHotrod;
        Play.Touch(hitCollider, "OnTriggerEnter", Play.Trigger(car));
        Assert.True(gangman.activeSelf);
        car.GetComponent<RCCCarControllerV2>().enabled = true;
        Play.Touch(hitCollider, "OnTriggerEnter", Play.Trigger(car));
        Assert.False(gangman.activeSelf);
        Assert.Equal(2, Host.FindAll("Ragdoll(Clone)").Length);
        Assert.Empty(Host.Errors);
    }
}
