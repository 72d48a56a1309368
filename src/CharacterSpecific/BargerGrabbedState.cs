using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GlobalIdentifiers;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// Held by a grabber. Grab-coupling messages drive throws and headbutts; losing the coupling
    /// returns the character to stance, or to KnockedDead if energy is gone.
    /// </summary>
    class BargerGrabbedState : BargerCharacterState
    {
        FrameTimeline moveTimeline;
        FrameTimeline headbuttBackTimeline;
        bool performingHeadbuttLocked;

        public BargerGrabbedState()
        {
            moveTimeline = new FrameTimeline(60);
            // Stops one step past its end so IsAtEnd can signal that the headbutt recoil is over.
            headbuttBackTimeline = new FrameTimeline(10, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);


            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            performingHeadbuttLocked = false;
        }

        public override void Enter()
        {
            Reset();

            BargerCharacterController cc = GetCharacterController();
            // Stop then Play restarts the knock-back clip from its beginning for this grab.
            cc.KnockBackClip.timeline.Stop();
            cc.KnockBackClip.timeline.Play();
        }

        public override void Update()
        {
            bool animFinished = false;

            BargerCharacterController cc = GetCharacterController();

            // The message is read before hits are handled, so the decoupling caused by a fatal hit
            // shows up in the IsCoupled check below.
            GrabCouplingMessage msg = cc.grabCoupling.GetMessage();

            HandleHitMessages();

            if (msg == GrabCouplingMessage.Thrown)
            {
                UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(cc.grabCoupling, false, MoveIDs.Ian_Throw, 2);
                animFinished = true;
            }

            if (msg == GrabCouplingMessage.HeadButtNormal)
            {
                performingHeadbuttLocked = true;
                headbuttBackTimeline.Reset(FrameTimelineState.Playing);
            }
            else if (msg == GrabCouplingMessage.HeadbuttKnockdown)
            {
                UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(cc.grabCoupling, true, MoveIDs.Ian_HeadbuttThrow, 2);
                performingHeadbuttLocked = true;
                animFinished = true;
                headbuttBackTimeline.Reset(FrameTimelineState.Playing);
            }

            // Skipped in a frame where a throw started, so a throw is never overridden by the
            // fallback stance change.
            if (!animFinished && !cc.grabCoupling.IsCoupled)// need to do this externally after the collision processing, in case LeroyShoulder throw this LeroyGrabbedState back in the queue (after a miss or double etc)
            {
                if (Energy_IsDead() == true)
                {
                    RequestStateChange(BargerCharacterStates.KnockedDead);
                }
                else
                {
                    RequestStateChange(BargerCharacterStates.WalkAndStance);
                }
            }

            // This flag is set by a headbutt message and stays set until the recoil timeline
            // reaches its end; otherwise the held pose is used.
            if (performingHeadbuttLocked == true)
            {
                float backupAnimPosition = headbuttBackTimeline.PositionInPercentage0To1;
                backupAnimPosition = GeneralMathsHelpers.MapTo(0.0f, 1.0f /* can be few clips long */, 0.0f, 1.0f, backupAnimPosition); // change this to a lesser than 1 number for completely personal control of backup anim
                cc.KnockBackClip.timeline.MoveToPosition(backupAnimPosition);
                cc.animModelController.BlendAnimClipsOverwrite(cc.KnockBackClip);
                headbuttBackTimeline.Update();
                if (headbuttBackTimeline.IsAtEnd())
                {
                    performingHeadbuttLocked = false;
                }
            }
            else
            {
                const float animPositionStandStill = 0.5f; // use this for debugging
                cc.KnockBackClip.timeline.Update(animPositionStandStill);
                cc.animModelController.BlendAnimClipsOverwrite(cc.KnockBackClip);
            }

            // Frame 0 of the stance collision clip is set every frame to give the held body a
            // passive collision.
            cc.StanceCollisionClip.timeline.MoveToFrame(0); // HACK SEE MOVE CREATION IN LEROYCHARACTER CONTROLLER. 0 cannot effect anything. 1 is just an example currently.
            cc.SetCurrentCollisionClip(cc.StanceCollisionClip);

            moveTimeline.Update();
        }

        private void HandleHitMessages()
        {
            UPHandleHitPriority hp = UniversalHandleHitMessages(0,  // these parameters not used in state
                                                            1.0f,
                                                            0,
                                                            1.0f,
                                                            true,
                                                            false
                                                           );
            if (hp == UPHandleHitPriority.HitBack)
            {
            }

            else if (hp == UPHandleHitPriority.HitBackDead)
            {
                BargerCharacterController cc = GetCharacterController();
                cc.grabCoupling.DeCouple();
            }
        }
    }
}
