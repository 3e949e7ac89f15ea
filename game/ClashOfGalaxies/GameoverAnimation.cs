/*
 * Plays the game-over Spine animation. The skeleton object is switched on at triple speed, the
 * start clip plays once on track 0, and the loop clip is queued behind it to repeat.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace ClashOfGalaxies
{
    public class GameoverAnimation : MonoBehaviour
    {
        [SerializeField] private SkeletonAnimation gameoverSkeletonAnimation;

        public Spine.AnimationState gameoverAnimationState;
        public Skeleton gameoverSkeleton;

        [SpineAnimation]
        public string gameoverStartClip;

        [SpineAnimation]
        public string gameoverLoopClip;


        public void PlayGameoverAnimation()
        {
            gameoverSkeletonAnimation.timeScale = 3;
            gameoverSkeletonAnimation.gameObject.SetActive(true);
            // The public state and skeleton fields are only filled in when this method runs.
            gameoverAnimationState = gameoverSkeletonAnimation.AnimationState;
            gameoverSkeleton = gameoverSkeletonAnimation.skeleton;


            gameoverAnimationState.SetAnimation(0, gameoverStartClip, false);
            // A delay of 0 queues the loop to begin as the start clip ends.
            gameoverAnimationState.AddAnimation(0, gameoverLoopClip, true, 0);
        }
    }
}
