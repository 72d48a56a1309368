/*
 * Character-side states for the micro robot. RobotMicroCharacterState gives each state typed
 * state-change requests, typed access to the controller, and shortcuts for setting the collision
 * clip and routing collision messages. WalkAndStance turns queued AI commands into facing, walking
 * and, after 60 frames, a jump. Jump runs a 15-frame takeoff and then a 45-frame arc that leaps
 * forward with an attacking collision clip before returning to WalkAndStance. Grounded plays a
 * 20-frame death crumple, pushes the body back under gravity, emits particles, and after 10% of
 * the timeline drops items and marks the character for removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.Particles;


namespace SkinningSample.CharacterSpecific
{
    class RobotMicroCharacterState : CharacterMovesState
    {
        // link up with things the character might need
        protected RobotMicroCharacterStateMachine derivedParentLink;

        /// <summary>
        /// Caches the parent machine as its robot-specific type; the link is null if the parent is
        /// some other machine type.
        /// </summary>
        protected override void SetDerivedClassesParentLink()
        {
            derivedParentLink = this.parentMachine as RobotMicroCharacterStateMachine;
        }
        public void RequestStateChange(RobotMicroCharacterStates stateID)
        {
            if (this.parentMachine != null)
            {
                this.parentMachine.RequestStateChange((int)stateID);
            }
        }
        public void RequestStateChange(RobotMicroCharacterStates stateID, bool runNextState)
        {
            if (this.parentMachine != null)
            {
                this.parentMachine.RequestStateChange((int)stateID, runNextState);
            }
        }
        /// <summary>
        /// Returns null if the link is missing, if it has no controller, or if the controller is
        /// not a RobotMicroCharacterController.
        /// </summary>
        public RobotMicroCharacterController GetCharacterController()
        {
            if (derivedParentLink == null)
            {
                return null;
            }
            if (derivedParentLink.parentCharacterController == null)
            {
                return null;
            }
            return derivedParentLink.parentCharacterController as RobotMicroCharacterController;
        }
        /// <summary>
        /// Passes true plus the jump's move number. Like the stance variant below, it dereferences
        /// the controller without a check, so GetCharacterController must be non-null.
        /// </summary>
        public void SetCurrentCollisionClipTo_RobotAttackingJump(int individual_move_number)
        {
            RobotMicroCharacterController cont = GetCharacterController();
            cont.SetRobotWalkStanceCollisionClip(true, individual_move_number);
        }
        /// <summary>
        /// Passes false and move number 0 to the same controller call.
        /// </summary>
        public void SetCurrentCollisionClipTo_RobotWalkStance()
        {
            RobotMicroCharacterController cont = GetCharacterController();
            cont.SetRobotWalkStanceCollisionClip(false, 0);
        }

        // ---------------------------------------------------------------------------------
        // ---------------------------------------------------------------------------------

        public bool UniversalCollisionMessagesDispatcher_General(RobotMicroCharacterStates knockDown_StateId, RobotMicroCharacterStates knockBack_StateId)
        {
            return UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, (int)knockBack_StateId);
        }
        /// <summary>
        /// The single-purpose forms pass 0 for whichever id is not wanted.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_KnockDownOnly(RobotMicroCharacterStates knockDown_StateId)
        {
            return UniversalCollisionMessagesDispatcher_General((int)knockDown_StateId, 0);
        }
        public bool UniversalCollisionMessagesDispatcher_KnockBackOnly(RobotMicroCharacterStates knockBack_StateId)
        {
            return UniversalCollisionMessagesDispatcher_General(0, (int)knockBack_StateId);
        }
        /// <summary>
        /// Passes WalkAndStance for both reactions.
        /// </summary>
        public bool UniversalCollisionMessagesDispatcher_DoNotDispatch()
        {
            return UniversalCollisionMessagesDispatcher_General((int)RobotMicroCharacterStates.WalkAndStance, (int)RobotMicroCharacterStates.WalkAndStance);
        }
    }

    // ========================================================================

    class RobotMicroWalkAndStanceState : RobotMicroCharacterState
    {
        /// <summary>
        /// Frames spent in this state since Enter; an Attack command only requests Jump once this
        /// exceeds 60.
        /// </summary>
        private int num_frames_in_state;
        public RobotMicroWalkAndStanceState()
        {
            this.num_frames_in_state = 0;
        }

        public override void Enter()
        {
            this.num_frames_in_state = 0;
        }


        /// <summary>
        /// Order per frame: AI update, grabbing disabled, AI commands applied and movement done,
        /// then collision messages with both knock-down and knock-back mapped to Die, and finally
        /// the frame count.
        /// </summary>
        public override void Update()
        {
            UpdateAI();
            SetAbilityToGrabAndBeGrabbed(false);
            UpdateUsingAI();
            // add in standard handler for collisions
            this.UniversalCollisionMessagesDispatcher_General(RobotMicroCharacterStates.Die, RobotMicroCharacterStates.Die);
            num_frames_in_state++;
        }

        private void UpdateUsingAI()
        {
            CharacterController con = this.GetCharacterControllerBaseClass();

            // Cleared each frame, so the robot stands unless a walk command arrives this frame; if
            // several arrive, the last one in the queue wins.
            con.directionSpeed = 0;

            LinkedList<CharacterMessage> msgs = con.AIReport_GetAICommandsQueue();
            foreach (CharacterMessage cm in msgs)
            {
                if (cm.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    con.Nav_SetDirectionTheCharacterIsFacing(cm.floatData1);
                }
                else if (cm.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    con.useIndependentWalkDirection = false;
                    con.directionSpeed = cm.floatData1;
                }
                else if (cm.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    // Jump and attack with jump
                    if (this.num_frames_in_state > 60)
                        RequestStateChange(RobotMicroCharacterStates.Jump);
                }
            }

            // Walking runs after the whole queue, so it uses the final directionSpeed.
            HandleWalking();
        }
        private void HandleWalking()
        {
            RobotMicroCharacterController con = this.GetCharacterController();


            float dir_spd = con.directionSpeed;
            float dist_walk_per_frame = 4.50f;
            float min_speed = 7.2f;


            // MapTo, with a 0..1 input range and a 0.2..min_speed output range, turns
            // directionSpeed into the walk clip's play speed.
            float real_play_speed = GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.2f, min_speed, dir_spd);
            // Only a positive speed plays the walk clip. Zero or negative speed shows the stance
            // clip held at position 0, while the move below still applies the signed speed.
            if (con.directionSpeed > 0)
            {
                AnimClip walk_clip = con.WalkClip;

                walk_clip.timeline.SetPlaySpeed(real_play_speed);
                walk_clip.Update();
                con.animModelController.BlendAnimClipsOverwrite(walk_clip);

                // The footstep sound fires when the walk clip sits exactly on frame 108 or 223.
                if (con.WalkClip.timeline.CurrentFrame == 108 || con.WalkClip.timeline.CurrentFrame == 223)
                    AudioManager.PlaySound(SoundNames.RobotMicroStepAndMotor);
            }
            else
            {  // stance
                con.StanceClip.timeline.MoveToPosition(0.0f);
                con.animModelController.BlendAnimClipsOverwrite(con.StanceClip);
            }

            this.SetCurrentCollisionClipTo_RobotWalkStance();

            // Y is forced to 0 before moving, which also clears any height left from a jump. The
            // forward step is 4.50 × 0.007458118 × speed, about 0.0336 units per frame at speed
            // 1.0.
            con.axes.SetPosition_YtoZero();
            con.axes.MoveInLocalAxes(0.0f, 0.0f, dist_walk_per_frame * 0.007458118f * dir_spd);
        }

    }

    // ========================================================================

    class RobotMicroJumpState : RobotMicroCharacterState
    {

        /// <summary>
        /// A fresh number for each jump from GenerateIndividualMoveNumberShort, handed to the
        /// attacking collision clip.
        /// </summary>
        ushort individualMoveNumber;

        FrameTimeline takeoffTimeline;
        FrameTimeline jumpTimeline;
        public RobotMicroJumpState()
        {
            takeoffTimeline = new FrameTimeline(15, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            jumpTimeline = new FrameTimeline(45, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {
            takeoffTimeline.Reset(FrameTimelineState.Playing);
            jumpTimeline.Reset(FrameTimelineState.Playing);
            individualMoveNumber = 0;
        }
        /// <summary>
        /// Resets both timelines, rewinds the jump clip to frame 0, picks a new move number and
        /// plays the jump sound.
        /// </summary>
        public override void Enter()
        {
            Reset();
            RobotMicroCharacterController con = this.GetCharacterController();
            con.JumpClip.timeline.MoveToFrame(0);

            this.individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            AudioManager.PlaySound(SoundNames.RobotMicroJump);
        }

        public override void Update()
        {
            // A hit handled by the dispatcher ends this frame's jump update early.
            if (this.UniversalCollisionMessagesDispatcher_General(RobotMicroCharacterStates.Die, RobotMicroCharacterStates.Die))
                return;

            RobotMicroCharacterController con = this.GetCharacterController();

            float jumpHeightNow = 0;

            float jumpMaximumHeight = 1.5f;
           
            float jump_dist1 = 3.5f;
            float jump_dist2 = 4.5f;

            // Full forward step per frame: 0.007458118 × (3.5 + 4.5) ≈ 0.0597 units.
            float one_leap = (float)0.007458118f * (jump_dist1 + jump_dist2);

            // x-offset for when the animation starts playing from the start.
            float start_x_offset = 0.125f;

            if (!takeoffTimeline.IsPastEnd())
            {
                // During takeoff, height stays 0. The step is scaled by one minus a 0..1 mapping
                // of takeoff progress over 0..0.85, and the clip is scrubbed from 0 toward
                // start_x_offset.
                float fade_amount = 1.0f - GeneralMathsHelpers.MapToBetween0And1(0.0f , 0.85f, takeoffTimeline.PositionInPercentage0To1);

                one_leap *= fade_amount;

                float ttt = GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.0f, start_x_offset, takeoffTimeline.PositionInPercentage0To1);
                con.JumpClip.timeline.MoveToPosition(ttt);

                this.SetCurrentCollisionClipTo_RobotWalkStance();

                takeoffTimeline.Update();
            }
            else
            {

                jumpHeightNow = JumpHeightFormula3(jumpTimeline.PositionInPercentage0To1, jumpMaximumHeight);

                // The float cast makes this real division, 30 / 117 ≈ 0.256; integer division
                // would give 0. end_x_offset lies halfway between 0.125 and that value, about
                // 0.191, and the clip is scrubbed toward it over the first 33% of the airborne
                // phase.
                float magic_end_frame = (float)30 / 117;

                float end_x_offset = start_x_offset + (magic_end_frame - start_x_offset) / 2.0f;

                float ttt = GeneralMathsHelpers.MapTo(0.0f, 0.33f, start_x_offset, end_x_offset, jumpTimeline.PositionInPercentage0To1);
                con.JumpClip.timeline.MoveToPosition(ttt);

                // Attacking collision is live for the first 92% of the airborne phase; the stance
                // clip is restored before landing.
                if (jumpTimeline.PositionInPercentage0To1 < 0.92f)
                    SetCurrentCollisionClipTo_RobotAttackingJump(this.individualMoveNumber);
                else
                    SetCurrentCollisionClipTo_RobotWalkStance();
                jumpTimeline.Update();
            }


            // move forwards for the leap
            con.axes.MoveInLocalAxes(0.0f, 0.0f, one_leap);
            // After the forward step, height is overwritten rather than added, so Y follows the
            // jump curve exactly each frame.
            Vector3 jump_pos = con.axes.GetPosition();
            jump_pos.Y = jumpHeightNow;
            con.axes.SetPosition(ref jump_pos);

            con.animModelController.BlendAnimClipsOverwrite(con.JumpClip);
        }

        /// <summary>
        /// Maps progress t in 0..1 to X in -1..1 and returns (1 − |X|^p) × maxHeight. p is 1.70
        /// while rising and 2.40 while falling, so the peak is maxHeight at t = 0.5 and both ends
        /// are 0. With maxHeight 1.5, t = 0.25 gives about 1.04 and t = 0.75 about 1.22.
        /// </summary>
        private float JumpHeightFormula3(float t, float maxHeight)
        {
            float jump_curve_x = 1.70f;
            float jump_curve_y = 2.40f;

            float X = t * 2 - 1;

            float pow = X < 0 ? jump_curve_x : jump_curve_y;

            float expr = (float)Math.Pow(Math.Abs(X), pow);

            expr = (float)1.0 - expr;

            return expr * maxHeight;
        }


        /// <summary>
        /// Returns to WalkAndStance only once the airborne timeline is past its end; the takeoff
        /// alone never ends the state.
        /// </summary>
        public override void CheckTransition()
        {
            if (this.jumpTimeline.IsPastEnd())
            {
                this.RequestStateChange(RobotMicroCharacterStates.WalkAndStance);
            }
        }
    }

    // ========================================================================

    class RobotMicroGroundedState : RobotMicroCharacterState
    {
        /// <summary>
        /// 20-frame clock driving the crumple, the particles and the death trigger.
        /// </summary>
        FrameTimeline moveTimeline;

        // Hack
        bool hack_just_died = false;
        /// <summary>
        /// Per-frame knock-back velocity; gravity is subtracted from it every frame.
        /// </summary>
        Vector3 deathFallDirection;

        public RobotMicroGroundedState()
        {
            moveTimeline = new FrameTimeline(20);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            this.hack_just_died = false;
            this.deathFallDirection = new Vector3();
        }


        /// <summary>
        /// Sets the knock-back velocity: opposite the facing direction, tilted by the light hit
        /// response's angle through HitElevationHelper, and scaled by 0.016683334 × the response
        /// speed.
        /// </summary>
        public override void Enter()
        {
            Reset();

            AudioManager.PlaySound(SoundNames.ExplosionSmall);
            AudioManager.PlaySound(SoundNames.RobotHit1);

            RobotMicroCharacterController cont = this.GetCharacterController();

            this.deathFallDirection = -cont.AIReport_GetDirectionVector();

            float deathFallSpeed;
            int hitAngle;
            HitResponses.GetHitResponseVectorAndSpeed(HitResponseDescription.Light, out hitAngle, out deathFallSpeed);

            // get angle of hit, modify XZ direction by angle
            this.deathFallDirection = MiscHelpers.HitElevationHelper(ref this.deathFallDirection, hitAngle);

            this.deathFallDirection *= 0.016683334f * deathFallSpeed;
        }

        public override void Update()
        {
            RobotMicroCharacterController con = this.GetCharacterController();

            // Further knock-back or knock-down hits still deal damage while the robot crumples.
            ProcessHits_AnyHitTaken();

            // crumple cycle
            con.DieClip.timeline.MoveToPosition(CrumpleAnim());

            con.animModelController.BlendAnimClipsOverwrite(con.DieClip);

            // The collision clip is cleared on every frame of this state.
            con.SetCurrentCollisionClip_ToNull();

            KnockBackMovement();

            AddParticles();

            moveTimeline.Update();
        }

        private float CrumpleAnim()
        {
            float frame_percent = moveTimeline.PositionInPercentage0To1;

            return frame_percent;
        }
        /// <summary>
        /// Emits particles just below the character's position when the timeline frame is 0, 4, 8
        /// or 12.
        /// </summary>
        private void AddParticles()
        {
            if (moveTimeline.CurrentFrame % 4 == 0 && moveTimeline.CurrentFrame < 16)
            {
                Vector3 v1 = GetCharacterPosition();
                v1.Y = v1.Y - 0.1f;

                ParticleManager.AddFireAndIceParticle_ForMicroRobotHack(v1);
            }
        }

        /// <summary>
        /// Integrates the velocity: gravity first, then position, with Y clamped at 0 so the body
        /// settles on the ground.
        /// </summary>
        private void KnockBackMovement()
        {
            RobotMicroCharacterController cont = this.GetCharacterController();

            Vector3 v1 = cont.axes.GetPosition();

            // gravity
            this.deathFallDirection -= new Vector3(0, HitResponses.GravityAcceleration, 0);

            v1 += this.deathFallDirection;

            if (v1.Y < 0.0f)
                v1.Y = 0.0f;

            cont.axes.SetPosition(ref v1);
        }

        /// <summary>
        /// Past 10% of the timeline, items are dropped and removal is marked exactly once; Reset on
        /// Enter clears the flag.
        /// </summary>
        public override void CheckTransition()
        {
            if (this.moveTimeline.PositionInPercentage0To1 > 0.10f && this.hack_just_died == false)
            {
                this.hack_just_died = true;
                Energy_CharacterJustDied_DropItems_MarkForRemoval();
            }
        }

        // ---------------------------------------------------------------------------------------

        public bool ProcessHits_AnyHitTaken()
        {
            // Only the first knock-back or knock-down message in the queue is applied as damage.
            // The scan stops there and returns true.
            CollisionMessagesQueue msganager = this.GetCharacterCollisionMessageQueue();

            foreach (CollisionMessage ms in msganager.GetQueue())
            {
                if (ms.miscProperty.IsFlagSet(MiscMoveProperty.KnockBack) || ms.miscProperty.IsFlagSet(MiscMoveProperty.KnockDown))
                {
                    Energy_TakeDamage(ms);
                    return true;
                }
            }

            return false;
        }
    }

}
