/*
 * Base class for a screen of GUI items. It holds the items in draw order, loads shared content
 * from the game, forwards joypad input to the single focused item and counts frames for
 * transitions in and out. Derived screens hook in through LoadContentDerived, UpdateDerived and
 * DrawDerived. The three UpdateFrom methods differ only in which joypad source they pass to
 * Update. LoadContent must run before anything uses spriteBatch, defaultFont, contentManager or
 * graphicsDevice, which all start null.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.FrontEnd
{
	internal abstract class GUI
	{
		private LinkedList<GUIItem> guiItemsList;
		internal SpriteBatch spriteBatch;
		internal SpriteFont defaultFont;
		internal Game gameApp;
		internal ContentManager contentManager;
		internal GraphicsDevice graphicsDevice;
		protected String defaultStringNameAndPath;
		
		internal GUIItem ItemWithFocus;
		internal GUIItemTransitionState transitionState;
		internal int numberTransitionInFrames;
		internal int numberTransitionOutFrames;
		internal int transitionCounter;
		
		
		internal GUI(Game game)
		{
			this.guiItemsList = new LinkedList<GUIItem>();
			this.spriteBatch = null;
			this.defaultFont = null;
			this.gameApp = game;
			this.contentManager = null;
			this.graphicsDevice = null;
			this.defaultStringNameAndPath = "";
			this.defaultStringNameAndPath = "BFFontSmall";
			
			this.ItemWithFocus = null;
			this.transitionState = GUIItemTransitionState.Arrived;
			this.numberTransitionInFrames = 0;
			this.numberTransitionOutFrames = 0;
			this.transitionCounter = 0;
		}
		
		
		virtual protected void LoadContentDerived() {}
		
		internal void LoadContent(SpriteBatch spritebatch)
		{
			this.contentManager = gameApp.Content;
			this.graphicsDevice = gameApp.GraphicsDevice;
			this.spriteBatch = spritebatch;
			
			// An empty path skips font loading and leaves defaultFont null.
			if(defaultStringNameAndPath.Length > 0)
			{
				this.defaultFont = contentManager.Load<SpriteFont>(defaultStringNameAndPath);
			}
			
			// Runs last, so derived content can rely on the font, content manager and graphics
			// device already being set.
			LoadContentDerived();
		}
		
		
		virtual protected void UpdateDerived() {}
		
		internal void UpdateFromMultipleJoypads(bool hasControlFocus)
		{
			Joypad joypad = OrganonInput.FilterAllJoypadsForUIInput();
			Update(joypad, hasControlFocus);
		}
		
		internal void UpdateFromMultipleJoypads_ThatArePlayingNow_Hack(bool hasControlFocus)
		{
			Joypad joypad = OrganonInput.FilterAllJoypadsForUIInput_ThatArePlayingNow_Hack();
			Update(joypad, hasControlFocus);
		}
		
		internal void UpdateFromActiveProfileJoypad(bool hasControlFocus)
		{
			Joypad joypad = OrganonInput.GetJoypadForActiveProfiles_Bodged();
			Update(joypad, hasControlFocus);
		}
		
		
		internal void Update(Joypad joypad, bool hasControlFocus)
		{
			// Transitions and derived updates advance on every call, even without control focus.
			// Only passing input to the focused item depends on hasControlFocus.
			UpdateTransitionState();
			UpdateDerived();
			if (this.ItemWithFocus != null)
			{
				if (hasControlFocus)
				{
					this.ItemWithFocus.Update(joypad);
				}
			}
		}
		

		virtual protected void DrawDerived() {}
		
		internal void Draw()
		{
			// Derived content is drawn first, then the items in the order they were added.
			DrawDerived();
			
			foreach (GUIItem item in this.guiItemsList)
			{
				item.Draw();
			}
		}

		
		internal void AddItem(GUIItem item)
		{
			// Links the item back to this screen before adding it to the list.
			item.parentGUI = this;
			this.guiItemsList.AddLast(item);
		}
		
		internal void RemoveItem(GUIItem item)
		{
			this.guiItemsList.Remove(item);
		}
				
		internal void RemoveAll()
		{
			this.guiItemsList.Clear();
		}
		
		internal void SetFocus(GUIItem focus)
		{
			// Clears the previous item's flag, so the old and new items don't both report focus.
			if (this.ItemWithFocus != null)
			{
				this.ItemWithFocus.hasFocus = false;
			}
			
			this.ItemWithFocus = focus;
			this.ItemWithFocus.hasFocus = true;
		}
		
#region TransitionInTransitionOutStuff
		internal virtual void InitialiseReadyForDisplay()
		{
		}
		
		internal virtual void StartTransitionIn(int numFrames)
		{
			transitionState = GUIItemTransitionState.GoingIn;
			numberTransitionInFrames = numFrames;
			numberTransitionOutFrames = 0;
			transitionCounter = 0;
		}
		internal virtual void StartTransitionOut(int numFrames)
		{
			transitionState = GUIItemTransitionState.GoingOut;
			numberTransitionInFrames = 0;
			numberTransitionOutFrames = numFrames;
			transitionCounter = 0;
		}
		
		internal float GetTransitionPosition()
		{
			if(transitionState == GUIItemTransitionState.GoingIn)
			{
				// Example: going in over 10 frames with transitionCounter at 4 gives 0.4.
				return (float)transitionCounter/numberTransitionInFrames;
			}
			else if(transitionState == GUIItemTransitionState.GoingOut)
			{
				return (float)transitionCounter/numberTransitionOutFrames;
			}
			else
			{
				// Arrived reports 0, not 1.
				return 0.0f;
			}
		}
		
		internal int GetTransitionCounter()
		{
			return transitionCounter;
		}
		
		private void UpdateTransitionState()
		{
			if(transitionState == GUIItemTransitionState.GoingIn)
			{
				// The counter is incremented before the check. A 10-frame transition therefore
				// passes through 1 to 9, and on the tenth update it returns to 0 and Arrived, so
				// GetTransitionPosition never returns 1.
				transitionCounter++;
				if(transitionCounter >= numberTransitionInFrames)
				{
					transitionCounter = 0;
					transitionState = GUIItemTransitionState.Arrived;
				}
			}
			else if(transitionState == GUIItemTransitionState.GoingOut)
			{
				transitionCounter++;
				if(transitionCounter >= numberTransitionOutFrames)
				{
					transitionCounter = 0;
					transitionState = GUIItemTransitionState.Arrived;
				}
			}
		}
#endregion
   }
}
