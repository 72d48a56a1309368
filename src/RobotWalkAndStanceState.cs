/*
 * Runs the robot's walk and stand behaviour each frame. It handles hits first, runs AI, then
 * applies the queued AI commands: turning, speed, and changes to jump or attack states. It then
 * blends between the walk and stance animations and moves the robot forward. blendAnimTimeline
 * paces the fade into walking and is reset whenever the robot stops, so each new start fades in
 * again.
 */
using System.Collections.Generic;
using EddsXNAPatternsV2;

namespace SkinningSample
{
    class RobotWalkAndStanceState : RobotCharacterState
    {
        /// <summary>
        /// Incremented once per HandleWalking call and never reset here. Integer division by 60
        /// turns it into the collision clip argument, so it is 0 for the first 60 calls.
        /// </summary>
        int del_move_id;//the number of frames we have been animating



        FrameTimeline blendAnimTimeline;



        /// <summary>
        /// Constructor
        /// </summary>
        public RobotWalkAndStanceState()
        {
            // This timeline's 0 to 1 position is the blend weight given to the walk clip while the
            // robot is moving.
            blendAnimTimeline = new FrameTimeline(20, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
        }

        public override void Enter()
        {
            blendAnimTimeline.Reset(FrameTimelineState.Playing);
        }


        public override void Update()
        {
            // Hits are handled before any AI command, so a fatal hit moves to the Die state and
            // skips movement for this frame.
            UPHandleHitPriority res = HandleHitMessagesForRobot();

            if (res == UPHandleHitPriority.HitBackDead)
            {
                RequestStateChange(RobotCharacterStates.Die);
                return;
            }

            GetRobotCharacterController();

            UpdateAI();

            UpdateUsingAI();

            CheckToSeeIfWeAreBoss1AndLowOnEnergy();
        }



        /// <summary>
        /// Speed is zeroed first, so the robot stops unless this frame's queue holds a walk
        /// command. With several walk commands, the last one wins. Jump and attack commands request
        /// state changes, and later commands in the same queue are still applied.
        /// </summary>
        void UpdateUsingAI()
        {
            CharacterController character = GetCharacterControllerBaseClass();

            character.directionSpeed = 0.0f;

            LinkedList<CharacterMessage> AICommandsList = character.AIReport_GetAICommandsQueue();

            int numAITurnCommands = 0;
            int numAICommamds = AICommandsList.Count;



            foreach (CharacterMessage cmd in AICommandsList)
            {
                if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    numAITurnCommands++;
                }


                if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.Jump)
                {

                    RequestStateChange(RobotCharacterStates.Jump);
                }
                else if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.TurnToDirection)
                {
                    character.Nav_SetDirectionTheCharacterIsFacing(cmd.floatData1);
                }
                else if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.WalkForwardsOrBackwardsAtAGivenUrgency)
                {
                    character.directionSpeed = cmd.floatData1;
                }
                else if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.Attack)
                {
                    RequestStateChange(RobotCharacterStates.FootStompShort);
                }
                else if (cmd.MessageIDasAICharacterCommands == AICharacterCommands.Attack_JumpKick)
                {
                    RequestStateChange(RobotCharacterStates.TurningFlame);
                }
            }

            HandleWalking();
        }



        /// <summary>
        /// The speed used for movement is directionSpeed scaled by a factor MapTo derives from it,
        /// so movement is not linear in directionSpeed. A zero speed always gives zero movement.
        /// </summary>
        void HandleWalking()
        {
            RobotCharacterController character = GetRobotCharacterController();
            float theSpeed = character.directionSpeed;

            float fSpeed = 4.0f;
            fSpeed = 2.0f;

            const float baseCrossFade = 0.2f; //must start crossfading at this point at minimum
            const float deltaCrossfade = 1f - baseCrossFade;
            float crossfadeDtBase = EddsXNAPatternsV2.GeneralMathsHelpers.MapTo(0.0f, 1.0f, baseCrossFade, 1.0f, theSpeed);

            theSpeed = theSpeed * crossfadeDtBase;



            if (character.directionSpeed > 0.0f)
            {
                int robVar = 10;

                // Footstep sound and camera shake fire on walk frames 109 and 226. The motor sound
                // fires on frames 10 and 123, each offset by robVar.
                if (character.WalkClip.timeline.CurrentFrame == 109
                                || character.WalkClip.timeline.CurrentFrame == 226)
                {
                    AudioManager.PlaySound(SoundNames.RobotFootstep);
                    GameWorld.World.BG.ShakeCamera(GameWorld.CameraShake.Walker_Walk);
                }

                if (character.WalkClip.timeline.CurrentFrame == 113 + robVar
                || character.WalkClip.timeline.CurrentFrame == 0 + robVar)
                {
                    AudioManager.PlaySound(SoundNames.RobotMotor);
                }

                character.WalkClip.Update();

                character.BlendAnimClips_BlendWithLastAnim(
                    character.WalkClip,
                    blendAnimTimeline.PositionInPercentage0To1
                    );

                // The stance clip is held at its end while walking, so when the robot stops the
                // stance blend starts from zero.
                character.StanceClip.timeline.MoveToPosition(1.0f);



                blendAnimTimeline.Update();
            }

            else
            {
                //Cross fade to stance anim
                blendAnimTimeline.Reset(FrameTimelineState.Playing);

                // Each stopped frame moves the stance clip back 0.1, giving a blend weight d of
                // 0.1, 0.2 and so on until it reaches 1 after ten frames.
                character.StanceClip.timeline.MoveToPosition(
                    GeneralMathsHelpers.Clamp0To1(character.StanceClip.timeline.PositionInPercentage0To1 - 0.1f)
                    );

                float d = 1.0f - character.StanceClip.timeline.PositionInPercentage0To1;

                d = GeneralMathsHelpers.Clamp0To1(d);

                character.BlendAnimClips_BlendWithLastAnim(
                    character.StanceClip,
                    d);
            }

            character.WalkStanceCollisionClip.timeline.MoveToPosition(1.0f);


            character.SetCurrentCollisionClip(this.del_move_id / 60, character.WalkStanceCollisionClip);

            // Movement is along the robot's local third axis, scaled by the MPH-to-per-frame
            // conversion.
            character.axes.MoveInLocalAxes(
                0.0f, 0.0f,
                    fSpeed * GameWorldMetrics.WorldMetrics.MilesPerHour_to_MPF * theSpeed
                );
            del_move_id++;
        }

    }
}
