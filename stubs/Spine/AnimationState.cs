// Stand-in for Spine.AnimationState/TrackEntry/Animation: records the animation per track and plays it for a nominal 1 s (there is no skeleton data).
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public float Duration { get; private set; }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }

        public float Delay { get; set; }

        public float TrackTime { get; set; }

        public float TrackEnd { get; set; }

        public float TimeScale { get; set; }

        public TrackEntry Next { get; internal set; }

        public override string ToString()
        {
            return Animation == null ? "<none>" : Animation.Name;
        }
    }

    public class AnimationState
    {
        // Every animation lasts this long: the stand-in has no skeleton data to read durations from.
        public const float NominalDuration = 1f;

        private List<TrackEntry> m_Tracks = new List<TrackEntry>();

        public float TimeScale { get; set; }

        public AnimationState()
        {
            TimeScale = 1f;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current != null)
            {
                current.Next = null;
            }
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, 0f);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // A delay of 0 or less counts from the end of the entry before it, as in Spine.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                TrackEntry first = NewEntry(trackIndex, animationName, loop, delay);
                SetCurrent(trackIndex, first);
                return first;
            }
            while (last.Next != null)
            {
                last = last.Next;
            }
            if (delay <= 0f)
            {
                delay += last.Animation.Duration;
            }
            TrackEntry entry = NewEntry(trackIndex, animationName, loop, delay);
            last.Next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                ClearTrack(i);
            }
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null)
            {
                return;
            }
            m_Tracks[trackIndex] = null;
        }

        // Advances every track: the queued entry takes over once its delay has passed; a track ends at TrackEnd.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < m_Tracks.Count; i++)
            {
                TrackEntry entry = m_Tracks[i];
                if (entry == null)
                {
                    continue;
                }
                entry.TrackTime += delta * entry.TimeScale;
                if (entry.Next != null && entry.TrackTime >= entry.Next.Delay)
                {
                    TrackEntry next = entry.Next;
                    next.TrackTime = entry.TrackTime - next.Delay;
                    SetCurrent(i, next);
                }
                else if (entry.TrackTime >= entry.TrackEnd)
                {
                    ClearTrack(i);
                }
            }
        }

        private TrackEntry NewEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry();
            // Each entry gets the fixed nominal duration here, while Spine reads it from the
            // skeleton data. The loop and trackIndex arguments are ignored here, whereas Spine
            // stores both on the entry.
            entry.Animation = new Animation(animationName, NominalDuration);
            entry.Delay = delay;
            entry.TrackEnd = float.MaxValue;
            entry.TimeScale = 1f;
            return entry;
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (m_Tracks.Count <= trackIndex)
            {
                m_Tracks.Add(null);
            }
            m_Tracks[trackIndex] = entry;
        }
    }
}
