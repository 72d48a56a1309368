/*
 * Plays one of two intro videos full screen and returns to the title screen when it ends or the
 * user presses accept or cancel. Each entry flips videoIndex before choosing, so visits alternate:
 * the first plays StoryIntro, the second GameLevels, and so on. DrawScreen pulls frames from the
 * VideoPlayer only after the first eight draws of a visit and clears to black until then. The
 * player is stopped on exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

using SkinningSample.Gamer;
using SkinningSample.GameWorld;

namespace SkinningSample.FrontEnd
{
    class IntroScreen : Screen
    {
   
        Video video_GameLevels = null; 
        Video video_StroryIntro = null; 
        Video currentVideo;
        int videoIndex;
        VideoPlayer player;
        Texture2D videoTexture;
        int video_Frame;

        public IntroScreen() : base()
        {
            // Both videos are loaded once; the null check skips reloading if LoadVideos runs
            // again.
            LoadVideos();

            currentVideo = null;
            videoIndex = 0;

            player = new VideoPlayer();
            player.Volume = 0.4f;
            video_Frame = 0;
            videoTexture = null;


        }
        void LoadVideos()
        {
            if(video_GameLevels == null)
            {
            video_GameLevels = contentManager.Load<Video>("GameLevels");
            video_StroryIntro = contentManager.Load<Video>("StoryIntro");
            }
        }
        void BackToTitleScreen()
        {
            ScreenManager.RequestScreenChange(  ScreenNames.TitleScreen );
        }
        void GoToCharacterProfileScreen()
        {
            ScreenManager.RequestScreenChange( ScreenNames.CharacterProfileScreen );
        }


        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            // Reset on each visit so the frame delay restarts and the last frame of the previous
            // video is not drawn.
            video_Frame = 0;
            videoTexture = null;

            if( videoIndex == 0)
            {
                videoIndex = 1;
            }
            else
            {
                videoIndex = 0;
            }

            if( player.State != MediaState.Stopped)
            {
                player.Stop();
            }

            if( videoIndex == 0)
            {
                currentVideo = video_GameLevels;
            }
            else
            {
                currentVideo = video_StroryIntro;
            }

            player.Play(currentVideo);
        }
        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
            player.Stop();
        }

        public override void TransitionOutBeginning(GameTime gameTime)
        {
        }

        public override void UpdateScreen_NotIncludingTransitions(GameTime gameTime)
        {
            // if the user pressed a cancel or confirm button
            // then it exits out of the intro screen and 
            // goes back to the title screen.
            if (OrganonInput.AnyJoypad.uiInfo.CancelPressed ||
                OrganonInput.AnyJoypad.uiInfo.AcceptPressed)
            {
                BackToTitleScreen();
                return;
            }


            // The player reports Stopped once the video has played to its end, which sends the
            // user back just as a button press does.
            if( player.State == MediaState.Stopped)
            {
                BackToTitleScreen();
                return;
            }

        }

        public override void DrawScreen(GameTime gameTime)
        {          
            Color drawColour = new Color(1,1,1, TransitionAlpha);
         
            GetVideoFrame();

            if( videoTexture != null)
            {

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            // The frame is stretched to a fixed 1280 by 720 rectangle, whatever the video's own
            // size.
            spriteBatch.Draw(videoTexture, new Rectangle(0,0,1280,720), drawColour );

            spriteBatch.End();

            }
            else
            {
              graphicsDevice.Clear(Color.Black);
            }
        }

        void GetVideoFrame()
        {
            if( player.State != MediaState.Stopped)
            {
                // Frames are fetched only once video_Frame reaches 8, that is from the ninth draw
                // of a visit. The counter counts draws, not video frames, and stops advancing once
                // the player is stopped, while the last fetched texture stays in use.
                if( video_Frame >= 3+5)
                {
                    videoTexture = player.GetTexture();
                }
                video_Frame++;
            }      
        }
    }
}
