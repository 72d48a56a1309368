/*
 * Leroy's ground kick: a 50-frame move whose timeline progress drives both the kick animation and
 * its attack collision clip, ending with a request for WalkAndStance.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample.Collision;

namespace SkinningSample
{
    class LeroyKickState : LeroyCharacterState
    {
        private FrameTimeline moveTimeline;
        /// <summary>
        /// Incremented on each Enter so every kick gets its own collision identity. As a UInt16 it
        /// wraps from 65535 to 0 in the default unchecked context.
        /// </summary>
        private UInt16 individualMoveNumber = 0;

        public LeroyKickState()
        {
            this.individualMoveNumber = 0;

            this.moveTimeline = new FrameTimeline(50);

            this.Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            this.Reset();

            this.individualMoveNumber++;

            AudioManager.PlaySound(SoundNames.Attack02m);
        }



        public override void Update()
        {
            // A dispatched knockdown or knockback ends the update before the kick pose or hitbox
            // is set for this frame.
            if(this.UniversalCollisionMessagesDispatcher_General((int)LeroyCharacterStates.KnockDown,
                                                                 (int)LeroyCharacterStates.KnockBack) == true)
            {
                return;
            }

            LeroyCharacterController characterController = this.GetLeroyCharacterController();

            // The animation and the collision clip use the same 0 to 1 position, keeping the
            // hitbox in step with the visible kick.
            characterController.Kick.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            characterController.animModelController.BlendAnimClipsOverwrite(characterController.Kick);

            characterController.KickCollisionClip.timeline.MoveToPosition(moveTimeline.PositionInPercentage0To1);

            characterController.SetCurrentCollisionClip(this.individualMoveNumber,
                                ((MiscMoveProperty.Immobile | MiscMoveProperty.IgnoreCollisionHitResponse)),
                                characterController.KickCollisionClip);


            // Advanced last, so CheckTransition sees the end once the timeline has been stepped to
            // it.
            this.moveTimeline.Update();
        }

        public override void CheckTransition()
        {
            if (this.moveTimeline.IsAtEnd() == true)
            {
                this.RequestStateChange((int)LeroyCharacterStates.WalkAndStance);
            }
        }

    }
}
