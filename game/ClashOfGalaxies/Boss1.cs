/*
 * A boss that flies in along its spline and then circles a loop path. JoinTheWar activates it,
 * starts the entry move and hooks OnStartLoop to the spline's last event. OnStartLoop removes that
 * hook, opens the boss to damage, shows the health bar and moves the loop path's object to the
 * boss before switching to it. Die hides the boss, plays the explosion particle there and raises
 * the Victory game state.
 */
using DG.Tweening;
using SkyGameKit;
using SWS;
using UnityEngine;
using UnityEngine.Events;

namespace ClashOfGalaxies
{
    public class Boss1 : Boss
    {
        [SerializeField] private splineMove _splineMove;
        [SerializeField] private PathManager loopPath;
        [SerializeField] private ParticleSystem _particle;
        [SerializeField] private Ease movingEase;
        #region Mono
        protected override void Start()
        {
            base.Start();
            // Damage stays off until OnStartLoop, so Boss.TakeDamage ignores hits during the entry
            // move.
            canTakeDamage = false;
        }
        #endregion
        public void JoinTheWar()
        {
            gameObject.SetActive(true);

            _splineMove.easeType = Ease.OutCirc;
            _splineMove.StartMove();
            _splineMove.events[_splineMove.events.Count - 1].AddListener(OnStartLoop);

        }
        public void OnStartLoop()
        {
            _splineMove.events[_splineMove.events.Count - 1].RemoveAllListeners();

            canTakeDamage = true;
            GamePlayUI.Instance.ShowBossHealthBar();

            loopPath.gameObject.transform.position = transform.position;
            _splineMove.easeType = movingEase;
            _splineMove.SetPath(loopPath);
            _splineMove.loopType = splineMove.LoopType.loop;
            _splineMove.closeLoop = true;
            _splineMove.ChangeSpeed(1);
        }
        protected override void Die()
        {
            gameObject.SetActive(false);
            _particle.transform.position = transform.position;
            _particle.gameObject.SetActive(true);
            _particle.Play();
            LevelManager.Instance.OnGameStateChange.Invoke(GameStateType.Victory);
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _splineMove.events[_splineMove.events.Count - 1].RemoveListener(OnStartLoop);
        }
    }
}
