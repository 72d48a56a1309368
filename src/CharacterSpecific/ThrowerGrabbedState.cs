/*
 * Handles a thrower character's side of being held by another character. Each update it reads the
 * grab coupling's message, handles incoming hits, then either passes a Thrown message to the
 * shared throw routine or, once uncoupled, requests KnockedDead or WalkAndStance depending on
 * energy. The knockback clip, the walk collision clip's first frame and moveTimeline are updated
 * after that logic, so they still run in the same update as any state change request.
 */
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using EddsXNAPatternsV2;

namespace SkinningSample.CharacterSpecific
{
    class ThrowerGrabbedState : ThrowerCharacterState
    {
        FrameTimeline moveTimeline;
        FrameTimeline headbuttBackTimeline;

        public ThrowerGrabbedState()
	    {
            moveTimeline = new FrameTimeline(60);
            headbuttBackTimeline = new FrameTimeline(10, FrameTimelineLoopType.PauseAtOneStepPastTheEnd);
            Reset();
        }

        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }

        #region StateBase implementation
        public override void Enter()
        {
            Reset();
            ThrowerCharacterController cc = GetCharacterController();
            cc.KnockBackClip.timeline.Stop();
            cc.KnockBackClip.timeline.Play();
        }

        public override void Update()
        {
            bool skipUpdate = false;
            ThrowerCharacterController cc = GetCharacterController();
            // Read before HandleHitMessages runs, so a decouple done there doesn't change which
            // message this update acts on.
            GrabCouplingMessage message = cc.grabCoupling.GetMessage();

            HandleHitMessages();

            if (GrabCouplingMessage.Thrown == message)
            {
                UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2(cc.grabCoupling, false, GlobalIdentifiers.MoveIDs.Baddie_Throw, 2);
                skipUpdate = true;
            }

            if (!skipUpdate)
            {
                if (!cc.grabCoupling.IsCoupled)
                {
                    if (Energy_IsDead())
                    {
                        RequestStateChange(ThrowerCharacterStates.KnockedDead);
                    }
                    else
                    { 
                        RequestStateChange(ThrowerCharacterStates.WalkAndStance);
                    }
                }
            }
            const float speed = 0.5f;
            // Stepping by 0.5 instead of the usual unit step plays the knockback clip at half rate
            // while held.
            cc.KnockBackClip.timeline.Update(speed);
            cc.animModelController.BlendAnimClipsOverwrite(cc.KnockBackClip);

            cc.WalkCollisionClip.timeline.MoveToFrame(0);
            cc.SetCurrentCollisionClip(cc.WalkCollisionClip);
            
            moveTimeline.Update();
        }

        private void HandleHitMessages()
        {
            int controlledBy = 0; int doNotControl = 0;
            UPHandleHitPriority res = UniversalHandleHitMessages(controlledBy, 1f, doNotControl, 1f, true, false); // force knockback if play being hit.
            if (res == UPHandleHitPriority.HitBack)
            {
                // we are done
                return;
            }
            else if (res == UPHandleHitPriority.HitBackDead)
            {
                // decouple - don't grabbed in the orientaion
                ThrowerCharacterController cc = GetCharacterController();
                // HandleHitMessages runs before Update's coupling check. After a HitBackDead
                // result, Update therefore finds the coupling gone in the same update and requests
                // a state change, unless a Thrown message was already read.
                cc.grabCoupling.DeCouple();
            }
        }
        #endregion
    }
}
