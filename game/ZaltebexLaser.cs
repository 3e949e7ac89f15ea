/*
 * While enabled, casts a 2D ray along the object's local right axis every checkTime seconds and
 * raises OnLaserDamageTarget for each hit on the masked layers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZaltebexLaser : MonoBehaviour
{
    [SerializeField]
    private float checkTime = .1f;
    [SerializeField]
    private float maxLaserDistance = 20f;

    [SerializeField]
    private LayerMask layermask;

    public delegate void OnDamageTarget(RaycastHit2D hitInfo);
    public event OnDamageTarget OnLaserDamageTarget;

    IEnumerator intervalCheckHit;

    private void OnEnable()
    {
        // A fresh enumerator is made on each enable and kept so that OnDisable can stop exactly
        // that run.
        intervalCheckHit = IntervalCheckHit();
        StartCoroutine(intervalCheckHit);
    }
    private void OnDisable()
    {
        StopCoroutine(intervalCheckHit);
    }
    private IEnumerator IntervalCheckHit()
    {
        while (true)
        {
            // Rotating Vector3.right by the object's rotation gives its facing in world space, so
            // the ray follows the laser as it turns.
            Vector3 targetForward = transform.rotation * Vector3.right;

            RaycastHit2D hitInfo = Physics2D.Raycast(transform.position, targetForward, maxLaserDistance, layermask);

            if (hitInfo.collider != null)
            {
                if (OnLaserDamageTarget != null)
                    OnLaserDamageTarget(hitInfo);
            }
            yield return new WaitForSeconds(checkTime);
        }
    }
}
