using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using EddsXNAPatternsV2;
using EddsXNAPatternsV2.FiniteStateMachines;
using SkinningSample;
using SkinningSample.Input;
using SkinningSample.GlobalIdentifiers;
using SkinningSample.GameWorld;


namespace SkinningSample
{
    /// <summary>
    /// Lies on the ground after a knock-down for 30 frames, then gets up or is removed on death.
    /// </summary>
    class TestDummyGroundedState : TestDummyState
    {
        FrameTimeline moveTimeline;
        /// <summary>
        /// Set once the death handling has run, so drop-and-remove is done only once while the
        /// state stays at its end.
        /// </summary>
        bool hack_just_died;

        public TestDummyGroundedState()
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
            if (Energy_IsDead())
            {
                // The death sound is skipped when the level forbids death, since the dummy is
                // revived instead.
                if (World.LevelEvents.DoNotAllowDeathAndRemoval == false)
                    AudioManager.PlaySound(SoundNames.IanDeath);
            }

            Reset();
        }


        // Common
        public override void Update()
        {
            TestDummyCharacterController con = GetTestDummyCharacterController();

            // Position
            con.KnockDownClip.timeline.MoveToPosition(CrumpleAnim());

            // Animation
            con.animModelController.BlendAnimClipsOverwrite(con.KnockDownClip);

            // Collision
            con.SetCurrentCollisionClip_ToNull();

            // Timelines
            moveTimeline.Update();
        }

        // This is a certified rippoff of the tutorial move goal/target/aim version 2.
        float CrumpleAnim()
        {
            // To start off with, take a 0-1 position, and divide it into two sections. The first section will be the power up to aim.
            // And the second section will be the aim to firing
            float difference = 0.22f;
            // The crumple covers the first 60% of the timeline; after that the map gives 1 and the
            // bell term settles the pose.
            float crumpleStart = 0.6f;
            float bellRender = 1.4f;

            float pos = moveTimeline.PositionInPercentage0To1;

            // Get a 0-1 percentage of where we are in the power-up to aim segment.
            pos = EddsXNAPatternsV2.GeneralMathsHelpers.MapToBetween0And1(0, crumpleStart, pos);

            // The result stays between 0.78 and 1: a bell peak of 1 gives 1 - 0.22.
            pos = 1 - (EddsXNAPatternsV2.GeneralMathsHelpers.Curve_Bell(pos, bellRender) * difference);

            return pos;
        }


        public override void CheckTransition()
        {
            // This is currently set up so that when only we have beat the game (ie on destroying the player exit in the plane level) we continued to stand dazed.
            if (moveTimeline.IsAtEnd())
            {
                // ==<  Survived the beating!  >==.        
                if (Energy_IsDead() == false)
                {
                    // A living dummy gets up once the timeline ends.
                    RequestStateChange(TestDummyCharacterStates.GetUp);
                }

                // ==<  When we have just died, marked as dead  >==.
                // Need to go to the get up state to start the 'character destruction' process which fades her off the screen
                else if (hack_just_died == false)
                {
                    if (World.LevelEvents.DoNotAllowDeathAndRemoval == true)
                    {
                        // When the level forbids death the dummy is kept just above dead and sent
                        // to get up.
                        Energy_SetEnergyToJustAboveDead();
                        RequestStateChange(TestDummyCharacterStates.GetUp);
                    }
                    else
                    {
                        hack_just_died = true;
                        // Without that rule the death process runs once and the state stays here
                        // while the dummy is removed.
                        Energy_CharacterJustDied_DropItems_MarkForRemoval();
                    }
                }

                // ==<  Alive, and fading out ready to auto remove, no need to check for anything else.  >==
            }
        }
    }
}
