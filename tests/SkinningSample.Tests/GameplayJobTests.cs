using System;
using System.Collections.Generic;
using System.Linq;
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.FrontEnd;
using SkinningSample.Gamer;
using SkinningSample.HUD;
using SkinningSample.Input;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using Xunit;
using static SkinningSample.Tests.GameHarness;

namespace SkinningSample.Tests
{
    // Play in a level: moves, pickups, scoring, HUD, camera, rumble, sound, co-op and enemies, each from a running
    // level reached through the game's own front end.
    [Collection("Game")]
    public class GameplayJobTests
    {
        readonly GameHarness game;

        public GameplayJobTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void PlayerMovesWalkPunchComboJumpKickPowerMoveDashUppercut()
        {
            EnterLevel();
            Vector3 start = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
            Assert.All(Hold(0, new Vector2(0.8f, 0), 20), id => Assert.Equal((int)TestDummyCharacterStates.WalkAndStance, id));
            Assert.True(World.GetHumanPlayerPosition(PlayerNumber.PlayerOne).X > start.X + 0.5f); // the stick walks him right

            // X four times into an enemy: punch, then the combo's parts 2-4, each on a hit; each punch lands a hit flash.
            WorldCharacter enemy = SpawnEnemyInFront();
            int energy = enemy.Energy_GetEnergyLevel();
            var states = new List<int>();
            bool flashed = false;
            for (int i = 0; i < 4; i++)
            {
                states.AddRange(Hold(Buttons.X, Vector2.Zero, 2));
                states.AddRange(Hold(0, Vector2.Zero, 12));
                flashed |= HitFlashParticles() > 0;
            }
            Assert.Equal(new[] { TestDummyCharacterStates.Punch, TestDummyCharacterStates.PunchPart2, TestDummyCharacterStates.PunchPart3, TestDummyCharacterStates.PunchPart4 },
                Distinct(states).Where(id => id != (int)TestDummyCharacterStates.WalkAndStance).Select(id => (TestDummyCharacterStates)id));
            Assert.True(enemy.Energy_GetEnergyLevel() < energy);
            Assert.True(flashed);
            Hold(0, Vector2.Zero, 40);

            // A, then X in the air: a jump with a kick.
            states = Hold(Buttons.A, Vector2.Zero, 5);
            Assert.Contains((int)TestDummyCharacterStates.Jump, states);
            Hold(Buttons.X, Vector2.Zero, 2);
            Assert.True((bool)Field(CurrentMoveState(Player), "isJumpKicking"));
            Hold(0, Vector2.Zero, 40);

            // Y: the special power move, for 50 energy.
            energy = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne).Energy_GetEnergyLevel();
            Assert.Contains((int)TestDummyCharacterStates.SpecialPowerMove, Hold(Buttons.Y, Vector2.Zero, 2));
            Assert.Equal(energy - 50, World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne).Energy_GetEnergyLevel());
            Hold(0, Vector2.Zero, 60);

