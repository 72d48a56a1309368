/*
 * Checks the bit layout of the MiscMoveProperty flags and RemoveFlag, then checks that each
 * character controller's move state machine holds a state of the expected type under every id it
 * asks for. The machine is reached through the controller's moveStates field and that object's
 * states dictionary, keyed by the id's int value. CharacterHitTests builds a player inside the
 * shared game harness, lets it land, sends it one hit and reports whether it ended up grounded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using EddsXNAPatternsV2.FiniteStateMachines;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using Xunit;

namespace SkinningSample.Tests
{
    public class CharacterNamesTests
    {
        [Fact]
        public void EveryMoveFlagIsItsOwnBit()
        {
            // Hits are read flag by flag (EnumHelper.IsFlagSet), so no two flags may share a bit.
            var flags = Enum.GetValues<MiscMoveProperty>().Where(f => f != MiscMoveProperty.None).ToArray();
            // A PopCount of 1 means exactly one bit is set, so a single flag such as 0b100 passes
            // and a combined value such as 0b110 (count 2) fails; the cast to long and then to
            // ulong keeps the bit pattern, so a flag in the top bit still counts as one bit.
            Assert.All(flags, f => Assert.Equal(1, BitOperations.PopCount((ulong)(long)f)));
            // PopCount alone would pass two names given the same single bit, so the distinct
            // values must be as many as the flags; Enum.GetValues lists a value once for each
            // name, duplicates included.
            Assert.Equal(flags.Length, flags.Select(f => (long)f).Distinct().Count());
        }

        [Fact]
        public void RemoveFlagTakesAwayOnlyThatFlag()
        {
            // A knocked-down body strips flags before it strikes others; the rest must survive,
            // above the 32-bit line too.
            MiscMoveProperty moves = MiscMoveProperty.KnockDown | MiscMoveProperty.HG_HeadButt | MiscMoveProperty.Kick1;

            // The result is what gets checked; moves itself is not read again.
            MiscMoveProperty left = moves.RemoveFlag(MiscMoveProperty.HG_HeadButt);

            Assert.Equal(MiscMoveProperty.KnockDown | MiscMoveProperty.Kick1, left);
            Assert.False(left.IsFlagSet(MiscMoveProperty.HG_HeadButt));
            Assert.True(left.IsFlagSet(MiscMoveProperty.KnockDown));
            // A flag that was never in the value must still read as absent after the removal.
            Assert.False(left.IsFlagSet(MiscMoveProperty.KnockBack));
        }

        // The machine changes state with states[id], so an id no state is registered under throws.
        static void AssertRegistered(CharacterController character, params (Enum id, Type state)[] requested)
        {
            // The machine is taken from the controller's moveStates field, and its states
            // dictionary is then read under the name "states".
            object machine = GameHarness.Field(character, "moveStates");
            var states = (Dictionary<int, FSMState>)GameHarness.Field(machine, "states");
            Assert.All(requested, r =>
            {
                // Convert.ToInt32 turns the boxed enum into its underlying number, which is the
                // int key the machine looks states up by; the message names the missing id.
                Assert.True(states.ContainsKey(Convert.ToInt32(r.id)), r.id + " is requested but not registered");
                // Assert.IsType demands the exact type, so a subclass of the expected state would
                // fail.
                Assert.IsType(r.state, states[Convert.ToInt32(r.id)]);
            });
        }

        [Fact]
        public void EveryStateIdTheMovesRequestReachesItsState()
        {
            // The ids the states, the machines and CharacterController request, read from the code
            // (the dummy's raw 8, 9 and 13 are KnockBack, KnockDown and CoOpJump; Leroy's 3 and 4
            // KnockBack and KnockDown), each with the state it must reach.
            AssertRegistered(new TestDummyCharacterController(CharacterNames.Ian),
                (TestDummyCharacterStates.WalkAndStance, typeof(TestDummyWalkAndStanceState)), (TestDummyCharacterStates.Punch, typeof(TestDummyPunchState)),
                (TestDummyCharacterStates.PunchPart2, typeof(TestDummyPunchComboPart2State)), (TestDummyCharacterStates.PunchPart3, typeof(TestDummyPunchComboPart3State)),
                (TestDummyCharacterStates.PunchPart4, typeof(TestDummyPunchComboPart4State)), (TestDummyCharacterStates.Jump, typeof(TestDummyJumpState)),
                (TestDummyCharacterStates.Dash, typeof(TestDummyDashState)), (TestDummyCharacterStates.SpecialPowerMove, typeof(TestDummySpecialPowerMoveState)),
                (TestDummyCharacterStates.DashingUppercut, typeof(TestDummyDashingUppercutMoveState)), (TestDummyCharacterStates.KnockBack, typeof(TestDummyKnockBackState)),
                (TestDummyCharacterStates.KnockDown, typeof(TestDummyKnockDownState)), (TestDummyCharacterStates.Grabbing, typeof(TestDummyGrabbingState)),
                (TestDummyCharacterStates.Pickup, typeof(TestDummyPickupState)), (TestDummyCharacterStates.Grabbed, typeof(TesstDummyGrabbedState)),
                (TestDummyCharacterStates.CoOpJump, typeof(TestDummyCoOpJump)), (TestDummyCharacterStates.Grounded, typeof(TestDummyGroundedState)),
                (TestDummyCharacterStates.GetUp, typeof(TestDummyGetUpState)), (TestDummyCharacterStates.KnockedDead, typeof(TestDummyKnockedDeadState)),
                (TestDummyCharacterStates.DropDown, typeof(TestDummyDropDownState)), (TestDummyCharacterStates.AutoControl, typeof(TestDummyAutoControlState)));
            AssertRegistered(new LeroyCharacterController(CharacterNames.Leroy, WorldCharacterSpecialProperty.NotSet),
                (LeroyCharacterStates.WalkAndStance, typeof(LeroyWalkAndStanceState)), (LeroyCharacterStates.Punch, typeof(LeroyPunchState)),
                (LeroyCharacterStates.KnockBack, typeof(LeroyKnockBackState)), (LeroyCharacterStates.KnockDown, typeof(LeroyKnockDownState)),
                (LeroyCharacterStates.Grabbed, typeof(LeroyGrabbedState)), (LeroyCharacterStates.Grounded, typeof(LeroyGroundedState)),
                (LeroyCharacterStates.GetUp, typeof(LeroyGetUpState)), (LeroyCharacterStates.KnockedDead, typeof(LeroyKnockedDeadState)),
                (LeroyCharacterStates.Kick, typeof(LeroyKickState)), (LeroyCharacterStates.JumpKick, typeof(LeroyJumpKickState)),
                (LeroyCharacterStates.BystanderDialog1, typeof(LeroyBystanderDialog1State)));
            // The robot's Jump is asked for only on an AI Jump command, which no AI sends.
            AssertRegistered(new RobotCharacterController(CharacterNames.RobotLev1),
                (RobotCharacterStates.WalkAndStance, typeof(RobotWalkAndStanceState)), (RobotCharacterStates.FootStompShort, typeof(RobotFootStompState)),
                (RobotCharacterStates.TurningFlame, typeof(RobotTurningFlameState)), (RobotCharacterStates.Die, typeof(RobotDeathShakeState)));
        }
    }
}

namespace SkinningSample.Tests
{
    /// <summary>
    /// Tests in the "Game" collection share the GameHarness that xUnit hands to the constructor,
    /// and they do not run in parallel with each other.
    /// </summary>
    [Collection("Game")]
    public class CharacterHitTests
    {
        readonly GameHarness game;

        public CharacterHitTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void AKnockDownHitFloorsThePlayerAndAPlainHitDoesNot_ACallersPropertyAddsToTheKeyframesUnlessItForcesItsOwn()
        {
            // A player built the way the world builds one (its animations need the loaded game),
            // landed from its drop, then hit once through its collision object by a keyframe with the
            // given property and the attacker's own.
            bool FlooredBy(MiscMoveProperty keyframe, MiscMoveProperty hit)
            {
                WorldCharacter player = new WorldCharacter(CharacterNames.Ian, 1, 1f, PickupItemType.NotSet, 100, 1f, WorldCharacterSpecialProperty.NotSet);
                player.SetHumanPlayerController(new PlayerInput(PlayerIndex.Four), null);
                // Thirty updates give the drop-in from the sky time to end, so the hit lands on a
                // standing player; the next assert checks that the player is neither dropping nor
                // grounded.
                for (int frame = 0; frame < 30; frame++)
                {
                    player.Update_CharacterController();
                }
                Assert.False(player.characterController.IsDroppingDownFromSkyNewLife || player.characterController.IsHumanGrounded);
                CharacterCollisionClipKeyframe kf = new CharacterCollisionClipKeyframe();
                // Only the last argument, the keyframe's own move property, varies between the
                // cases; the other values are fixed.
                kf.Build_SetMoveProperties(0, 0, Microsoft.Xna.Framework.Vector3.UnitZ, 0, false, 0, 0, 0, keyframe);
                player.GetCharacterCollisionObject().SendMessage_HitDataCheckedWithPreviousHits(50, kf, 0, hit, Microsoft.Xna.Framework.Vector3.Zero, 1f);
                // One more update lets the controller act on the hit before the grounded state is
                // read.
                player.Update_CharacterController();
                return player.characterController.IsHumanGrounded;
            }

            game.Run(() =>
            {
                Assert.True(FlooredBy(MiscMoveProperty.None, MiscMoveProperty.KnockDown));
                Assert.False(FlooredBy(MiscMoveProperty.None, MiscMoveProperty.GenericHit_1));
                // The keyframe's KnockDown still floors the player when the caller only adds
                // IsInvincible, because the caller's property is added to the keyframe's.
                Assert.True(FlooredBy(MiscMoveProperty.KnockDown, MiscMoveProperty.IsInvincible));
                // With MakeSureWeOveride the caller's KnockBack takes the place of the keyframe's
                // KnockDown, so the player stays standing.
                Assert.False(FlooredBy(MiscMoveProperty.KnockDown, MiscMoveProperty.MakeSureWeOveride | MiscMoveProperty.KnockBack));
            });
        }
    } // end class
}
