/*
 * An enemy that shakes a child object instead of its own transform when hit, so tweens on the root
 * keep running. The child's rest position is read once in Start. Each shake cancels the previous
 * one, nudges the child up 0.16 and eases it back to that rest position.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class Aircraft6 : Enemy
    {
        [SerializeField] private GameObject _child;
        private Vector3 _originalPos;

        #region Mono
        protected override void Start()
        {
            base.Start();
            _originalPos = _child.transform.localPosition;
        }
        private void OnEnable()
        {
            canShake = true;
        }
        private void OnDisable()
        {
            canShake = false;
            LeanTween.cancel(_child);
        }
        #endregion
        public override void OnTakeDamage(int power)
        {
            base.OnTakeDamage(power);
            if (canShake)
            {
                LeanTween.cancel(_child);
                LeanTween.moveLocal(_child, new Vector3(_child.transform.localPosition.x, _child.transform.localPosition.y + 0.16f, _child.transform.localPosition.z), 0.08f).setOnComplete(() =>
                {
                    LeanTween.moveLocal(_child, _originalPos, 0.08f);
                });
            }
        }
    }
}
