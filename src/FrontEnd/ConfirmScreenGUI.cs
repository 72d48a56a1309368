/*
 * Shows a confirmation menu with a single No/Yes slider. Each transition in resets the slider to
 * No, and callers read the choice through IsYesCurrentlySelected.
 */
using Microsoft.Xna.Framework;

namespace SkinningSample.FrontEnd
{
	internal class ConfirmScreenGUI : GUI
	{
		internal GUIMenu menu;
		
		internal ConfirmScreenGUI(Game game) : base(game)
		{
			menu = new GUIMenu(100.0f, 220.0f, 23.0f);
			AddItem(menu);
			menu.AddMenuSliderWithStringValues("AreYouSure", "Are you sure", 500, new [] {"No", "Yes"});
			
			SetFocus(menu);
			InitialiseReadyForDisplay();
		}
		
		
		protected override void LoadContentDerived()
		{
			menu.LoadContent(this.contentManager);
			// This runs after the base class has loaded defaultFont, which ChangeMenuPosition
			// reads for line spacing.
			ChangeMenuPosition();
		}
		
		#region TransitionInTransitionOutStuff
		
		internal override void StartTransitionIn(int numFrames)
		{
			GUIMenuSlider slider = menu.GetSlider("AreYouSure");
			if(slider != null)
			{
				// Index 0 is "No", so every showing of the screen starts on No.
				slider.Hack_SetSliderCurrentValue(0);
			}
			base.StartTransitionIn(numFrames);
		}
		#endregion
		
		
		public bool IsYesCurrentlySelected()
		{
			GUIMenuSlider slider = menu.GetSlider("AreYouSure");
			if(slider != null)
			{
				// Value 1 is the index of "Yes" in the slider values; a missing slider counts as
				// No.
				return 1 == slider.GetNumericSliderValue();
			}
			return false;
		}
				
		
		public void ChangeMenuPosition()
		{
			int lineSpace = defaultFont.LineSpacing;
			float xPos = 100.0f;
			float yPos = -200.0f;
			float transitionNumOfFramesIn = 0.1f;
			float transitionNumOfFramesOut = 0.3f;
			menu.SetTransitions(lineSpace, yPos, xPos, transitionNumOfFramesIn, transitionNumOfFramesOut);
		}
	}
}
