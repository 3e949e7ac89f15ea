/*
 * Groups event identifiers: enums for slow-motion fades, a UI slide-in and touch begin and
 * release, plus a static string for a power-level increase.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class EventID : MonoBehaviour
    {
        public enum GamePlayerUI
        {
            OnFadeInSlowMotion, OnFadeOutSlowMotion
        }

        public enum UI
        {
            OnSlideIn
        }

        public enum PlayerInput
        {
            OnTouchBegan,
            OnTouchReleased
        }
        public static string ON_INCREASE_POWER_LEVEL = "OnIncreasePowerLevel";

    }
}
