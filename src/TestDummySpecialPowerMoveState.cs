using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.Input;
using SkinningSample.GameWorld;
using SkinningSample.Particles;
using SkinningSample.Collision;

namespace SkinningSample
{
    /// <summary>
    /// Special power move for the dummy: costs 50 energy on entry, runs a 35-frame timeline and can
    /// cancel into a dash after 60% of it.
    /// </summary>
    internal class TestDummySpecialPowerMoveState : TestDummyState
    {
        private FrameTimeline moveTimeline;

        private ushort individualMoveNumber;

        private bool dashCommandHasBeenGiven;

        public TestDummySpecialPowerMoveState()
        {
            this.individualMoveNumber = 0;
            this.dashCommandHasBeenGiven = false;

            this.moveTimeline = new FrameTimeline( 35 );
            Reset();
        }

        private void Reset()
        {
            this.moveTimeline.Reset( FrameTimelineState.Playing );

            this.dashCommandHasBeenGiven = false;
        }

        public override void Enter()
        {
            Reset();

            // Each entry gets a new move number, so its collision clip counts as a separate hit
            // from the last use; a ushort wraps back to 0 after 65535.
            ++this.individualMoveNumber;

            AudioManager.PlaySound( SoundNames.Flame1 );
            AudioManager.PlaySound( SoundNames.IanAttackGrunt1 );

            int energyConsumed = 50;
            Energy_ReduceEnergy( energyConsumed );

            // Rumble is started here on entry only; this state never stops it.
            Rumble_SetForce( 0.7f, 1.0f );
        }

        public override void Update()
        {
            TestDummyCharacterController charController = GetTestDummyCharacterController();
            CharacterInput charInput = GetPlayerCharacterInput();


            // first part is also required, in case you press dash in very early part of the move, before you
            // actually collide.  You must be past that early part and also past the first collision
            // part to count as a collision in the residue of the dash process.
            if ((moveTimeline.IsPastFrame( moveTimeline.GetFrameNumberOfThisPosition( 0.1f ) )) &&
                charInput.EasyDashCommandGiven)
            {
                // dash was pressed and input agreed that he could - but did NOT actually collide
                // with anything, so set flag here
                this.dashCommandHasBeenGiven = true;
            }

            // SPECIAL EFFECTS CODE STUFF HERE
            AddSpecialEffects();


            float posPer01 = moveTimeline.PositionInPercentage0To1;

            // GIVE DATA UPDATES TO CLIPS
            charController.SpecialPowerMoveClip.timeline.MoveToPosition( posPer01 );
            charController.animModelController.BlendAnimClipsOverwrite( charController.SpecialPowerMoveClip );

            charController.SpecialPowerCollisionClip.timeline.MoveToPosition( posPer01 );
            charController.SetCurrentCollisionClip( this.individualMoveNumber, charController.SpecialPowerCollisionClip );

            // While the dash is taken, the timeline is not advanced and the end-of-move check is
            // skipped for this frame.
            if ((moveTimeline.IsPastFrame( moveTimeline.GetFrameNumberOfThisPosition( 0.6f ) )) &&
                this.dashCommandHasBeenGiven)
            {
                // TRANSITION CONDITIONS Special To Dash
                Nav_TurnToJoystickDirectionIfPossible();
                RequestStateChange( TestDummyCharacterStates.Dash );
            }
            else
            {
                this.moveTimeline.Update();

                // TRANSITION CONDITIONS Special
                CheckForTransitionConditions();
            }
        }


        private void AddSpecialEffects()
        {
            // Both effects test an exact frame number, so each fires once per run only if the
            // timeline actually lands on frames 0 and 9.
            if (moveTimeline.CurrentFrame == 0)
            {
                Vector3 p = GetCharacterPosition();
                // Y is fixed at -0.7 rather than taken from the character, so the emitter sits at
                // a set height whatever the character's height.
                p.Y = -0.7f;

                ParticleManager.AddSuperSpecialEmitter( p, false );
            }

            if (moveTimeline.CurrentFrame == 9)
            {
                World.BG.ShakeCamera( CameraShake.SpecialPowerMove );
            }
        }

        private void CheckForTransitionConditions()
        {
            if (moveTimeline.IsAtEnd())
            {
                RequestStateChange( TestDummyCharacterStates.WalkAndStance );
            }
        }
    }
}
