/*
 * Drives the woman character while she is held in a grab coupling. Each Update handles hit
 * messages first, then reads one message from the coupling. Throws and knockdown headbutts hand
 * off to the shared throw handler, a normal headbutt starts a short recoil, and a coupling
 * released with no throw sends her to KnockedDead or WalkAndStance. The knockback clip gives her
 * pose throughout: during a recoil it is placed by the 10-frame headbutt timeline, and otherwise
 * it advances at half rate.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using EddsXNAPatternsV2.CollisionPrimitives;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.AI;
using SkinningSample.Collision;


namespace SkinningSample.CharacterSpecific
{
    class WomanGrabbedState : WomanCharacterState
    {
        FrameTimeline moveTimeline;

        FrameTimeline headbuttBackTimeline;
        bool isBeingHit;

        public WomanGrabbedState()
        {
            // moveTimeline runs 60 frames and only advances here. headbuttBackTimeline runs 10
            // frames and is built with PauseAtOneStepPastTheEnd, and each headbutt message resets
            // it.
            moveTimeline = new FrameTimeline(60);
            headbuttBackTimeline = new FrameTimeline(10,FrameTimelineLoopType.PauseAtOneStepPastTheEnd);

            Reset();
        }
        //--------------------------------------------------
        //--------------------------------------------------
        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            isBeingHit = false;
        }
        //--------------------------------------------------
        //--------------------------------------------------

        public override void Enter()
        {
            // Clears any recoil left from an earlier grab, then stops and replays the knockback
            // clip's timeline, so every entry starts the pose afresh.
            this.Reset();

            WomanCharacterController charact = this.GetCharacterController();

            charact.KnockBackClip.timeline.Stop();
            charact.KnockBackClip.timeline.Play();
        }
        public override void Update()
        {
            bool exitGrab = false;

            WomanCharacterController charact = this.GetCharacterController();

            GrabCouplingMessage message = charact.grabCoupling.GetMessage();

            // Hits are handled before the coupling message. A hit that reports HitBackDead
            // decouples the grab, and the IsCoupled check below sees that in the same frame and
            // sends her to KnockedDead.
            HandleHitMessages();

            // exitGrab skips the release check below, so a throw is not followed in the same frame
            // by a second state request from this state.
            if (message == GrabCouplingMessage.Thrown)
            {
                this.UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(charact.grabCoupling, false, MoveIDs.Ian_Throw, (int)WomanCharacterStates.KnockDown);
                exitGrab = true;
            }


            // A normal headbutt keeps the grab and only restarts the recoil. A knockdown headbutt
            // also goes through the throw handler with its flag set to true and skips the release
            // check.
            if (message == GrabCouplingMessage.HeadButtNormal)
            {
                isBeingHit = true;
                this.headbuttBackTimeline.Reset(FrameTimelineState.Playing);
            }
            else
                if (message == GrabCouplingMessage.HeadbuttKnockdown)
                {
                    this.UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(charact.grabCoupling, true, MoveIDs.Ian_HeadbuttThrow, (int)WomanCharacterStates.KnockDown);
                    isBeingHit = true;
                    exitGrab = true;

                    this.headbuttBackTimeline.Reset(FrameTimelineState.Playing);
                }


            // Reached only when no throw or knockdown happened this frame: an uncoupled grab ends
            // in KnockedDead when energy is gone, and otherwise in WalkAndStance.
            if (exitGrab == false)
            {
                if (charact.grabCoupling.IsCoupled == false)
                {

                    if (this.Energy_IsDead() == true)
                    {
                        this.RequestStateChange(WomanCharacterStates.KnockedDead);
                    }
                    else
                    {
                        this.RequestStateChange(WomanCharacterStates.WalkAndStance);
                    }
                }
            }

            // isBeingHit is set by a headbutt message and stays set until the recoil timeline
            // ends; while it is set the recoil clip is placed by the headbutt timeline, and
            // otherwise the clip runs at half rate.
            if (isBeingHit == true)
            {
                var posPerc = this.headbuttBackTimeline.PositionInPercentage0To1;
                posPerc = GeneralMathsHelpers.MapTo(0.0f, 1.0f, 0.0f, 1.0f, posPerc);

                charact.KnockBackClip.timeline.MoveToPosition(posPerc);

                charact.animModelController.BlendAnimClipsOverwrite(charact.KnockBackClip);

                //---------
                headbuttBackTimeline.Update();

                if (this.headbuttBackTimeline.IsAtEnd())
                {
                    isBeingHit = false;
                }
            }
            else
            {
                // Outside a recoil the knockback clip advances at half speed, so its pose keeps
                // moving slowly while she is held.
                float rate = 0.5f;

                charact.KnockBackClip.timeline.Update(rate);

                charact.animModelController.BlendAnimClipsOverwrite(charact.KnockBackClip);
            }


            // Collision always uses frame 0 of the walk collision clip, whatever pose the
            // knockback clip shows.
            charact.WalkCollisionClip.timeline.MoveToFrame(0);
            charact.SetCurrentCollisionClip(charact.WalkCollisionClip);


            this.moveTimeline.Update();
        }








        private void HandleHitMessages()
        {
            UPHandleHitPriority bringUpMessage = UniversalHandleHitMessages(0, 1.0f, 0, 1.0f,true, false);

            if (bringUpMessage == UPHandleHitPriority.HitBack)
            {
                return;
            }
            else
            {
                if(bringUpMessage == UPHandleHitPriority.HitBackDead)
                {
                    WomanCharacterController charact = this.GetCharacterController();

                    
                    charact.grabCoupling.DeCouple();
                }
            }
            
        }
    }


}
