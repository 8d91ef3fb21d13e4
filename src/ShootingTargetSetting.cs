using UnityEngine;

/// <summary>
/// Root of a level's targets; its ShootingTarget children are what the shots can hit.
/// </summary>
public class ShootingTargetSetting : MonoBehaviour
{
    // What the computer player aims at in a battle.
    public Transform moveTran;
}
