using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// A turn of a wave: it spawns its enemies and ends when none of them remains.
    /// </summary>
    public class TurnManager : BaseTurnManager
    {
        public float timeToNextEnemy;
        public int totalEnemy;
        public int enemyRemain;

        private WaveManager wave;
        private bool isRunning;
        private int spawnedCount;

        public void StartTurn(WaveManager wave)
        {
            this.wave = wave;
            spawnedCount = 0;
            BeginTurn();
        }

        protected virtual void BeginTurn()
        {
            isRunning = true;
        }

        protected virtual void EndTurn()
        {
            isRunning = false;
            wave.OnTurnEnded();
        }

        /// <summary>
        /// Numbers the enemy in spawn order, then restarts it on the turn's path with its actions.
        /// </summary>
        protected void InitEnemy(BaseEnemy enemy, MiniTurn miniTurn)
        {
            enemy.index = spawnedCount++;
            enemy.properties = miniTurn.properties;
            enemy.Restart();
            enemy.SetPathAndAction(path, miniTurn.pointAndAction);
        }

        private void Update()
        {
            if (isRunning && enemyRemain <= 0)
            {
                EndTurn();
            }
        }
    }
}
