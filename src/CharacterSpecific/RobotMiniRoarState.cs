/*
 * Roar state of the mini robot, run as a fixed 45-frame animation with no collision clip. On entry
 * it restarts the timeline, takes damage from at most one knockback or knockdown hit waiting in
 * the collision queue, and plays the detonation sound. Each update maps timeline progress from 0
 * to 1 onto the roar clip, and once the timeline ends the state requests Explode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;

using SkinningSample.GlobalIdentifiers;
using SkinningSample.Collision;

namespace SkinningSample.CharacterSpecific
{
    /// <summary>
    /// The enemy has been destroyed so we run these
    /// </summary>
    class RobotMiniRoarState : RobotMiniCharacterState
    {
        private FrameTimeline moveTimeline;

        public RobotMiniRoarState()
        {
            this.moveTimeline = new FrameTimeline(45);

            this.Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset(FrameTimelineState.Playing);
        }

        public override void Enter()
        {
            this.Reset();

            this.ProcessHits_AnyHitTaken();

            AudioManager.PlaySound(SoundNames.MiniRobotDetonation);
        }

        public override void Update()
        {
            RobotMiniCharacterController cc = this.GetCharacterController();

            // The roar clip is positioned from the timeline before this frame's advance, so the
            // pose follows the progress reached by the previous update.
            cc.RoarClip.timeline.MoveToPosition(this.CrumpleAnim());

            cc.animModelController.BlendAnimClipsOverwrite(cc.RoarClip);

            cc.SetCurrentCollisionClip_ToNull();

            this.moveTimeline.Update();
        }

        private float CrumpleAnim()
        {
            float moveNormalised = this.moveTimeline.PositionInPercentage0To1;

            return moveNormalised;
        }


        public override void CheckTransition()
        {
            if (this.moveTimeline.IsAtEnd() == true)
            {
                this.RequestStateChange(RobotMiniCharacterStates.Explode);
            }
        }



        /// <summary>
        /// Scans the queue in order and applies damage for the first message flagged KnockBack or
        /// KnockDown only, then returns true. Other messages are not acted on, and an empty queue
        /// returns false.
        /// </summary>
        public bool ProcessHits_AnyHitTaken()
        {
            CollisionMessagesQueue q = GetCharacterCollisionMessageQueue();

            foreach (CollisionMessage m in q.GetQueue())
            {
                if ( m.miscProperty.IsFlagSet(MiscMoveProperty.KnockBack) ||
                     m.miscProperty.IsFlagSet(MiscMoveProperty.KnockDown))
                {

                    this.Energy_TakeDamage(m);

                    return true;
                }
            }

            return false;
        }




    }
}
