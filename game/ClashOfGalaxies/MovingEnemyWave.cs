/*
 * Sways an enemy wave sideways while it runs. When the WaveManager on the same object starts a
 * wave, a timer waits waitTime seconds and then starts a coroutine. The coroutine moves the object
 * back and forth within 0.6 units either side of its local x at Awake. Ending the wave cancels the
 * timer and stops the movement.
 */
using System.Collections;
using System.Collections.Generic;
using SkyGameKit;
using UnityEngine;
using UniRx;

namespace ClashOfGalaxies
{
    public class MovingEnemyWave : MonoBehaviour
    {
        [SerializeField]
        private float waitTime;
        private float movingSpeed = 0.6f;
        private float minX, maxX;
        private WaveManager waveManager;
        private IEnumerator movingCoroutine;
        private System.IDisposable waitTimer;
        void Awake()
        {
            waveManager = GetComponent<WaveManager>();
            waveManager.OnStartWave += OnWaveStarted;
            waveManager.OnEndWave += OnWaveEnded;
            // Bounds are taken once here, and every later wave sways between the same two values.
            minX = transform.localPosition.x - 0.6f;
            maxX = transform.localPosition.x + 0.6f;
        }

        void OnWaveStarted()
        {
            // TakeUntilDisable drops a pending start if this object is disabled before the wait
            // ends, and the kept handle drops it if the wave ends first.
            waitTimer = Observable.Timer(System.TimeSpan.FromSeconds(waitTime))
                .TakeUntilDisable(this)
                .Subscribe(_ => DoMoveWave());
        }

        void OnWaveEnded()
        {
            // A wave that ends before its delay drops the pending start; the coroutine field stays
            // null until the first DoMoveWave.
            if (waitTimer != null)
            {
                waitTimer.Dispose();
            }
            if (movingCoroutine != null)
            {
                StopCoroutine(movingCoroutine);
            }
        }

        void OnDestroy()
        {
            // Unhooks the two handlers that Awake subscribed to the WaveManager.
            waveManager.OnStartWave -= OnWaveStarted;
            waveManager.OnEndWave -= OnWaveEnded;
            if (movingCoroutine != null)
            {
                StopCoroutine(movingCoroutine);
            }
        }

        void DoMoveWave()
        {
            movingCoroutine = MovingCoroutine();
            StartCoroutine(movingCoroutine);
        }

        /// <summary>
        /// Always starts heading left from the object's current position. Each frame moves 0.6 *
        /// deltaTime, about 0.01 at 60 fps, so a full 1.2-unit sweep takes 2 seconds. Reaching a
        /// bound clamps the position to it and reverses direction.
        /// </summary>
        IEnumerator MovingCoroutine()
        {
            bool toLeft = true;
            while (true)
            {
                float offsetX = toLeft ? (- movingSpeed * Time.deltaTime) : (movingSpeed * Time.deltaTime);
                float newPosX = transform.localPosition.x + offsetX;
                if (newPosX <= minX)
                {
                    newPosX = minX;
                    toLeft = false;
                }

                if (newPosX >= maxX)
                {
                    newPosX = maxX;
                    toLeft = true;
                }

                transform.localPosition = new Vector3(newPosX, transform.localPosition.y, transform.localPosition.z);
                yield return null;
            }
        }

    }
}
