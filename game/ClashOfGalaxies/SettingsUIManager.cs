/*
 * Settings screen that shows and changes the movement mode, sound and music options. Start
 * disables the button of the active movement mode and picks each toggle's on or off sprite. The
 * press handlers change the setting through SettingInfo, SoundManager or MusicManager, then
 * refresh the same visuals and request the click sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ClashOfGalaxies
{
    public class SettingsUIManager : MonoBehaviour
    {

        [SerializeField]
        private Button btnRelative;

        [SerializeField]
        private Button btnAbsolute;

        [SerializeField]
        private Button buttonSound;
        [SerializeField]
        private Sprite spriteSoundOff;
        [SerializeField]
        private Sprite spriteSoundOn;

        [SerializeField]
        private Button buttonMusic;
        [SerializeField]
        private Sprite spriteMusicOff;
        [SerializeField]
        private Sprite spriteMusicOn;

        private void Start()
        {
            // The button for the mode already in effect is made non-interactable, so only the
            // other mode can be chosen.
            if (SettingInfo.MovementMode == SettingInfo.PlayerMovementMode.Relative)
            {
                btnRelative.interactable = false;
                btnAbsolute.interactable = true;
            }
            else
            {
                btnRelative.interactable = true;
                btnAbsolute.interactable = false;
            }

            buttonSound.image.sprite = SoundManager.Instance.IsSoundOn ? spriteSoundOn : spriteSoundOff;
            buttonMusic.image.sprite = MusicManager.Instance.IsMusicOn ? spriteMusicOn : spriteMusicOff;

        }

        public void PressButtonRelative()
        {
            // SwitchMovementMode flips rather than sets, so this check keeps a press on the active
            // mode from switching it away.
            if ( SettingInfo.MovementMode == SettingInfo.PlayerMovementMode.Absolute )
            {
                SettingInfo.SwitchMovementMode();
                btnRelative.interactable = false;
                btnAbsolute.interactable = true;
                SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
            }

        }

        public void PressButtonAbsolute()
        {
            if ( SettingInfo.MovementMode == SettingInfo.PlayerMovementMode.Relative )
            {
                SettingInfo.SwitchMovementMode();
                btnRelative.interactable = true;
                btnAbsolute.interactable = false;
                SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
            }
        }

        public void PressButtonSound() {
            SoundManager.Instance.SwitchSound();
            // The sprite is read back from SoundManager after the switch, so it shows the new
            // state.
            buttonSound.image.sprite = SoundManager.Instance.IsSoundOn ? spriteSoundOn : spriteSoundOff;
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }

        public void PressButtonMusic() {
            MusicManager.Instance.SwitchMusic();
            // As with sound, the sprite follows the state MusicManager reports after the switch.
            buttonMusic.image.sprite = MusicManager.Instance.IsMusicOn ? spriteMusicOn : spriteMusicOff;
            SoundManager.Instance.PlaySound(SoundManager.Instance.click_button);
        }
    }
}
