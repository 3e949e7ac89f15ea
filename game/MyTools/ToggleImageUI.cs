/*
 * Switches a UI Image between an on sprite and an off sprite. Awake shows the sprite that matches
 * the serialized isOn state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MyTools
{
    public class ToggleImageUI : MonoBehaviour
    {
        private Image image;
        [SerializeField]
        private Sprite spriteOn, spriteOff;

        [SerializeField]
        private bool isOn = false;

        void Awake()
        {
            image = GetComponent<Image>();

            image.sprite = isOn ? spriteOn : spriteOff;
            
        }
        public bool IsOn => isOn;

        public void TurnOn()
        {
            // A repeat call in the same state returns early and leaves the sprite as it is.
            if (isOn)
                return;
            isOn = true;
            image.sprite = spriteOn;
        }
        public void TurnOff()
        {
            if (!isOn)
                return;
            isOn = false;
            image.sprite = spriteOff;
        }
    }
}
