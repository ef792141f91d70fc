using UnityEngine;

/// <summary>
/// The id of the weapon this sits on, one of PlayerAnimator's weapon ids.
/// </summary>
public class WeaponType : MonoBehaviour
{
    public int weaponType = PlayerAnimator.NONE;
}
