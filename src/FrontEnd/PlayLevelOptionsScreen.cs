using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace SkinningSample.FrontEnd
{

    /// <summary>
    /// This screen implements the options screen during game play.
    /// </summary>
    class PlayLevelOptionsScreen : Screen
    {
        /// <summary>
        /// The menu model, built once per screen instance; slider values live here until they are
        /// pushed to GameWorld and AudioManager.
        /// </summary>
        PlayLevelOptionsGUI gui;

        public PlayLevelOptionsScreen()
        {
            // Construction order matters: the GUI must exist and have its content loaded before
            // HookUpMenuItems looks items up by their string keys.
            gui = new PlayLevelOptionsGUI(Game1.globalGame);
            gui.LoadContent(spriteBatch);
            HookUpMenuItems();
        }



        // Note: this Update function is only called when the screen is the current
        // screen of the screen manager!
        public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
        {

            // This will put a variable in screen.cs to false when we are in a transition state.
            // That variable then stops any new commands being issued to the menu GUI.
            Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);


            {
                // Now call the derived shared version of Update_FromActiveProfileJoypad. This
                // is shared between the Menu Screen and PlayLevelOptionsScreen.
                gui.UpdateFromActiveProfileJoypad(HasControlFocus);
            }
        }

        /// <summary>
        /// Item keys must match the ones added in PlayLevelOptionsGUI exactly. Cancel on any item,
        /// including the sliders, returns to play.
        /// </summary>
        private void HookUpMenuItems()
        {

            gui.menu.HookUpMenuItemCancel("ReturnToGame", BackToPlayingGame);

            gui.menu.HookUpMenuItemCancel("Volume", BackToPlayingGame);
            gui.menu.HookUpMenuItemCancel("SoundEffects", BackToPlayingGame);
            gui.menu.HookUpMenuItemCancel("Rumble", BackToPlayingGame);

            gui.menu.HookUpMenuItemCancel("Controls", BackToPlayingGame);
            gui.menu.HookUpMenuItemCancel("ReturnToMainMenu", BackToPlayingGame);

            
            gui.menu.HookUpMenuItemAccept("Controls", HaveChosenControllerSetup);
            gui.menu.HookUpMenuItemAccept("ReturnToGame", BackToPlayingGame);
            gui.menu.HookUpMenuItemAccept("ReturnToMainMenu", HaveChosenExitToMenu);



            // Each slider change is pushed straight to both the world settings and the audio
            // manager, so there is no separate apply step.
            gui.menu.HookUpSliderHasChange("Volume", MusicVolumeSliderHasMoved);
            gui.menu.HookUpSliderHasChange("SoundEffects", SFXVolumeSliderHasMoved);
            gui.menu.HookUpSliderHasChange("Rumble", RumbleSettingHasChanged);
        }

        private void HaveChosenControllerSetup(object o, EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(ScreenNames.HowToPlayScreen);
        }



        private void HaveChosenExitToMenu(object o, EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();

            // This option was presented after they chose to leave
            // the Play Level game. That means they have gone into
            // the option screen DURING play. So the HACK_OptionsScreen_CameFromPlayLevelWindow
            // had been set to true. This false doesn't really need to be there.
            // But I'll leave it in in case I later choose to add more of these 
            // transition screens that work during play.
            ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = false;
            ScreenManager.RequestScreenChange(ScreenNames.ConfirmExitToMainMenuScreen);
        }

        /// <summary>
        /// Mirrors the music slider into the world setting, which InitSliders reads back on the
        /// next entry, and into the live audio volume.
        /// </summary>
        private void MusicVolumeSliderHasMoved(object o, EventArgs ea)
        {
            float newMusicVol = GetMusicVolume();
            GameWorld.World.UI_SetMusicVolume(newMusicVol);
            AudioManager.SetMusicVolume(newMusicVol);
        }

        private void SFXVolumeSliderHasMoved(object o, EventArgs ea)
        {
            float newSFXVol = GetSFXVolume();
            GameWorld.World.UI_SetSFXVolume(newSFXVol);
            AudioManager.SetSFXVolume(newSFXVol);
        }

        /// <summary>
        /// Rumble only goes to the world setting; no audio or pad call is made here.
        /// </summary>
        private void RumbleSettingHasChanged(object o, EventArgs ea)
        {
            bool allowRum = GetRumbleIsAllowed();
            GameWorld.World.UI_SetCanRumble(allowRum);
        }


        private void BackToMainMenu(object o, MenuItemEventArgs ea)
        {
            ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
        }

        /// <summary>
        /// Clearing the flag after requesting the change keeps a later visit to options from
        /// jumping straight back into play.
        /// </summary>
        private void BackToPlayingGame(object o, MenuItemEventArgs ea)
        {
            ScreenManager.RequestScreenChange(ScreenNames.PlayLevelScreen);

            // Very important. This flag says that the screen WILL exit and take us back
            // to the game. It is set FALSE. Why? Suppose instead of leaving the game
            // we select "How To Play" and then afterwards go back into options. If
            // the flag was still on it would jump into the Playing Level screen
            // instead of going to the OptionsMenu screen. When we select any option
            // that does not lead back directly to the play screen the flag will stop
            // getting turned on. By setting the flag here to false we make sure that
            // such an option can never accidentaly by misscued.
            ScreenManager.HACK_OptionsScreen_CameFromPlayLevelWindow = false;
        }

        /// <summary>
        /// Sliders are reloaded from the world on every entry, so any values left in the GUI from
        /// an earlier visit are overwritten.
        /// </summary>
        public override void OnScreenChangeEnterDerived(GameTime gameTime)
        {
            int framesForTransitionIn = NumberOfTransitionInFrames;
            gui.StartTransitionIn(framesForTransitionIn);
            gui.SetMenuPositionToFirstItem();

            float turnAngleForAnimationStart = MathHelper.ToRadians(20f);

            // Stop start problems with the very first set of slide bar images.
            // They seem to contain rubbish in the bitmaps. So the GUI doesn't
            // know where they are positioned.
            InitSliders();
        }

        /// <summary>
        /// SFX, music and rumble are read from GameWorld.World, which keeps these settings between
        /// visits.
        /// </summary>
        private void InitSliders()
        {
            float sfxVol = GameWorld.World.UI_GetSFXVolume();
            SetSFXVolume(sfxVol);
            float musicVol = GameWorld.World.UI_GetMusicVolume();
            SetMusicVolume(musicVol);
            bool rum = GameWorld.World.UI_GetCanRumble();
            SetRumbleIsAllowed(rum);
        }

        public override void OnScreenChangeExitDerived(GameTime gameTime)
        {
            
        }

        /// <summary>
        /// Passes the manager's outgoing frame count to the GUI so the menu slide-out matches the
        /// screen transition length.
        /// </summary>
        public override void TransitionOutBeginning(GameTime gameTime)
        {
            // We're entering a special state where time is frozen
            // which means we can't rely on the normal screen manager mechanism.
            // As this is a one shot event, we need to intercept it.
            int nFramesForTransitOut = NumberOfTransitionOutFrames;
            gui.StartTransitionOut(nFramesForTransitOut);
        }


        public override void DrawScreen(GameTime gameTime)
        {
            graphicsDevice.Clear(Color.Black);

            // These flags tell us whether we want the play beneath the menu to
            // be visible or whether we want to black it out.
            bool drawPlayLevel = true;
            bool drawPlayLevelMenuItems = false;

            Viewport viewport = graphicsDevice.Viewport;
            int viewWidth = viewport.Width;
            int viewHeight = graphicsDevice.Viewport.Height;

            // The flags above ask for the paused play view to be drawn with its own menu items
            // hidden; the options GUI then draws over it.
            DrawScreenInfo_ResumePlay(drawPlayLevel, drawPlayLevelMenuItems);
            gui.Draw();
        }

        // This is used to save and load the SFX slider value from the GUI classes.
        public float GetSFXVolume()
        {
            // Falls back to full volume (1) when the slider key is missing.
            float vol = 1f;
            GUIMenuSlider slideSFX = gui.menu.GetSlider("SoundEffects");
            if (slideSFX!=null)
            {
                vol = slideSFX.GetNumericGraphicalSliderValue();
            }
            return vol;
        }
        // This is used to save and load the Music slider value from the GUI classes.
        public float GetMusicVolume()
        {
            float vol = 1f;
            GUIMenuSlider slideMusic = gui.menu.GetSlider("Volume");
            if (slideMusic!=null)
            {
                vol = slideMusic.GetNumericGraphicalSliderValue();
            }
            return vol;
        }

        public bool GetRumbleIsAllowed()
        {
            bool allowRum = true;
            GUIMenuSlider slideRum = gui.menu.GetSlider("Rumble");
            if (slideRum != null)
            {
                // Rumble is a two-value string slider ("On", "Off") in that order, so index 0
                // means allowed.
                allowRum = (0 == slideRum.GetNumericSliderValue());
            }
            return allowRum;
        }

        public void SetSFXVolume(float vol)
        {
            GUIMenuSlider slideSFX = gui.menu.GetSlider("SoundEffects");
            if (slideSFX != null)
            {
                slideSFX.SetNumericGraphicalSliderValue(vol);
            }
        }
        public void SetMusicVolume(float vol)
        {
            GUIMenuSlider slideMusic = gui.menu.GetSlider("Volume");
            if (slideMusic != null)
            {
                slideMusic.SetNumericGraphicalSliderValue(vol);
            }
        }


        public void SetRumbleIsAllowed(bool allowRum)
        {
            GUIMenuSlider slideRum = gui.menu.GetSlider("Rumble");
            if (slideRum != null)
            {
                // Inverse of GetRumbleIsAllowed: true maps to index 0 ("On"), false to 1 ("Off").
                int val = allowRum ? 0 : 1;
                slideRum.Hack_SetSliderCurrentValue(val);
            }
        }

    }
}
