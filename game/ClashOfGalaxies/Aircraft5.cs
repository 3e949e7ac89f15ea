/*
 * An enemy whose attack is a dive. Attack runs the base attack and, for the Attack1 type, tweens
 * the ship down by the distance from its world y to -9 and then back up. isAttacking blocks a
 * second dive until the return tween ends. A hit plays a short upward shake only once canShake is
 * set and no dive is running, because the shake cancels every tween on the object.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class Aircraft5 : Enemy
    {
        bool isAttacking;
        private void Attack1()
        {
            if (isAttacking) return;
            isAttacking = true;
            // Distance from the current world y down to -9. At y = 4 it is -13, so the ship drops
            // 13 units and the second tween climbs the same 13 back.
            var offsetY = -9 - transform.position.y;
            LeanTween.moveLocal(gameObject, new Vector2(transform.localPosition.x, transform.localPosition.y + offsetY), 1.6f).setEase(LeanTweenType.easeInBack).setOnComplete(
                () =>
                {
                    LeanTween.moveLocal(gameObject, new Vector2(transform.localPosition.x, transform.localPosition.y - offsetY), 1.2f).setEase(LeanTweenType.easeInQuart).setOnComplete(
                        (obj) =>
                        {
                            isAttacking = false;
                        });
                });
        }
        public override void Attack()
        {
            base.Attack();

            if(AttackType==EnemyAttackType.Attack1) Attack1();
        }



        private void OnDisable()
        {
            canShake = false;
            // Cancelling the dive also ends it, so the next Attack can dive again.
            isAttacking = false;
            LeanTween.cancel(gameObject);
        }
        public override void OnTakeDamage(int power)
        {
            base.OnTakeDamage(power);
            if (canShake && !isAttacking)
            {
                float originalY = transform.localPosition.y;
                LeanTween.cancel(gameObject);
                LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x, originalY + 0.2f, transform.localPosition.z), 0.06f).setOnComplete(() =>
                {
                    LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x, originalY, transform.localPosition.z), 0.06f);
                });
            }
        }
    }
}
