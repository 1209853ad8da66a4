/*
 * Shakes the camera around a saved resting pose by jittering its position and rotation. Hit shakes
 * take priority over shoot shakes, and both lose a fixed 0.02 per frame. HitShake and ShootShake
 * save the pose only when no shake is flagged, then set an intensity. Update restores the pose
 * once both intensities run out. It also fades the hitBorder image, which hit shakes make more
 * opaque, and counts down the hit cooldown that gates HitShake.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraShake : MonoBehaviour
{
    public bool Shaking = false;
    float ShakeDecay;
    float hitShakeIntensity;
    float shootShakeIntensity;
    Vector3 OriginalPos;
    Quaternion OriginalRot;
    public Image hitBorder;
    public float hitCoolDown = 0;
    void Start()
    {
        Shaking = false;
    }


    void Update()
    {
        if (hitShakeIntensity > 0)
        {
            transform.position = OriginalPos + Random.insideUnitSphere * hitShakeIntensity;
            // Quaternion components are offset directly, with x jittered ten times as much as y, z
            // and w.
            transform.rotation = new Quaternion(
            OriginalRot.x + Random.Range(-hitShakeIntensity, hitShakeIntensity) * 2f,
            OriginalRot.y + Random.Range(-hitShakeIntensity, hitShakeIntensity) * .2f,
            OriginalRot.z + Random.Range(-hitShakeIntensity, hitShakeIntensity) * .2f,
            OriginalRot.w + Random.Range(-hitShakeIntensity, hitShakeIntensity) * .2f);
            // Decay is per frame, so an intensity of 0.1 lasts about five frames.
            hitShakeIntensity -= ShakeDecay;
            Color hitC = hitBorder.color;
            if(hitC.a < 0.3f)
            {
                hitC.a += 0.08f;
                hitBorder.color = hitC;
            }
            // Held at 2 while the hit shake runs, so the two-second cooldown only starts counting
            // once the shake ends.
            hitCoolDown = 2.0f;

        }
        else if (shootShakeIntensity > 0)
        {

            transform.position = OriginalPos + Random.insideUnitSphere * shootShakeIntensity;
            transform.rotation = new Quaternion(
            OriginalRot.x + Random.Range(-shootShakeIntensity, shootShakeIntensity) * 1f,
            OriginalRot.y + Random.Range(-shootShakeIntensity, shootShakeIntensity) * .1f,
            OriginalRot.z + Random.Range(0, 0) * .0f,
            OriginalRot.w + Random.Range(0, 0) * .0f);
            shootShakeIntensity -= ShakeDecay;


        }
        else if (Shaking)
        {
            transform.position = OriginalPos;
            transform.rotation = OriginalRot;
            Shaking = false;
        }
        // Fades 0.005 alpha every frame, so during a hit the 0.08 gain outpaces it.
        Color hitC2 = hitBorder.color;
        if (hitC2.a > 0)
        {
            hitC2.a -= 0.005f;
            hitBorder.color = hitC2;
        }
        // Clamped to exactly 0 because HitShake tests for equality with 0.
        if (hitCoolDown > 0)
        {
            hitCoolDown -= 1 * Time.deltaTime;
        }
        else
        {
            hitCoolDown = 0;
        }
    }

    public void HitShake(float shakeAmount)
    {
        // Hits during the shake or its cooldown are ignored, but shoot shakes always restart.
        // A shake that starts while another runs keeps the first one's resting pose.
        if (hitCoolDown == 0)
        {
            if (!Shaking)
            {
                OriginalPos = transform.position;
                OriginalRot = transform.rotation;
            }
            hitShakeIntensity = shakeAmount;
            ShakeDecay = 0.02f;
            Shaking = true;
        }
    }

    public void ShootShake(float shakeAmount)
    {
        if (!Shaking)
        {
            OriginalPos = transform.position;
            OriginalRot = transform.rotation;
        }
        shootShakeIntensity = shakeAmount;
        ShakeDecay = 0.02f;
        Shaking = true;
        
    }
}
