/*
 * Runs a dive attack for an enemy that flies at the player's current position, then to the
 * opposite side edge at y = -9, then back to where it started. Each leg is a LeanTween move
 * chained through the previous leg's completion callback, so the legs run strictly in order. The
 * inherited canShake flag is cleared for the whole dive and set again only at the end. Damage
 * shakes are skipped while the flag is clear, so they cannot cancel the dive's tweens.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using MyTools;
using UnityEngine.SceneManagement;

namespace ClashOfGalaxies
{
    public class Aircraft3 : Enemy
    {
        private float boundX;
        private LTDescr delayTween;

        protected override void Start()
        {
            base.Start();
            // Half the visible width minus one unit; for example, orthographicSize 5 at aspect 1.6
            // gives 5 * 1.6 - 1 = 7.
            boundX = Camera.main.orthographicSize * Camera.main.aspect - 1f;
        }

        public override void Attack()
        {
            base.Attack();
            canShake = false;
            transform.LookAt2D(GamePlayUI.Instance.player.transform);
            // Every LookAt2D in this chain is followed by the same 90 degree turn about z.
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 90);
            // Saved before moving, in local space, as the target of the last leg.
            var originalPos = transform.localPosition;
            var targetPos = GamePlayUI.Instance.player.transform.position;
            // Stops any running tween on this object, such as a damage shake, so it does not fight
            // the dive.
            LeanTween.cancel(gameObject);
            gameObject.MoveWithSpeed(targetPos, 12f).setOnComplete(() =>
            {
                // Picks the edge on the other side of the current x: from x = 3 it heads for
                // (-boundX, -9).
                transform.LookAt2D(new Vector2(transform.position.x > 0 ? -boundX : boundX, -9));
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 90);
                gameObject.MoveWithSpeed(new Vector2(transform.position.x > 0 ? -boundX : boundX, -9), 11f).setOnComplete(() =>
                {
                    // Faces along the offset back to the starting spot before returning.
                    var direct = originalPos - transform.localPosition;
                    transform.LookAt2D(transform.position + direct);
                    transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 90);
                    gameObject.MoveLocalWithSpeed(originalPos, 12).setOnComplete(() =>
                    {
                        transform.LookAt2D(new Vector2(transform.position.x > 0 ? -boundX : boundX, -9));
                        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + 90);
                        // Ends with zero rotation, replacing the angles set on the two lines
                        // above.
                        transform.eulerAngles = Vector3.zero;
                        canShake = true;
                    });
                });
            });
        }

        /// <summary>
        /// Cancels pending tweens so their callbacks do not run on a destroyed object.
        /// </summary>
        private void OnDestroy()
        {
            if (delayTween != null)
            {
                LeanTween.cancel(delayTween.uniqueId);
            }
            LeanTween.cancel(gameObject);
        }

        /// <summary>
        /// Bobs up 0.2 units over 0.06 s and then back down, unless a dive is running.
        /// </summary>
        public override void OnTakeDamage(int power)
        {
            base.OnTakeDamage(power);
            if (canShake)
            {
                var originalY = transform.localPosition.y;
                LeanTween.cancel(gameObject);
                LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x,
                    originalY + 0.2f, transform.localPosition.z), 0.06f).setOnComplete(() =>
                    {
                        LeanTween.moveLocal(gameObject, new Vector3(transform.localPosition.x,
                            originalY, transform.localPosition.z), 0.06f);
                    });
            }
        }
    }
}
