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
using static SkinningSample.Tests.GameHarness;

namespace SkinningSample.Tests
{
    // The levels: a game from the title, the level script, the next levels,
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
        public void StartANewGame()
        {
            game.NewGame();
            Assert.Equal(1, World.LevelEvents.CurrentLevel);
            Assert.IsType<SlumzLevelStates>(World.gameLevelState);
            Assert.True(ScreenManager.HACK_IsDuringAGameplaySession);
            Assert.True(GamePlayers.PlayerOne.IsPlayingGame);
            Assert.Equal(3, GamePlayers.PlayerOne.Lives);
            Assert.Equal(5, GamePlayers.NumberOfCreditsLeft);
        }

        [Fact]
        public void PlayALevel_WavesBossTrialBuyScreenStageClearRoundUp()
        {
            try
            {
                game.NewGame(); // a trial (Guide.IsTrialMode)
                int goSign = 0;
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Arrive, 2000, () => goSign = System.Math.Max(goSign, World.BG.goSignTimer)));
                Assert.True(goSign > 60); // the camera was let go and lagged: GO
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Speech, 2000));
                game.Step(2);
                WorldCharacter boss = World.GetWorldCharacter(CharacterWorldIDs.Lv1_Boss);
                Assert.Equal(CharacterNames.RobotLev1, boss.CharactersName);
                Assert.Equal(51.15f, World.BG.cameraPositionDoNotPassBlock, 3);
                Assert.True(World.PausedCharacterUpdate);
                Assert.True(PlayTo(GLSLevelStateIDs.Boss_Fight, 1300, null, false)); // the speech: 18.5 s

                // The trial ends when the boss is below 30%: the buy screen.
                game.Run(() => Strike(boss, boss.Energy_GetFullLifeGaugeAmount() * 3 / 4));
                Assert.True(game.StepUntilScreen(ScreenNames.BuySplashScreen, 300));
                Assert.True(World.PausedWholeGame);
                game.Step(60);
                game.Press(PlayerIndex.One, Buttons.A); // Buy Now: the marketplace sells nothing here
                game.Step(30);
                Assert.True(Guide.IsTrialMode);
                Assert.Same(ScreenManager.GetScreen(ScreenNames.BuySplashScreen), game.Current);
                Guide.SimulateTrialMode = false; // as if a purchase went through: back to the fight
                Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelScreen, 200));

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
        public void PauseInALevel()
        {
            game.NewGame();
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
        public void LivesRespawnContinueAndGameOver()
        {
            game.NewGame();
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

        [Fact]
        public void TheNextLevelsInOrder_ThenTheEnding()
        {
            game.NewGame(); // in trial mode, so the menu keeps its Unlock item for the other tests
            Guide.SimulateTrialMode = false; // a trial stops at the level 1 boss
            try
            {
                System.Type[] levels = { typeof(SlumzLevelStates), typeof(CemeteryLevelStates), typeof(LaboratoryLevelStates), typeof(MansionLevelStates) };
                HUD.BigTextElementRectangle[] titles = { HUD.BigTextElementRectangle.TheSlums, HUD.BigTextElementRectangle.TheCemetery,
                    HUD.BigTextElementRectangle.EvilTechLaboratory, HUD.BigTextElementRectangle.TheMayorsMansion };
                for (int level = 1; level <= 4; level++)
                {
                    if (level > 1)
                    {
                        // the story panel for the next level, then Start
                        Assert.True(game.StepUntilScreen(ScreenNames.PrimingScreen1, 200));
                        Assert.Equal(level, PrimingScreen.levelToPrimeAndLoad);
                        game.Step(40);
                        game.Press(PlayerIndex.One, Buttons.Start);
                        Assert.True(game.StepUntilScreen(ScreenNames.PlayLevelScreen, 200));
                    }
                    Assert.Equal(level, World.LevelEvents.CurrentLevel);
                    Assert.IsType(levels[level - 1], World.gameLevelState);
                    // the stage title shown at the level's start is cut from its own part of the big-text sheet
                    Assert.False(((Rectangle[])Field(typeof(HUD.HUDTextBar), "bigTextElementGraphicsRectangles"))[(int)titles[level - 1]].IsEmpty);
                    // PlayALevel_WavesBossTrialBuyScreenStageClearRoundUp plays a level's script to its end; the camera's pace makes every level
                    // long, so here each level is sent straight to its last end state.
                    game.Run(() => setState.Invoke(World.gameLevelState, new object[] { GLSLevelStateIDs.EndLevelState_FinisedScoring_OnToNextLevel }));
                }
                Assert.True(game.StepUntilScreen(ScreenNames.EndingStoryScreen, 300)); // after level 4: the ending
                Assert.Equal(GameLevelEventEndingType.Good, World.LevelEvents.EndingStoryType);
                game.Press(PlayerIndex.One, Buttons.A);
                Assert.True(game.StepUntilScreen(ScreenNames.TitleScreen, 200));
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void EndingsGoodSleazyEvil()
        {
            game.NewGame();
            Assert.Equal(GameLevelEventEndingType.Good, World.LevelEvents.EndingStoryType);
            Assert.True(PlayTo(GLSLevelStateIDs.ST_05, 2000)); // the two bystanders stand and chat
            game.Run(() => World.LevelEvents.RecordEvent_ItemPickedUp(CharacterWorldIDs.PlayerOneSide, PickupItemType.GoldBar));
            Assert.Equal(GameLevelEventEndingType.Sleazy, World.LevelEvents.EndingStoryType);
            game.Run(() =>
            {
                foreach (WorldItem item in World.worldItemsList)
                {
                    WorldCharacter c = item as WorldCharacter;
                    if (c != null && c.CharactersName == CharacterNames.Geoffrey)
                    {
                        Strike(c, 10);
                        break;
                    }
                }
            });
            Assert.True(game.StepUntil(() => World.LevelEvents.HaveHitBystanders, 60));
            Assert.Equal(GameLevelEventEndingType.Evil, World.LevelEvents.EndingStoryType); // a hit bystander outweighs the gold
            game.NewGame();
            Assert.Equal(GameLevelEventEndingType.Good, World.LevelEvents.EndingStoryType); // a new game forgets both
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
        static readonly MethodInfo setState = typeof(GameLevelStates).GetMethod("SetCurrentState", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(GLSLevelStateIDs) }, null);

        static GLSLevelStateIDs LevelState { get { return (GLSLevelStateIDs)(int)stepState.GetValue(World.gameLevelState); } }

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
            }
            GamePad.SetTestState(PlayerIndex.One, new GamePadState());
            return reached;
        }
    } // end class
} // end namespace
