/*
 * While the test dummy is held in a grab, each update checks three conditions in order. A
 * collision message breaks the grab and ends the frame. A Thrown message from the grab coupling
 * applies a throw. Otherwise, losing the coupling sends the dummy back to walk-and-stance. The
 * knock-back animation serves as the held pose, and collision stays on the first stance frame.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.Input;

using SkinningSample.GameWorld;
using SkinningSample.Collision;
using SkinningSample.Particles;

namespace SkinningSample
{
    internal class TesstDummyGrabbedState : TestDummyState
    {
        private FrameTimeline moveTimeline;

        public TesstDummyGrabbedState()
        {
            this.moveTimeline = new FrameTimeline( 60 );
            Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset( FrameTimelineState.Playing );
        }

        public override void Enter()
        {
            Reset();

            TestDummyCharacterController charController = GetTestDummyCharacterController();
            // Stopping and then playing the clip restarts the knock-back animation each time the
            // dummy enters the grab.
            charController.KnockBackClip.timeline.Stop();
            charController.KnockBackClip.timeline.Play();
        }

        public override void Update()
        {
            bool appliedThrow = false;
            
            TestDummyCharacterController charController = GetTestDummyCharacterController();

            GrabCouplingMessage grabCouplingMessage = charController.grabCoupling.GetMessage();


            if (UniversalCollisionMessagesDispatcher_General( 9, 8 ))
            {
                // _knockback_slide
                charController.grabCoupling.DeCouple();
                return;
            }
            else if (grabCouplingMessage == GrabCouplingMessage.Thrown)
            {
                // _throw
                // as soon as we get a message that we have thrown, the couplingobject is dead, so we have to extract the
                // data directly from it first
                if (charController.grabCoupling.moveID == GlobalIdentifiers.MoveIDs.Ian_Throw)
                {
                    Nav_TurnToDirection( charController.grabCoupling.throwDirection );

                    // special throw move for Ian's throw
                    UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2( charController.grabCoupling, false, charController.grabCoupling.moveID, 13 );
                }
                else
                {
                    UniversalProcessThrows_ShoulderThrow_HeadbuttThrow_FromGrabCoupling_2( charController.grabCoupling, false, charController.grabCoupling.moveID, 8 );
                }

                appliedThrow = true;
            }

            // After a throw, the coupling is not checked for the stance transition, but the
            // animation and collision below still update this frame.
            if (!appliedThrow)
            {
                // if you get a throw, no need to continue checking other conditions
                if (!charController.grabCoupling.IsCoupled)
                {
                    RequestStateChange( TestDummyCharacterStates.WalkAndStance );
                }
            }
            
            // Advances the knock-back clip by a step of 0.5 each frame, while the collision clip
            // stays pinned to frame 0 of the stance clip.
            charController.KnockBackClip.timeline.Update( 0.5f );
            charController.animModelController.BlendAnimClipsOverwrite( charController.KnockBackClip );

            charController.StanceAndWalkCollisionClip.timeline.MoveToFrame( 0 );
            charController.SetCurrentCollisionClip( charController.StanceAndWalkCollisionClip );

            this.moveTimeline.Update();
        }
    }
}
