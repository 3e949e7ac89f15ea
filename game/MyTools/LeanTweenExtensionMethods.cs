/*
 * Adds tween helpers that take a speed instead of a duration and work out the duration from the
 * current distance.
 */
using UnityEngine;

namespace MyTools
{
    public static class LeanTweenExtensionMethods
	{
		public static LTDescr MoveWithSpeed(this GameObject gameObject, Vector3 to, float speed)
		{
			// Duration is distance divided by speed, so 10 units at speed 5 takes 2 seconds.
			return LeanTween.move(gameObject, to, (to - gameObject.transform.position).magnitude / speed);
		}
		public static LTDescr MoveLocalWithSpeed(this GameObject gameObject, Vector3 to, float speed)
		{
			return LeanTween.moveLocal(gameObject, to, (to - gameObject.transform.localPosition).magnitude / speed);
		}
	}
}
