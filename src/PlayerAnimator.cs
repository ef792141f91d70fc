using UnityEngine;
using TMPro;

/// <summary>
/// Pushes Animator parameters every frame from the static Fire flags and the child WeaponType
/// component.
/// </summary>
public class PlayerAnimator : MonoBehaviour
//This class handles all the animations in the game.
//please look at the documentation for the animator, there are many tutorials for You Tube
{
    /// <summary>
    /// Weapon ids, used as the values of the WeaponType_int parameter.
    /// </summary>
    public const int NONE = 0; //loads the none weapon weapon
    public const int PISTOL = 1;//loads the pistol weapon
    public const int AK = 2;//loads the AK weapon
    public const int AR = 3;//loads the AR weapon
    public const int SHOTGUN = 4;//loads the shotgun weapon
    public const int SNIPER = 5;//loads the sniper weapon
    public const int RIFLE = 6;//loads the rifle weapon
    public const int SMG = 7;//Loads the SMG weapon
    public const int RPG = 8;//Loads the RPG
    public const int MINIGUN = 9;	//Loads the Minigun
    public const int GRENADE = 10;//Loadsthe grenade toss
    /// <summary>
    /// Idle pose ids for the Animation_int parameter.
    /// </summary>
    public const int NORMAL = 0;//normal pose, default
    public const int CROSSED = 1;//arms are crossed
    public const int HANDSONHIPS = 2;//arms are on hips
    public const int CHECKWATCH = 3;	//check my watch
    private int idleAnimation; //for other Gameplay related animations
    private Animator anim; //grabs the Owners animator
    public static PlayerAnimator Instance;
    public WeaponType weaponType;
    /// <summary>
    /// The animator reads weaponType.weaponType, not this field.
    /// </summary>
    public int equippedWeapon = AR;
    private void Start()
    {
        // Animator and WeaponType are looked up on children in Start. Update assumes both were
        // found.
        anim = GetComponentInChildren<Animator>(); //grab your animator
        weaponType = GetComponentInChildren<WeaponType>();
        Instance = this;
    }
    private void Update()
    {
        SetWeaponAnimation();//get the weapon speed animations up to speed
        SetIdleAnimation();
    }
    private void SetWeaponAnimation()
    {
        anim.SetInteger("WeaponType_int", weaponType.weaponType);// here are all the animations for the weapon
        // These read Fire's static flags, so Pistol's reloading and shooting state never reaches
        // the animator.
        anim.SetBool("Reload_b", Fire.reloading); // the triggers
        // One flag drives both FullAuto_b and Shoot_b.
        anim.SetBool("FullAuto_b", Fire.shooting); //this parameter is for auto fire
        anim.SetBool("Shoot_b", Fire.shooting);//this parameter fires semiauto
    }
    private void SetIdleAnimation()
    {
        anim.SetInteger("Animation_int", idleAnimation);
    }
}
