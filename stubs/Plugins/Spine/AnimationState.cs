// Stand-in for the Spine runtime's data types (Skeleton, AnimationState, TrackEntry, AtlasPage, ExposedList, Event):
// no skeleton data is loaded; an AnimationState only keeps the queue of animations it was given.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
    }

    public class TrackEntry
    {
        public int trackIndex;
        public string animationName;
        public bool loop;
        public float delay;
    }

    public class AnimationState
    {
        private readonly List<TrackEntry> queue = new List<TrackEntry>();

        /// <summary>Queues an animation on a track.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry { trackIndex = trackIndex, animationName = animationName, loop = loop, delay = delay };
            queue.Add(entry);
            return entry;
        }

        public void ClearTracks()
        {
            queue.Clear();
        }

        public override string ToString()
        {
            return queue.Count == 0 ? "<none>" : queue[queue.Count - 1].animationName;
        }
    }

    public class AtlasPage
    {
    }

    public class ExposedList<T>
    {
    }

    public class Event
    {
    }
}
