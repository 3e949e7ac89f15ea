/*
 * Plays the victory Spine animation at triple speed: the start clip once on track 0, then the loop
 * clip repeating. The public state and skeleton fields are only filled once it has been played.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace ClashOfGalaxies
{
	public class VictoryAnimation : MonoBehaviour
	{
		[SerializeField]
		SkeletonAnimation victorySkeletonAnimation;
		public Spine.AnimationState victoryAnimationState;
		public Skeleton victorySkeleton;

		[SpineAnimation]
		public string victoryStartClip;
		[SpineAnimation]
		public string victoryLoopClip;

		public void PlayVictoryAnimation()
		{
			victorySkeletonAnimation.timeScale = 3;
			victorySkeletonAnimation.gameObject.SetActive(true);
			victoryAnimationState = victorySkeletonAnimation.AnimationState;
			victorySkeleton = victorySkeletonAnimation.skeleton;
			victoryAnimationState.SetAnimation(0, victoryStartClip, false);
			victoryAnimationState.AddAnimation(0, victoryLoopClip, true, 0);
		}
	}
}
