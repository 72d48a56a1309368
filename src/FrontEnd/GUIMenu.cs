/*
 * Lays menu items out in vertical rows at a fixed line spacing, passes joypad input to the
 * selected item and draws a highlight bar that slides to the selected row. Items are registered by
 * name in both a list and a dictionary and with the parent GUI, and each row's Y comes from the
 * item count when it is added. Update moves the selection and updates only the selected item. Draw
 * animates the bar; while the bar is moving, a change of direction is refused and no further move
 * sound is played until it arrives. LoadContent needs parentGUI to be set, because it builds the
 * bar texture on its graphics device.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SkinningSample.FrontEnd
{
    class GUIMenu : GUIMenuItem
    {
        internal event EventHandler MenuSelectionHasMovedUp;
        internal event EventHandler MenuSelectionHasMovedDown;
        internal event EventHandler MenuSelectionHasBeenAccepted;
        internal event EventHandler MenuSelectionHasBeenCancelled;

        /// <summary>
        /// List order decides row position and navigation order; the dictionary gives lookup by
        /// name for hooking handlers and finding sliders.
        /// </summary>
        internal List<SkinningSample.FrontEnd.GUIMenuItem> menuItems;
        Dictionary<String, SkinningSample.FrontEnd.GUIMenuItem> menuItemsByName;

        /// <summary>
        /// lastMenuItem holds the index before the latest move, so MoveUp and MoveDown can tell
        /// which way the selection last went.
        /// </summary>
        Int32 currentMenuItem, lastMenuItem;
        bool confirmScreenUp;
        Vector2 positionMenuBox; //where does the center of GUIMenu rect start
        float lineSpacing;

        Texture2D menuSelectBar;
        /// <summary>
        /// Pixel Y of the highlight bar, moved toward the selected row a few pixels per Draw rather
        /// than jumping there.
        /// </summary>
        Int32 menuSelectBarPosition;
        /// <summary>
        /// Cleared and set only by Draw; while false, MoveUp and MoveDown refuse to reverse
        /// direction.
        /// </summary>
        bool menuSelectBarFinishedMoving;
        public bool HackDontDrawSelectorBar;

        /// <summary>
        /// Set when a move sound plays and cleared when the bar reaches its row, so a quick run of
        /// moves, or up and down in the same frame, makes only one sound.
        /// </summary>
        bool playMoveUpDownSoundAlready;


        internal GUIMenu(float xx, float yy, float linespacing)
            : base()
        {
            xx = 150;//Minotaur - for some reason this menu is being created with 300 being sent to it, not 150?

            menuItems = new List<GUIMenuItem>();
            menuItemsByName = new Dictionary<String, GUIMenuItem>();

            currentMenuItem = 0;
            lastMenuItem = 0;
            confirmScreenUp = false;

            positionMenuBox = new Vector2(xx, yy); //where does the center of GUIMenu rect start
            lineSpacing = linespacing;

            MenuSelectionHasMovedUp = null;
            MenuSelectionHasMovedDown = null;
            MenuSelectionHasBeenAccepted = null;
            MenuSelectionHasBeenCancelled = null;

            menuSelectBar = null;
            menuSelectBarPosition = (int)yy;
            menuSelectBarFinishedMoving = true;

            HackDontDrawSelectorBar = false;

            playMoveUpDownSoundAlready = false;
        }


        /// <summary>
        /// Down is handled before up, so if both are pressed in one frame the selection can move
        /// down and then back up if the bar rules allow it.
        /// </summary>
        internal override void Update(Joypad joypad)
        {
            if (joypad.uiInfo.DownPressed)
                MoveDown();
            if (joypad.uiInfo.UpPressed)
                MoveUp();

            // Every item is told whether it is selected, but only the selected one gets input, so
            // sliders change only while highlighted.
            for (int i = 0; i < menuItems.Count; ++i)
            {
                menuItems[i].SetIsSelected(i == currentMenuItem);
                if (i == currentMenuItem)
                {
                    menuItems[i].Update(joypad);
                }
            }
        }

        /// <summary>
        /// Snaps the bar straight to the first row so it does not slide there from the old
        /// selection.
        /// </summary>
        public void SetMenuPositionToFirst()
        {
            currentMenuItem = 0;
            lastMenuItem = 0;

            menuSelectBarPosition = (int)positionMenuBox.Y;
        }

        void MoveDown()
        {
            // True when the previous move went down, such as from row 1 to row 2.
            bool lastMoveWasThisWay = (lastMenuItem == currentMenuItem - 1);
            // While the bar is still sliding, only further moves in the same direction are
            // accepted.
            if (!menuSelectBarFinishedMoving && !lastMoveWasThisWay)
                return; //do not move as the user tried to move in the opposite direction to which the menu selection is going

            int menuItemsCount = menuItems.Count;
            // Stops at the last row without wrapping; the sound plays only when a move is
            // possible.
            if (currentMenuItem < menuItemsCount - 1)
            {
                PlayUpDownSound();

                if (!confirmScreenUp)
                {
                    lastMenuItem = currentMenuItem;
                    ++currentMenuItem;

                    if (MenuSelectionHasMovedDown != null)//the left, right, up and down events are to do with moving the slider
                        MenuSelectionHasMovedDown(this, null);
                }
            }
        }

        /// <summary>
        /// Mirrors MoveDown: the previous move counts as upward when lastMenuItem is one above the
        /// current index, and the selection stops at row 0.
        /// </summary>
        void MoveUp()
        {
            bool lastMoveWasThisWay = (lastMenuItem == currentMenuItem + 1);
            if (!menuSelectBarFinishedMoving && !lastMoveWasThisWay)
                return; //do not move as the user tried to move in the opposite direction to which the menu selection is going

            int menuItemsCount = menuItems.Count;
            if (currentMenuItem > 0)
            {
                PlayUpDownSound();

                if (!confirmScreenUp)
                {
                    lastMenuItem = currentMenuItem;
                    --currentMenuItem;

                    if (MenuSelectionHasMovedUp != null)//the left, right, up and down events are to do with moving the slider
                        MenuSelectionHasMovedUp(this, null);
                }
            }
        }

        /// <summary>
        /// The flag is reset only in Draw, so if Draw returns early through
        /// HackDontDrawSelectorBar, later moves stay silent.
        /// </summary>
        void PlayUpDownSound()
        {
            if (!playMoveUpDownSoundAlready)
            {
                AudioManager.PlayMenuMoveUpDownSound();
                playMoveUpDownSoundAlready = true; //because both keys would request a sound, this only 
            }
        }
        void PlayUpDownSound_Reset()
        {
            playMoveUpDownSoundAlready = false;
        }

        /// <summary>
        /// Builds a 256-wide gradient as tall as the current line spacing; alpha rises from 0 at x
        /// = 0 to 0.5 at x = 128 and stays there, so x = 64 gives 64/128 × 0.5 = 0.25. Draw
        /// stretches it to each row's height, so later spacing changes need no new texture.
        /// </summary>
        internal override void LoadContent(ContentManager content)
        {
            Int32 xSize = 256;
            Int32 height = (Int32)lineSpacing;
            menuSelectBar = new Texture2D(parentGUI.graphicsDevice, xSize, height, false, SurfaceFormat.Color);
            Color[] pixelData = new Color[xSize * height];

            float alphaVal = 0.3f;
            float addAlpha = 0f;
            const float alphalimit = 0.5f;
            for (int y = 0; y < height; ++y)
            {
                for (int x = 0; x < xSize; ++x)
                {
                    alphaVal = x / (xSize * 0.5f);
                    if (alphaVal > 1f)
                        alphaVal = 1f;

                    pixelData[(y * xSize) + x] = new Color(new Vector4(1, 1, 1, addAlpha + (alphaVal * alphalimit)));
                }
            }

            menuSelectBar.SetData<Color>(pixelData);
        }

        

        /// <summary>
        /// The dictionary add comes first, so a duplicate name throws ArgumentException before the
        /// list or the parent GUI is changed.
        /// </summary>
        void AddMenuItem(string name, SkinningSample.FrontEnd.GUIMenuItem item)
        {
            item.indexInMenu = menuItems.Count;
            menuItemsByName.Add(name, item);
            menuItems.Add(item);
            parentGUI.AddItem(item);
        }
        /// <summary>
        /// Returns null for an unknown name; callers check for that.
        /// </summary>
        GUIMenuItem FindMenuItem(string name)
        {
            GUIMenuItem foundItem = null;
            if (menuItemsByName.TryGetValue(name, out foundItem))
                return foundItem;
            return null;
        }

        /// <summary>
        /// Returns null when the name is missing or the item is not a slider.
        /// </summary>
        public GUIMenuSlider GetSlider(string name)
        {
            GUIMenuItem foundItem = FindMenuItem(name);

            GUIMenuSlider slider = foundItem as GUIMenuSlider;
            return slider;
        }


        /// <summary>
        /// The text doubles as the lookup name, so two items with the same text cannot both be
        /// added. The row Y is the box Y plus the item count times the spacing: with Y = 220 and
        /// spacing 40 the third item sits at 300.
        /// </summary>
        internal void AddMenuTextItem(string text, MenuItemEventHandler eventHandler)
        {
            float posY = positionMenuBox.Y + (menuItems.Count * lineSpacing);
            SkinningSample.FrontEnd.GUIMenuText menuText = new SkinningSample.FrontEnd.GUIMenuText(positionMenuBox.X, posY, text);
            menuText.indexInMenu = menuItems.Count;

            if (eventHandler != null)
                menuText.MenuItemAccepted += eventHandler;

            AddMenuItem(text, menuText);
        }
        /// <summary>
        /// Same layout as the other overload, with a lookup name kept apart from the shown text.
        /// </summary>
        internal void AddMenuTextItem(string menuItemName, string menuText, MenuItemEventHandler eventHandler)
        {
            float posY = positionMenuBox.Y + (menuItems.Count * lineSpacing);
            SkinningSample.FrontEnd.GUIMenuText menuTextIt = new SkinningSample.FrontEnd.GUIMenuText(positionMenuBox.X, posY, menuText);
            menuTextIt.indexInMenu = menuItems.Count;

            if (eventHandler != null)
                menuTextIt.MenuItemAccepted += eventHandler;

            AddMenuItem(menuItemName, menuTextIt);
        }
        /// <summary>
        /// The remaining items keep their old positions and indexInMenu values; calling
        /// SetLineSpacing afterwards closes the gap on screen.
        /// </summary>
        internal void RemoveMenuTextItem(string menuItemName)
        {
            GUIMenuItem item = FindMenuItem(menuItemName);
            menuItemsByName.Remove(menuItemName);
            menuItems.Remove(item);
            parentGUI.RemoveItem(item);
        }


        internal void AddMenuSliderWithStringValues(String menuItemName, string menuHeadingText, float sliderTextElementsOffset, Boolean useDpadControlOnly, params string[] sliderTextElements)
        {
            float posY = positionMenuBox.Y + (menuItems.Count * lineSpacing);
            GUIMenuSlider menuTextIt = new GUIMenuSlider(positionMenuBox.X, posY, menuHeadingText, sliderTextElements, sliderTextElementsOffset, useDpadControlOnly);

            AddMenuItem(menuItemName, menuTextIt);
        }
        /// <summary>
        /// Uses false for useDpadControlOnly.
        /// </summary>
        internal void AddMenuSliderWithStringValues(String menuItemName, string menuHeadingText, float sliderTextElementsOffset, params string[] sliderTextElements)
        {
            AddMenuSliderWithStringValues(menuItemName , menuHeadingText, sliderTextElementsOffset, false, sliderTextElements);
        }
        internal void AddMenuSliderWithNumericValues(String menuItemName, string menuHeadingText, Int32 minValue, Int32 maxValue, Int32 startValue, float valueTextOffet)
        {
            float posY = positionMenuBox.Y + (menuItems.Count * lineSpacing);
            GUIMenuSlider menuSlider = new GUIMenuSlider
                (positionMenuBox.X, posY, menuHeadingText, minValue, maxValue, startValue, valueTextOffet);

            AddMenuItem(menuItemName, menuSlider);
        }
        internal void AddMenuSliderWithGraphicalSegments(String menuItemName, string menuHeadingText,
            Int32 numSegments, Int32 numSegmentsSetAtStart, float valueTextOffet)
        {
            float posY = positionMenuBox.Y + (menuItems.Count * lineSpacing);
            GUIMenuSlider menuSlider = new GUIMenuSlider
                (positionMenuBox.X, posY, menuHeadingText, numSegments, numSegmentsSetAtStart, valueTextOffet);

            AddMenuItem(menuItemName, menuSlider);
        }

        /// <summary>
        /// Rebuilds each row's Y from list order and the new spacing and keeps each item's X.
        /// </summary>
        internal void SetLineSpacing(float linespacing)
        {
            lineSpacing = linespacing;
            int count = 0;
            foreach (var menuItem in menuItems)
            {
                Vector2 pos = menuItem.GetPosition();
                pos.Y = positionMenuBox.Y + count * lineSpacing;
                menuItem.SetPosition(pos);

                count++;
            }
        }

        /// <summary>
        /// Spaces items as SetLineSpacing does, gives each one horizontal in and out offsets and a
        /// fade colour with the same RGB at zero alpha, and staggers when each item starts its
        /// transition on a 0..1 timeline.
        /// </summary>
        internal void SetTransitions(float linespacing, float moveInFrom, float moveOutTo, float stagger, float menuItemTransitionTimePer)
        {
            lineSpacing = linespacing;
            int count = 0;

            Vector2 pos;
            Vector2 vMoveInFrom = new Vector2(moveInFrom, 0);
            Vector2 vMoveOutTo = new Vector2(moveOutTo, 0);
            Vector4 col, colFadeOut;
            colFadeOut = Color.Orange.ToVector4(); colFadeOut = new Vector4(colFadeOut.X, colFadeOut.Y, colFadeOut.Z, 0f);

            float start, end;
            
            start = 0;
            col = new Color(byte.Parse("255"), byte.Parse("137"), byte.Parse("32")).ToVector4();
            col = new Color(byte.Parse("255"), byte.Parse("151"), byte.Parse("59")).ToVector4();
            colFadeOut = new Vector4(col.X, col.Y, col.Z, 0f);


            foreach (var menuItem in menuItems)
            {
                pos = menuItem.GetPosition();
                pos.Y = positionMenuBox.Y + count * lineSpacing;
                menuItem.SetPosition(pos);

                menuItem.positionAndColour.SetPositions(pos, pos + vMoveInFrom, pos + vMoveOutTo);

                // The end is worked out from the start before it is clamped: with per = 0.4 and
                // stagger = 0.25 the fourth item gets start 0.75, end 1, then start 0.6, so it
                // still lasts 0.4.
                end = start + menuItemTransitionTimePer > 1 ? 1 : (start + menuItemTransitionTimePer);
                if (start > 1 - menuItemTransitionTimePer)
                    start = 1 - menuItemTransitionTimePer;
                menuItem.positionAndColour.SetTimingOfTransition(start, end);

                menuItem.positionAndColour.SetColours(col, colFadeOut, colFadeOut);

                // The stagger is added to the clamped start, so once the clamp is reached every
                // later item uses the same window.
                start += stagger;
                count++;
            }
        }

        /// <summary>
        /// Puts every item at the same X and at rows spaced by the scaled line spacing, sets its
        /// text scale and resets its move-in and move-out positions and colours. Unlike
        /// SetTransitions, it leaves transition timings as they are.
        /// </summary>
        public void ResizeAndPosition(float linespacing, float scale, Vector2 menuPos)
        {
            menuPos = new Vector2(80, 220);
            scale = 1.5f;
            linespacing *= scale;

            lineSpacing = linespacing;
            int count = 0;

            Vector2 pos; pos = new Vector2();
            Vector2 vMoveInFrom = new Vector2(100, 0);
            Vector2 vMoveOutTo = new Vector2(100, 0);
            Vector4 col, colFadeOut;
            colFadeOut = Color.Orange.ToVector4(); colFadeOut = new Vector4(colFadeOut.X, colFadeOut.Y, colFadeOut.Z, 0f);
            col = Color.Orange.ToVector4();
            colFadeOut = new Vector4(col.X, col.Y, col.Z, 0f);

            // Updated before the loop so that later Draw and AddMenu calls use the new box
            // position.
            positionMenuBox = menuPos;
            
            foreach (var menuItem in menuItems)
            {
                pos.X = positionMenuBox.X;
                pos.Y = positionMenuBox.Y + count * lineSpacing;
                menuItem.SetPosition(pos);

                menuItem.scaleText = scale;

                menuItem.positionAndColour.SetPositions(pos, pos + vMoveInFrom, pos + vMoveOutTo);
                menuItem.positionAndColour.SetColours(col, colFadeOut, colFadeOut);

                count++;
            }
        }

        /// <summary>
        /// Must run once per frame for the bar to move and for the finished flag and sound reset to
        /// update.
        /// </summary>
        internal override void Draw()
        {
            if (HackDontDrawSelectorBar)
                return;

            // Target Y of the selected row; moveBy is the slide speed in pixels per Draw.
            int posy = (Int32)(positionMenuBox.Y + (currentMenuItem * lineSpacing));
            int moveBy = 4;

            if (menuSelectBarPosition < posy)
            {
                // Steps toward the target and snaps to it on the last short step: going from 200
                // to 220 gives 204, 208, 212, 216, then 220.
                if (menuSelectBarPosition + moveBy < posy)
                    menuSelectBarPosition += moveBy;
                else
                    menuSelectBarPosition = posy;
            }
            else if (menuSelectBarPosition > posy)
            {
                if (menuSelectBarPosition - moveBy > posy)
                    menuSelectBarPosition -= moveBy;
                else
                    menuSelectBarPosition = posy;
            }
            int allowedDifferenceWhenMenuStaysStillToFinishedMoving = moveBy;
            // The bounds are strict, so at 216 with target 220 the bar still counts as moving; it
            // counts as finished only within 3 pixels.
            bool barHasFinishedMoving = menuSelectBarPosition < posy + allowedDifferenceWhenMenuStaysStillToFinishedMoving
                && menuSelectBarPosition > posy - allowedDifferenceWhenMenuStaysStillToFinishedMoving;
            if (barHasFinishedMoving)
            {
                // Resets the sound only on the change from moving to finished, so the next move
                // can play it again.
                if (!menuSelectBarFinishedMoving)
                {
                    PlayUpDownSound_Reset();
                }

                menuSelectBarFinishedMoving = true;
            }
            else
            {
                menuSelectBarFinishedMoving = false;
            }

            parentGUI.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            Color col = Color.Orange;
            col = new Color(byte.Parse("255"), byte.Parse("251"), byte.Parse("119"));
            col = new Color(byte.Parse("255"), byte.Parse("151"), byte.Parse("59"));
            // Draws a fixed 770-pixel-wide strip at the bar position, flipped so the opaque side
            // of the gradient is at the left.
            parentGUI.spriteBatch.Draw(menuSelectBar, new Rectangle(0, menuSelectBarPosition, 770, (Int32)lineSpacing), null, col, 0.0f, Vector2.Zero, 
                SpriteEffects.FlipHorizontally, 0.0f);

            parentGUI.spriteBatch.End();
        }

        /// <summary>
        /// Hooks up only text items and sliders; unknown names and other item types are ignored
        /// without an error.
        /// </summary>
        public void HookUpMenuItemAccept(String name, MenuItemEventHandler command)
        {
            GUIMenuItem foundItem = FindMenuItem(name);
            if (foundItem != null)
            {
                FrontEnd.GUIMenuText er = foundItem as FrontEnd.GUIMenuText;
                if (er != null)
                    er.MenuItemAccepted += command;

                GUIMenuSlider slider = foundItem as GUIMenuSlider;
                if (slider != null)
                    slider.MenuItemAccepted += command;
            }
        }
        public void HookUpMenuItemCancel(String name, MenuItemEventHandler command)
        {
            GUIMenuItem foundItem = FindMenuItem(name);
            if (foundItem != null)
            {
                FrontEnd.GUIMenuText t = foundItem as FrontEnd.GUIMenuText;
                if (t != null)
                    t.MenuItemCancelled += command;

                GUIMenuSlider slider = foundItem as GUIMenuSlider;
                if (slider != null)
                    slider.MenuItemCancelled += command;
            }
        }
        /// <summary>
        /// Only sliders raise value changes, so any other item name does nothing.
        /// </summary>
        public void HookUpSliderHasChange(String name, MenuItemEventHandler command)
        {
            GUIMenuItem foundItem = FindMenuItem(name);
            if (foundItem != null)
            {
                GUIMenuSlider slider = foundItem as GUIMenuSlider;
                if (slider != null)
                    slider.MenuValueChanged += command;
            }
        }
    }
}
