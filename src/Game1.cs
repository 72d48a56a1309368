using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SkinningSample.FrontEnd;
using SkinningSample.GameWorld;
using SkinningSample.Gamer;
using SkinningSample.HUD;
using SkinningSample.Input;
using SkinningSample.Particles;


namespace SkinningSample
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        

        int hack_FrameCounter; // hack for optimising
        bool hack_Paused; // hack for pausing
        

        public static Game1 globalGame;  // hack for easy access


        

        KeyboardState currentKeyboardState = new KeyboardState();
        GamePadState currentGamePadState = new GamePadState();



        const int InitialiseState_NeedsToLoadInitialScreen = 1;
        const int InitialiseState_NeedsToLoadMainComponents = 2;
        const int InitialiseState_CanUpdate = 3;
        int initialiseState;
        

        
        

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";


            globalGame = this;
            
            
            // us instead of initialize
            initialiseState = InitialiseState_NeedsToLoadInitialScreen;

            // Both frame-rate setters run in a row, so the 5 Hz loading rate is the one in force
            // when the game starts; the play speed must be set again once loading is done.
            SetFramesPerSecondTo_PlaySpeed(); // about 60hz by default

            // 5hz for when we only load a few things per frame internally
            SetFramesPerSecondTo_MinimumForThreadedLoadingRefresh();
            
			
			// The else branch uses 0.7 of each 720p side: 0.7 * 1280 = 896 and 0.7 * 720 = 504,
			// not the 853 x 480 it sets, so the two are not the same scale.
			bool use720p = true;
			if( use720p )
			{
				graphics.PreferredBackBufferWidth = 1280;
				graphics.PreferredBackBufferHeight = 720;
			}
			else
			{
				graphics.PreferredBackBufferWidth = 853; // this is 0.7 * 1280 // 640;
				graphics.PreferredBackBufferHeight = 480; // this is 0.7 * 720 // 480;
			}


            // Shader model 2.0 is the lowest profile the device may offer; on a device below it,
            // device creation fails.
            graphics.MinimumVertexShaderProfile = ShaderProfile.VS_2_0;
            graphics.MinimumPixelShaderProfile = ShaderProfile.PS_2_0;

           hack_FrameCounter = 0;
           hack_Paused = false;

           // REMEMBER THIS !
           Components.Add(new GamerServicesComponent(this));
        }


        


        public void SetFramesPerSecondTo_PlaySpeed()
        {
            // this is a HACK, because now the game is structured as a state machine give it more time per frame !
            // gameplay recordings were at this
            TargetElapsedTime = TimeSpan.FromTicks(166833); // 59.94hz

        }

        public void SetFramesPerSecondTo_MinimumForThreadedLoadingRefresh()
        {
            // 10,000,000 ticks is one second, so dividing by 5 gives 2,000,000 ticks, a 200 ms
            // frame (5 Hz).
            TargetElapsedTime = TimeSpan.FromTicks(10000000 / 5); // lowest to accept chunks of loading stuff
        }





        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The renderer gets the content manager and device here, before the first Update can
            // load the logo screen through Renderer.spriteBatch.
            Renderer.InitialiseForContentLoading( Content, GraphicsDevice);
        }


        #region Load

        void LoadHUDStuff()
        {
            HUDManager.LoadHUDGraphics();
        }




        #endregion




        protected override void Update( GameTime gameTime)
        {
            // The state goes straight from loading the initial screen to CanUpdate, so the
            // NeedsToLoadMainComponents state is never entered here.
            switch( initialiseState )
            {
                case InitialiseState_NeedsToLoadInitialScreen:
                    
                    // We're using an out-of-the-box logo screen now
                    ScreenManager.InitialiseAndLoadLogoScreen( GraphicsDevice,Content, Renderer.spriteBatch );

                    // The logo screen loads only on the first Update; from then on each frame runs
                    // input, rumble and the screen manager.
                    initialiseState = InitialiseState_CanUpdate;
                    break;




                case InitialiseState_CanUpdate:
                    
                    // if showing loading screen, take it away if done loading
                    // otherwise - update the object scene to remove on hit list items
                    // and update the other statemachine
                    
                OrganonInput.Update();
                Joypads.Rumble_UpdateRumbleState();

                ScreenManager.Update(gameTime);
                break;

                    
                    
            }

            // audio manager handled seperately - only when loaded, so the initial
            // update (which allows first screen to use ui confirm accept back to start ogame
            // doesn't catch the first level 'arm', because accept is used to signal choice to
            // play ont his level
            if (ScreenManager.finishedLoading > 0)
            {
                AudioManager.Update();
            }




           

            base.Update( gameTime);
        }


        #region MakingNewGame

        public void StartNewGame( PlayerIndex players_joy_index )
        {
            // The class type is always 1 when a new game starts.
            int iClassType = 1;
            World.Debug_ReStartNewGame(iClassType, players_joy_index);
        }

        public void StartNextLevel()
        {
            // quick hack for level 2
            World.Debug_StartNextLevel( World.LevelEvents.CurrentLevel );
        }
        #endregion

        /// <summary>
        /// This method updates the gameplay part seperatley so title screen isn't hurt
        /// when we only update here.
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateGameplay( GameTime gameTime )
        {
                if( World.PausedWholeGame == false )
                {

                    // giving a chance to clear/ reinit after priming
                        if( World.level_FrameCounterHack > 2 )
                        {
                            GamePlayers.Update_ForUseWithin_GameLevel();
                        }



                    UpdateCamera( gameTime );


                    World.UpdateWorld();

                   

                    HUDManager.Update();


                    ParticleManager.Update();

                    hack_FrameCounter++;
                }
        }

        private void UpdateCamera( GameTime gameTime )
        {
            // The right stick's X axis, scaled by 0.2, slides the background camera; the pad state
            // here is the one stored in the field.
            World.Background.Camera.Slide(currentGamePadState.ThumbSticks.Right.X * 0.2f);
        }


        protected override void Draw( GameTime gameTime )
        {
            ScreenManager.Draw( gameTime );

            base.Draw( gameTime );
        }

        public void DrawGameplay( GameTime gameTime )
        {
            // get current reference, saves passing it all over the place
            GraphicsDevice device = graphics.GraphicsDevice;

            // bone transforms can get used for drawing depth when rendering, so we need
            // to call a separate update of the character blue print (model, bone transform,
            // the stuf unique to an animated character, and not the scene transformation,
            // before we can draw the SM depth info.
            World.IterateCharactersAndDrawShadowMap();

            // The target and depth are cleared after the shadow pass, so the shadow-map drawing
            // does not leave anything in the frame.
            device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1.0f, 0);

            
            // The order sets the layers: background, pickups, HUD under the characters,
            // characters, particles, then HUD over the characters.
            World.DrawBackground();


            World.DrawPickupItems();
            

            // NEW HUD HACK ->
            HUDManager.DrawHUD_ElementsThatGoUnderCharacters();



            World.IterateCharactersAndSendToRenderer_HACKVersion();

            ParticleManager.Draw();


            HUDManager.DrawHUD_ElementsThatGoOverCharacters();
        }

    } // end class
} // end namespace
