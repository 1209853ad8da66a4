/*
 * Runs a third-person player's shooting, reloading, grenade throwing, crouching and trigger
 * pickups, mostly through UI button callbacks. Button methods such as AimUp, FireWeapon and
 * ThrowGrenade only set flags and animator parameters. FixedUpdate reads those flags on each
 * physics step, sphere-casts along the aim line, and calls Shoot while the fire button is held.
 * Shoot and Reload schedule ResetShoot and ResetReload with Invoke, and only those timers clear
 * the shooting and reloading flags, so the delay values set the fire rate and reload length. Ammo
 * counts are loaded from PlayerPrefs, and AmmoUpdate writes them to the text fields.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ThirdPersonShooter : MonoBehaviour 
{
	public Transform bulletSpawnPoint;
	public Transform cartridgeSpawnPoint;
	public GameObject rifle;
	public GameObject enterVehicleBtn;
	public Transform camAimPoint;
	public GameObject cameraPoint;

	/// <summary>
	/// The sphere cast in FixedUpdate fills this, and Shoot reads it in the same step, so a shot
	/// acts on that step's cast result.
	/// </summary>
	private RaycastHit hit;
	private GameObject bulletLineClone;
	public GameObject bulletLinePrefab;
	private GameObject muzzleFlashClone;
	public GameObject muzzleFlashPrefab;
	private GameObject bulletHoleClone;
	public GameObject bulletHolePrefab;
	private GameObject cartridgeClone;
	public GameObject cartridgePrefab;
	private GameObject grenadeClone;
	public GameObject grenadePrefab;
	private GameObject bulletSoundClone;
	public GameObject bulletSoundPrefab;
	private GameObject rifleSoundClone;
	public GameObject rifleSoundPrefab;
	private GameObject bulletHitClone;
	public GameObject bulletHitPrefab;
	private GameObject dryFireSoundClone;
	public GameObject dryFireSoundPrefab;
	private GameObject reloadSoundClone;
	public GameObject reloadSoundPrefab;
	private GameObject moneySoundClone;
	public GameObject moneySoundPrefab;
	private GameObject ammoSoundClone;
	public GameObject ammoSoundPrefab;
	
	/// <summary>
	/// Set only by AimUp and AimDown, and it gates the whole aim branch of FixedUpdate.
	/// </summary>
	private bool aim;
	/// <summary>
	/// While true it blocks new shots and grenade throws. Only the Invoke timers ResetShoot and
	/// ResetReload clear it.
	/// </summary>
	private bool shooting;
	private bool crouching;
	public bool shootEnabled;
	public bool advertRunning;
	/// <summary>
	/// Stays true between FireWeapon and StopFireWeapon, so FixedUpdate keeps firing while the
	/// button is held down.
	/// </summary>
	private bool shootButtonOn;
	
	private Animator anim;
	public MissionManager missionManager;
	public Race2 race2;
	public int deathType;	
	private DonePlayerHealth playerHealth;
	
	public GameObject gameOverPanel;
	public GameObject gamePanel;
	public GameObject playerControlsPanel;
	public GameObject vehicleControlsPanel;
	public GameManager gameManager;
	
	public LayerMask aimLayer;
	public bool noTarget;
	
	public GameObject aimHitPoint;
	public SpriteRenderer aimHUD;
	public Transform aimStartPoint;
	public Transform aimStopPoint;
	public float aimAccurancy;
	public float aimDistance;
	public LayerMask aimHitLayerMask;
	public Color32 aimOnColor;
	public Color32 aimOffColor;
	
	public List<GameObject> weapons;
	/// <summary>
	/// Index into weapons. 0 pairs with the weapon1 fields and the "PistolAmmo" key, and 1 pairs
	/// with the weapon2 fields and "RifleAmmo". Any other value matches none of the ammo branches.
	/// </summary>
	public int weaponNo;
	public int weaponPower;
	/// <summary>
	/// Clip capacities that Reload uses to limit how many rounds move out of stock.
	/// </summary>
	private int weapon1ClipSize = 8;
	private int weapon2ClipSize = 36;
	/// <summary>
	/// Stock is the reserve held outside the clip. FireWeapon accepts a press while either the
	/// stock or the clip is above zero.
	/// </summary>
	public int weapon1StockAmmo;
	public int weapon2StockAmmo;
	public int grenadeStockAmmo;
	public int weapon1ClipAmmo;
	public int weapon2ClipAmmo;
	private bool reloading;
	public Text ammoText;
	public Text grenadeText;
	
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject leftHandPos1;
	public GameObject rightHandPos1;
	public GameObject leftHandPos2;
	public GameObject rightHandPos2;
	public Transform grenadeSpawn;
	/// <summary>
	/// grenadeThrowing covers the whole throw, from ThrowGrenade until the GrenadeReset timer.
	/// grenadeAway is true only while a spawned grenade sits in the right hand.
	/// </summary>
	private bool grenadeThrowing;
	private bool grenadeAway;
	
	public GameObject mainCamera;
	public float shootShakeIntensity;
	
	void Start ()
	{		
		aim = false;
		shooting = false;
		noTarget = true;
		weaponNo = 0;
		grenadeAway = false;
		anim = GetComponent<Animator>();
		playerHealth = GetComponent<DonePlayerHealth>();
		aimHUD = aimHitPoint.GetComponent<SpriteRenderer>();
		anim.SetBool("Crouch",false);
		
		// Missing keys are created with 0, so the GetInt reads below always find a value.
		if(!PlayerPrefs.HasKey("PistolAmmo"))
		{
			PlayerPrefs.SetInt("PistolAmmo",0);
		}
		
		if(!PlayerPrefs.HasKey("RifleAmmo"))
		{
			PlayerPrefs.SetInt("RifleAmmo",0);
		}
		
		if(!PlayerPrefs.HasKey("GrenadeAmmo"))
		{
			PlayerPrefs.SetInt("GrenadeAmmo",0);
		}
		
		weapon1StockAmmo = PlayerPrefs.GetInt("PistolAmmo");
		weapon2StockAmmo = PlayerPrefs.GetInt("RifleAmmo");
		grenadeStockAmmo = PlayerPrefs.GetInt("GrenadeAmmo");
		
		// The label shows dashes until the first AmmoUpdate call, for example the one in
		// ResetReload after aiming up.
		ammoText.text = "---/---";
		grenadeText.text = grenadeStockAmmo.ToString();
	}
	
	void FixedUpdate()
	{
		if(playerHealth.health >= 0) //the player is alive
		{
			if(aim) //if we are aiming
			{
				aimHitPoint.SetActive(true);
				shootEnabled = true;
				// The aim start point's local forward in world space, so the cast follows wherever
				// that point faces.
				Vector3 aimNormal = aimStartPoint.TransformDirection (Vector3.forward);
				
				// AimUp sets the sphere radius per weapon, 0.5 for weapon 0 and 0.2 for weapon 1.
				// The wider sphere hits targets farther off the line.
				if(Physics.SphereCast(aimStartPoint.position,aimAccurancy,aimNormal, out hit , aimDistance, aimHitLayerMask))
				{
					aimHitPoint.transform.position = hit.point;
					// Pointing the bullet spawn at the hit point lines up the muzzle flash and
					// sound that Shoot spawns there.
					bulletSpawnPoint.LookAt(hit.point);
					aimHUD.color = aimOnColor;
					noTarget = false;
					Debug.DrawLine(aimStartPoint.position,hit.point,Color.green);
				}
				else
				{
					// With no hit, the marker and the spawn direction fall back to the fixed stop
					// point.
					aimHitPoint.transform.position = aimStopPoint.position;
					bulletSpawnPoint.LookAt(aimStopPoint.position);
					aimHUD.color = aimOffColor;
					noTarget = true;
					Debug.DrawLine(aimStartPoint.position,aimStopPoint.position,Color.red);
				}
				
				// `shooting` stays true until ResetShoot or ResetReload clears it, which sets the
				// fire rate. No shot leaves an empty clip. Dry fire sounds only while reloading, and
				// only when no earlier dry-fire object still exists.
				if(shootButtonOn && !shooting && (weaponNo == 0 ? weapon1ClipAmmo : weapon2ClipAmmo) > 0)
				{
					shooting = true;
					Shoot();
				}
				else if(shootButtonOn && reloading && !dryFireSoundClone)
				{
					dryFireSoundClone = Instantiate(dryFireSoundPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation) as GameObject;
				}
			}
			else
			{
				aimHitPoint.SetActive(false);
			}
		}
		
		//grenade throwing
		if(grenadeThrowing)
		{
			// The throw runs in two stages keyed on animator float curves. When "GrenadePickUp"
			// reaches 1, a grenade spawns parented to the right hand. When "GrenadeThrow" reaches
			// 1, it is released and given this transform. grenadeAway stops either stage from
			// running twice.
			if(anim.GetFloat("GrenadePickUp") >= 1 && !grenadeAway)
			{
				grenadeAway = true;
				grenadeClone = Instantiate(grenadePrefab,grenadeSpawn.position,grenadeSpawn.rotation) as GameObject;
				grenadeClone.transform.parent = rightHand.transform;
			}
			else if(grenadeAway && anim.GetFloat("GrenadeThrow") >= 1)
			{
				grenadeClone.GetComponent<GrenadeScript>().Throw(this.transform);
				grenadeAway = false;
				grenadeClone.transform.parent = null;
			}
		}
		
	}
	
	public void FireWeapon()//called by Button
	{
		// Only arms the button flag, and the shot happens in FixedUpdate. With both stock and clip
		// at 0 the press is ignored, so no dry-fire sound plays either.
		if(weaponNo == 0)
		{
			if(weapon1StockAmmo > 0 || weapon1ClipAmmo > 0)
			{
				shootButtonOn = true;
			}
		}
		else if(weaponNo == 1)
		{
			if(weapon2StockAmmo > 0 || weapon2ClipAmmo > 0)
			{
				shootButtonOn = true;
			}
		}
	}
	
	public void ThrowGrenade()
	{
		// A throw is refused while another throw, a reload or a shot cooldown is running, or when
		// no grenades are left. The count drops at once, before any grenade spawns.
		if(grenadeThrowing == false && reloading == false && shooting == false && grenadeStockAmmo > 0)
		{
			grenadeThrowing = true;
			grenadeStockAmmo --;
			// The current weapon moves to the left hand so the right hand is free. GrenadeReset
			// moves it back after 2.6 seconds.
			if(weaponNo == 0)
			{
				weapons[weaponNo].transform.parent = leftHand.transform;
				weapons[weaponNo].transform.position = leftHandPos1.transform.position;
				weapons[weaponNo].transform.rotation = leftHandPos1.transform.rotation;
			}
			else if(weaponNo == 1)
			{
				weapons[weaponNo].transform.parent = leftHand.transform;
				weapons[weaponNo].transform.position = leftHandPos2.transform.position;
				weapons[weaponNo].transform.rotation = leftHandPos2.transform.rotation;
			}
			anim.SetTrigger("Grenade");
			// Layer 1 is the same animator layer that Reload raises and ResetReload sets back to
			// 0.
			anim.SetLayerWeight(1,1);
			AmmoUpdate();
			Invoke("GrenadeReset",2.6f);
		}
	}
	public void GrenadeReset()
	{
		if(weaponNo == 0)
		{
			weapons[weaponNo].transform.parent = rightHand.transform;
			weapons[weaponNo].transform.position = rightHandPos1.transform.position;
			weapons[weaponNo].transform.rotation = rightHandPos1.transform.rotation;
		}
		else if(weaponNo == 1)
		{
			weapons[weaponNo].transform.parent = rightHand.transform;
			weapons[weaponNo].transform.position = rightHandPos2.transform.position;
			weapons[weaponNo].transform.rotation = rightHandPos2.transform.rotation;
		}
		// Clearing the flag allows the next ThrowGrenade and stops the throw stages in
		// FixedUpdate.
		grenadeThrowing = false;
	}

	public void StopFireWeapon()//called by Button
	{
		// Releasing the button stops only future shots. A pending ResetShoot or reload timer still
		// runs.
		shootButtonOn = false;
	}
	
	void Shoot()
	{		
		//camera shake
		mainCamera.GetComponent<Camera>().GetComponent<CameraShake>().ShootShake(shootShakeIntensity);
		
		// The rotation that turns forward onto the surface normal, so bullet holes and hit effects
		// lie flat on the struck surface.
		Quaternion hitRotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
		
		// The null check skips damage and impact effects when the cast found nothing. The muzzle
		// flash, the sound and the ammo use below still happen.
		if(hit.transform != null)
		{
			// Police is matched on the root object's tag, while Enemy and Vehicle are matched on
			// the hit object's own tag. Both enemy cases damage the DoneEnemyHealth on the root.
			if(hit.transform.root.tag == "Police")
			{
				hit.transform.root.gameObject.GetComponent<DoneEnemyHealth>().Damage(hit.point,this.transform.position,weaponPower);
			}
			else if(hit.transform.tag == "Enemy")
			{
				hit.transform.root.gameObject.GetComponent<DoneEnemyHealth>().Damage(hit.point,this.transform.position,weaponPower);
			}
			else if(hit.transform.tag == "Vehicle")
			{
				bulletHitClone = Instantiate(bulletHitPrefab,hit.point,hitRotation)as GameObject;
				hit.transform.gameObject.GetComponent<VehicleScript>().TakeDamage(this.gameObject,weaponPower,"Gun");
			}
			else
			{
				// Bullet holes are parented to the struck object so they move with it.
				bulletHoleClone = Instantiate(bulletHolePrefab,hit.point,hitRotation)as GameObject;
				bulletHoleClone.transform.parent = hit.transform;
			}
		}
		
		muzzleFlashClone = Instantiate(muzzleFlashPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation)as GameObject;
		
		if(weaponNo == 0)
		{
			bulletSoundClone = Instantiate(bulletSoundPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation)as GameObject;
		}
		else
		{
			bulletSoundClone = Instantiate(rifleSoundPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation)as GameObject;
		}
		
		// Weapon 0 fires at most every 0.5 seconds and weapon 1 every 0.1 seconds, because
		// shooting stays true until ResetShoot runs. Emptying the clip skips that timer and calls
		// Reload, whose ResetReload clears shooting after 2.6 seconds. For example, a weapon 1
		// clip of 1 fires, drops to 0, and starts a reload.
		if(weaponNo == 0)
		{
			weapon1ClipAmmo --;
			if(weapon1ClipAmmo > 0)
			{
				Invoke("ResetShoot",0.5f);
			}
			else
			{
				Reload(1);
			}
		}
		else if(weaponNo == 1)
		{
			weapon2ClipAmmo --;
			if(weapon2ClipAmmo > 0)
			{
				Invoke("ResetShoot",0.1f);
			}
			else
			{
				Reload(2);
			}
		}
		AmmoUpdate();

	}
	void Reload(int weaponToReload)
	{
		// Enables the dry-fire sound in FixedUpdate and blocks ThrowGrenade until ResetReload
		// runs.
		reloading = true;
		anim.SetTrigger("Reload");
		anim.SetLayerWeight(1,1);
		if(weaponToReload == 1)
		{
			// The clip fills from stock up to its size. For example, stock 20 and clip 3 becomes
			// stock 15 and clip 8, and stock 3 and clip 0 becomes stock 0 and clip 3.
			if(weapon1StockAmmo > 0)
			{
				int rounds = Mathf.Min(weapon1StockAmmo, weapon1ClipSize - weapon1ClipAmmo);
				weapon1StockAmmo -= rounds;
				weapon1ClipAmmo += rounds;
			}
		}
		else if(weaponToReload == 2)
		{
			if(weapon2StockAmmo > 0)
			{
				int rounds = Mathf.Min(weapon2StockAmmo, weapon2ClipSize - weapon2ClipAmmo);
				weapon2StockAmmo -= rounds;
				weapon2ClipAmmo += rounds;
			}
		}

		// The timer runs even when the stock was empty and nothing moved, so the reload animation
		// and the 2.6 second lockout still happen.
		Invoke("ResetReload",2.6f);
	}
	
	void ResetShoot()
	{
		shooting = false;
	}
	
	void ResetReload()
	{
		// Clearing shooting ends the lockout that an emptied clip started. The label is refreshed
		// here because Reload does not update it.
		shooting = false;
		reloading = false;
		AmmoUpdate();
		anim.SetLayerWeight(1,0);
	}
				
	public void AimUp () //called by button
	{
			aim = true;
			weapons[weaponNo].SetActive(true);
			anim.SetBool("Aim",true);
			anim.SetInteger("Weapon",weaponNo);
			// Points bulletSpawnPoint at the selected weapon's "BulletSpawn" child, so the effects
			// in Shoot start from that weapon.
			bulletSpawnPoint = weapons[weaponNo].transform.FindChild("BulletSpawn");
			if(weaponNo == 0)
			{
				aimAccurancy = 0.5f;
				weaponPower = 10;
				// Each aim-up calls Reload, which fills the clip from stock at once and plays the
				// reload animation. For example, a weapon 0 clip of 5 with 20 in stock becomes a
				// clip of 8 with 17 in stock.
				Reload(1);
			}
			else if(weaponNo == 1)
			{
				aimAccurancy = 0.2f;
				weaponPower = 5;
				Reload(2);
			}
	}
	
	public void AimDown() //called by button
	{
			aim = false;
			// Hides every weapon in the list, not only the selected one. With aim false, the next
			// FixedUpdate also hides the aim marker.
			foreach (GameObject weapon in weapons)
			{
				weapon.SetActive(false);
			}
			anim.SetBool("Aim",false);

	}
	
	public void CrouchDown()
	{
		crouching = true;
		anim.SetBool("Crouch",true);
		// Moves the camera point down 0.7 units, and StandUp moves it up by the same amount.
		Vector3 newPoint = cameraPoint.transform.position;
		newPoint.y -= 0.7f;
		cameraPoint.transform.position = newPoint;
	}
	public void StandUp()
	{
		crouching = false;
		anim.SetBool("Crouch",false);
		Vector3 newPoint = cameraPoint.transform.position;
		newPoint.y += 0.7f;
		cameraPoint.transform.position = newPoint;
	}

	void OnTriggerStay(Collider col)
	{
		// On each physics step inside a Vehicle trigger whose parent is also tagged Vehicle,
		// records that parent as GameManager.vehicle and shows the enter button.
		if(col.transform.CompareTag("Vehicle"))
		{
			if(col.transform.parent != null)
			{
				if(col.transform.parent.tag == "Vehicle")
				{
					GameManager.vehicle = col.transform.parent.transform.gameObject;
					enterVehicleBtn.SetActive(true);
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.transform.CompareTag("Vehicle"))
		{
			if(col.transform.parent != null)
			{
				if(col.transform.parent.CompareTag("Vehicle"))
				{
					// A car moving faster than 1 in any direction deals 500 damage.
					float velocity = col.transform.root.gameObject.GetComponent<Rigidbody>().velocity.magnitude;
					if(velocity > 1)
					{
						playerHealth.TakeDamage(500,true);	
					}
				}
			}
		}
		
		// Adds the MoneyScript value through GameManager, destroys the pickup and plays a sound at
		// the bullet spawn point.
		if(col.transform.CompareTag("Money"))
		{
			gameManager.AddMoney(col.transform.gameObject.GetComponent<MoneyScript>().moneyValue);
			Destroy(col.transform.gameObject);
			moneySoundClone = Instantiate(moneySoundPrefab,bulletSpawnPoint.position,bulletSpawnPoint.rotation)as GameObject;
		}
		
		if(col.transform.CompareTag("Mission"))
		{
			Debug.Log("Entered Mission");
			// Opens the mission dialog for this trigger object and sets the static missionStart
			// flag.
			missionManager.MissionDialogActive(col.gameObject);
			MissionManager.missionStart = true;
		}
	}
	void OnTriggerExit(Collider col)
	{
		// Checks the root's tag, unlike OnTriggerStay, which checks the parent. Leaving clears the
		// stored vehicle and hides the enter button.
		if(col.transform.root.CompareTag("Vehicle"))
		{
			GameManager.vehicle = null;
			enterVehicleBtn.SetActive(false);
		}
	}
	
	private void Advert()
	{
		AdmobAd.Instance().LoadInterstitialAd();
		Debug.Log("Advert");
	}
	public void WeaponSelect(int weaponChoice)
	{
		// Hides every weapon first. AimUp then shows and reloads only the chosen one and turns on
		// aim mode.
		for(int i = 0; i < weapons.Count; i++)
		{
			weapons[i].SetActive(false);
		}
		weaponNo = weaponChoice;
		AimUp();
	}
	
	public void AmmoUpdate()
	{
		// Shows stock first, then clip, for example "17/8".
		if(weaponNo == 0)
		{
			ammoText.text = weapon1StockAmmo + "/" + weapon1ClipAmmo;
		}
		else if(weaponNo == 1)
		{
			ammoText.text = weapon2StockAmmo + "/" + weapon2ClipAmmo;
		}
		
		grenadeText.text = grenadeStockAmmo.ToString();
	}
}
