/*  ScreenManager.cs
 *  Burning Fist
 * 
 *  This singleton holds information about the current state of the screens (eg loading icon? is idle? is transitioning? ). 
 *  It also does all maintainence on them, eg. updates they current screen and draws it.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;



namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Static holder for every screen, the current and lower screen, and the pending change; all
    /// access is through static members.
    /// </summary>
    class ScreenManager
    {
        // the screens that need to be maintained
        public static Dictionary<ScreenNames, Screen> GameScreens = new Dictionary<ScreenNames, Screen>(7);


        // the screen that is currently being displayed, either fully or in transition
        public static Screen CurrentGameScreen = null;
        /// <summary>
        /// Compared against requested names to ignore requests for the screen already showing.
        /// </summary>
        protected static ScreenNames currentGameScreensName = ScreenNames.NoScreenSetYet;

        /// <summary>
        /// Left set after a change so both screens can be updated and drawn while blending;
        /// RemoveLowerScreen clears it.
        /// </summary>
        public static Screen LastOrLowerGameScreen = null;          // if the current game screen is transitioning in (new menu overlaying old) 
                                                                    // then this will point to the previous screen to overlay the next screen
        protected static ScreenNames LastOrLowerGameScreensName = ScreenNames.NoScreenSetYet;


        // we make a change of screen utill the current one has ended
        private static bool impendingScreenChange = false;

        // the screen we are about to change to
        public static Screen NextGameScreen = null;
        public static ScreenNames NextGameScreenName = ScreenNames.NoScreenSetYet;


        // this texture is for capturing the back buffer 
        //  so that we can display 2 overlapping screens during a transition
        public static ResolveTexture2D TransitionTexture = null;

        // this is for transitioning between the previous screen and the next screen
        //  so I can fade in and out
        public static Effect BlendTransitionsAndLogos = null;


        // these need to be public for the screens to use
        public static SpriteBatch spriteBatch = null;
        public static GraphicsDevice graphicsDevice = null;
        public static ContentManager contentManager = null;



        public static object lockObject1 = new object();

        /// <summary>
        /// Zero means loading has not finished; shared with lockObject1 by the loading code.
        /// </summary>
        public static int finishedLoading = 0; // meaning it has not finished
        public static float amountLoaded = 0.0f; // range is 0.0 to 1.0


        public static bool HACK_OptionsScreen_CameFromPlayLevelWindow = false;
        public static bool HACK_IsDuringAGameplaySession = false;

        public static bool isInTrialMode = true;

        public static bool haveClearedAtLeastOnce = false;



        public static void InitialiseAndLoadLogoScreen(GraphicsDevice graphicsdevice, ContentManager contentmanager, SpriteBatch spritebatch)
        {
            // it is the first screen, its initialisation is carried out now before the screen update/drawing
            //  - because the screen needs its own initialisation and screen transition texture for correct running
            Screen.InitialiseGlobals(graphicsdevice, spritebatch, contentmanager);

            Screen.LoadDefaultFontAndButtons("BFFontSmall", "GUISLiderGraphics");


            // need this here to avoid a null pointer
            //  - the game starts without going through the global init
            //    GameWorld loads meshes before ScreenManager (because rendering needs to come last in this case)
            //
            spriteBatch = spritebatch;
            graphicsDevice = graphicsdevice;
            contentManager = contentmanager;

            // Sized and formatted like the back buffer so ResolveBackBuffer can copy a full frame
            // into it.
            TransitionTexture = new ResolveTexture2D(graphicsDevice, graphicsDevice.PresentationParameters.BackBufferWidth, graphicsDevice.PresentationParameters.BackBufferHeight, 1, graphicsDevice.PresentationParameters.BackBufferFormat);
            BlendTransitionsAndLogos = contentmanager.Load<Effect>("SpriteBatchBlendPixelShader"); 
    
            // add the logo screen
            GameScreens.Add(ScreenNames.InitialLoadStartScreen, new InitialLoadStartScreen()); // logo screen

            // The logo screen is made current directly, with no transition, as there is no earlier
            // screen to blend from.
            SetInitialScreenTo_InitialLoadStartScreen();
        }

        public static void LoadMainComponents()
        {
            // Each name may be added only once; calling this twice throws on the duplicate key.
            GameScreens.Add(ScreenNames.MenuScreen, new MenuScreen());
            GameScreens.Add(ScreenNames.TitleScreen, new TitleScreen());
            GameScreens.Add(ScreenNames.OptionsScreen, new OptionsScreen());
            GameScreens.Add(ScreenNames.HowToPlayScreen, new HowToPlayScreen());
            GameScreens.Add(ScreenNames.EndCreditsScreen, new CreditsScreen());

            GameScreens.Add(ScreenNames.PlayLevelScreen, new PlayLevelScreen());

            GameScreens.Add(ScreenNames.ConfirmScreen, new ConfirmScreen());

            GameScreens.Add(ScreenNames.IntroScreen, new IntroScreen());

            GameScreens.Add(ScreenNames.PlayLevelOptionsScreen, new PlayLevelOptionsScreen());


            GameScreens.Add(ScreenNames.ConfirmExitToMainMenuScreen, new ConfirmExitToMainMenuScreen());

            GameScreens.Add(ScreenNames.CharacterProfileScreen, new CharacterProfileScreen());

            GameScreens.Add(ScreenNames.EndingStoryScreen, new EndingStoryScreen());


			GameScreens.Add(ScreenNames.PrimingScreen1, new PrimingScreen());

            GameScreens.Add(ScreenNames.BuySplashScreen, new BuySplashScreen());

            // Setting the transition durations now involves setting both transition in and transition out
            // all of them currently needs to have the same transition duration as all of this was written
            // with this in mind
            int overall_game_screens_transition_duration = 25;
            // Transition in and out use the same 25 frames, and the blending assumes the two are
            // equal.
            int overall_game_in_and_out_duration = overall_game_screens_transition_duration;
            GameScreens[ScreenNames.MenuScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.TitleScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.OptionsScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.HowToPlayScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.PlayLevelScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.EndCreditsScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.ConfirmScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.IntroScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.PlayLevelOptionsScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.ConfirmExitToMainMenuScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.CharacterProfileScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.EndingStoryScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GameScreens[ScreenNames.PrimingScreen1].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);
            GameScreens[ScreenNames.BuySplashScreen].SetNumberOfTransitionFrames(overall_game_screens_transition_duration, overall_game_in_and_out_duration);

            GUIMenuSlider.LoadWidgetGraphics(contentManager);
        }      

        public static Screen GetScreen(ScreenNames screen_name)   // TitleScreen etc
        {
            return GameScreens[screen_name];
        }

        public static void StartGame(PlayerIndex joypad_port_index)
        {
            PlayLevelScreen pls = GetScreen(ScreenNames.PlayLevelScreen) as PlayLevelScreen;

            if (pls == null) return;

            pls.PressedStartFromTitleScreen(joypad_port_index);
        }

        public static void EndGame()
        {
            Game1.globalGame.Exit();
        }


          
        /// <summary>
        /// Keeps each screen's own transition lengths.
        /// </summary>
        public static bool RequestScreenChange(ScreenNames screenName)
        {
            return RequestScreenChange(screenName, -1); // -1 == don't set trans. times
        }

        public static bool RequestScreenChange(ScreenNames screenName, int transitionFrames)
        {
            // If the screen requested is the same as the current screen, don't do anything
            if (screenName == currentGameScreensName || screenName == ScreenNames.NoScreenSetYet)
                return false;

            // The change is only recorded here and applied at the start of the next Update, so a
            // later request in the same frame replaces this one.
            impendingScreenChange = true;

            NextGameScreenName = screenName;
            // Throws if the name was never added to GameScreens.
            NextGameScreen = GameScreens[screenName];


            if (transitionFrames >= 0)
            {
                NextGameScreen.SetNumberOfTransitionInFrames(transitionFrames);
                // Needs a current screen; calling with a frame count before any screen is set
                // fails on null.
                CurrentGameScreen.SetNumberOfTransitionOutFrames(transitionFrames);
            }
                

            return true;
        }

        private static void ChangeScreen(GameTime gameTime)
        {
            // set the new screen
            LastOrLowerGameScreen = CurrentGameScreen;
            // The outgoing screen becomes the lower screen, so it keeps updating and drawing
            // underneath during the fade.
            LastOrLowerGameScreensName = currentGameScreensName;

            if (CurrentGameScreen != null)
                CurrentGameScreen.OnScreenChangeLosingFocus(gameTime);


            currentGameScreensName = NextGameScreenName;
            CurrentGameScreen = NextGameScreen;


            // Enter runs after the old screen loses focus, so it sees the outgoing screen already
            // stored as the lower screen.
            CurrentGameScreen.OnScreenChangeEnter(gameTime);
      
            // NextGameScreenName is set elsewhere by RequestScreenChange
            NextGameScreenName = ScreenNames.NoScreenSetYet;
            NextGameScreen = null;

            // We've made the change, since the Timer is expired
            impendingScreenChange = false;
        }

        private static void SetInitialScreenTo_InitialLoadStartScreen()
        {
            ScreenNames screenname = ScreenNames.InitialLoadStartScreen;

            currentGameScreensName = screenname;
            CurrentGameScreen = GetScreen(screenname);
        }

        internal static void RemoveLowerScreen()
        {
            LastOrLowerGameScreen = null;
            LastOrLowerGameScreensName = ScreenNames.NoScreenSetYet;
        }

        public static bool DoNotUpdate()
        {
            bool guide_active = GuideHelpers.GuideIsVisible();
            bool freeze = false;

            if (guide_active)
            {
                OrganonInput.Hack_BlankAllUIInput_ShouldSortOutControlFocusInstead();
                // Only gameplay is frozen while the guide is open; menus still update, with their
                // input blanked.
                freeze = (currentGameScreensName == ScreenNames.PlayLevelScreen); // don't update, otherwise can cause exceptions
            }

            return freeze;
        }

        public static void Update(GameTime gameTime)
        {
            if (DoNotUpdate()) return;

            // Change screens if it's time
            if (impendingScreenChange)
                ChangeScreen(gameTime);

            // The lower screen is updated first so the current screen acts on the newer state.
            if (LastOrLowerGameScreen != null)
                LastOrLowerGameScreen.UpdateScreen(gameTime);

            if (CurrentGameScreen != null)
                CurrentGameScreen.UpdateScreen(gameTime);

        }
        public static void Draw(GameTime gameTime)
        {
            // We have no screens, so just return
            if (CurrentGameScreen == null)
                return;

            // Are we in the middle of a transition?
            bool transitioning = false;

            // is there a previous screen, eg. we don't have a 'null' background to deal with?
            if (LastOrLowerGameScreen != null)
            {
                // Draw the screen
                LastOrLowerGameScreen.DrawScreen(gameTime);

                // if it's in transition, it will need to be blended in soon
                if (LastOrLowerGameScreen.IsTransitioning)
                {
                    // Captures the lower screen before the current screen draws over it, so the
                    // blend has both images.
                    ResolveScreenToTransitionBuffer();

                    transitioning = true;
                }                
            }

            CurrentGameScreen.DrawScreen(gameTime);

            if (CurrentGameScreen.IsTransitioning)
                transitioning = true;

            if (transitioning)
                BlendTransitionBuffer2();
        }



        public static void ClearScreen()
        {
            
            graphicsDevice.Clear(Color.Black);
        }

        public static void DrawTitleCubes()
        {
            if (currentGameScreensName != ScreenNames.TitleScreen && currentGameScreensName != ScreenNames.MenuScreen)
                return;

                  graphicsDevice.Clear(Color.Black);
        }

        public static bool IsCurrentScreen(ScreenNames scrName)
        {
            return (currentGameScreensName == scrName);
        }
        public static bool HasScreenChangeBeenRequested
        {
            get { return impendingScreenChange; }
        }

        public static bool IsTransitioningBetweenScreensHack
        {
            get 
            {
                // True whenever a lower screen exists, even after the fade has finished, until
                // RemoveLowerScreen is called.
                if (CurrentGameScreen == null)
                    return false;

                if (LastOrLowerGameScreen == null)
                    return false;

                return true;
            }
        }
			#region Screen Rendering Helpers

        public static void ResolveScreenToTransitionBuffer()
        {

            graphicsDevice.ResolveBackBuffer(TransitionTexture); // render to screen, so we have the remains of the last frame - done
        }

        public static void BlendTransitionBuffer2()
        {
            if (CurrentGameScreen != null && LastOrLowerGameScreen != null)
            {
                float topScreenWeight     = 0.0f;  // weight of the top screen during blending
                float bottomScreenWeight  = 0.0f;

                // Weights follow each screen's state: the lower screen fades from 1 down as it
                // goes out, the top screen rises from 0 as it comes in.
                if (LastOrLowerGameScreen.TransitionState == ScreenTransitionState.ScreenNotActive)
                {
                    bottomScreenWeight = 0.0f; 
                }
                else if (LastOrLowerGameScreen.TransitionState == ScreenTransitionState.Arrived)
                {
                    bottomScreenWeight = 1.0f;   
                } 
                else if (LastOrLowerGameScreen.TransitionState == ScreenTransitionState.GoingIn)
                {
                
                }
                else if (LastOrLowerGameScreen.TransitionState == ScreenTransitionState.GoingOut)
                {
                    bottomScreenWeight = 1.0f - LastOrLowerGameScreen.TransitionPercentage;          
                }

                // 0.0f is the default
                if (CurrentGameScreen.TransitionState == ScreenTransitionState.ScreenNotActive)
                {
                    topScreenWeight = 0.0f; 
                }
                else if (CurrentGameScreen.TransitionState == ScreenTransitionState.Arrived)
                {
                    topScreenWeight = 1.0f;
                }
                else if (CurrentGameScreen.TransitionState == ScreenTransitionState.GoingIn)
                {
                    topScreenWeight = CurrentGameScreen.TransitionPercentage;
                }
                else if (CurrentGameScreen.TransitionState == ScreenTransitionState.GoingOut)
                {
                    
                }

                // Only the bottom weight reaches the shader, as its share of the summed weights.
                BlendTransitionBuffer(topScreenWeight, bottomScreenWeight);
            }
  
        }

        // we need this as two screens need to blended when the top one fades out/in to the background
        // this utilises the spare back buffer
        public static void BlendTransitionBuffer(float topScreenWeight, float bottomScreenWeight)
        {
            // blending an alpha screen with a non alpha, (ensuring non alpha screen is indeed non alpha first !)
            float sumOfWeights = topScreenWeight + bottomScreenWeight;
            // If both weights are zero the sum is zero and the division gives NaN.
            float top = topScreenWeight / sumOfWeights;
            // Example: top 0.25 and bottom 0.75 give a source alpha of 0.75.
            float bottom = bottomScreenWeight / sumOfWeights;
            




            float transColour = 1.0f;
            float transAlpha = 1.0f;


            BlendTransitionsAndLogos.CurrentTechnique = BlendTransitionsAndLogos.Techniques["BlendRenderTarget"];

           // pass these values to the shader using alpha/colours i think just two floats effectively
            BlendTransitionsAndLogos.Parameters["TransitionModulateColour"].SetValue(transColour);
            BlendTransitionsAndLogos.Parameters["TransitionModulateAlpha"].SetValue(transAlpha);
            BlendTransitionsAndLogos.Parameters["TransitionSourceAlpha"].SetValue(bottom);
            

            // gfx candy
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);

            BlendTransitionsAndLogos.Begin(SaveStateMode.None);
            BlendTransitionsAndLogos.CurrentTechnique.Passes[0].Begin();

            // Draw at the default render target
            spriteBatch.Draw(TransitionTexture, new Rectangle(0, 0, 1280, 720), Color.White);

            spriteBatch.End();

            // we can end these here
            BlendTransitionsAndLogos.CurrentTechnique.Passes[0].End();
            BlendTransitionsAndLogos.End();

        }


			#endregion



        // checks if the player is in trial mode and changes variable accordingly,
        //  use at when the game starts, periodically afterwards, or when the window is patched up
        internal static void CheckForTrialMode()
        {
            // if true, it's the trial, else==full version
            isInTrialMode = Guide.IsTrialMode;
        }

        // also do this check before the buy splash screen appears
        // need to check this periodically throughout the game
        internal static void RemoveBuyOptionIfItHasAlreadyBeenBought()
        {
            // Trial state comes from isInTrialMode, so CheckForTrialMode should run first.
            MenuScreen ms = ScreenManager.GetScreen(ScreenNames.MenuScreen) as MenuScreen;
            
            if (ms != null)
            {
                if (!ScreenManager.isInTrialMode)
                    ms.RemoveBuyOption();
            }
        }


        // removes the buy option regardless of trial mode
        internal static void Debug_RemoveBuyOption()
        {
            MenuScreen ms = ScreenManager.GetScreen(ScreenNames.MenuScreen) as MenuScreen;

            if (ms != null)
            {
                ms.RemoveBuyOption();
            }
        }

        internal static void SetMainMenuToFirstItemIfItIsThere()
        {
            MenuScreen ms = ScreenManager.GetScreen(ScreenNames.MenuScreen) as MenuScreen;
            
            if (ms != null)
            {
                ms.SetMenuToFirstItemIfPossible();
            }
        }

        internal static void UpdateScreensControllerSettings()
        {
        }
    }
}
