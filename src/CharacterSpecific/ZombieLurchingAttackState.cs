/*
 * Drives the zombie's forward lurch attack. Each update either yields to knock-back on a hit, or
 * advances the lurch clip, its collision clip and a forward step together. The state ends into
 * walk-and-stance when its 35 timeline runs out.
 */
using System;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;
using SkinningSample.Collision;


namespace SkinningSample.CharacterSpecific
{
    class ZombieLurchingAttackState : ZombieCharacterState
    {
        FrameTimeline moveTimeline;

        UInt16 individualMoveNumber;



        /// <summary>
        /// constructor sets up internal variables.
        /// </summary>
        public ZombieLurchingAttackState()
        {
            individualMoveNumber = 0;
            moveTimeline = new FrameTimeline(35);

            Reset();
        }



        private void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
        }


        

        public override void Enter()
        {
            Reset();

            // A new move number on each entry, passed with every collision clip set during this
            // lurch.
            individualMoveNumber = MiscHelpers.GenerateIndividualMoveNumberShort();

            AudioManager.PlaySound(SoundNames.ZombieGrown);
        }

        public override void Update()
        {
            // When the dispatcher returns true, the update stops here, so the clips, the movement
            // and the timeline do not advance that frame.
            if (UniversalCollisionMessagesDispatcher_General(ZombieCharacterStates.KnockBack, ZombieCharacterStates.KnockBack))
            {
                return;
            }

            



            ZombieCharacterController controller = GetCharacterController();

            //*****************************//
            //*****************************//

            controller.LurchClip.timeline.MoveToPosition( moveTimeline.PositionInPercentage0To1 );
            // Animation and collision use the same timeline position, so the hit volumes match the
            // pose.
            controller.animModelController.BlendAnimClipsOverwrite(controller.LurchClip);

            controller.LurchCollisionClip.timeline.MoveToPosition( moveTimeline.PositionInPercentage0To1 );
            controller.SetCurrentCollisionClip(individualMoveNumber, MiscMoveProperty.FALL_BACK, controller.LurchCollisionClip);

            // Forward step per update along local Z: 6.5 × 0.007458118 ≈ 0.0485.
            float speed = 6.5f;
            float temp = speed * 0.007458118f;

            controller.axes.MoveInLocalAxes(0, 0, temp);




           
            //*****************************//
            //*****************************//

            moveTimeline.Update();
        }






        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd() == true)
            {
                RequestStateChange(ZombieCharacterStates.WalkAndStance);
            }
        }

   

    }
}
