using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SkinningSample.GameWorld;

namespace SkinningSample.FrontEnd
{
	/// <summary>
	/// Shows the options menu: music volume, FX volume, rumble and credits.
	/// </summary>
	class OptionsScreen : Screen
	{
		OptionsGUI gui;


		public OptionsScreen()
			: base()
		{

            gui = new OptionsGUI(Game1.globalGame);


			//The graphics need to be loaded and positioning etc, we need to do that.
			gui.LoadContent(Screen.spriteBatch);
			this.HookUpMenuItems();
		}


		public override void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState)
		{
            // Blanks UI input until the screen has fully arrived, so a press from the previous
            // screen does not pick an option.
            Screen.Hack_BlankAllUIInput_IfWeHaveNotArrived(transitionState);


            gui.UpdateFromMultipleJoypads(this.HasControlFocus);
		}


		private void HookUpMenuItems()
		{
			//cancel backs out of the options
			this.gui.menu.HookUpMenuItemCancel("Volume", new MenuItemEventHandler(this.BackToMainMenu));
			this.gui.menu.HookUpMenuItemCancel("SoundEffects", new MenuItemEventHandler(this.BackToMainMenu));
			this.gui.menu.HookUpMenuItemCancel("Rumble", new MenuItemEventHandler(this.BackToMainMenu));
            this.gui.menu.HookUpMenuItemCancel("Credits", new MenuItemEventHandler(this.BackToMainMenu));
            this.gui.menu.HookUpMenuItemAccept("Credits", new MenuItemEventHandler(this.HaveChosenCredits));


			
			this.gui.menu.HookUpSliderHasChange("Volume", new MenuItemEventHandler(MusicVolumeSliderHasMoved));
			this.gui.menu.HookUpSliderHasChange("SoundEffects", new MenuItemEventHandler(SFXVolumeSliderHasMoved));
			this.gui.menu.HookUpSliderHasChange("Rumble", new MenuItemEventHandler(RumbleSettingHasChanged));
		}


        private void HaveChosenCredits(object o, EventArgs ea)
        {
            AudioManager.PlayMenuAcceptSound();
            ScreenManager.RequestScreenChange(ScreenNames.EndCreditsScreen);
        }


		private void MusicVolumeSliderHasMoved(object o, EventArgs ea)
		{
			float musicVol = this.GetMusicVolume();

			World.UI_SetMusicVolume(musicVol);

			AudioManager.SetMusicVolume(musicVol);
		}


		private void SFXVolumeSliderHasMoved(object o, EventArgs ea)
		{
			float sfxVol = this.GetSFXVolume();

			World.UI_SetSFXVolume(sfxVol);

			AudioManager.SetSFXVolume(sfxVol);
		}


		private void RumbleSettingHasChanged(object o, EventArgs ea)
		{
			bool canRumble = this.GetRumbleIsAllowed();

			World.UI_SetCanRumble(canRumble);
		}


		private void BackToMainMenu(object o, MenuItemEventArgs ea)
		{
			//Here, chanelling back to the main menu from the Options Menu.
			AudioManager.PlayMenuCancelSound();
			ScreenManager.RequestScreenChange(ScreenNames.MenuScreen);
		}




		

		public override void OnScreenChangeEnterDerived(GameTime gameTime)
		{
			//Make sure Players 1/2 controls are inactive, and the Global one actives.
			OrganonInput.SetActiveProfileIndexStateToInactive();


			int framesTillFullView = this.NumberOfTransitionInFrames;
			gui.StartTransitionIn(framesTillFullView);

			float angBlur = MathHelper.ToRadians(20.0f);

			// Sliders are loaded from the saved world settings each time the screen is entered, so
			// they show current values, not what was left last time.
			this.InitSliders();
		}


		private void InitSliders()
		{
			this.SetSFXVolume(World.UI_GetSFXVolume());
			this.SetMusicVolume(World.UI_GetMusicVolume());
			this.SetRumbleIsAllowed(World.UI_GetCanRumble());
		}

		public override void OnScreenChangeExitDerived(GameTime gameTime)
		{

		}


		public override void TransitionOutBeginning(GameTime gameTime)
		{
			int framesTillFullHide = this.NumberOfTransitionOutFrames;
			gui.StartTransitionOut(framesTillFullHide);
		}


		public override void DrawScreen(GameTime gameTime)
		{
			ClearScreen_ToBlack();
									
			Viewport vp = Screen.graphicsDevice.Viewport;
			int screenWidth = vp.Width;
			int screenHeight = Screen.graphicsDevice.Viewport.Height;

			this.DrawScreenInfo_ConfirmAndBack(false, true);

			gui.Draw();
		}






