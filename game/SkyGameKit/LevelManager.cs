/*
 * Drives one level. It announces each wave through GamePlayUI and starts that wave when NextWave
 * is called. When a wave ends it moves on to the next wave, then to the boss, and declares victory
 * when there is neither. The enemy lists and the score are static, so they outlive the scene
 * object and are reset in Start. Score changes reach listeners through the current instance's
 * OnScoreChange, and state changes go through OnGameStateChange, which also updates GameState.
 */
using System;
using System.Collections.Generic;
using ClashOfGalaxies;
using UnityEngine;

namespace SkyGameKit
{
    public enum GameStateType
    {
        Running,
        GameOver,
        Victory
    }

    public enum EnemyKilledBy
    {
        Player,
        DeadZone
    }

    /// <summary>
    /// Runs the level: its waves in order, then the boss, and keeps the game state and the score.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        #region Level
        [SerializeField] private WaveManager[] waves;
        [SerializeField] private Boss1 boss;

        private int currentWave;
        #endregion

        #region State
        /// <summary>
        /// These are static and shared by every LevelManager. Start is the only place that clears
        /// them.
        /// </summary>
        public static List<BaseEnemy> aliveEnemy = new List<BaseEnemy>();
        public static List<string> enemySpawned = new List<string>();
        private static int score;

        public Action<GameStateType> OnGameStateChange;
        public Action<int> OnScoreChange;

        public GameStateType GameState { get; private set; }

        public static int Score
        {
            get { return score; }
            // The value is always stored. Listeners are told only when an instance exists and has
            // subscribed.
            set
            {
                score = value;
                if (Instance != null && Instance.OnScoreChange != null)
                {
                    Instance.OnScoreChange(value);
                }
            }
        }

        private static LevelManager _instance;
        public static LevelManager Instance
        {
            get { return _instance; }
        }
        #endregion

        #region Mono
        private void Awake()
        {
            _instance = this;
            // With this handler subscribed in Awake, every invoke of OnGameStateChange also
            // updates GameState, and the delegate is never null afterwards.
            OnGameStateChange += state => GameState = state;
            foreach (WaveManager wave in waves)
            {
                // The waves only report that they ended. OnWaveEnded simply counts, so the waves
                // are expected to finish in array order.
                wave.OnEndWave += OnWaveEnded;
            }
        }

        private void Start()
        {
            aliveEnemy.Clear();
            enemySpawned.Clear();
            // The field is set directly, so the reset to 0 raises no OnScoreChange.
            score = 0;
            currentWave = 0;
            GameState = GameStateType.Running;
            ShowWaveInfo();
        }
        #endregion

        #region Waves
        public static void OnEnemySpawned(string id)
        {
            enemySpawned.Add(id);
        }

        /// <summary>
        /// The id is not used. Going through Score rather than the field announces the new total.
        /// </summary>
        public static void OnEnemyDie(string id, int enemyScore)
        {
            Score += enemyScore;
        }

        /// <summary>
        /// Called when the wave announcement has faded: begins the announced wave.
        /// </summary>
        public void NextWave()
        {
            // Once the last wave has ended, currentWave equals waves.Length, so a late call does
            // nothing.
            if (currentWave < waves.Length)
            {
                waves[currentWave].BeginWave();
            }
        }

        private void ShowWaveInfo()
        {
            // The shown number is 1-based: index 0 shows "WAVE 1".
            GamePlayUI.Instance.ShowWaveInfo("WAVE " + (currentWave + 1));
        }

        /// <summary>
        /// With three waves and a boss, the third end raises currentWave to 3, so the boss joins.
        /// Without a boss, Victory is announced at that point instead.
        /// </summary>
        private void OnWaveEnded()
        {
            currentWave++;
            if (currentWave < waves.Length)
            {
                ShowWaveInfo();
            }
            else if (boss != null)
            {
                boss.JoinTheWar();
            }
            else
            {
                OnGameStateChange.Invoke(GameStateType.Victory);
            }
        }
        #endregion
    }
}
