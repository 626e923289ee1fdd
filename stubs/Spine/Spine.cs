// Stand-in for the Spine runtime (Spine, Spine.Unity): a SkeletonAnimation whose skeleton keeps the colour
// set on it and whose animation state keeps the animation set on each track. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public Color Color { get; private set; } = Color.white;

        // An instance method (real spine-unity has an extension in Spine.Unity), so BasePopup.cs finds it
        // without importing Spine.Unity.
        public void SetColor(Color color) => Color = color;
    }

    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) =>
            tracks[trackIndex] = new TrackEntry { AnimationName = animationName, Loop = loop };

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out var e) ? e : null;
        public void ClearTrack(int trackIndex) => tracks.Remove(trackIndex);
        public void ClearTracks() => tracks.Clear();
    }
}

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        Skeleton s;
        // Made on first use, so a component added by AddComponent or copied by Instantiate has its own.
        public Skeleton skeleton => s ??= new Skeleton();
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        AnimationState st;
        public AnimationState state => st ??= new AnimationState();
    }
}
