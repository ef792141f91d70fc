using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the weapon pickups the player has shot, which Pistol adds.
/// </summary>
public class WeaponManager : MonoBehaviour
{
    public List<GameObject> Weapons = new List<GameObject>();
}
