/*
 * A turn that spawns its enemies from mini-turns, each giving a prefab and a count. It prepares
 * each enemy's spline, HP, attack type, end position and drop type. After startAttackTime it runs
 * attack rounds: each round takes the enemies still active and calls Attack on them one by one,
 * timeToNext apart, in random, descending or ascending list order. It then waits interval and
 * starts a new round, until this object is disabled.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MyTools;
using PathologicalGames;
using SkyGameKit;
using Sirenix.OdinInspector;
using SWS;
using UniRx;
using UnityEngine;

namespace ClashOfGalaxies
{
    public class ZaltebexTurnEx1 : TurnManager
    {
        public MiniTurnEx1[] listMiniTurn;
        
        [SerializeField] private splineMove.LoopType loopType;
        /// <summary>
        /// ShowIf names IsLoop, so the inspector shows closeLoop only for the loop type.
        /// </summary>
        [SerializeField] [ShowIf("IsLoop",true)] private bool closeLoop;

        [SerializeField] private int hp;
        [SerializeField] private float speed;
        [SerializeField] private Enemy.EnemyAttackType enemyAttackType;
        [SerializeField] [BoxGroup] private Transform[] listPos;
        [SerializeField] [BoxGroup] private DroppingItemType[] listItemType;

        [SerializeField] private float startAttackTime;
        [SerializeField] private TurnAttackType attackType;
        [SerializeField] private float interval;
        [SerializeField] private float timeToNext;
        bool isAttacking;

        private bool IsLoop()
        {
            return loopType == splineMove.LoopType.loop;
        }
        /// <summary>
        /// Inspector button that rebuilds listItemType at the length of listPos, with every entry
        /// Gold, discarding earlier choices.
        /// </summary>
        [BoxGroup,Button("Update List Type",ButtonSizes.Small)]
        private void UpdateListItemType()
        {
            listItemType = new DroppingItemType[listPos.Length];
            for (int i = 0; i < listItemType.Length; i++)
            {
                listItemType[i] = DroppingItemType.Gold;
            }
        }
        #region START
        void Start()
        {

            totalEnemy = 0;
            if (listMiniTurn.Length > 0)
            {
                foreach (var miniTurn in listMiniTurn)
                {
                    // Counts below 1 are raised to 1. Example: counts of 2 and 0 become 2 and 1,
                    // so totalEnemy and enemyRemain are 3.
                    if (miniTurn.number <= 0) miniTurn.number = 1;
                    totalEnemy += miniTurn.number;
                }
                enemyRemain = totalEnemy;
            }
        }
        #endregion

        protected override void BeginTurn()
        {
            int enemyId = 0;
            // The spawn action walks the mini-turns by consuming number. With counts 2 and 3,
            // calls one and two use mini-turn 0 and calls three to five use mini-turn 1. Each
            // enemy is parented to this transform.
            this.DoActionEveryTime(timeToNextEnemy, totalEnemy, () =>
            {
                Transform aircraft = PoolManager.Pools["EnemyPool"].Spawn(listMiniTurn[enemyId].enemyPrefab,transform.position,transform.rotation,transform);

                var enemy = aircraft.GetComponent<Enemy>();

                InitEnemy(enemy, listMiniTurn[enemyId]);
                listMiniTurn[enemyId].number--;
                if (listMiniTurn[enemyId].number <= 0) enemyId++;
            }, true);
            base.BeginTurn();
            // TakeUntilDisable drops the first attack round if this object is disabled before
            // startAttackTime elapses.
            Observable.Timer(TimeSpan.FromSeconds(startAttackTime)).TakeUntilDisable(this).Subscribe(x=>
            {
                DoAttack();
            });

        }

        [SerializeField] private Ease easeType = Ease.Linear;

        /// <summary>
        /// Every spawned enemy is appended and nothing here removes one, so attack rounds filter
        /// out inactive entries instead.
        /// </summary>
        protected List<Enemy> listEnemyAttack = new List<Enemy>();
        protected void InitEnemy(Enemy enemy, MiniTurn miniTurn)
        {
            // Spline ease and loop settings go in before the base initialisation. HP, speed and
            // the rest are set after it, so these values replace whatever the base set.
            enemy.M_SplineMove.easeType = easeType;
            enemy.M_SplineMove.loopType = loopType;
            if (loopType == splineMove.LoopType.loop) enemy.M_SplineMove.closeLoop = closeLoop;
            base.InitEnemy(enemy, miniTurn);
            enemy.currentHP = (int)(hp * GamePlayUI.Instance.DifficultFactor);
            enemy.M_SplineMove.ChangeSpeed(speed);
            enemy.SetAttackType(enemyAttackType);
            // enemy.index picks this enemy's end position and drop type. An index past either
            // array leaves that setting as the enemy already had it.
            if (listPos.Length > 0)
            {
                if (enemy.index < listPos.Length) enemy.SetEndPosition(listPos[enemy.index].position);
                if (enemy.index < listItemType.Length)
                {
                    enemy.SetDroppingItemType(listItemType[enemy.index]);
                }
            }
            listEnemyAttack.Add(enemy);
        }

        public enum TurnAttackType
        {
            Random,
            Descending,
            Ascending
        }

        private void DoAttack()
        {
            switch (attackType)
            {
                case TurnAttackType.Random:
                    RandomAttack();
                    break;
                case TurnAttackType.Descending:
                    DescendingAttack();
                    break;
                case TurnAttackType.Ascending:
                    AscendingAttack();
                    break;
                default:
                    break;
            }
        }
        private void RandomAttack()
        {
            // If no enemy has spawned yet, the method returns without scheduling anything, so no
            // later round runs.
            if (listEnemyAttack.Count <= 0) return;
            List<int> enemyIndex = new List<int>();
            for (int i = 0; i < listEnemyAttack.Count; i++)
            {
                if (listEnemyAttack[i].gameObject.activeInHierarchy)
                {
                    enemyIndex.Add(i);
                }
            }
            enemyIndex.ShuffleList();
            // A round with no live enemy attacks nobody; the next one still starts after interval.
            if (enemyIndex.Count > 0) listEnemyAttack[enemyIndex[0]].Attack();
            // Interval emits x = 0, 1, ... every timeToNext, so x + 1 covers the shuffled entries
            // after the first. Example: with 4 active enemies, timeToNext 0.5 and interval 3,
            // attacks come at 0, 0.5, 1 and 1.5 s. The next round starts at 4.5 s.
            Observable.Interval(TimeSpan.FromSeconds(timeToNext)).TakeUntilDisable(this).Take(Math.Max(enemyIndex.Count - 1, 0)).Subscribe(x =>
            {
                listEnemyAttack[enemyIndex[(int)x + 1]].Attack();
            }, () =>
            {
                if (!gameObject.activeInHierarchy) return;
                Observable.Timer(TimeSpan.FromSeconds(interval)).TakeUntilDisable(this).Subscribe(_ =>
                {
                    RandomAttack();
                });
            });
        }
        private void DescendingAttack()
        {
            if (listEnemyAttack.Count <= 0) return;
            List<int> enemyIndex = new List<int>();
            for (int i = 0; i < listEnemyAttack.Count; i++)
            {
                if (listEnemyAttack[i].gameObject.activeInHierarchy)
                {
                    enemyIndex.Add(i);
                }
            }
            // The last active entry, which is the latest spawned of them, attacks first.
            if (enemyIndex.Count > 0) listEnemyAttack[enemyIndex[enemyIndex.Count - 1]].Attack();
            Observable.Interval(TimeSpan.FromSeconds(timeToNext)).TakeUntilDisable(this).Take(Math.Max(enemyIndex.Count - 1, 0)).Subscribe(x =>
            {
                // Index Count - (x + 2) walks backward. With active entries at list positions 0, 2
                // and 3, position 3 attacks first, then 2 at x = 0, then 0 at x = 1.
                listEnemyAttack[enemyIndex[enemyIndex.Count - ((int)x + 2)]].Attack();
            }, () =>
            {
                if (!gameObject.activeInHierarchy) return;
                Observable.Timer(TimeSpan.FromSeconds(interval)).TakeUntilDisable(this).Subscribe(_ =>
                {
                    DescendingAttack();
                });
            });
        }
        private void AscendingAttack()
        {
            if (listEnemyAttack.Count <= 0) return;
            List<int> enemyIndex = new List<int>();
            for (int i = 0; i < listEnemyAttack.Count; i++)
            {
                if (listEnemyAttack[i].gameObject.activeInHierarchy)
                {
                    enemyIndex.Add(i);
                }
            }
            // Same schedule as RandomAttack without the shuffle, so entries attack in spawn order.
            if (enemyIndex.Count > 0) listEnemyAttack[enemyIndex[0]].Attack();
            Observable.Interval(TimeSpan.FromSeconds(timeToNext)).TakeUntilDisable(this).Take(Math.Max(enemyIndex.Count - 1, 0)).Subscribe(x =>
            {
                listEnemyAttack[enemyIndex[(int)x + 1]].Attack();
            }, () =>
            {
                if (!gameObject.activeInHierarchy) return;
                Observable.Timer(TimeSpan.FromSeconds(interval)).TakeUntilDisable(this).Subscribe(_ =>
                {
                    AscendingAttack();
                });
            });
        }

        protected override void EndTurn()
        {
            base.EndTurn();
            // Deactivating also ends every TakeUntilDisable timer, which stops further attack
            // rounds.
            gameObject.SetActive(false);
        }
    }
    #region TEST

    /// <summary>
    /// Mini-turn entry whose number is how many of its prefab to spawn. Start raises it to at least
    /// 1 and BeginTurn counts it down.
    /// </summary>
    [System.Serializable]
    public class MiniTurnEx1 : MiniTurn
    {
        [Tooltip("Số lượng enemy được sinh ra")]
        public int number;
    }
    #endregion
}
