using Microsoft.Xna.Framework;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using SkinningSample.GameWorld;
using SkinningSample.HUD;
using SkinningSample.Particles;

namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Black loading screen that loads long-lived assets on a worker thread and hands over to the
    /// intro only when the thread reports completion.
    /// </summary>
    class InitialLoadStartScreen : Screen
    {
        // The idea behind this screen is for a simple load screen while the
        // game content we need requires loading. We do NOT need to put it into a new
        // thread and do any mutiloading. The object of this class is to function
        // as a 'switch off' level before the intro screen gets to render 3D models.
        // We need to prevent the intro screen from drawing models which the content
        // manager has not yet completed loading.


        private bool haveMadeFirstUpdate;
        private long frameCounter;
        /// <summary>
        /// Completion flag shared with the loader thread. It is only touched through Interlocked,
        /// and 99 means done.
        /// </summary>
        int finishedLoadingInitScreen;

        #region Construct/initialise

        public InitialLoadStartScreen()
        {
            haveMadeFirstUpdate = false;
            frameCounter = 0;
            finishedLoadingInitScreen = 0;
        }
        #endregion


        #region Basic Boiler Plate Screen Stuff

        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            // Frame rate is lowered while the loader runs and restored to play speed before
            // leaving.
            Game1.globalGame.SetFramesPerSecondTo_MinimumForThreadedLoadingRefresh();
        }

        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {
            ++frameCounter;

            // The loader thread is started exactly once, on the first update rather than on entry.
            if (!haveMadeFirstUpdate)
            {
                // This statement gets executed only once.
                haveMadeFirstUpdate = true;

                LoadAllLongTermResources();
            }

            // Wait until everything is loaded and 'unlocked'.
            // Only then, switch over to IntroScreen.
            // Perform immediate screen change. We don't want to allow
            // any chance of trying to upload a model to the graphics card
            // while the UI has time out.
            if (ScreenManager.IsCurrentScreen(ScreenNames.InitialLoadStartScreen)
                && HasLoaderThreadFinished())
            {
                // Tidy up some loose ends
                ScreenManager.CheckForTrialMode();
                ScreenManager.RemoveBuyOptionIfItHasAlreadyBeenBought();

                Game1.globalGame.SetFramesPerSecondTo_PlaySpeed();

                // DELAY THE TRANSITION - THE ACTUAL RUN CODE SEEMS TO CRASH!!
                // 
                // we need to give it a couple of frames to draw - that terminates
                // some System.Threading (assumably hardware) code that otherwise
                // blocks the LoadModel code. (It's only then that we can allow
                // the intro screen to render its temp model.
                ScreenManager.RequestScreenChange(ScreenNames.IntroScreen, 15);
            }
        }

        #endregion
        #region LOADING CONTENT STUFF


        private void LoadAllLongTermResources()
        {
            // The thread class is used to decide what things to load at the
            // very start of the game. The main and graphical things all need to be
            // loaded on main.

            Thread lt = null;
            lt = new Thread(myStartingMethod);

            lt.Start();
        }

        /// <summary>
        /// CompareExchange only writes 33 when the value is 44, which this class never stores, so
        /// in practice it is an atomic read of the flag.
        /// </summary>
        bool HasLoaderThreadFinished()
        {
            int val = Interlocked.CompareExchange(ref finishedLoadingInitScreen, 33, 44);
                if (val == 99)
                {
                    return true;
                }
            return false;
        }

        // NOTE: THIS FUNCTION RUNS OUT OF THREAD!!!!!
        void myStartingMethod()
        {
            // Load these on a different CPU core.
            Thread currentThread = Thread.CurrentThread;
            // Affinity value 3 is set on the loader thread so loading runs off the main thread's
            // core.
            int[] processorInts = { 3 	 /* both cores 1 and 2*/};
            currentThread.SetProcessorAffinity(processorInts);


            // The following function needs to be called in advance of loading
            // because it set a variable to say which content manager to use.
            
            ScreenManager.LoadMainComponents();  


            ContentManager contentMan = null;

            contentMan = Game1.globalGame.Content;
            GameServiceContainer gameService = Game1.globalGame.Services;
            GraphicsDevice graphicsDev = Game1.globalGame.GraphicsDevice;

            AudioManager.Initialise();  // This has now been simpified way down.
            //This will load all the common animation models which can be shared across all characters.
            AnimationModelManager.InitialiseForContentLoading(contentMan, graphicsDev);


            HUDManager.InitialiseForContentLoading(contentMan, graphicsDev);
            World.InitialiseForContentLoading(contentMan);

            ParticleManager.LoadParticles(contentMan, graphicsDev, gameService);

          
            // load these here
            HUDManager.LoadHUDGraphics();            

            World.LoadCharacterModelAssets_Main(); // models from file
            Renderer.LoadMiscellaneousModelsAndTextures(); // things like bullet mesh

            // The done flags are set last, after every load call returns, so the main thread never
            // sees completion early. The local flag is set before the ScreenManager one.
            Interlocked.Exchange(ref finishedLoadingInitScreen, 99);

            Interlocked.Exchange(ref ScreenManager.finishedLoading, 99);

        }
        #endregion

        #region Draw

        public override void DrawScreen(GameTime gameTime)
        {

            graphicsDevice.Clear(Color.Black);

            // We want to show some simple text to indicate the screen is loading.

            DrawLoadingSign();
            ScreenManager.haveClearedAtLeastOnce = true;

        }
        #endregion

        void DrawLoadingSign()
        {

            // Draw fancy loading circle?
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Vector2 pos = new Vector2(562, 336);
            // Cycles through 0, 1, 2 every three frames, so the dots change every 3 frames and the
            // pattern repeats every 9.
            int cycle = (int)(frameCounter / 3) % 3;
            if (cycle == 0)
            {
                spriteBatch.DrawString(defaultSpriteFont, "Loading", pos, Color.White);
            }
            else if (cycle == 1)
            {
                spriteBatch.DrawString(defaultSpriteFont, "Loading.", pos, Color.White);
            }
            else if (cycle == 2)
            {
                spriteBatch.DrawString(defaultSpriteFont, "Loading..", pos, Color.White);
            }
                     
               
            spriteBatch.End();
        }

    }
}
