// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeletal animation renderer: it draws
// nothing and keeps the names of the clips it is told to play.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string Name;
        public bool Loop;
    }

    public class AnimationState
    {
        public TrackEntry Current { get; private set; }
        public readonly List<TrackEntry> Queued = new List<TrackEntry>();

        /// <summary>
        /// The track index is ignored, so every track shares one current entry and one queue,
        /// unlike Spine, which keeps them per track.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queued.Clear();
            return Current = new TrackEntry { Name = animationName, Loop = loop };
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { Name = animationName, Loop = loop };
            Queued.Add(entry);
            return entry;
        }
    }

    public class Skeleton
    {
    }
}

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpineAnimation : Attribute { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1f;
        [NonSerialized] private AnimationState state;
        [NonSerialized] private Skeleton skeletonValue;
        public AnimationState AnimationState => state ??= new AnimationState();
        public Skeleton skeleton => skeletonValue ??= new Skeleton();
    }
}
