/*
 * Runs the pistol on the same pattern as Fire, with its own static ammo, magazines and flags.
 * Update gates each shot on fireRate, ammo and the reload flag, FireWeapon casts a ray from the
 * screen centre, and ReloadWeapon refills from spare magazines. Besides damaging zombies, a hit on
 * a PowerUp destroys it along with one zombie, and a hit on a Weapon adds that object to the
 * WeaponManager list and hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Pistol : MonoBehaviour
{ //This script is the All in one fire script fora lot of the weapons in the game.

    public static Pistol Instance;
    public static int ammo;
    public static int maxAmmo = 7;
    public static int mags = 3;
    public static int maxMags = 10;
    public Text ammoText;
    public ParticleSystem muzzleFlash;
    public ParticleSystem bloodSplatter;
    public AudioClip fireDeagle;
    [SerializeField]
    public static bool reloading;
    [SerializeField]
    public static bool shooting;
    public PlayerAnimator player;
    float timer;
    float reloadTimer;
    public GameObject power;
    public WeaponManager weaponMan;

    [SerializeField]
    private float rayMaxDistance = 100f;
    [SerializeField, Range(0, 1.5f)]
    private float fireRate = 1f;
    [SerializeField, Range(1, 100)]
    private float damage = 10f;
    [SerializeField, Range(0, 5f)]
    private float reloadTime = 1f;

    private void Awake()
    {
        ammo = maxAmmo;
        mags = maxMags;
        reloadTimer = reloadTime;
        Instance = this;
        player = GetComponentInChildren<PlayerAnimator>();
        weaponMan = FindObjectOfType<WeaponManager>();
    }

    // Update is called once per frame
    void Update()
    {
        ammoText.text = ammo.ToString() + " / Mags: " + mags.ToString();
        timer += Time.deltaTime; //for firerate
        // The shooting flag changes only inside this block, so it keeps its last value while empty
        // or reloading.
        if (timer >= fireRate && ammo > 0 && reloading == false)
        {
            if (CrossPlatformInputManager.GetButton("Fire1"))
            {
                shooting = true;
                FireWeapon();
                ammo--;
                muzzleFlash.Play();
                AudioSource audio = GetComponent<AudioSource>();
                audio.clip = fireDeagle;
                audio.Play();
                timer = 0;
            }
            else
            {
                shooting = false;
            }
        }
        // Called after the shot, so emptying the magazine starts a reload in the same frame.
        ReloadWeapon();
        if (reloading == true)
        {
            // During the countdown the gate above blocks firing, even though ammo is already full.
            reloadTimer -= Time.deltaTime;
            if (reloadTimer <= 0)
            {
                reloading = false;
                reloadTimer = reloadTime;
            }
        }
    }

    public void FireWeapon()
    {
        Ray ray = Camera.main.ViewportPointToRay(Vector3.one * 0.5f); //grabs the direction through the centre of the screen
        Debug.DrawRay(ray.origin, ray.direction * 100f, Color.red, 2f);
        RaycastHit hit; //grabs where the raycast hit
        if (Physics.Raycast(ray, out hit, rayMaxDistance))
        {
            if (hit.transform.CompareTag("Zombies"))
            {
                float damageAngle = Random.Range(0, 360);
                Zombies zombie = hit.collider.GetComponent<Zombies>();
                zombie.health -= damage;
                Instantiate(bloodSplatter, hit.point, hit.transform.rotation);
            }
            if (hit.transform.CompareTag("PowerUp"))
            {
                power = hit.transform.gameObject;
                // FindGameObjectWithTag returns a single object, so each power-up removes one
                // zombie, not all of them.
                Destroy(GameObject.FindGameObjectWithTag("Zombies"));
                Destroy(power);
            }
            if (hit.transform.CompareTag("Weapon"))
            {
                // The picked-up object is kept in the list and deactivated rather than destroyed.
                weaponMan.Weapons.Add(hit.transform.gameObject);
                hit.transform.gameObject.SetActive(false);
            }
        }
    }

    public void ReloadWeapon()
    {
        // && binds tighter than ||, so an empty magazine reloads on its own, while the button
        // reloads only a magazine that is not full; both need mags above zero.
        if (ammo <= 0 || CrossPlatformInputManager.GetButtonDown("Reload") && ammo != maxAmmo)
        {
            if (mags > 0)
            {
                reloading = true;
                mags -= 1;
                ammo = maxAmmo;
            }
        }
    }
}
