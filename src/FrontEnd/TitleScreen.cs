/*
 * Title screen shown behind the main menu. It draws the logo and a press-to-start prompt through
 * the screen manager's blend effect, fades them in along timed curves and pulses them with
 * ping-pong CycleFloats. Each update advances a fixed-step seconds counter and a frame counter.
 * These counters decide when the spoken title sound plays, when the glow cycles start, when the
 * screen idles over to another screen after eight seconds and when the accept button is honoured.
 * OnScreenChangeEnterDerived resets that timing state, so each visit replays the same fade-in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using EddsXNAPatternsV2;

namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// This screen is the background to the main menu.
    /// </summary>
    class TitleScreen : Screen
    {
        //----------------------------------------------------------
        // Data

        Texture2D qualalinLogo;
        Texture2D PressAToStart;

        // Glowing text (press start button)
        CycleFloat glowingPressStart;
        // Glowing text (Qualalin logo)
        CycleFloat glowingQualalinLogo;
        CycleFloat glowingQualalinLogo2;

        // Fade-in animation
        Curve fadeCurvePressStart;
        Curve fadeCurveQualalinLogo;
        Curve brightenCurveQualalinLogo;
        /// <summary>
        /// Advanced by a fixed 0.016666668 s (one sixtieth) per update instead of reading GameTime,
        /// so the curve timings assume 60 updates per second.
        /// </summary>
        float numberOfSecondsTheScreenHasBeenActive;

        /// <summary>
        /// Reset to 0 on entry and incremented at the end of every update, including while going
        /// out.
        /// </summary>
        int frameCounterTitleScreen;

        /// <summary>
        /// Alternates between 0 and 1 on each idle timeout. Entry does not reset it, so the
        /// alternation carries over between visits.
        /// </summary>
        int toggleIntro;

        bool haveRequestedMenuScreenButIsWaitingOntheSaveCapability;
        bool haveExecutedRequestForMenuScreen;
        
        

        //----------------------------------------------------------
        // Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public TitleScreen()
        {
            this.qualalinLogo = contentManager.Load<Texture2D>("BurningFistTitle");
            this.PressAToStart = contentManager.Load<Texture2D>("PressAToStart");

            this.numberOfSecondsTheScreenHasBeenActive = 0.0f;
            this.frameCounterTitleScreen = 0;
            this.toggleIntro = 0;

            // The prompt's range of -0.5 to 1.5 is clamped to 0 to 1 when drawn. The logo's range
            // of 1.0 to 1.2 multiplies its fade alpha.
            this.glowingPressStart = new CycleFloat(-0.5f, 1.5f, 0.04f, LoopType.PingPong);
            this.glowingQualalinLogo = new CycleFloat(1.0f, 1.2f, 0.0035f, LoopType.PingPong);
            this.glowingQualalinLogo2 = new CycleFloat(0.0f, 1.0f, 0.01f, LoopType.PingPong);

            this.InitialiseFadeInCurves();

            this.haveRequestedMenuScreenButIsWaitingOntheSaveCapability = false;
            this.haveExecutedRequestForMenuScreen = false;
        }

        




        //----------------------------------------------------------
        // Curve initialisation

        /// <summary>
        ///  Initialises the fade-in curves.
        /// </summary>
        void InitialiseFadeInCurves()
        {
            // Initialise the fade curves.
            fadeCurvePressStart = new Curve();
            fadeCurveQualalinLogo = new Curve();
            brightenCurveQualalinLogo = new Curve();

            // domination is the 0.7 s rise used by all three curves, and presentationTitle is the
            // extra delay before the prompt starts to appear.
            const float domination = 0.7f;
            const float presentationTitle = 1.5f;
            // The prompt curve stays at 0 until 1.5 s, reaches 1 at 2.2 s and has a last key of 1
            // at 3.2 s. PostLoop Constant holds that last value after the end.
            fadeCurvePressStart.Keys.Add(new CurveKey(
                0.0f,
                0.0f));
            fadeCurvePressStart.Keys.Add(new CurveKey(
                presentationTitle,
                0.0f));
            fadeCurvePressStart.Keys.Add(new CurveKey(
                presentationTitle + domination,
                1.0f));
            fadeCurvePressStart.Keys.Add(new CurveKey(
                presentationTitle + domination + 1.0f,
                1.0f));

            fadeCurvePressStart.PostLoop = CurveLoopType.Constant;


            const float soakingSlowly = 1.0f;
            // The logo fade stays at 0 until 1.0 s, reaches 1 at 1.7 s and holds 1 from there.
            fadeCurveQualalinLogo.Keys.Add(new CurveKey(
                0.0f,
                0.0f));
            fadeCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly,
                0.0f));
            fadeCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly + domination,
                1.0f));
            fadeCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly + domination + 1.0f,
                1.0f));

            fadeCurveQualalinLogo.PostLoop = CurveLoopType.Constant;



            // A single flash: the curve rises from 0 at 1.0 s to 1 at 1.7 s, then falls back to 0
            // at 1.0 + 0.7 × 2.5 = 2.75 s and stays there.
            brightenCurveQualalinLogo.Keys.Add(new CurveKey(
                0.0f,
                0.0f));
            brightenCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly,
                0.0f));
            brightenCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly + domination,
                1.0f));
            brightenCurveQualalinLogo.Keys.Add(new CurveKey(
                soakingSlowly + domination * 2.5f,
                0.0f));

            brightenCurveQualalinLogo.PostLoop = CurveLoopType.Constant;
        }




        /// <summary>
        /// Resets the fade-in animation and counters when the screen is entered.
        /// </summary>
        /// <param name="gameTime">Timestamping everything</param>
        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            this.frameCounterTitleScreen = 0;
            // The curves are rebuilt, and both counters and two of the glows are reset, so the
            // fade-in starts from zero on every entry. glowingQualalinLogo2 keeps its phase.
            this.InitialiseFadeInCurves();
            this.numberOfSecondsTheScreenHasBeenActive = 0.0f;
            this.glowingPressStart.ResetToLowerBound();
            this.glowingQualalinLogo.ResetToLowerBound();

            this.haveRequestedMenuScreenButIsWaitingOntheSaveCapability = false;
            this.haveExecutedRequestForMenuScreen = false;

            ScreenManager.HACK_IsDuringAGameplaySession = false;

            AudioManager.StopAnyMusic();
            AudioManager.ContinueMusicHack_LevelMusic_On_ContinueMusic_Off();
        }
        public override void TransitionInEnded(GameTime gameTime)
        {
            ScreenManager.SetMainMenuToFirstItemIfItIsThere();
            

        }

        #region Update and Draw

        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            if (transitionState != ScreenTransitionState.GoingOut)
            {
                // While the screen is going out, time is frozen, so the curve-driven fades hold
                // their current values instead of advancing.
                this.numberOfSecondsTheScreenHasBeenActive += 0.016666668f;
            }

            // The counter starts at 0 and is incremented after this check, so the sound fires once
            // per visit, on the 61st update.
            if (this.frameCounterTitleScreen == 60)
            {
                AudioManager.PlaySound(SoundNames.UISpeech_BurningFist);
            }


            // Keys[2] sits at 2.2 s, where the prompt fade reaches full. The prompt's glow cycle
            // only starts moving after about 132 updates.
            if (this.numberOfSecondsTheScreenHasBeenActive >= fadeCurvePressStart.Keys[2].Position)
            {
                this.glowingPressStart.Update();
            }
            // Keys[3] sits at 2.75 s, so the logo's pulsing starts only after the brighten flash
            // has died away.
            if (this.numberOfSecondsTheScreenHasBeenActive >= brightenCurveQualalinLogo.Keys[3].Position)
            {
                this.glowingQualalinLogo.Update();
            }
            this.glowingQualalinLogo2.Update();


            // 8.0 s is about 480 updates at the fixed step. The idle hand-off only fires while
            // this is still the current screen.
            if ( ScreenManager.IsCurrentScreen(ScreenNames.TitleScreen) &&
                 this.numberOfSecondsTheScreenHasBeenActive >= 8.0f )
            {
                // The first timeout with toggleIntro at 0 goes to CharacterProfileScreen and sets
                // it to 1. The next timeout goes to IntroScreen and wraps it back to 0.
                if (this.toggleIntro == 0)
                {
                    ScreenManager.RequestScreenChange(ScreenNames.CharacterProfileScreen);
                    
                }
                else
                {
                    ScreenManager.RequestScreenChange(ScreenNames.IntroScreen);
                    
                }
                this.toggleIntro++;
                if (this.toggleIntro > 1)
                {
                    this.toggleIntro = 0;
                }
            }
            // The accept button is ignored for the first 121 updates and during transitions; it
            // counts only once the screen has fully arrived.
            if (this.frameCounterTitleScreen > 120 &&
                     OrganonInput.AnyJoypad.uiInfo.AcceptPressed &&
                     transitionState == ScreenTransitionState.Arrived)
            {
                AudioManager.PlayMenuAcceptSound();
                ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
            }

            this.frameCounterTitleScreen++;
        }

        public override void DrawScreen(GameTime gameTime)
        {
            graphicsDevice.Clear(Color.Black);

            {
                // Positions.
                int width;
                int height;

                float halfWidthOnScreen = graphicsDevice.Viewport.Width * 0.5f;
                float halfHeightOnScreen = graphicsDevice.Viewport.Height * 0.5f;


                #region Draw Burning Fist Logo

                // Qualalin logo glow
                {
                    // Dimensions of texture and position on screen.
                    float texScale = 1.0f;
                    width = (int)(qualalinLogo.Width * texScale);
                    height = (int)(qualalinLogo.Height * texScale);
                    float halfWidth = width * 0.5f;
                    float halfHeight = height * 0.5f;
                    // The rectangle is centred on the viewport and then raised 70 px. The further
                    // -20 applied before drawing puts the logo's centre 90 px above the screen
                    // centre.
                    Rectangle posAndSize = new Rectangle(
                            (int)(halfWidthOnScreen - halfWidth),
                            (int)(halfHeightOnScreen - halfHeight) - 70,
                            width, height);


                    // Setup for shader rendering.
                    ScreenManager.BlendTransitionsAndLogos.CurrentTechnique = ScreenManager.BlendTransitionsAndLogos.Techniques["MultiplyAndAddColour"];

                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateBrightness"].SetValue(this.TransitionAlpha);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateAlpha"].SetValue(1.0f);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["AddBrightness"].SetValue(0.0f);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["AddAlpha"].SetValue(0.0f);


                    // Alpha is the glow (1.0 to 1.2) times the fade curve (0 to 1). Once the fade
                    // has reached 1 after 1.7 s, alpha can rise above 1, up to 1.2.
                    float fadeAlphaMultiplier =
                        this.glowingQualalinLogo.currentValue *
                        fadeCurveQualalinLogo.Evaluate(this.numberOfSecondsTheScreenHasBeenActive);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateAlpha"].SetValue(fadeAlphaMultiplier);


                    float fadeBrightenMultiplier =
                        brightenCurveQualalinLogo.Evaluate(this.numberOfSecondsTheScreenHasBeenActive);
                    // Brightness is 1.0 outside the flash and peaks at 1.0 + 1 × 0.3 = 1.3 at 1.7
                    // s.
                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateBrightness"].SetValue(fadeBrightenMultiplier * 0.3f + 1.0f);


                    // Begin Shader Program----------------------------------------

                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
                    ScreenManager.BlendTransitionsAndLogos.Begin(SaveStateMode.None);
                    ScreenManager.BlendTransitionsAndLogos.CurrentTechnique.Passes[0].Begin();


                    int texturesAreTooLargeForOurPicturesSoHere = -20;
                    posAndSize.Y += texturesAreTooLargeForOurPicturesSoHere;

                    spriteBatch.Draw(qualalinLogo,
                                     posAndSize,
                                     Color.White);

                    spriteBatch.End();
                    // The pass and effect end only after the batch has ended, so the logo is
                    // drawn with the shader.
                    ScreenManager.BlendTransitionsAndLogos.CurrentTechnique.Passes[0].End();
                    ScreenManager.BlendTransitionsAndLogos.End();
                    // End Shader Program------------------------------------------
                }

                #endregion
                #region PressAToStart

                {

                    // The prompt is scaled to 90% and centred horizontally. Its top edge sits at a
                    // fixed 493 px regardless of viewport height.
                    float sz = 0.9f;
                    const int y = 493;
                    width = (int)(PressAToStart.Width * sz);
                    height = (int)(PressAToStart.Height * sz);
                    spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);


                    // Clamping the ping-pong range of -0.5 to 1.5 makes part of each cycle sit at
                    // 0 and part at 1. Multiplying by the fade curve keeps the prompt invisible
                    // before 1.5 s.
                    float glowMultiplier =
                         MathHelper.Clamp(this.glowingPressStart.currentValue, 0.0f, 1.0f) *
                         fadeCurvePressStart.Evaluate(this.numberOfSecondsTheScreenHasBeenActive);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateAlpha"].SetValue(glowMultiplier);
                    // Unlike the logo, the prompt's brightness follows TransitionAlpha, so it
                    // darkens along with screen transitions.
                    ScreenManager.BlendTransitionsAndLogos.Parameters["ModulateBrightness"].SetValue(this.TransitionAlpha);

                    ScreenTransitionState currentState = this.TransitionState;

                    ScreenManager.BlendTransitionsAndLogos.Parameters["AddBrightness"].SetValue(0.0f);
                    ScreenManager.BlendTransitionsAndLogos.Parameters["AddAlpha"].SetValue(0.0f);
                    // Same ordering as for the logo: the effect pass brackets spriteBatch.End so
                    // that the sprite draw goes through the shader.
                    ScreenManager.BlendTransitionsAndLogos.Begin(SaveStateMode.None);
                    ScreenManager.BlendTransitionsAndLogos.CurrentTechnique.Passes[0].Begin();

                    spriteBatch.Draw(PressAToStart,
                                        new Rectangle((int)(halfWidthOnScreen - width / 2), y,
                                                      width, height),
                                        Color.White);
                    spriteBatch.End();

                    ScreenManager.BlendTransitionsAndLogos.CurrentTechnique.Passes[0].End();
                    ScreenManager.BlendTransitionsAndLogos.End();
                }

                #endregion

            }
        }


        #endregion
        

        void WaitForDecisionOnStorageDevice()
        {
        }
    }
}
