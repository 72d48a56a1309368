using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using SkinningSample.Collision;
using SkinningSample.FrontEnd;
using SkinningSample.Gamer;
using SkinningSample.GameLevelStatesFlow;
using SkinningSample.GameWorld;
using SkinningSample.GlobalIdentifiers;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace SkinningSample.Tests
{
    // Jobs 9-11 and 16-18 (issue 13): a game from the title, the level script, the next levels,
    // lives and game over, the pause menu, the endings; on the running game (GameHarness).
    [Collection("Game")]
    public class LevelJobTests
    {
        readonly GameHarness game;

        public LevelJobTests(GameHarness game)
        {
            this.game = game;
        }

        [Fact]
        public void Job09_StartANewGame()
        {
            NewGame();
            Assert.Equal(1, World.LevelEvents.CurrentLevel);
            Assert.IsType<SlumzLevelStates>(World.gameLevelState);
            Assert.True(ScreenManager.HACK_IsDuringAGameplaySession);
            Assert.True(GamePlayers.PlayerOne.IsPlayingGame);
            Assert.Equal(3, GamePlayers.PlayerOne.Lives);
            Assert.Equal(5, GamePlayers.NumberOfCreditsLeft);
        }

        [Fact]
        public void Job10_PlayALevel_WavesBossStageClearRoundUp()
        {
            Guide.SimulateTrialMode = false; // the paid game: the boss fight runs to its end
            try
            {
                NewGame();
                int goSign = 0;
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Arrive, 2000, () => goSign = System.Math.Max(goSign, World.BG.goSignTimer)));
                Assert.True(goSign > 60); // the camera was let go and lagged: GO
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Speech, 2000));
                game.Step(2);
                Assert.Equal(CharacterNames.RobotLev1, World.GetWorldCharacter(CharacterWorldIDs.Lv1_Boss).CharactersName);
                Assert.Equal(51.15f, World.BG.cameraPositionDoNotPassBlock, 3);
                Assert.True(World.PausedCharacterUpdate);
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Fight, 1300, null, false)); // the speech: 18.5 s
                Assert.True(PlayTo(GLSLevelStateIDs.EndLevelState_Begin, 600));
                Assert.True(PlayTo(GLSLevelStateIDs.EndLevelState_FadeAndScoring, 400)); // STAGE CLEAR, 5 s
                Assert.False(PlayTo(GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel, 230)); // the round-up waits for a press
                Assert.True(game.StepUntil(() =>
                {
                    game.Press(PlayerIndex.One, Buttons.A);
                    return LevelState == GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel;
                }, 400));
                Assert.True(game.StepUntilScreen(ScreenNames.PrimingScreen1, 200));
                Assert.Equal(2, PrimingScreen.levelToPrimeAndLoad);
                Assert.True(GamePlayers.PlayerOne.Score > 0);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void Job10_TrialBossBelowThirtyPercentBringsTheBuyScreen()
        {
            NewGame();
            Assert.True(PlayTo(GLSLevelStateIDs.Boss_Speech, 4000));
            Assert.True(PlayTo(GLSLevelStateIDs.Boss_Fight, 1300, null, false));
            WorldCharacter boss = World.GetWorldCharacter(CharacterWorldIDs.Lv1_Boss);
            game.Run(() => Strike(boss, boss.Energy_GetFullLifeGaugeAmount() * 3 / 4));
            Assert.True(game.StepUntilScreen(ScreenNames.BuySplashScreen, 300));
            Assert.True(World.PausedWholeGame);
            game.Step(60);
            game.Press(PlayerIndex.One, Buttons.A); // Buy Now: the marketplace sells nothing here
            game.Step(30);
            Assert.True(Guide.IsTrialMode);
            Assert.Same(ScreenManager.GetScreen(ScreenNames.BuySplashScreen), game.Current);
            game.Press(PlayerIndex.One, Buttons.DPadDown);
            game.Step(20);
            game.Press(PlayerIndex.One, Buttons.A); // Return To Title Screen
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 200));
        }

        [Fact]
        public void Job17_PauseInALevel()
        {
            NewGame();
            game.Press(PlayerIndex.One, Buttons.Start);
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelOptionsScreen, 200));
            Assert.True(World.PausedWholeGame);
            game.Press(PlayerIndex.One, Buttons.B); // Resume Game
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelScreen, 200));
            game.Step(2);
            Assert.False(World.PausedWholeGame);

            game.Press(PlayerIndex.One, Buttons.Start);
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelOptionsScreen, 200));
            MenuDown(1);
            game.Press(PlayerIndex.One, Buttons.A); // Controls + Moves, and back to the pause menu
            Assert.True(game.StepUntilScreen(ScreenNames.HowToPlayScreen, 200));
            game.Press(PlayerIndex.One, Buttons.B);
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelOptionsScreen, 200));
            float music = World.UI_GetMusicVolume();
            float sfx = World.UI_GetSFXVolume();
            MenuDown(2); // the cursor is back on the first item
            game.Press(PlayerIndex.One, Buttons.DPadLeft);
            Assert.True(World.UI_GetMusicVolume() < music);
            MenuDown(1);
            game.Press(PlayerIndex.One, Buttons.DPadLeft);
            Assert.True(World.UI_GetSFXVolume() < sfx);
            bool rumble = World.UI_GetCanRumble();
            MenuDown(1);
            game.Press(PlayerIndex.One, rumble ? Buttons.DPadRight : Buttons.DPadLeft);
            Assert.NotEqual(rumble, World.UI_GetCanRumble());
            game.Press(PlayerIndex.One, rumble ? Buttons.DPadLeft : Buttons.DPadRight);
            MenuDown(1);
            game.Press(PlayerIndex.One, Buttons.A); // Exit to main menu: No goes back
            Assert.True(game.StepUntilScreen(ScreenNames.ConfirmExitToMainMenuScreen, 200));
            game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelOptionsScreen, 200));
            MenuDown(5);
            game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.ConfirmExitToMainMenuScreen, 200));
            game.Press(PlayerIndex.One, Buttons.DPadRight);
            game.Press(PlayerIndex.One, Buttons.A); // Yes
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 200));
            Assert.False(ScreenManager.HACK_IsDuringAGameplaySession);
        }

        [Fact]
        public void Job16_LivesRespawnContinueAndGameOver()
        {
            NewGame();
            for (int lives = 2; lives >= 1; lives--)
            {
                Assert.True(KillPlayerOne(lives)); // a life lost, then the player drops in again
                Assert.True(game.StepUntil(() => GamePlayers.PlayerOne.IsCharacterOnScreen && World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne), 300));
            }
            Assert.True(KillPlayerOne(0));
            Assert.False(GamePlayers.PlayerOne.IsPlayingGame);
            Assert.True(game.StepUntil(() => !GamePlayers.AllowPausingInGameLevel, 100)); // the continue countdown
            game.Step(120);
            game.Press(PlayerIndex.One, Buttons.Start); // continue: a credit for 3 more lives
            Assert.True(GamePlayers.PlayerOne.IsPlayingGame);
            Assert.Equal(4, GamePlayers.NumberOfCreditsLeft);
            Assert.Equal(3, GamePlayers.PlayerOne.Lives);
            Assert.True(game.StepUntil(() => GamePlayers.AllowPausingInGameLevel, 100));
            for (int lives = 2; lives >= 0; lives--)
            {
                game.StepUntil(() => GamePlayers.PlayerOne.IsCharacterOnScreen && World.IsPlayerAliveAndPlaying(PlayerNumber.PlayerOne), 300);
                Assert.True(KillPlayerOne(lives));
            }
            Assert.False(game.StepUntilScreen(ScreenNames.TitleScreen, 600)); // the countdown runs 10 s
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 600)); // GAME OVER, then the title
        }

        // Player one takes knock-down hits until a life is lost.
        bool KillPlayerOne(int livesLeft)
        {
            return game.StepUntil(() =>
            {
                game.Run(() =>
                {
                    WorldCharacter ian = World.GetHumanPlayerWorldItem(PlayerNumber.PlayerOne);
                    if (ian != null && !ian.Energy_IsDead())
                    {
                        Strike(ian, 10000);
                    }
                });
                game.Step(5);
                return GamePlayers.PlayerOne.Lives == livesLeft;
            }, 200);
        }

        void MenuDown(int n)
        {
            for (int i = 0; i < n; i++)
            {
                game.Press(PlayerIndex.One, Buttons.DPadDown);
                game.Step(20);
            }
        }

        // ---- helpers: the game's own paths, through the pad ----

        static readonly FieldInfo stepState = typeof(GameLevelStates).GetField("currentStepState", BindingFlags.Instance | BindingFlags.NonPublic);
        static int moveCounter = 1000;

        static GLSLevelStateIDs LevelState { get { return (GLSLevelStateIDs)(int)stepState.GetValue(World.gameLevelState); } }

        bool Arrived(ScreenNames name)
        {
            return game.Current == ScreenManager.GetScreen(name) && game.Current.TransitionState == ScreenTransitionState.Arrived;
        }

        // Backs out to the title from wherever the last test left the game.
        void ToTitle()
        {
            for (int i = 0; i < 40 && !Arrived(ScreenNames.TitleScreen); i++)
            {
                game.StepUntil(() => game.Current.TransitionState == ScreenTransitionState.Arrived, 300);
                Screen s = game.Current;
                if (s == ScreenManager.GetScreen(ScreenNames.PlayLevelScreen))
                {
                    game.Press(PlayerIndex.One, Buttons.Start);
                    game.Step(300); // a game over leaves by itself
                }
                else if (s == ScreenManager.GetScreen(ScreenNames.PlayLevelOptionsScreen))
                {
                    for (int d = 0; d < 6; d++)
                    {
                        game.Press(PlayerIndex.One, Buttons.DPadDown);
                        game.Step(20);
                    }
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else if (s == ScreenManager.GetScreen(ScreenNames.ConfirmExitToMainMenuScreen))
                {
                    game.Press(PlayerIndex.One, Buttons.DPadRight);
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else if (s == ScreenManager.GetScreen(ScreenNames.BuySplashScreen))
                {
                    game.Step(60);
                    game.Press(PlayerIndex.One, Buttons.DPadDown);
                    game.Step(20);
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else if (s == ScreenManager.GetScreen(ScreenNames.PrimingScreen1) || s == ScreenManager.GetScreen(ScreenNames.EndingStoryScreen))
                {
                    game.Step(40);
                    game.Press(PlayerIndex.One, Buttons.A);
                }
                else
                {
                    game.Press(PlayerIndex.One, Buttons.B);
                }
                game.Step(40);
            }
            Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 300));
        }

        // Title → Accept → menu → Play → the level 1 story panel → Start after frame 35 → level 1.
        void NewGame()
        {
            ToTitle();
            game.Step(125);
            game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.MenuScreen, 200));
            game.Press(PlayerIndex.One, Buttons.A);
            Assert.True(game.StepUntilScreen(ScreenNames.PrimingScreen1, 200));
            Assert.Equal(1, PrimingScreen.levelToPrimeAndLoad);
            game.Step(40);
            game.Press(PlayerIndex.One, Buttons.Start);
            Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelScreen, 200));
        }

        // A player's hit, handed to the victim's collision queue the way HandleCollisionClipsCollision does.
        static void Strike(WorldCharacter victim, int damage)
        {
            CharacterCollisionClipKeyframe kf = new CharacterCollisionClipKeyframe();
            kf.Build_SetMoveProperties(moveCounter++, 0, new Vector3(0, 0, 1), 1f, true, 1, 0, damage, MiscMoveProperty.KnockDown);
            victim.GetCharacterCollisionObject().SendMessage_HitDataCheckedWithPreviousHits((int)CharacterWorldIDs.PlayerOneSide, kf, 0, MiscMoveProperty.None, Vector3.Zero, 1f);
        }

        // Every living enemy (not the bystanders) takes a knock-down hit.
        static void StrikeEnemies(int damage)
        {
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter c = item as WorldCharacter;
                if (c != null && c.IsBaddie && !c.Energy_IsDead() && c.CharactersName != CharacterNames.Geoffrey)
                {
                    Strike(c, damage);
                }
            }
        }

        static string Names()
        {
            string r = "";
            foreach (WorldItem item in World.worldItemsList)
            {
                WorldCharacter c = item as WorldCharacter;
                if (c != null) r += c.CharactersName + "(" + c.Energy_GetEnergyLevel() + "," + c.GetCharacterCollisionObject().GetCollisionMessagesQueue().GetNumberOfMessagesOnQueue() + ")" + "@" + World.GetWorldCharacterPosition(item.referenceNumber).X.ToString("0.0") + " ";
            }
            return r;
        }

        // Walks player one right (stick) and knocks down the enemies until the script reaches the state.
        bool PlayTo(GLSLevelStateIDs state, int maxFrames, System.Action everyStep = null, bool strike = true)
        {
            bool reached = false;
            for (int f = 0; f < maxFrames && !reached; f += 10)
            {
                if (strike)
                {
                    game.Run(() => StrikeEnemies(10000));
                }
                if (everyStep != null)
                {
                    game.Run(everyStep);
                }
                GamePad.SetTestState(PlayerIndex.One, new GamePadState(new Vector2(1, 0), Vector2.Zero, 0, 0, (Buttons)0));
                game.Step(10);
                reached = LevelState == state;
                if (f % 200 == 0) game.Run(() => System.IO.File.AppendAllText("/tmp/jl_diag.txt", f + " " + LevelState + " cam " + World.Background.Camera.CameraTrackPosition + " block " + World.BG.cameraPositionDoNotPassBlock + " p1 " + World.GetHumanPlayerPosition(PlayerNumber.PlayerOne) + " items " + World.worldItemsList.Count + " " + Names() + "\n"));
            }
            GamePad.SetTestState(PlayerIndex.One, new GamePadState());
            return reached;
        }
    } // end class
} // end namespace
