using System;
using PathologicalGames;
using UniRx;
using UnityEngine;

namespace SkyGameKit
{
    /// <summary>
    /// Timing and spawning helpers of the kit. Timers stop when the owner is disabled.
    /// </summary>
    public static class Fu
    {
        public static IDisposable Delay(float timeSec, Action action, Component owner)
        {
            return Observable.Timer(TimeSpan.FromSeconds(timeSec)).TakeUntilDisable(owner).Subscribe(x => action()).AddTo(owner);
        }

        /// <summary>
        /// Runs the action exactly count times, timeSec apart; with doOnStart the first run is at
        /// once. completeAction runs after the last one, or when the owner is disabled first.
        /// </summary>
        public static IDisposable DoActionEveryTime(float timeSec, int count, Action action, Action completeAction, Component owner, bool doOnStart = false)
        {
            if (timeSec < 0 || count <= 0)
            {
                return null;
            }
            if (doOnStart)
            {
                action();
                count--;
            }
            return Observable.Interval(TimeSpan.FromSeconds(timeSec)).TakeUntilDisable(owner).Take(count).Subscribe(x => action(), () =>
            {
                if (completeAction != null)
                {
                    completeAction();
                }
            }).AddTo(owner);
        }

        public static IDisposable DoActionEveryTime(float timeSec, int count, Action action, Component owner, bool doOnStart = false)
        {
            return DoActionEveryTime(timeSec, count, action, null, owner, doOnStart);
        }

        public static void SpawnExplosion(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab != null)
            {
                PoolManager.Pools["ExplosionPool"].Spawn(prefab, position, rotation);
            }
        }
    }

    public static class Const
    {
        public static Transform EnemyPoolTransform
        {
            get { return PoolManager.Pools["EnemyPool"].transform; }
        }
    }

    /// <summary>
    /// A player bullet of the kit, with the power that EnemyHit deals.
    /// </summary>
    public class SgkBullet : MonoBehaviour
    {
        public int power;

        public virtual void Explosion()
        {
            gameObject.SetActive(false);
        }
    }
}
