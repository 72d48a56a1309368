/*
 * Holds a zombie on the ground for one 30-frame timeline. Each update drives the knock-down clip
 * through a crumple curve, with the collision clip set to null. Entering plays the zombie death
 * sound if energy says the character is dead. When the timeline ends, CheckTransition drops items
 * and marks the character for removal once, with hack_just_died as the guard.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EddsXNAPatternsV2;
using SkinnedModel;
using SkinningSample.Collision;



namespace SkinningSample.CharacterSpecific
{
    class ZombieGroundedState : ZombieCharacterState
    {

        FrameTimeline moveTimeline;

        /// <summary>
        /// Reset on every Enter, so each stay in this state fires the removal call at most once.
        /// </summary>
        bool hack_just_died;


        public ZombieGroundedState()
        {
            moveTimeline = new FrameTimeline(30);
            Reset();
        }

        void Reset()
        {
            moveTimeline.Reset(FrameTimelineState.Playing);
            hack_just_died = false;
        }

        public override void Enter()
        {
            Reset();

            if (Energy_IsDead())
            {
                AudioManager.PlaySound(SoundNames.ZombieDeath);
            }
        }

        public override void Update()
        {
            ZombieCharacterController thisCharacterController = GetCharacterController();
            thisCharacterController.KnockDownClip.timeline.MoveToPosition(CrumpleAnim());
            thisCharacterController.animModelController.BlendAnimClipsOverwrite(thisCharacterController.KnockDownClip);

            thisCharacterController.SetCurrentCollisionClip_ToNull();

            moveTimeline.Update();
        }

        /// <summary>
        /// The timeline position is remapped against 0 to crumpleSpeed (0.6), then the result is 1
        /// minus the bell value times 0.22. A bell value of 0 leaves the clip at its end, and a
        /// value of 1 would pull it back to 0.78.
        /// </summary>
        private float CrumpleAnim()
        {
            float ampTime = 0.22f;
            float crumpleSpeed = 0.6f;
            float curvePower = 1.4f;

   
            float pos = moveTimeline.PositionInPercentage0To1;
            pos = GeneralMathsHelpers.MapToBetween0And1(0.0f, crumpleSpeed, pos);
            pos = 1-GeneralMathsHelpers.Curve_Bell(pos, curvePower) * ampTime;
            return pos;
        }

        #region IN_DEVELOPMENT
        public override void CheckTransition()
        {
            if (moveTimeline.IsAtEnd())
            {
                if (hack_just_died == false)
                {
                    hack_just_died = true;
                    Energy_CharacterJustDied_DropItems_MarkForRemoval();
                }
            }
        }
        #endregion IN_DEVELOPMENT
    }
}
