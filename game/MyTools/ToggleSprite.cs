/*
 * Switches a SpriteRenderer between an on sprite and an off sprite. Awake shows the one that
 * matches the serialized isOn state.
 */
using UnityEngine;

namespace MyTools
{
    public class ToggleSprite : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;
        [SerializeField]
        private Sprite spriteOn, spriteOff;

        [SerializeField]
        private bool isOn = false;

        void Awake()
        {            
            spriteRenderer = GetComponent<SpriteRenderer>();

            spriteRenderer.sprite = isOn ? spriteOn : spriteOff;
        }
        public bool IsOn => isOn;
        public void TurnOn()
        {
            // Calling TurnOn while already on, or TurnOff while already off, changes nothing.
            if (isOn)
                return;
            isOn = true;
            spriteRenderer.sprite = spriteOn;
        }
        public void TurnOff()
        {
            if (!isOn)
                return;
            isOn = false;
            spriteRenderer.sprite = spriteOff;
        }
    }
}
