/*
 * Stores the player's movement mode as a PlayerPrefs integer, 0 for Absolute and 1 for Relative,
 * and holds three static item types.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class SettingInfo : MonoBehaviour
    {

        const string MOVEMENT_MODE = "movement_mode";

        public static ItemType CenterItemType;

        public static ItemType RightItemType;

        public static ItemType LeftItemType;

        public enum PlayerMovementMode
        {
            Absolute, Relative
        }

        public static PlayerMovementMode MovementMode
        {
            get
            {
                return (PlayerPrefs.GetInt(MOVEMENT_MODE, 1) == 0) ? PlayerMovementMode.Absolute : PlayerMovementMode.Relative;
            }
        }

        public static void SwitchMovementMode()
        {
            // An unset key counts as 1, so a fresh install reads Relative and the first switch
            // writes 0.
            if ( PlayerPrefs.GetInt(MOVEMENT_MODE, 1) == 1)
            {
                PlayerPrefs.SetInt(MOVEMENT_MODE, 0);
            }
            else
            {
                PlayerPrefs.SetInt(MOVEMENT_MODE, 1);
            }
        }
    }
}
