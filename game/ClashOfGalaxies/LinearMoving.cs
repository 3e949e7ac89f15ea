/*
 * Moves a Rigidbody2D in a straight line at a set speed. Go turns the object so its up axis points
 * along the direction, or against it when forward is false. It sets the velocity along the
 * direction in both cases. SetSpeed affects only later Go calls.
 */
using UnityEngine;

namespace ClashOfGalaxies
{
    public class LinearMoving : MonoBehaviour
    {
        #region Parameter
        [SerializeField] private float speed;
        public float Speed => speed;
        #endregion
        #region Cache
        Rigidbody2D rigid;
        #endregion
        #region Mono
        private void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
        }
        #endregion
        #region Action
        public void Go(Vector2 direction, bool forward)
        {
            transform.rotation = Quaternion.LookRotation(Vector3.forward, forward ? direction : -direction);
            rigid.velocity = direction.normalized * speed;
        }
        #endregion
        #region Behaviour 
        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }
        #endregion
    }
}
