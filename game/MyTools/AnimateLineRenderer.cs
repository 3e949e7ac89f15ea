/*
 * Scrolls the texture of the LineRenderer on the same object every frame so the laser appears to
 * move.
 */
using UnityEngine;

namespace MyTools
{
    public class AnimateLineRenderer : MonoBehaviour
    {
        private LineRenderer laserLineRenderer;
        public float laserTextureOffset = 0.0f;
        public float laserTexOffsetSpeed = 1.0f;
        private void Start()
        {
            laserLineRenderer = GetComponent<LineRenderer>();
        }
        void Update()
        {
            laserLineRenderer.material.mainTextureOffset = new Vector2(laserTextureOffset, 0);
            // The offset only decreases, so the texture slides toward negative u at
            // laserTexOffsetSpeed units per second.
            laserTextureOffset -= Time.deltaTime * laserTexOffsetSpeed;
        }
    }
}
