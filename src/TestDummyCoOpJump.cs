/*
 * Jump state for the test dummy, with an optional jump kick and ground punch. Enter takes the
 * current facing Z axis as a fixed world travel direction and sets a horizontal speed of 1.5 and
 * an upward speed of about 0.162. Each Update_New integrates the height with gentler gravity for
 * the first 5 frames, decays the horizontal speed and moves the dummy. It then reacts to Attack1
 * (a kick, possibly turned around) or Attack3 (a ground punch). It chooses the animation and
 * collision clip, advances the timelines, and on landing either returns to WalkAndStance or plays
 * the ground-punch impact for eleven more frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.Particles;
using EddsXNAPatternsV2;
using SkinningSample.GameWorld;

namespace SkinningSample
{
    class TestDummyCoOpJump : TestDummyState
    {
        FrameTimeline moveTimeline;
        FrameTimeline jumpKickTimeline;
        FrameTimeline punchGroundTimeline;

        float jumpHeight;
        bool isJumpKicking;
        bool isPunchingGround;
        bool isOnGroundNow;
        int numFramesOnGroundAfterPunch;
        bool reverseKick;


        Vector3 worldSpDirectionTravelling;


        float jHeight;

        FrameTimeline jumpTimeline;

        float jump_speed;

        /// <summary>
        /// A fresh number from MiscHelpers for each Enter. It is passed with every collision clip
        /// this jump sets.
        /// </summary>
        ushort individualMoveNumber;

        float directionSpeed;

        public TestDummyCoOpJump()
        {
            individualMoveNumber = 0;

            // All timelines pause one step past their end instead of looping.
            moveTimeline = new FrameTimeline(40, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpKickTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            // Given 1000 frames so it cannot end during a jump. Only its CurrentFrame below 5 is
            // read, to pick the early gravity.
            jumpTimeline = new FrameTimeline(1000, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            punchGroundTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {

            moveTimeline.SetDuration(40);
            jumpHeight = 0f;
            moveTimeline.Reset(FrameTimelineState.Playing);

            jumpKickTimeline.Reset(FrameTimelineState.Stopped);
            punchGroundTimeline.Reset(FrameTimelineState.Stopped);

            isJumpKicking = false;
            isPunchingGround = false;
            isOnGroundNow = false;
            numFramesOnGroundAfterPunch = 0;
            reverseKick = false;

            worldSpDirectionTravelling = Vector3.Zero;

            jHeight = 0;
            jumpTimeline.Reset(FrameTimelineState.Playing);

            jump_speed = 0;
            directionSpeed = 0;
        }

        public override void Enter()
        {
            Reset();

            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            TestDummyCharacterController tc = GetTestDummyCharacterController();

            worldSpDirectionTravelling = tc.axes.GetZAxis();

            directionSpeed = 1.5f;

            // Upward speed per frame. Together with the gravity in Update_New the apex comes after
            // about 20 frames.
            jump_speed = 0.16182834f;

            tc.JumpClip.timeline.Restart();

        }

        public override void Update()
        {
            Update_New();

        }

        /// <summary>
        /// A parabola over t in the 0 to 1 range. t of 0 or 1 gives 0 and t of 0.5 gives maxHeight.
        /// For example, t = 0.25 gives v = -0.5 and a height of 0.75 × maxHeight.
        /// </summary>
        private float JumpHeightFormula(float t, float maxHeight)
        {
            float height = 0;

            float v = (t * 2) - 1;

            float v2 = 1 - v * v;

            height = v2 * maxHeight;

            return height;
        }

        /// <summary>
        /// True only when the stick is held and points roughly opposite the direction the character
        /// is currently heading.
        /// </summary>
        private bool DoWeWantToDoAReverseKick(ref CharacterInput ci, CharacterController cc)
        {
            bool reverseKick = false;

            if (ci.IsStickRegisteringADirection)
            {
                float directionInProgress = cc.AIReport_GetDirection();
                float directionPointing = ci.DirectionPointing;
                reverseKick = PlayerInput.IsRoughlyOpposite(directionInProgress, directionPointing);
            }

            return reverseKick;
        }

        public void Update_New()
        {
            CharacterInput ci = GetPlayerCharacterInput();
            TestDummyCharacterController tc = GetTestDummyCharacterController();

            tc.SetCurrentCollisionClip_ToNull();

            float r = directionSpeed;
            r = Math.Min(r, 1.5f); //in case user pushed the stick more at the last second

            // Horizontal step per frame. At the starting speed of 1.5 it is 1.5 × 5 / 59.94 ≈
            // 0.125 units.
            float vStepSize = r * 5f * (1f / 59.94f);


            /// Apply half jump bias for a few frames at the beginning.
            if (jumpTimeline.CurrentFrame < 5)
            {
                // Early frames add the speed before lowering it by only 0.003. Later frames lower
                // it by 0.010 first. Trace: frame 0 raises jHeight by about 0.1618, and after 5
                // frames the speed is about 0.1468, which then needs about 15 more frames to reach
                // zero.
                jHeight += jump_speed;
                jump_speed -= 0.003f;
            }
            else
            {
                jump_speed -= 0.010f;
                jHeight += jump_speed;
                if (jHeight < 0)
                {
                    jHeight = 0;
                }
            }
            // Horizontal speed drops by 0.01 per frame, so from 1.5 it would reach zero after 150
            // frames.
            directionSpeed -= 0.010f;

            if (isPunchingGround)
            {
                // A ground punch brakes much harder, by 0.07 per frame in total, which stops
                // horizontal travel within about 22 frames.
                directionSpeed -= 0.06f;
            }

            if (directionSpeed < 0)
            {
                directionSpeed = 0;
            }


            // position calculation
            Vector3 position = tc.axes.GetPosition();

            position += worldSpDirectionTravelling * vStepSize;

            // Y is replaced by jHeight rather than integrated from the position. Only X and Z
            // accumulate.
            position.Y = jHeight;

            tc.axes.SetPosition(ref position);





            // Attack1 is checked first, so pressing both buttons on the same frame starts the kick
            // and ignores Attack3 for that frame.
            if (ci.Attack1PressedThisFrame)
            {
                isJumpKicking = true;


                //Reverse character if doing directional jump kick
                if (DoWeWantToDoAReverseKick(ref ci, tc))
                {
                    // Turns the model half a circle. worldSpDirectionTravelling is unchanged, so
                    // the dummy keeps moving the same way in world space while facing backwards.
                    tc.axes.RotateAroundWorldYAxis(MathHelper.Pi);
                    reverseKick = true;
                }

                jumpKickTimeline.Play();
            }
            else if (ci.Attack3PressedThisFrame && !isPunchingGround)
            {
                // Only an upward speed is cancelled, so the dummy starts falling at once while any
                // downward speed already gained is kept.
                if (jump_speed > 0)
                {
                    jump_speed = 0f;
                }

                isPunchingGround = true;
                punchGroundTimeline.Play();
            }

            if (!(isJumpKicking) && !(isPunchingGround))
            {
                tc.JumpClip.timeline.SetPlaySpeed(1.5f);

                tc.animModelController.BlendAnimClipsOverwrite(tc.JumpClip);
            }
            else if (isJumpKicking && !(isPunchingGround))
            {
                if (reverseKick)
                {
                    directionSpeed -= 0.02f;
                    if (directionSpeed < 0.3f)
                    {
                        directionSpeed = 0.3f;
                    }
                }
                float t = jumpKickTimeline.PositionInPercentage0To1;
                // Progress is capped at 69%, so the kick pose holds there instead of finishing the
                // clip.
                t = Math.Min(t, 0.69f);

                tc.JumpKickClip.timeline.MoveToPosition(t);
                tc.animModelController.BlendAnimClipsOverwrite(tc.JumpKickClip);

                // The collision clip is scrubbed to the same t as the animation, so the hit
                // spheres follow the kicking leg.
                tc.JumpKickCollisionClip.timeline.MoveToPosition(t);



                tc.SetCurrentCollisionClip(individualMoveNumber, tc.JumpKickCollisionClip);

            }
            else if (isPunchingGround)
            {

                float t = punchGroundTimeline.PositionInPercentage0To1;
                t = Math.Min(t, 0.69f);

                tc.GroundPunchClip.timeline.MoveToPosition(t);
                tc.animModelController.BlendAnimClipsOverwrite(tc.GroundPunchClip);
                // No hit shapes while diving. The ground-punch collision is set only after
                // landing.
                tc.SetCurrentCollisionClip_ToNull();
            }

            // While rising, the jump clip advances only until 45% and then holds. Once the dummy
            // is falling it plays at normal speed.
            if (jump_speed >= 0)
            {
                float positionInPercent = tc.JumpClip.timeline.PositionInPercentage0To1;

                if (positionInPercent < 0.45f)
                {
                    tc.JumpClip.timeline.Update();
                }
            }
            else
            {
                tc.JumpClip.timeline.SetPlaySpeed(1.0f);
                tc.JumpClip.timeline.Update();
            }

            if (isPunchingGround)
            {
                Add_GoingDownToHitGroundParticles();
            }


            jumpKickTimeline.Update();
            jumpTimeline.Update();
            punchGroundTimeline.Update();


            // A small threshold, because jHeight is clamped to exactly 0 after the first 5 frames.
            if (jHeight <= 0.00001f)
            {
                isOnGroundNow = true;
            }

            if (isOnGroundNow)
            {
                // A plain landing returns to WalkAndStance at once and flattens Y, skipping the
                // impact code.
                if (!(isPunchingGround))
                {


                    RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                    tc.axes.SetPosition_YtoZero();

                    return;
                }

                // The request is made once the counter exceeds 10, but the rest of this frame
                // still runs, so the impact lasts for counter values 0 to 11.
                if (numFramesOnGroundAfterPunch > 10)
                {
                    RequestStateChange(TestDummyCharacterStates.WalkAndStance);
                }

                tc.axes.SetPosition_YtoZero();

                // Camera shake, ground-punch sound and rumble fire once, on the first grounded
                // frame.
                if (numFramesOnGroundAfterPunch == 0)
                {
                    AddSpecialEffects();
                    AudioManager.PlaySound(SoundNames.GroundPunch);
                    Rumble_SetForce(0.7f, 1f);

                }


                // Counter 0 to 10 maps to 0 to 1 along the ground-punch collision clip. Counter 5,
                // for example, gives 0.5.
                float t = (float)numFramesOnGroundAfterPunch / 10;

                tc.GroundPunchCollisionClip.timeline.MoveToPosition(t);

                tc.SetCurrentCollisionClip(individualMoveNumber, tc.GroundPunchCollisionClip);

                Add_HitGroundParticles();

                numFramesOnGroundAfterPunch++;
            }
        }


        private float JumpSpeed1(int frame)
        {
            return 5;
        }



        private void AddSpecialEffects()
        {
            World.BG.ShakeCamera(CameraShake.GroundPunch);
        }

        private void Add_HitGroundParticles()
        {
            Vector3 position = GetCharacterPosition();
            position.Y = position.Y - 0.1f;

            position += new Vector3
                (GenerateRandom.FloatPositiveOrNegative(0.3f),
                GenerateRandom.FloatPositiveOrNegative(0.3f),
                GenerateRandom.FloatPositiveOrNegative(0.3f));

            ParticleManager.AddFireAndIceParticle_IanBurningFist_GroundPunch(position, 2f);


        }


        private void Add_GoingDownToHitGroundParticles()
        {
            Vector3 position = GetCharacterPosition();
            position.Y = position.Y - 0.1f;

            position += new Vector3
                (GenerateRandom.FloatPositiveOrNegative(0.3f),
                GenerateRandom.FloatPositiveOrNegative(0.3f),
                GenerateRandom.FloatPositiveOrNegative(0.3f));

            ParticleManager.AddFireAndIceParticle_IanBurningFist_GroundPunch(position, 0.8f);


            // Play() is called earlier in the same frame and the timeline advances only at the end
            // of Update_New, so the flame sound plays on the first frame of the punch.
            if (punchGroundTimeline.CurrentFrame == 0)
            {
                AudioManager.PlaySound(SoundNames.Flame1);
            }
        }
    }
}