            // A double tap of the stick dashes; X in the dash is the dashing uppercut.
            states = Hold(0, new Vector2(-1, 0), 3);
            states.AddRange(Hold(0, Vector2.Zero, 3));
            states.AddRange(Hold(0, new Vector2(-1, 0), 3));
            Assert.Equal((int)TestDummyCharacterStates.Dash, states[states.Count - 1]);
            Assert.Contains((int)TestDummyCharacterStates.DashingUppercut, Hold(Buttons.X, Vector2.Zero, 2));
            Hold(0, Vector2.Zero, 40);
        }

        [Fact]
        public void PlayerMovesGrabHeadbuttThrow()
        {
            EnterLevel();
            WorldCharacter enemy = SpawnEnemyInFront();
            // The stick pushed fully into the enemy grabs him.
            Assert.Contains((int)TestDummyCharacterStates.Grabbing, HoldUntil(() => Dir(enemy), (int)TestDummyCharacterStates.Grabbing, 90));
            Assert.True(game.StepUntil(() => enemy.characterController.AIReport_CurrentMovesStateID() == (int)LeroyCharacterStates.Grabbed, 3));
            // X with the stick at rest: a headbutt.
            int energy = enemy.Energy_GetEnergyLevel();
            Assert.All(Hold(Buttons.X, Vector2.Zero, 2).Concat(Hold(0, Vector2.Zero, 50)), id => Assert.Equal((int)TestDummyCharacterStates.Grabbing, id));
            Assert.True(enemy.Energy_GetEnergyLevel() < energy);
            // X with the stick pushed: the throw, which lets go of him and knocks him down.
            Hold(Buttons.X, new Vector2(-1, 0), 2);
            Assert.Equal((int)TestDummyCharacterStates.WalkAndStance, Hold(0, Vector2.Zero, 20).Last());
            Assert.Equal((int)LeroyCharacterStates.KnockDown, enemy.characterController.AIReport_CurrentMovesStateID());
            Hold(0, Vector2.Zero, 60);
        }

        [Fact]
        public void PickupsChickenGoldBarPowerDrunkAndDeathPills()
        {
            EnterLevel();
            WorldCharacter ian = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne);
            CharacterController cc = ian.characterController;
            Hold(Buttons.Y, Vector2.Zero, 2); // the power move costs energy, for the chicken to give back
            Hold(0, Vector2.Zero, 60);
            Assert.True(ian.Energy_GetEnergyLevel() < ian.Energy_GetFullLifeGaugeAmount());

            PickUp(PickupItemType.Chicken);
            Assert.Equal(ian.Energy_GetFullLifeGaugeAmount(), ian.Energy_GetEnergyLevel()); // +1000, capped at full

            int score = GamePlayers.GetScore(PlayerSide.PlayerOneSide);
            PickUp(PickupItemType.GoldBar);
            Assert.Equal(score + 2000, GamePlayers.GetScore(PlayerSide.PlayerOneSide));

            PickUp(PickupItemType.PowerPill);
            Assert.True(cc.IsRaging);
            Assert.Contains((int)TestDummyCharacterStates.DashingUppercut, Hold(Buttons.X, Vector2.Zero, 2)); // X is the uppercut while raging
            Hold(0, Vector2.Zero, 40);

            PickUp(PickupItemType.DrunkPill);
            Assert.True(cc.IsDrunken && !cc.IsRaging);
            float x = ian.GetPosition().X;
            Hold(0, new Vector2(0.8f, 0), 20);
            Assert.True(ian.GetPosition().X < x); // the stick is turned round

            int energy = ian.Energy_GetEnergyLevel();
            PickUp(PickupItemType.DeathPill);
            Assert.Equal(energy - 400, ian.Energy_GetEnergyLevel());
            Assert.Equal((int)TestDummyCharacterStates.KnockedDead, cc.AIReport_CurrentMovesStateID());
            Assert.True(game.StepUntil(() => cc.AIReport_CurrentMovesStateID() == (int)TestDummyCharacterStates.WalkAndStance, 600));
        }

        // Puts a pickup at the player's feet through the game's pickups, then X picks it up.
        void PickUp(PickupItemType type)
        {
            game.Run(() => World.Pickups.AddPickupItem(type, World.GetHumanPlayerPosition(PlayerNumber.PlayerOne)));
            Assert.Contains((int)TestDummyCharacterStates.Pickup, Hold(Buttons.X, Vector2.Zero, 2));
            Hold(0, Vector2.Zero, 20);
            Assert.Empty(World.Pickups.pickupItemsList);
        }

        [Fact]
        public void ScoringDamageDealtCountsAsPoints_AndTheHitEnemyGetsAnEnergyBarOnTheHUD()
        {
            EnterLevel();
            WorldCharacter enemy = SpawnEnemyInFront();
            List<WorldCharacter> enemies = Enemies();
            int score = GamePlayers.GetScore(PlayerSide.PlayerOneSide);
            int energy = enemies.Sum(e => e.Energy_GetEnergyLevel());
            int energyOfTarget = enemy.Energy_GetEnergyLevel();
            Hold(Buttons.X, Vector2.Zero, 2);
            Assert.True(game.StepUntil(() => enemy.Energy_GetEnergyLevel() < energyOfTarget, 30));
            Hold(0, Vector2.Zero, 10);
            Assert.Equal(score + energy - enemies.Sum(e => e.Energy_GetEnergyLevel()), GamePlayers.GetScore(PlayerSide.PlayerOneSide));
            // The HUD shows the victim's bar on the attacker's side, with his name and head.
            object bar = Field(typeof(HUDManager), "playerOneSide_SmallEnergyBar");
            Assert.True((int)Field(bar, "visibilityCountdown") > 0);
            Assert.Equal(CharacterIDHelpers.GetNameStringFrom(enemy.characterController.CharactersName), (string)Field(bar, "victimNameStr"));
            Assert.NotEqual(Rectangle.Empty, (Rectangle)Field(bar, "smallHeadRectangle"));
            Hold(0, Vector2.Zero, 30);
        }

        [Fact]
        public void HUDDialogueBarAndEnergyBarsShowOnTheScreen()
        {
            EnterLevel();
            game.Run(() => HUDManager.WriteToTextBar(HUDElementRectangle.IanHeadBig, "Test line", 120));
            object bar = Field(typeof(HUDManager), "textBar");
            game.Step(60);
            Assert.True((bool)Field(bar, "drawingTextBar"));
            // The HUD elements the draws index HUDManager's table with have rectangles of their own in it (the big heads
            // of the text bar and the round-up pictures have none in the table: their place in the sheet is not known).
            foreach (HUDElementRectangle element in new[] { HUDElementRectangle.GoSign, HUDElementRectangle.SpeechBubble,
                HUDElementRectangle.SmallEnergyBarFrame, HUDElementRectangle.EnergyBarSurround, HUDElementRectangle.EnergyBarActual, HUDElementRectangle.TextBarBlack })
            {
                Assert.True(HUDManager.GetHUDTextureElementRect(element).Width > 0, element + " has no rectangle");
            }
            game.Step(120);
        }

        [Fact]
        public void CameraFollowsRightOnlyStopsAtTheLockAndShakes()
        {
            EnterLevel();
            // The script's lock holds the camera however far right the player walks.
            game.StepUntil(() => World.BG.cameraMovementSpeed == 0f, 300);
            float locked = CameraX();
            game.Run(() => World.BG.SetCameraNotPastPosition(locked));
            Hold(0, new Vector2(0.8f, 0), 90);
            Assert.InRange(CameraX(), locked, locked + 0.04f); // a step can pass the lock by up to one frame's speed
            // Once the script raises the lock, the camera follows the player right, up to the new lock.
            game.Run(() => World.BG.SetCameraNotPastPosition(locked + 3f));
            Hold(0, new Vector2(0.8f, 0), 200);
            float right = CameraX();
            Assert.InRange(right, locked + 1f, locked + 3.04f); // a step can pass the lock by up to one frame's speed
            float x = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne).X;
            Hold(0, new Vector2(-0.8f, 0), 90);
            Assert.True(World.GetHumanPlayerPosition(PlayerNumber.PlayerOne).X < x);
            Assert.True(CameraX() >= right); // never back left
            // The power move, pressed when no enemy's hit holds the player, shakes the camera; the shake dies away.
            Assert.True(game.StepUntil(() =>
            {
                if (Player.AIReport_CurrentMovesStateID() == (int)TestDummyCharacterStates.WalkAndStance)
                {
                    Hold(Buttons.Y, Vector2.Zero, 2);
                }
                return World.BG.cameraShakeHeight != 0f;
            }, 300));
            Assert.True(game.StepUntil(() => World.BG.cameraShakeHeight == 0f, 120));
            Hold(Buttons.Y, Vector2.Zero, 2);
            Hold(0, new Vector2(-0.8f, 0), 60);
        }

        [Fact]
        public void RumbleOnMovesAndOffWhenTheOptionIsOff()
        {
            EnterLevel();
            Assert.Contains(Hold(Buttons.Y, Vector2.Zero, 30).Select(id => Rumble()), speed => speed > 0f); // the power move rumbles pad One
            Hold(0, Vector2.Zero, 60);
            game.Run(() => World.UI_SetCanRumble(false));
            try
            {
                Assert.All(Hold(Buttons.Y, Vector2.Zero, 30).Select(id => Rumble()), speed => Assert.Equal(0f, speed));
                Hold(0, Vector2.Zero, 60);
            }
            finally
            {
                game.Run(() => World.UI_SetCanRumble(true));
            }
        }

        // Pad One's right motor now (the motors are structs: read afresh).
        static float Rumble()
        {
            object motor = ((Array)Field(typeof(Joypads), "joypadMotors")).GetValue(1);
            return (float)motor.GetType().GetProperty("Speed").GetValue(motor);
        }

        static float CameraX()
        {
            return World.Background.Camera.CameraTrackPosition;
        }

        [Fact]
        public void MusicAndSoundEffectsEveryCueTheCodePlaysExistsAndPlays()
        {
            EnterLevel();
            game.Run(() =>
            {
                Assert.ThrowsAny<Exception>(() => AudioManager.PlaySound("NoSuchCue")); // a missing cue would show
                foreach (SoundNames name in Enum.GetValues(typeof(SoundNames)))
                {
                    AudioManager.PlaySound(name);
                }
                var cues = (Dictionary<int, Microsoft.Xna.Framework.Audio.Cue>)Field(typeof(AudioManager), "musicCues");
                foreach (MusicNames name in Enum.GetValues(typeof(MusicNames)))
                {
                    AudioManager.PlayMusic(name);
                    Assert.True(cues[(int)name].IsPlaying, name + " does not play");
                    if (name != MusicNames.Slumz)
                    {
                        AudioManager.StopMusic(name);
                    }
                }
            });
            game.Step(10);
        }

        [Fact]
        public void CoOpSecondPadStartJoinsThenTheCoOpThrowLaunchesThePartner()
        {
            EnterLevel();
            if (!World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerTwo))
            {
                int credits = (int)Field(typeof(GamePlayers), "creditsLeft");
                game.Press(PlayerIndex.Two, Buttons.Start);
                Assert.True(World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerTwo));
                Assert.Equal(credits - 1, (int)Field(typeof(GamePlayers), "creditsLeft"));
            }
            WorldCharacter zack = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerTwo);
            Assert.True(game.StepUntil(() => zack.characterController.AIReport_CurrentMovesStateID() == (int)TestDummyCharacterStates.WalkAndStance, 300));
            // Player One grabs his partner and throws him: the partner goes into the co-op jump.
            WalkTo(zack, 0.9f);
            Assert.Contains((int)TestDummyCharacterStates.Grabbing, Hold(0, Dir(zack), 10));
            Assert.Equal((int)TestDummyCharacterStates.Grabbed, zack.characterController.AIReport_CurrentMovesStateID());
            Hold(Buttons.X, new Vector2(1, 0), 2);
            Assert.True(game.StepUntil(() => zack.characterController.AIReport_CurrentMovesStateID() == (int)TestDummyCharacterStates.CoOpJump, 30));
            Hold(0, Vector2.Zero, 90);
        }

        [Fact]
        public void EnemySpawnedThroughTheLevelEventsApproachesAndAttacks()
        {
            EnterLevel();
            int id = 0;
            game.Run(() => id = World.LevelEvents.AddCharacterToWorld(CharacterNames.Leroy_Kick, CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, SideSpawnedFrom.Right, 1f, 0.5f));
            WorldCharacter enemy = World.GetWorldCharacter((CharacterWorldIDs)id), player = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne);
            // It walks up to a player and kicks him, or punches him when he stands in front of it for
            // a quarter second (the players stand still; its choices are random).
            int energy = 0;
            Assert.True(game.StepUntil(() =>
            {
                energy = player.Energy_GetEnergyLevel();
                return enemy.characterController.AIReport_CurrentMovesStateID() is (int)LeroyCharacterStates.Kick or (int)LeroyCharacterStates.Punch;
            }, 1800));
            Assert.True(NearestPlayerDistance(enemy) < 2.5f);
            // The attack lands and costs the player energy.
            Assert.True(game.StepUntil(() => player.Energy_GetEnergyLevel() < energy, 90));
        }

        [Fact]
        public void BargerRunningAtAPlayerHitsHimOncePerRunCycle()
        {
            EnterLevel();
            WorldCharacter player = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne), barger = null;
            game.Run(() => barger = World.GetWorldCharacter((CharacterWorldIDs)World.LevelEvents.AddCharacterToWorld(CharacterNames.Barger, CharacterWorldIDs.AutoGenerate,
                GameLevelEventSpecialProperty.NoFlagsSet, PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, player.GetPosition() + new Vector3(3, 0, 0), -MathHelper.PiOver2)));
            // The frames on which the player loses energy, while the Barger is the only enemy near him.
            var hits = new List<int>();
            int last = player.Energy_GetEnergyLevel();
            for (int frame = 0; frame < 600 && Enemies().All(e => e == barger || Vector3.Distance(e.GetPosition(), player.GetPosition()) > 3); frame++)
            {
                game.Step();
                int now = player.Energy_GetEnergyLevel();
                if (now < last)
                {
                    Assert.InRange(last - now, 1, 100);
                    hits.Add(frame);
                }
                last = now;
            }
            // One hit a run cycle (40 frames of the run clip): no three hits within 40 frames.
            Assert.True(hits.Count >= 3, string.Join(", ", hits));
            for (int i = 2; i < hits.Count; i++)
            {
                Assert.True(hits[i] - hits[i - 2] >= 40, string.Join(", ", hits));
            }
        }

        [Fact]
        public void FireAndIceKnockedIntoEachOtherSplitApartAndBothLoseEnergyCreditedToThePlayer()
        {
            EnterLevel();
            Vector3 at = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
            WorldCharacter fire = null, ice = null;
            game.Run(() =>
            {
                World.LevelEvents.AddCharacterToWorld(CharacterNames.FireAndIce_Fire, CharacterWorldIDs.FireAndIce_Fire, GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, at + new Vector3(1, 0, 0), -MathHelper.PiOver2);
                World.LevelEvents.AddCharacterToWorld(CharacterNames.FireAndIce_Ice, CharacterWorldIDs.FireAndIce_Ice, GameLevelEventSpecialProperty.NoFlagsSet,
                    PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, at + new Vector3(2.6f, 0, 0), MathHelper.PiOver2);
                fire = World.GetWorldCharacter(CharacterWorldIDs.FireAndIce_Fire);
                ice = World.GetWorldCharacter(CharacterWorldIDs.FireAndIce_Ice);
            });
            game.Step();
            int score = GamePlayers.GetScore(PlayerSide.PlayerOneSide), fireEnergy = fire.Energy_GetEnergyLevel(), iceEnergy = ice.Energy_GetEnergyLevel();

            // Player one's knock-down hit sends Fire away from him, into Ice.
            game.Run(() => Strike(fire, 50, SkinningSample.Collision.MiscMoveProperty.KnockDown | SkinningSample.Collision.MiscMoveProperty.KDFlag_DirectionAwayFromSource, 9.5f));
            var fireStates = new List<int>();
            var iceStates = new List<int>();
            for (int i = 0; i < 60; i++)
            {
                game.Step();
                fireStates.Add(fire.characterController.AIReport_CurrentMovesStateID());
                iceStates.Add(ice.characterController.AIReport_CurrentMovesStateID());
            }
            // Both split apart and lose energy; the player is credited with what his hit made Fire lose.
            const int splashApart = (int)SkinningSample.CharacterSpecific.FireAndIceCharacterStates.SplashApart;
            Assert.Contains(splashApart, fireStates);
            Assert.Contains(splashApart, iceStates);
            Assert.True(fire.Energy_GetEnergyLevel() < fireEnergy && ice.Energy_GetEnergyLevel() < iceEnergy);
            Assert.InRange(GamePlayers.GetScore(PlayerSide.PlayerOneSide) - score, 1, fireEnergy - fire.Energy_GetEnergyLevel());
        }

        [Fact]
        public void AHitFasterThanTheLimitSendsTheEnemyOffAtTheLimit()
        {
            // Hit at 30 m/s (0.5 m a frame), a knock-down flies at its 0.2252 m a frame and a knock-back
            // slides at its 0.1585: slowed down to the limit, not below it.
            EnterLevel();
            float SpeedAfter(SkinningSample.Collision.MiscMoveProperty property)
            {
                WorldCharacter enemy = SpawnEnemyInFront();
                game.Step();
                game.Run(() => Strike(enemy, 1, property, 30f));
                game.Step();
                return enemy.characterController.globalHitVelocityVector.Length();
            }
            Assert.Equal(0.2252f, SpeedAfter(SkinningSample.Collision.MiscMoveProperty.KnockDown), 0.002f);
            Assert.Equal(0.1585f, SpeedAfter(SkinningSample.Collision.MiscMoveProperty.KnockBack), 0.002f);
        }

        static float NearestPlayerDistance(WorldCharacter c)
        {
            float d = Vector3.Distance(c.GetPosition(), World.GetHumanPlayerPosition(PlayerNumber.PlayerOne));
            if (World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerTwo))
            {
                d = Math.Min(d, Vector3.Distance(c.GetPosition(), World.GetHumanPlayerPosition(PlayerNumber.PlayerTwo)));
            }
            return d;
        }

        static List<int> Distinct(List<int> states)
        {
            var runs = new List<int>();
            foreach (int id in states)
            {
                if (runs.Count == 0 || runs[runs.Count - 1] != id)
                {
                    runs.Add(id);
                }
            }
            return runs.Distinct().ToList();
        }

        static object CurrentMoveState(CharacterController cc)
        {
            return Field(Field(cc, "moveStates"), "currentState");
        }

        // Hit-flash particles now held by their emitter in the emitter manager.
        static int HitFlashParticles()
        {
            var emitters = (GFLinkedList<Emitter>)Field(typeof(EmitterManager), "emitters");
            return emitters.linkedList.OfType<SkinningSample.Particles.HitFlashParticleProcessorEmitter>().Sum(e => e.particles.Count);
        }

        // A fresh enemy through the level's spawn path, 0.9 m in front of the player (who turns right), facing him.
        WorldCharacter SpawnEnemyInFront()
        {
            Hold(0, new Vector2(0.5f, 0), 2);
            int id = 0;
            game.Run(() => id = World.LevelEvents.AddCharacterToWorld(CharacterNames.Leroy, CharacterWorldIDs.AutoGenerate, GameLevelEventSpecialProperty.NoFlagsSet,
                PickupItemType.NotSet, WorldCharacterSpecialProperty.NotSet, World.GetHumanPlayerPosition(PlayerNumber.PlayerOne) + new Vector3(0.9f, 0, 0), -MathHelper.PiOver2));
            return World.GetWorldCharacter((CharacterWorldIDs)id);
        }

        // Steers the stick each frame until the player reaches the state; gives the states.
        List<int> HoldUntil(Func<Vector2> stick, int state, int maxFrames)
        {
            var states = new List<int>();
            for (int i = 0; i < maxFrames && !states.Contains(state); i++)
            {
                states.AddRange(Hold(0, stick(), 1));
            }
            return states;
        }

        static Vector2 Dir(WorldCharacter target)
        {
            Vector3 d = target.GetPosition() - World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
            Vector2 stick = new Vector2(d.X, -d.Z);
            stick.Normalize();
            return stick;
        }

        // Steers pad One's stick at a character until the player stands within reach of it.
        void WalkTo(WorldCharacter target, float reach)
        {
            for (int i = 0; i < 600 && Vector3.Distance(target.GetPosition(), World.GetHumanPlayerPosition(PlayerNumber.PlayerOne)) > reach; i++)
            {
                Hold(0, Dir(target) * 0.8f, 1);
            }
        }

        static CharacterController Player
        {
            get
            {
                CharacterController cc;
                World.GetHumanPlayerCharacterController(PlayerNumber.PlayerOne, out cc);
                return cc;
            }
        }

        static List<WorldCharacter> Enemies()
        {
            var list = new List<WorldCharacter>();
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter wc = item as WorldCharacter;
                if (wc != null && wc.referenceNumber > (int)CharacterWorldIDs.PlayerTwoSide && !wc.Energy_IsDead())
                {
                    list.Add(wc);
                }
            }
            Vector3 me = World.GetHumanPlayerPosition(PlayerNumber.PlayerOne);
            return list.OrderBy(wc => Vector3.Distance(wc.GetPosition(), me)).ToList(); // nearest first
        }

        // Holds buttons and stick on pad One for some frames; gives the player's move state id on each frame.
        List<int> Hold(Buttons buttons, Vector2 stick, int frames)
        {
            var states = new List<int>();
            GamePad.SetTestState(PlayerIndex.One, new GamePadState(stick, Vector2.Zero, 0, 0, buttons));
            for (int i = 0; i < frames; i++)
            {
                game.Step();
                states.Add(Player.AIReport_CurrentMovesStateID());
            }
            GamePad.SetTestState(PlayerIndex.One, new GamePadState());
            return states;
        }

        // A new game, free of what the other tests left in a level, with player one ready to move.
        void EnterLevel()
        {
            game.NewGame();
            Assert.True(game.StepUntil(() => World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne)
                && Player.AIReport_CurrentMovesStateID() == (int)TestDummyCharacterStates.WalkAndStance, 300));
        }
    } // end class
} // end namespace
