/*
 * Keeps an integer frame counter that runs from 0 to a duration and moves forward one frame per
 * Update call while playing. A loop type decides what happens at the end. Play, Pause, Stop and
 * Reset change the state. MoveToFrame and MoveToPosition jump to a frame and clamp it into
 * 0..duration. The Is* queries compare the current frame with a frame number or a 0..1 position.
 * Only Update applies the end behaviour, and only Update can leave the frame past the duration.
 */
using Microsoft.Xna.Framework;

namespace SkinningSample
{
    internal class FrameTimeline
    {
        private int frame;
        public int CurrentFrame { get { return frame; } }

        private int duration;
        public int DurationFrames { get { return duration; } }

        private FrameTimelineLoopType playType;
        private FrameTimelineState state;

        public bool IsPlaying { get { return state == FrameTimelineState.Playing; } }

        /// <summary>
        /// Clamps first, so a frame past the end (duration + 1) still reports 1. With duration 0,
        /// one of the two checks always returns before the division. For example, frame 30 of 120
        /// gives 0.25.
        /// </summary>
        public float PositionInPercentage0To1
        {
            get
            {
                if (frame <= 0) return 0.0f;
                if (frame >= duration) return 1.0f;

                return (float)frame / duration;
            }
        }

        public FrameTimeline()
            : this(0, FrameTimelineLoopType.PauseAtEnds)
        {
        }

        public FrameTimeline(int numberOfFrames)
            : this(numberOfFrames, FrameTimelineLoopType.PauseAtEnds)
        {
        }

        /// <summary>
        /// Starts Stopped at frame 0, so Update does nothing until Play or Reset(Playing) is
        /// called.
        /// </summary>
        public FrameTimeline(int numberOfFrames, FrameTimelineLoopType loopBehaviour)
        {
            duration = 0;
            frame = 0;
            playType = FrameTimelineLoopType.Loop;
            state = FrameTimelineState.Stopped;

            SetPlayType(loopBehaviour);
            SetDuration(numberOfFrames);
        }

        public void Play()
        {
            state = FrameTimelineState.Playing;
        }

        public void Pause()
        {
            state = FrameTimelineState.Paused;
        }

        public void Stop()
        {
            frame = 0;
            state = FrameTimelineState.Stopped;
        }

        /// <summary>
        /// Unlike Stop, can rewind and keep playing in one call by passing Playing.
        /// </summary>
        public void Reset(FrameTimelineState playState)
        {
            frame = 0;
            state = playState;
        }

        public void ResetChangeDuration(FrameTimelineState playState, int numberOfFrames)
        {
            frame = 0;
            state = playState;
            duration = numberOfFrames;
        }

        public void SetPlayType(FrameTimelineLoopType type)
        {
            playType = type;
        }

        /// <summary>
        /// Does not clamp the current frame, so shrinking the duration can leave the frame past the
        /// end until the next jump or Update.
        /// </summary>
        public void SetDuration(int numberOfFrames)
        {
            duration = numberOfFrames;
        }

        public void MoveToPosition(float percentage_0_to_1)
        {
            // Truncates toward zero, so with duration 100 a position of 0.257 gives frame 25.
            // Positions outside 0..1 are clamped afterwards.
            frame = (int)((float)percentage_0_to_1 * duration);
            RestrictTimeToBoundaries();
        }

        public void MoveToFrame(int f)
        {
            frame = f;
            RestrictTimeToBoundaries();
        }

        public int GetFrameNumberOfThisPosition(float percentage_0_to_1)
        {
            int t = (int)(duration * percentage_0_to_1);

            //restrict within 0 and duration.
            if (t > duration) t = duration;
            else if (t < 0) t = 0;

            return t;
        }

        private void RestrictTimeToBoundaries()
        {
            if (frame > duration) frame = duration;
            else if (frame < 0) frame = 0;
        }

        /// <summary>
        /// With Loop and duration 3, successive calls give 1, 2, 3, 0, 1..., so the end frame is
        /// seen once per cycle. PauseAtEnds pauses as soon as the frame reaches the duration.
        /// PauseAtOneStepPastTheEnd shows the end frame for one call, then goes to duration + 1 and
        /// pauses.
        /// </summary>
        public void Update()
        {
            if (state == FrameTimelineState.Playing)
            {
                frame++;

                if (frame >= duration)
                {
                    if (playType == FrameTimelineLoopType.Loop)
                    {
                        if (frame > duration)
                        {
                            //restart
                            frame = 0;
                        }
                    }
                    else if (playType == FrameTimelineLoopType.PauseAtEnds)
                    {
                        //pause and finish at the end boundary.
                        Pause();
                        // Assigning rather than testing also pulls back a frame that was already
                        // beyond a shortened duration.
                        frame = duration;
                    }
                    else if (playType == FrameTimelineLoopType.PauseAtOneStepPastTheEnd)
                    {
                        if (frame > duration)
                        {
                            //pause at one past the end! (so the IsAtEnd() condition will be false
                            Pause();
                            frame = duration + 1;
                        }
                    }
                }
            }
        }


        public bool IsWithinRange(int inclusiveMin, int inclusiveMax) { return (frame >= inclusiveMin) && (frame <= inclusiveMax); }

        public bool IsAtFrame(int frameNumber) { return (frame == frameNumber); }
        public bool IsAtFirstFrame() { return IsAtFrame(0); }
        public bool IsAtEnd() { return IsAtFrame(duration); }
        public bool IsPastEnd() { return (frame > duration); }

        public bool IsPastFrame(int frameNumber) { return (frame > frameNumber); }
        public bool IsBeforeFrame(int frameNumber) { return (frame < frameNumber); }

        /// <summary>
        /// The position is clamped to at most the duration, so a paused frame of duration + 1 never
        /// matches any position.
        /// </summary>
        public bool IsAtPosition(float percentage_0_to_1) { return frame == GetFrameNumberOfThisPosition(percentage_0_to_1); }

        private void HookUpEvent()
        {
        }

    }

}
