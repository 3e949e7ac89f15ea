/*
 * A turn that spawns one enemy per start offset listed in each mini-turn, at this transform's
 * position plus that offset. Each enemy gets the difficulty-scaled HP and a spline speed picked at
 * random between randomSpeed.x and randomSpeed.y. EndTurn deactivates the turn object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class ZaltebexTurnEx2 : TurnManager
    {
        public MiniTurnEx2[] listMiniTurn;
        [SerializeField] private int hp;
        [SerializeField] private Vector2 randomSpeed;
        #region START
        void Start()
        {

            totalEnemy = 0;
            if (listMiniTurn.Length > 0)
            {
                foreach (var miniTurn in listMiniTurn)
                {
                    // An empty offset list gets a single (0, 0), so the mini-turn still spawns one
                    // enemy at the turn's own position.
                    if (miniTurn.startPosition.Count <= 0) miniTurn.startPosition.Add(Vector2.zero);
                    totalEnemy += miniTurn.startPosition.Count;
                }
                enemyRemain = totalEnemy;
            }
        }
        #endregion
        [SerializeField] private Ease easeType = Ease.Linear;
        protected override void BeginTurn()
        {
            int enemyId = 0;
            this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
            {
                Transform aircraft = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[enemyId].enemyPrefab,transform.position + (Vector3)listMiniTurn[enemyId].startPosition[0],transform.rotation,transform);

                var enemy = aircraft.GetComponent<Enemy>();

                InitEnemy(enemy, listMiniTurn[enemyId]);
                // Offsets are consumed front to back. With lists [(1,0), (-1,0)] and [], spawns
                // land at +(1,0) and +(-1,0), then at +(0,0) for the second mini-turn.
                listMiniTurn[enemyId].startPosition.RemoveAt(0);

                if (listMiniTurn[enemyId].startPosition.Count <= 0) enemyId++;
            }, true);
            base.BeginTurn();

        }
        protected void InitEnemy(Enemy enemy, MiniTurn miniTurn)
        {
            enemy.M_SplineMove.easeType = easeType;
            base.InitEnemy(enemy, miniTurn);
            enemy.currentHP = (int)(hp * GamePlayUI.Instance.DifficultFactor);
            enemy.M_SplineMove.ChangeSpeed(UnityEngine.Random.Range(randomSpeed.x,randomSpeed.y));
        }

        protected override void EndTurn()
        {
            base.EndTurn();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mini-turn entry whose startPosition list holds spawn offsets relative to the turn. BeginTurn
    /// empties it as it spawns.
    /// </summary>
    [System.Serializable]
    public class MiniTurnEx2 : MiniTurn
    {
        [Tooltip("Vị trí enemy được sinh ra")]
        public List<Vector2> startPosition;
    }
}