		/// <summary>
		/// Gets the Volume slider menu and gets the value in a sensible way.
		/// returns range from 0.0 to 1.0 (percentage)
		/// </summary>
		/// <returns></returns>
		public float GetSFXVolume()
		{
			//Get the sound effects volume slider
			float value = 1.0f;

			GUIMenuSlider slider = gui.menu.GetSlider("SoundEffects");
			if(null != slider)
			{
				// Each getter returns its default (full volume, rumble on) when the named slider
				// is missing.
				value = slider.GetNumericGraphicalSliderValue();
			}
			return value;
		}
		public float GetMusicVolume()
		{
			//Get the music volume slider
			float value = 1.0f;

			GUIMenuSlider slider = gui.menu.GetSlider("Volume");
			if (null != slider)
			{
				value = slider.GetNumericGraphicalSliderValue();
			}
			return value;
		}
		public bool GetRumbleIsAllowed()
		{
			bool allowRumble = true;
			GUIMenuSlider slider = gui.menu.GetSlider("Rumble");
			if(null != slider)
			{
				// The Rumble slider's strings are {"On","Off"}, so index 0 means rumble is
				// allowed.
				allowRumble = (0 == slider.GetNumericSliderValue()); 
			}

			return allowRumble;
		}


		public void SetSFXVolume(float vol)
		{
			GUIMenuSlider slider = gui.menu.GetSlider("SoundEffects");
			if (null != slider)
			{
				slider.SetNumericGraphicalSliderValue(vol);
			}
		}
		public void SetMusicVolume(float vol)
		{
			GUIMenuSlider slider = gui.menu.GetSlider("Volume");
			if (null != slider)
			{
				slider.SetNumericGraphicalSliderValue(vol);
			}
		}
		public void SetRumbleIsAllowed(bool allowRum)
		{
			GUIMenuSlider slider = gui.menu.GetSlider("Rumble");
			if (null != slider)
			{
                // Same mapping as GetRumbleIsAllowed: 0 is On, 1 is Off.
                int v = allowRum ? 0 : 1;
				slider.Hack_SetSliderCurrentValue(v);
			}
		}
		


	}




	/// <summary>
	/// Just contains the menu with the two volume sliders, the rumble setting
	/// and the credits item.
	/// </summary>
	class OptionsGUI : GUI
	{
		//general menu
		internal GUIMenu menu;


		//ONLY THIS GUI USES THESE FUNCTIONS
		internal OptionsGUI(Game game)
			: base(game)
		{
			//left/right position, top/bottom position, spacing.
			this.menu = new GUIMenu(100.0f, 220, 23.0f);
			this.AddItem(this.menu);

			// Item keys here must match the names used in HookUpMenuItems and the slider getters
			// and setters.
			this.menu.AddMenuSliderWithGraphicalSegments("Volume", "Music Volume", 10, 10, 450);
			this.menu.AddMenuSliderWithGraphicalSegments("SoundEffects", "FX Volume", 10, 10, 450);
			this.menu.AddMenuSliderWithStringValues("Rumble", "Rumble", 500, new string[] { "On", "Off" });
            this.menu.AddMenuTextItem("Credits", "Credits", null);
			

			//only menu needs focus.
			this.SetFocus(this.menu);
			InitialiseReadyForDisplay();

		}

		protected override void LoadContentDerived()
		{
			this.menu.LoadContent(this.contentManager);

			int lS = this.defaultFont.LineSpacing;
			this.ChangeMenuPosition();
		}

		

		//move menu position if likes
		public void ChangeMenuPosition()
		{
			int lS = this.defaultFont.LineSpacing;

			float sXPos = 100;
			float dTItoFS = -0.4f * 1000;
			float rTItoFS = 0.1f;
			float rTOtoFS = 0.3f;
			this.menu.SetTransitions(lS, dTItoFS, sXPos, rTItoFS, rTOtoFS);
		}

		public void Hack_ChangeMenuPosition()
		{
			int lS = this.defaultFont.LineSpacing;
			this.menu.ResizeAndPosition(lS, 1.5f, Vector2.Zero);
		}




		#region --- drawing --- 
		//the drawing is very simple, as we don't do anything special
		//we let the menu do it's thing
		protected override void DrawDerived()
		{
			//anything that needs to be drawn, does not go into the menu, but it will overlap it
			//for example, a logo, any sprites, etc.
		}
		#endregion




		#region --- events ---
		//this is an event source and this is how it can determine the state
		//of its buttons to generate the events based on its state.
		void ActivateTransitIn(object sender, EventArgs arg)
		{
			this.StartTransitionIn(40);
		}

		void ActivateTransitOut(object sender, EventArgs arg)
		{
			StartTransitionOut(40);
		}
		#endregion

	}
}
