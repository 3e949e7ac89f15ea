/*
 * Defines a pooled enemy base class and the inspector data that scripts what each enemy does along
 * its spline path. Restart resets health, registers the enemy as alive and clears listeners left
 * over from a previous pool use. SetPathAndAction then spawns a copy of the path and binds named
 * actions to waypoints, start, death, forced removal or a timer, keyed by the strings in
 * PointAndAction.listType. EnemyHit turns trigger contacts into damage or removal, and Die
 * despawns the enemy together with its path copy.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using Sirenix.OdinInspector;
using SWS;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace SkyGameKit
{
    public static class ExtensionMethods
    {
        public static System.IDisposable Delay<T>(this T t, float timeSec, System.Action action) where T : Component
	    {
		    return Fu.Delay(timeSec, action, t);
	    }
        public static System.IDisposable DoActionEveryTime<T>(this T t, float timeSec, int count, System.Action action, System.Action completeAction, bool doOnStart = false) where T : Component
		{
		    return Fu.DoActionEveryTime(timeSec, count, action, completeAction, t, doOnStart);
		}
        public static System.IDisposable DoActionEveryTime<T>(this T t, float timeSec, int count, System.Action action, bool doOnStart = false) where T : Component
		{
		    return Fu.DoActionEveryTime(timeSec, count, action, t, doOnStart);
		}
        /// <summary>
        /// A negative interval returns null and skips even doOnStart. Ticks stop when t is
        /// disabled, which also runs completeAction.
        /// </summary>
        public static System.IDisposable DoActionEveryTime<T>(this T t, float timeSec, System.Action action, System.Action completeAction, bool doOnStart = false) where T : Component
	    {
            if (timeSec < 0)
		    {
			    return null;
		    }
		    if (doOnStart)
		    {
			    action();
		    }
		    // AddTo(t) disposes the subscription when t's GameObject is destroyed. The interval
		    // first emits after one full timeSec, so doOnStart is the only way to act at time
		    // zero.
		    return Observable.Interval(System.TimeSpan.FromSeconds(timeSec)).TakeUntilDisable(t).Subscribe(x => action(), completeAction).AddTo(t);
	    }

	    public static System.IDisposable DoActionEveryTime<T>(this T t, float timeSec, System.Action action, bool doOnStart = false) where T : Component
	    {
		    if (timeSec < 0)
		    {
			    return null;
		    }
		    if (doOnStart)
		    {
			    action();
		    }
		    return Observable.Interval(System.TimeSpan.FromSeconds(timeSec)).TakeUntilDisable(t).Subscribe(x => action()).AddTo(t);
	    }
    }
    [RequireComponent(typeof(splineMove))]
    public abstract class BaseEnemy : MonoBehaviour
    {
        public string ID;
        [Tooltip("Điểm số của enemy")]
        public int score;
        public int maxHP;
        [DisplayAsString]
        public int currentHP;
        [DisplayAsString]
        public int index;

        public GameObject dieExplosion;

        [HideInInspector]
        public UnityEvent deadEvent = new UnityEvent();
        [HideInInspector]
        public UnityEvent forceRemoveEvent = new UnityEvent();

        public List<EnemyAction> m_Action = new List<EnemyAction>();

        [HideInInspector]
        public bool isRemoved;

        public string[] GetListActionName()
        {
            string[] result = new string[m_Action.Count];
            for (int i = 0; i < m_Action.Count; i++)
            {
                result[i] = m_Action[i].displayName;
            }
            return result;
        }
        /// <summary>
        /// Returns the first action whose displayName matches, so with duplicate names the later
        /// entries are never reached. Returns null when nothing matches.
        /// </summary>
        public UnityEvent GetActionByName(string name)
        {
            foreach (EnemyAction e in m_Action)
            {
                if (e.displayName == name)
                {
                    return e.action;
                }
            }

            return null;
        }

        private splineMove cachedSplineMove;
        [HideInInspector]
        public float[] properties;

        /// <summary>
        /// The path is set before the actions because SetAction reads the waypoint count from the
        /// current path container. With a null path, the existing container is used. Call this
        /// after Restart, which clears the spline events and listeners that these actions add.
        /// </summary>
        public virtual void SetPathAndAction(PathManager path, PointAndAction[] pointAndAction, int framePauseAfterSetPath = 0)
        {
            if (path != null)
            {
                SetPath(path, framePauseAfterSetPath);
            }
            foreach (PointAndAction item in pointAndAction)
            {
                SetAction(item.type, item.x, item.actionName);
            }
        }
        public virtual void SetAction(string type, int x, string actionName)
        {
            // An unknown action name is logged and skipped without touching any event.
            UnityEvent action = GetActionByName(actionName);
            if(action == null)
            {
                Debug.LogError("Không thấy action với tên: " + actionName);
                return;
            }
            // Last valid waypoint index; a path of 6 waypoints gives 5.
            int maxWayPoint = M_SplineMove.pathContainer.GetWaypointCount() - 1;
            if (type == PointAndAction.listType[0])
            {
                // Point = X clamps x into range, so on that path x = 9 fires at waypoint 5 and x =
                // -2 fires at waypoint 0.
                if (x < 0)
                    x = 0;
                if (x > maxWayPoint)
                    x = maxWayPoint;
                M_SplineMove.events[x].AddListener(() =>
                {
                    action.Invoke();
                });
            }
            else if (type == PointAndAction.listType[1])
            {
                action.Invoke();
            }
            else if (type == PointAndAction.listType[2])
            {
                deadEvent.AddListener(() =>
                {
                    action.Invoke();
                });
            }
            else if (type == PointAndAction.listType[3])
            {
                // With x = 2 and last index 5, the action is added at waypoints 2 and 4 but never
                // at 0. An x of 0 or less adds nothing.
                for (int i = 1; x > 0 && i * x <= maxWayPoint; i++)
                {
                    M_SplineMove.events[i * x].AddListener(() =>
                    {
                        action.Invoke();
                    });
                }
            }
            else if (type == PointAndAction.listType[4])
            {
                // Counts from this enemy's index, so index 1 and x = 2 gives waypoint 3.
                M_SplineMove.events[index + x].AddListener(() =>
                {
                    action.Invoke();
                });
            }
            else if (type == PointAndAction.listType[5])
            {
                // Counts back from the last waypoint, so last index 5, index 1 and x = 0 gives
                // waypoint 4.
                M_SplineMove.events[maxWayPoint - index + x].AddListener(() =>
                {
                    action.Invoke();
                });
            }
            else if (type == PointAndAction.listType[6])
            {
                forceRemoveEvent.AddListener(() =>
                {
                    action.Invoke();
                });
            }
            else
            {
                // Any type not matched above, including After X Millisecond, waits x milliseconds;
                // x = 1500 runs the action after 1.5 seconds.
                this.Delay(x / 1000f, () => { action.Invoke(); });
            }
        }
        public splineMove M_SplineMove
        {
            get
            {
                if (cachedSplineMove == null)
                {
                    cachedSplineMove = GetComponent<splineMove>();
                }

                return cachedSplineMove;
            }
            set
            {
                cachedSplineMove = value;
            }
        }
        /// <summary>
        /// Only flags the enemy and fires forceRemoveEvent, which runs the Time Out actions. It
        /// does not despawn the enemy.
        /// </summary>
        public virtual void ForceRemove()
        {
            isRemoved = true;
            forceRemoveEvent.Invoke();
        }
        /// <summary>
        /// Prepares a pooled instance for a new life. It refills health, adds the enemy to the
        /// alive list, sends the spawn notification, and then removes every listener added by the
        /// previous life's SetAction calls.
        /// </summary>
        public virtual void Restart()
        {
            // A non-positive maxHP is logged and only currentHP is set to 5. maxHP itself stays
            // unchanged.
            if (maxHP > 0)
            {
                currentHP = maxHP;
            }
            else
            {
                Debug.LogError("Máu enemy <= 0, tự gán = 5");
                currentHP = 5;
            }
            isRemoved = false;
            LevelManager.aliveEnemy.Add(this);
            LevelManager.OnEnemySpawned(ID);
            forceRemoveEvent.RemoveAllListeners();
            deadEvent.RemoveAllListeners();
            M_SplineMove.events.Clear();
        }
        protected Transform newPathTransform;
        /// <summary>
        /// Acts only while the transform is spawned in EnemyPool, so a second Die after despawn
        /// does nothing. The parent must carry a TurnManager, and its enemyRemain drops for every
        /// cause of death.
        /// </summary>
        public virtual void Die(EnemyKilledBy type = EnemyKilledBy.Player)
        {
            if (PoolManager.Pools["EnemyPool"].IsSpawned(transform))
            {
                transform.parent.GetComponent<TurnManager>().enemyRemain--;
                Fu.SpawnExplosion(dieExplosion, transform.position, Quaternion.identity);
                // Only player kills award score and run deadEvent. A DeadZone death just removes
                // the enemy.
                if (type == EnemyKilledBy.Player)
                {
                    LevelManager.OnEnemyDie(ID, score);
                    deadEvent.Invoke();
                }
                // Returns the path copy made in SetPath to its pool.
                if (PoolManager.Pools["PathPool"].IsSpawned(newPathTransform))
                {
                    PoolManager.Pools["PathPool"].Despawn(newPathTransform);
                }
                M_SplineMove.Stop();
                PoolManager.Pools["EnemyPool"].Despawn(transform, Const.EnemyPoolTransform);
                LevelManager.aliveEnemy.Remove(this);
            }
        }
        public virtual void Die(int type)
        {
            Die((EnemyKilledBy)type);
        }

        /// <summary>
        /// Spawns a pooled copy of the path at the enemy's position with the path's rotation, so
        /// the route starts where the enemy is. A BezierPathManager on the copy takes precedence
        /// and is recalculated before use.
        /// </summary>
        public virtual void SetPath(PathManager path, int framePauseAfterSetPath = 0)
        {
            newPathTransform = PoolManager.Pools["PathPool"].Spawn(path.transform, transform.position, path.transform.rotation);
            
            BezierPathManager bezierPath = newPathTransform.GetComponent<BezierPathManager>();
            if (bezierPath != null)
            {
                bezierPath.CalculatePath();
                M_SplineMove.SetPath(bezierPath);
            }
            else
            {
                PathManager normalPath = newPathTransform.GetComponent<PathManager>();

                M_SplineMove.SetPath(normalPath);
            }
            StartCoroutine(PauseAndResumeMoveAfterFrame(M_SplineMove.speed, framePauseAfterSetPath));
        }
        /// <summary>
        /// With frame = 3, the spline runs at 0.01 for three frames, then returns to startSpeed and
        /// RestartAnimator is called. With frame 0 or less, nothing changes and RestartAnimator is
        /// not called.
        /// </summary>
        protected virtual IEnumerator PauseAndResumeMoveAfterFrame(float startSpeed, int frame = 0)
        {
            if (frame > 0)
            {
                M_SplineMove.ChangeSpeed(0.01f);
                int i = 0;
                while (i < frame)
                {
                    yield return null;
                    i++;
                }
                M_SplineMove.ChangeSpeed(startSpeed);
                RestartAnimator();
            }
        }
        protected virtual void RestartAnimator()
        {
        }
        public virtual void OnTakeDamage(int damage)
        {
            // For example, HP 5 hit for 7 drops to -2, which counts as a player kill.
            currentHP -= damage;
            if (currentHP <= 0)
            {
                Die(EnemyKilledBy.Player);
            }
        }
    }
    [System.Serializable]
    public class MiniTurn
    {
        public GameObject enemyPrefab;
        [Tooltip("Các thuộc tính thêm của enemy")]
        public float[] properties;
        public PointAndAction[] pointAndAction;
        [Button(ButtonSizes.Small), GUIColor(0, 1, 0, 1)]
        public virtual void LoadAction()
        {
            // The prefab must have a BaseEnemy component. Every entry gets the same name array for
            // its dropdown.
            string[] listActionName = enemyPrefab.GetComponent<BaseEnemy>().GetListActionName();
            foreach (PointAndAction item in pointAndAction)
            {
                item.listAcitonName = listActionName;
            }
        }
    }

    /// <summary>
    /// Binds one named enemy action to a trigger type. What x means depends on the type, as
    /// BaseEnemy.SetAction interprets it.
    /// </summary>
    [System.Serializable]
    public class PointAndAction
    {
        [HideInInspector]
        public string[] listAcitonName;
        [ValueDropdown("listType")]
        public string type;
        [HideIf("HideX")]
        public int x;
        [ValueDropdown("listAcitonName")]
        public string actionName;
        /// <summary>
        /// Hides x for Started, Dead by player and Time Out, the types whose handling ignores it.
        /// </summary>
        private bool HideX()
        {
            if (type == listType[1] || type == listType[2] || type == listType[6])
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// SetAction matches type against these strings by position, so renaming or reordering an
        /// entry changes which behaviour stored data selects.
        /// </summary>
        public static string[] listType = { "Point = X", "Started", "Dead by player", "Point mod X = 0, Point != 0", "Point = Index + X", "Point = LastPoint - Index + X", "Time Out", "After X Millisecond" };
    }
    [System.Serializable]
    public class EnemyAction
    {
        public UnityEvent action;
        public string displayName = string.Empty;
    }

    public abstract class BaseTurnManager : MonoBehaviour
    {
        [Tooltip("Tất cả enemy trong turn đi theo path này")]
        public PathManager path;
    }
    /// <summary>
    /// Routes 2D trigger contacts to its enemy. A DeadZone tag removes the enemy without score,
    /// while a PlayerBullet deals the bullet's power as damage and then triggers the bullet's
    /// explosion.
    /// </summary>
    public class EnemyHit : MonoBehaviour
    {
        public BaseEnemy m_BaseEnemy;
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            switch (col.tag)
            {
                case "DeadZone":
                    m_BaseEnemy.Die(EnemyKilledBy.DeadZone);
                    break;
                case "PlayerBullet":
                    SgkBullet b = col.GetComponent<SgkBullet>();
                    m_BaseEnemy.OnTakeDamage(b.power);
                    b.Explosion();
                    break;
            }
        }
    }
}
