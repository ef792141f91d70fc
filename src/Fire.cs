/*
 * Runs a hold-to-fire hitscan weapon. Each frame Update fires while Fire1 is held and the
 * fire-rate timer, ammo and reload flag allow it, FireWeapon casts a ray from the screen centre to
 * damage, splatter and push tagged zombies, and ReloadWeapon trades a spare magazine for a full
 * one. Ammo, magazines and the reloading and shooting flags are static, so PlayerAnimator and
 * ExitAndRestart read and reset them without a reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Fire : MonoBehaviour
{ //This script is the All in one fire script fora lot of the weapons in the game.

    public static Fire Instance;
    /// <summary>
    /// Rolled once in Awake and used for every hit after that; the int overload of Random.Range
    /// excludes its upper bound, so it lands between 25 and 99.
    /// </summary>
    float damage;
    public static int ammo;
    public static int maxAmmo = 30;
    public static int mags = 3;
    public static int maxMags = 10;
    public static int ammoMini = 1000;
    public static int maxAmmoMini = 1000;
    public static int magsMini = 10;
    public static int maxMagsMini = 10;
    public static int weapon = 2;
    public Text ammoText;
    public ParticleSystem muzzleFlash;
    public ParticleSystem bloodSplatter;
    public AudioClip fireAR;
    [SerializeField]
    public static bool reloading;
    [SerializeField]
    public static bool shooting;
    public PlayerAnimator player;
    /// <summary>
    /// Seconds since the last shot; a shot needs it to reach fireRate, so 0.1 allows about ten
    /// shots per second.
    /// </summary>
    float timer;
    float reloadTimer;
    public GameObject power;
    public WeaponType weaponType;

    [SerializeField]
    private float rayMaxDistance = 100f;
    [SerializeField, Range(0, 1.5f)]
    private float fireRate = 0.1f;
    [SerializeField, Range(0, 5f)]
    private float reloadTime = 1f;
    public int hitForce = 45;

    private void Awake()
    {
        ammo = maxAmmo;
        mags = maxMags;
        reloadTimer = reloadTime;
        damage = Random.Range(25, 100); //for Aks, ars, assault rifles, etc.
        Instance = this;
        player = GetComponentInChildren<PlayerAnimator>();
    }

    // Update is called once per frame
    void Update()
    {
        ammoText.text = ammo.ToString() + " / Mags: " + mags.ToString();
        timer += Time.deltaTime; //for firerate
        // The shooting flag is only updated inside this block, so with no ammo or during a reload
        // it keeps its last value.
        if (timer >= fireRate && ammo > 0 && reloading == false)
        {
            if (CrossPlatformInputManager.GetButton("Fire1"))
            {
                shooting = true;
                FireWeapon();
                ammo--;
                muzzleFlash.Play();
                AudioSource audio = GetComponent<AudioSource>();
                audio.clip = fireAR;
                audio.Play();
                timer = 0;
            }
            else
            {
                shooting = false;
            }
        }
        // This runs after the shot, so a shot that empties the magazine starts the reload in the
        // same frame.
        ReloadWeapon();
        if (reloading == true)
        {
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
                hit.rigidbody.AddForce(transform.forward * hitForce, ForceMode.Impulse);
            }
            // This is checked apart from the zombie branch; the Head collider is disabled on its
            // first hit, so each head counts once toward headShots.
            if (hit.collider.tag == "Head")
            {
                hit.collider.enabled = false;
                Player.headShots += 1;
            }
        }
    }

    public void ReloadWeapon()
    {
        // && binds tighter than ||, so an empty magazine reloads with no input, while the button
        // reloads only when the magazine is not full; both cases need a spare magazine.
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
