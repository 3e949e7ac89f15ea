/*
 * Endlessly spawns pooled copies of one prefab above the play area. After a first delay near
 * startTime, and then every intervalTime, each wait is jittered by up to timeOffset either way.
 * Each copy goes to a random x across the camera's width plus a margin, at the spawner's height,
 * and is sent straight down at speedMoving. Start registers the prefab with the Enemy pool before
 * the coroutine spawns from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;
using PathologicalGames;

namespace ClashOfGalaxies
{
    public class EnemySpawner : MonoBehaviour
    {
        #region Config
        public float speedMoving = 0;
        #endregion
        #region Spawn Setting
        [SerializeField] private Transform enemyPrefab;
        [SerializeField] private int preloadAmount = 0;
        [SerializeField] private float startTime;
        [SerializeField] private float intervalTime;
        [SerializeField] private Vector2 direction;
        Vector2 directionNormalize;
        [SerializeField] private float speed;
        [SerializeField] private float timeOffset;

        [SerializeField] private float offsetX;
        private float minX;
        private float maxX;
        #endregion
        #region Cache
        private SpawnPool spawnPool;
        #endregion
        #region Mono
        void Start()
        {
            directionNormalize = direction.normalized;
            // Half the orthographic view width. With size 5 and aspect 0.5625 it is 2.8125, so an
            // offsetX of 1 allows x from -3.8125 to 3.8125.
            maxX = Camera.main.orthographicSize * Camera.main.aspect;
            minX = -maxX;
            spawnPool = PoolManager.Pools["Enemy"];

            var prefabPool = new PrefabPool(enemyPrefab);
            prefabPool.preloadAmount = preloadAmount;
            spawnPool.CreatePrefabPool(prefabPool);
            StartCoroutine(SpawnDecorCoroutine());
        }
        #endregion
        IEnumerator SpawnDecorCoroutine()
        {
            // Example: startTime 2 with timeOffset 0.5 waits between 1.5 and 2.5 seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(startTime - timeOffset, startTime + timeOffset));
            SpawnDecor();
            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(intervalTime - timeOffset, intervalTime + timeOffset));
                SpawnDecor();
            }
        }
        private void SpawnDecor()
        {
            Transform decor = spawnPool.Spawn(enemyPrefab);
            decor.position = new Vector3(UnityEngine.Random.Range(minX - offsetX, maxX + offsetX), transform.position.y, transform.position.z);
            decor.GetComponent<Rigidbody2D>().velocity = Vector2.down * speedMoving;
        }
    }
}
