/*
 * Abstract base for weapons, holding an Inspector-set damage value for subclasses.
 */
using UnityEngine;
using DG.Tweening;

public abstract class Weapon : MonoBehaviour
{
    #region Stats
    [SerializeField] protected int damage; //damage
    #endregion

}
