// Stand-in for Spine: spine-csharp 2.x AnimationState, TrackEntry, AnimationStateData and Event for blank
// skeletons (missing art); leaves out animation data, mixing, queued entries, the Start/Complete events and Apply.
using System.Collections.Generic;

namespace Spine
{
    /// Tracks of entries with 2.x event order: SetAnimation raises End while the replaced entry is still
    /// current, then makes the new one current; a non-looping entry ends on the next update in which time
    /// passes (ClearTrack: End, then the track empties); a looping one never ends. No Event keys exist.
    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

        public event StartEndDelegate End;
        public event EventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// The SkeletonAnimation this state belongs to (Instantiate copies the field; the copy makes its own).
        internal readonly object owner;

        internal AnimationState(object owner)
        {
            this.owner = owner;
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// Any name is accepted: a blank skeleton has no animation list to check it against.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = new TrackEntry(animationName, loop);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            if (tracks[trackIndex] != null && End != null)
            {
                End(this, trackIndex);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }
            if (End != null)
            {
                End(this, trackIndex);
            }
            // 2.x empties the track even when an End handler set a new entry; the stand-in keeps that entry.
            if (tracks[trackIndex] == current)
            {
                tracks[trackIndex] = null;
            }
        }

        /// Called by SkeletonAnimation.Update with its scaled delta; a paused clock (0) ends nothing.
        internal void Update(float delta)
        {
            if (delta <= 0f)
            {
                return;
            }
            for (int i = 0; i < tracks.Count; i++)
            {
                if (tracks[i] != null && !tracks[i].loop)
                {
                    ClearTrack(i);
                }
            }
        }
    }

    public class TrackEntry
    {
        internal readonly string animationName;
        internal readonly bool loop;

        internal TrackEntry(string animationName, bool loop)
        {
            this.animationName = animationName;
            this.loop = loop;
        }
    }

    /// Takes the mixes and keeps none: a blank skeleton has no animations to mix.
    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
        }

        public float DefaultMix { get; set; }

        public void SetMix(string fromName, string toName, float duration)
        {
        }
    }

    /// A key event; ToString gives its name as in 2.x (built from a name here, not from EventData).
    public class Event
    {
        readonly string name;

        public Event(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
