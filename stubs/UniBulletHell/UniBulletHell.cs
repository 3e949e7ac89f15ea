// Stand-in for Uni Bullet Hell's bullet pool: a singleton pool that puts a released bullet away.
using UnityEngine;

public class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instanceValue;
    /// <summary>The pool in the scene, made on first use if there is none.</summary>
    public static T instance => instanceValue != null ? instanceValue : (instanceValue = new GameObject(typeof(T).Name).AddComponent<T>());
}

public class UbhBullet : MonoBehaviour
{
}

public class UbhObjectPool : UbhSingletonMonoBehavior<UbhObjectPool>
{
    public void ReleaseBullet(UbhBullet bullet, bool destroy = false)
    {
        if (destroy) Destroy(bullet.gameObject);
        else bullet.gameObject.SetActive(false);
    }
}
