/*
 * Keeps playback time for one animation clip as an integer count of hundredths of a millisecond
 * (1e-5 s). The count moves by a fixed step on each call to Update or Update(float), not by
 * elapsed real time. The getters convert that one field to seconds, milliseconds, frames or a 0–1
 * position on demand. The play state and loop type decide what happens when the time reaches
 * either end.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

using EddsXNAPatternsV2;

namespace SkinningSample
{
    /// <summary>
    //  add to this wrapper whenever more functionality is required
    /// </summary>
    public class AnimKeyframesTimeline
    {
         const float ConvertToSeconds = 1.0E-5f;
         const float ConvertToMilliseconds = 1.0E-2f;
         /// <summary>
         /// One frame is 1666 units, which is 16.66 ms. 100000/60 truncates to the same value, so
         /// SetPlaySpeed(1) steps exactly one frame per Update.
         /// </summary>
         const int OneFrameInHundrethsOfAMillisecond = 1666;

        int durationHundrethsOfAMillisecond;
        int currentTimeHundrethsOfAMillisecond;
        /// <summary>
        /// The step added per Update. It may be negative, which plays the clip backwards and is
        /// handled in Update.
        /// </summary>
        int speedHundrethsOfAMillisecond;
        AnimLoopType playType;
        AnimKeyframesTimelineState state;

        public int CurrentFrame
        {
            // Integer division rounds down, so 5000 units gives frame 3.
            get { return currentTimeHundrethsOfAMillisecond / OneFrameInHundrethsOfAMillisecond; }
        }
        public float CurrentTimeSeconds
        {
            get { return currentTimeHundrethsOfAMillisecond * ConvertToSeconds; }
        }
        public float CurrentTimeMilliseconds
        {
            get { return (float)(currentTimeHundrethsOfAMillisecond * ConvertToMilliseconds); }
        }
        public float DurationSeconds
        {
            get { return durationHundrethsOfAMillisecond * ConvertToSeconds; }
        }
        public int DurationFrames
        {
            get {return durationHundrethsOfAMillisecond / OneFrameInHundrethsOfAMillisecond;}
        }
        public float DurationMilliseconds
        {
            get { return (durationHundrethsOfAMillisecond * ConvertToMilliseconds);}
        }
        public bool IsPlaying
        {
            get { return state == AnimKeyframesTimelineState.Playing; }
        }
        public float PositionInPercentage0To1
        {
            get
            {
                // A zero or negative duration yields 0 instead of dividing by zero, and a time at
                // or past the end reads as exactly 1.
                if (durationHundrethsOfAMillisecond <= 0)
                    return 0.0F;
                if (currentTimeHundrethsOfAMillisecond >= durationHundrethsOfAMillisecond)
                    return 1.0F;
                return ((float)currentTimeHundrethsOfAMillisecond / durationHundrethsOfAMillisecond) * 1.0F;
            }
        }

        public AnimKeyframesTimeline(float animationDurationSeconds)
        {
            // Truncates to whole units, so 2.5 s becomes 250000. A new timeline starts at 0,
            // playing and looping, one frame per Update.
            durationHundrethsOfAMillisecond = (int)(animationDurationSeconds * (1.0E5F));
            currentTimeHundrethsOfAMillisecond = 0;
            speedHundrethsOfAMillisecond = OneFrameInHundrethsOfAMillisecond;

            playType = AnimLoopType.Loop;
            state = AnimKeyframesTimelineState.Playing;
        }

        public void Play()
        {
            state = AnimKeyframesTimelineState.Playing;
        }
        public void Restart()
        {
            // Stop rewinds to 0, so Restart resumes from the start, while Pause keeps the current
            // time.
            Stop();
            Play();
        }
        public void Pause()
        {
            state = AnimKeyframesTimelineState.Paused;
        }
        public void Stop()
        {
            currentTimeHundrethsOfAMillisecond = 0;
            state = AnimKeyframesTimelineState.Stopped;
        }
        
        public void SetPlaySpeed(float normalSpeedMultiplier)
        {
            // A multiplier of 0.9 gives 100000*0.9/60 = 1500 units per Update, and a negative
            // multiplier gives a negative step.
            int speed_hundredthsOfMillisecondsPerFrame = (int)((float)(1.0E5F) * normalSpeedMultiplier / 60F);
            this.SetAbsoluteSpeed(speed_hundredthsOfMillisecondsPerFrame);
        }

        public void SetAbsoluteSpeed(int hundrethOfMillisecondsPerFrame)
        {
            speedHundrethsOfAMillisecond = hundrethOfMillisecondsPerFrame;
        }
        public void SetPlayType(AnimLoopType type)
        {
            playType = type;
        }
        public void MoveToTime(float seconds)
        {
            // No clamping is done: times past the duration or below zero are stored as given and
            // handled by the next Update.
            int hundrethSeconds = (int)(seconds * (1.0E5F));
            currentTimeHundrethsOfAMillisecond =  hundrethSeconds;
        }

        public void MoveToTime(int milliseconds)
        {
            currentTimeHundrethsOfAMillisecond = milliseconds*100;
        }

        public void MoveToFrame(int frame)
        {
            currentTimeHundrethsOfAMillisecond = (OneFrameInHundrethsOfAMillisecond * frame);
        }

        public void MoveToPosition(float t)
        {
            // Unlike the other MoveTo methods this one clamps, so the time lands between 0 and the
            // duration.
            if (t < 0.0F)
                t=0f;
            if (t > 1.0F)
                t = 1f;
            currentTimeHundrethsOfAMillisecond = (int)(durationHundrethsOfAMillisecond * t);
        }



        public bool Hack_IsAtFrame(int fr)
        {
            // Compares both times in 1000-unit buckets. For frame 7 (11662 units), any time from
            // 11000 to 11999 matches, so several ticks in a row can match.
            return (currentTimeHundrethsOfAMillisecond/1000 == ((fr*OneFrameInHundrethsOfAMillisecond)/1000));
        }

       


        void RestrictTimeToBoundaries()
        {
            if (currentTimeHundrethsOfAMillisecond > durationHundrethsOfAMillisecond)
            {
                currentTimeHundrethsOfAMillisecond = durationHundrethsOfAMillisecond;
            }
        }

        public void Update()
        {
            if (state == AnimKeyframesTimelineState.Playing)
            {
                // With a 1 s duration (100000) and step 1666, the 61st call reaches 101626 and
                // crosses the end.
                currentTimeHundrethsOfAMillisecond += speedHundrethsOfAMillisecond;

                // The test is strict, so a time equal to the duration stays for that tick. Loop
                // restarts at 0 and drops the overshoot; StopAtEnds calls Stop, which also rewinds
                // to 0.
                if (currentTimeHundrethsOfAMillisecond > durationHundrethsOfAMillisecond)
                {
                    if (playType == AnimLoopType.Loop)
                        currentTimeHundrethsOfAMillisecond = 0;
                    else if (playType == AnimLoopType.PingPong)
                    {
                    }
                    else if (playType == AnimLoopType.StopAtEnds)
                    {
                        this.Stop();
                    }
                }
                else if (currentTimeHundrethsOfAMillisecond < 0)
                {
                    // Reached only with a negative step: the time is clamped to 0, then StopAtEnds
                    // stops there and Loop wraps to the end.
                    currentTimeHundrethsOfAMillisecond = 0;
                    if (playType == AnimLoopType.StopAtEnds)
                    {
                        this.Stop();
                    }
                    else if (playType == AnimLoopType.Loop)
                        currentTimeHundrethsOfAMillisecond = durationHundrethsOfAMillisecond;
                }
            }
        }

        public void Update(float notPastPercentage0_1)
        {
            if (notPastPercentage0_1 < 0.0F)
                notPastPercentage0_1 = 0.0F;
            else if (notPastPercentage0_1 > 1.0F)
                notPastPercentage0_1 = 1.0F;

            // With a duration of 100000 and a fraction of 0.5, the cap is 50000.
            int notPastTimeHundrethsOfAMillisecond = (int)(durationHundrethsOfAMillisecond * notPastPercentage0_1);

            if (state == AnimKeyframesTimelineState.Playing)
            {
                // The test runs before the step, so the time can overshoot the cap by one step
                // (49980 + 1666 = 51646) and then holds until the cap rises. This overload does
                // not handle negative times.
                if (currentTimeHundrethsOfAMillisecond <= durationHundrethsOfAMillisecond && currentTimeHundrethsOfAMillisecond <= notPastTimeHundrethsOfAMillisecond)
                    currentTimeHundrethsOfAMillisecond += speedHundrethsOfAMillisecond;

                if (currentTimeHundrethsOfAMillisecond > durationHundrethsOfAMillisecond)
                {
                    if (playType == AnimLoopType.Loop)
                        currentTimeHundrethsOfAMillisecond = 0;
                    else if (playType == AnimLoopType.PingPong)
                    {
                    }
                    else if (playType == AnimLoopType.StopAtEnds)
                    {
                        this.Stop();
                    }
                }
            }
            else
                return;
        }
    }
}
