/*
 * Supplies the menu palette and the menu item widgets: a base item, a plain text item and a slider
 * with string, numeric and segmented modes. Each item works out where and in what colour to draw
 * from its owning GUI's transition state (going in, going out or resting) and its layout blend
 * data. Each Draw opens and closes its own sprite batch. Update reads the joypad's UI flags and
 * raises the item's events. All sliders share one static widget sheet, which must be loaded
 * through LoadWidgetGraphics before any slider draws its arrows or segments.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace SkinningSample.FrontEnd
{
    /// <summary>
    /// Static palette. Each colour has three forms: byte alpha, float alpha and fully opaque. The
    /// float and no-argument forms both forward to the byte form, so the RGB values live in one
    /// place per colour.
    /// </summary>
    public static class GUITextColour
    {
        // BLUE        4499db
        // LIGHT BLUE  5ab5db
        // GOLD        ff973b 
        public static Color NotSelected(byte alpha)
        {
            // The alpha is cast to int so all four arguments are ints and pick the same integer
            // constructor as the RGB values.
            return new Color(90,181,219,(int)alpha);
        }
        public static Color NotSelected(float alpha)
        {
            // The alpha is clamped to 0..1 and then scaled. The byte cast truncates rather than
            // rounds, so 0.5 gives 127 (from 127.5), 1.0 gives 255, and anything below 0 gives 0.
            byte a = (byte)(MathHelper.Clamp(alpha, 0.0f, 1.0f) * 255.0f);
            return NotSelected(a);
        }
        public static Color NotSelected()
        {
            return NotSelected(255);
        }
        public static Color NotSelectedDarkened(byte alpha)
        {
            // Each channel is multiplied by 0.45 and truncated: 90, 181, 219 become 40, 81, 98.
            // Alpha is passed through untouched, so darkening never changes transparency.
            float scale = 0.45f;
            return new Color((byte)(90 * scale),(byte)(181 * scale),(byte)(219 * scale),alpha);
        }
        public static Color NotSelectedDarkened(float alpha)
        {
            byte a = (byte)(MathHelper.Clamp(alpha, 0.0f, 1.0f) * 255.0f);
            return NotSelectedDarkened(a);
        }
        public static Color NotSelectedDarkened()
        {
            return NotSelectedDarkened(255);
        }
        public static Color Selected(byte alpha)
        {
            return new Color(255,151,59,(int)alpha);
        }
        public static Color Selected(float alpha)
        {
            byte a = (byte)(MathHelper.Clamp(alpha, 0.0f, 1.0f) * 255.0f);
            return Selected(a);
        }
        public static Color Selected()
        {
            return Selected(255);
        }
        public static Color SelectedDarkened(byte alpha)
        {
            float scale = 0.45f;
            // The same 0.45 scale applied to the selected colour: 255, 151, 59 become 114, 67, 26.
            return new Color((byte)(255 * scale),(byte)(151 * scale),(byte)(59 * scale),alpha);
        }
        public static Color SelectedDarkened(float alpha)
        {
            byte a = (byte)(MathHelper.Clamp(alpha, 0.0f, 1.0f) * 255.0f);
            return SelectedDarkened(a);
        }
        public static Color SelectedDarkened()
        {
            return SelectedDarkened(255);
        }
    }
    #region GUIMenuItem
    // This is a holder of a menu item in a menu structure
    // It's will have a position, colours, and the variable which tells it
    //  what index it's at in a menu item list (so we know which item in the
    //  menu is the current selected item etc..)
    internal class GUIMenuItem : GUIItem
    {
        /// <summary>
        /// Defaults: index 0, origin position, a fresh transition blend object and a text scale of
        /// 1. Subclasses overwrite the position in their own constructors.
        /// </summary>
        internal GUIMenuItem ()
            : base ()
        {
            indexInMenu = 0;
            positionOfText = new Vector2(0.0f,0.0f);
            positionAndColour = new GUIMenuItemPositionAndColorTransitions();
            scaleText = 1.0f;
        }
        // This function will be overridden by subclasses when defining what
        // the specific menu item does with it's isSelected status internally
        // One example was the different sliders types ( strings, numbers etc)
        // The IsSelected is very different between each one
        // And others (the basic menu text item - see MenuText object below - wants
        // this to just check against index in menu to see if it is (isSelected)
        // So this function allows the subclasses to over-ride it as need be
        internal virtual void SetIsSelected(bool isselected)
        {
        }
        internal virtual void SetPosition(float x, float y)
        {
            positionOfText = new Vector2(x,y);
        }
        internal virtual void SetPosition(Vector2 pos)
        {
            positionOfText = pos;
        }
        internal virtual Vector2 GetPosition()
        {
            return positionOfText;
        }

        /// <summary>
        /// Shared by subclasses to get this frame's draw position and colour. While the parent is
        /// going in or going out, the parent's transition progress is fed into the matching
        /// blend-in or blend-out curve. Otherwise the blend-in curve is read at 1.0, which gives
        /// the resting position and colour. Both out values are assigned on every path.
        /// </summary>
        internal void GetTransitionPositionAndColour(out Vector2 transitionsPos, out Color transitionColour)
        {
            Vector2 pos = new Vector2();
            Color col = new Color();
            float transitionPosition = 1.0f;

            // Only the GoingIn and GoingOut states use the live progress. Every other state falls
            // to the resting branch below.
            if(parentGUI.transitionState == GUIItemTransitionState.GoingIn)
            {
                transitionPosition = parentGUI.GetTransitionPosition();
                pos = positionAndColour.GetBlendInPosition(transitionPosition);
                col = positionAndColour.GetBlendInColour(transitionPosition);
            }
            else if(parentGUI.transitionState == GUIItemTransitionState.GoingOut)
            {
                transitionPosition = parentGUI.GetTransitionPosition();
                pos = positionAndColour.GetBlendOutPosition(transitionPosition);
                col = positionAndColour.GetBlendOutColour(transitionPosition);
            }
            else
            {
                // getting the fully blended in position
                transitionPosition = 1.0f;
                pos = positionAndColour.GetBlendInPosition(transitionPosition);
                col = positionAndColour.GetBlendInColour(transitionPosition);
            }

            transitionsPos = pos;
            transitionColour = col;
        }
        internal int indexInMenu;
        // the position that this text will eventually blend in and
        // then eventually blend out to
        protected Vector2 positionOfText;
        // the positions and colour blends which are set up using the 
        //  layoutmanager object
        internal GUIMenuItemPositionAndColorTransitions positionAndColour;
        internal float scaleText;  // optional- default is 1.0f which is the native/original font size scale
    }
    #endregion
    #region GUIMenuText
    // This is a basic menu item which simply displays a string of text
    // It can be either selected or not and changes if selected
    internal class GUIMenuText : GUIMenuItem
    {
        /// <summary>
        /// Text is drawn exactly as stored. SetText replaces it, and the new text shows on the next
        /// Draw.
        /// </summary>
        private string Text;
        private Color colour;
        private Color selectedColour;
        /// <summary>
        /// Set only through SetIsSelected. Draw reads it to choose between the transition colour
        /// and the not-selected palette colour.
        /// </summary>
        private bool isSelected;
        // events
        internal event MenuItemEventHandler MenuItemAccepted;
        internal event MenuItemEventHandler MenuItemCancelled;

        internal override void SetIsSelected(bool isselected)
        {
            isSelected = isselected;
        }

        internal GUIMenuText(float left, float top, string text)
            : this(new Vector2(left,top), text)
        {
        }
        internal GUIMenuText(Vector2 position, string text)
            : base()
        {
            positionOfText = position;
            Text = text;
            colour = Color.DarkGray;
            selectedColour = Color.White;
            MenuItemAccepted = null;
            MenuItemCancelled = null;
        }
        public void SetText(string str)
        {
            Text = str;
        }
        /// <summary>
        /// Works out the transition position and colour the same way GetTransitionPositionAndColour
        /// does, then draws the string at scaleText with no rotation and a zero origin.
        /// </summary>
        internal override void Draw()
        {
            Vector2 transitionPos = new Vector2();
            Color currentColour = Color.White;
            float transitionPosition = 1.0f;

            if (parentGUI.transitionState == GUIItemTransitionState.GoingIn)
            {
                transitionPosition = parentGUI.GetTransitionPosition();
                transitionPos = positionAndColour.GetBlendInPosition(transitionPosition);
                currentColour = positionAndColour.GetBlendInColour(transitionPosition);
            }
            else if (parentGUI.transitionState == GUIItemTransitionState.GoingOut)
            {
                transitionPosition = parentGUI.GetTransitionPosition();
                transitionPos = positionAndColour.GetBlendOutPosition(transitionPosition);
                currentColour = positionAndColour.GetBlendOutColour(transitionPosition);
            }
            else
            {
                // getting the fully blended in position
                transitionPosition = 1.0f;
                transitionPos = positionAndColour.GetBlendInPosition(transitionPosition);
                currentColour = positionAndColour.GetBlendInColour(transitionPosition);
            }

            // An unselected item keeps only the alpha of the transition colour, so it still fades
            // in and out with the menu while showing the not-selected palette colour. A selected
            // item keeps the full blend colour.
            if(!isSelected)
            {
                currentColour = GUITextColour.NotSelected(currentColour.A);
            }

            // NonPremultiplied blending treats the colour's alpha as straight transparency, which
            // is what lets the transition alpha fade the text. Begin and End are paired inside
            // this one call, so each item can be drawn without the caller managing the batch.
            parentGUI.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            {
                parentGUI.spriteBatch.DrawString(parentGUI.defaultFont, Text, transitionPos, currentColour, 0.0f, Vector2.Zero, scaleText, SpriteEffects.None, 0.0f);
            }
            parentGUI.spriteBatch.End();
        }
        /// <summary>
        /// Accept and Cancel are checked separately, so both events can fire in the same update.
        /// Accept carries the joypad's port index in its arguments, while Cancel passes null, so
        /// cancel handlers must not read the arguments.
        /// </summary>
        internal override void Update(Joypad joypad)
        {
            if(joypad.uiInfo.AcceptPressed)
            {
                if(MenuItemAccepted != null)
                {
                    MenuItemEventArgs mia = new MenuItemEventArgs(joypad.PortIndex);
                    MenuItemAccepted(this, mia);
                }
            }
            if(joypad.uiInfo.CancelPressed)
            {
                if(MenuItemCancelled != null)
                {
                    MenuItemCancelled(this,null);
                }
            }
        }
    }
    #endregion
    #region GUIMenuSlider
    internal class GUIMenuSlider : GUIMenuItem
    {
        /// <summary>
        /// Static and shared by every slider, so one call to LoadWidgetGraphics serves them all.
        /// Widget index 0 is drawn as the left and right arrows, and index 1 as the segment
        /// squares.
        /// </summary>
        public static EddsXNAPatternsV2.GUIWidgets widgets = new EddsXNAPatternsV2.GUIWidgets();
        public static void LoadWidgetGraphics(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            widgets.LoadTexture(content, "GUISliderGraphics");
            // WARNING
            // This must be the EXACT SAME SEQUENCE as in the texture itself due to lack of constants/enum names
            // its always :   (Widget rect, relative height position), (Widget rect, relative height position) ...
            // where they are in the order of the widget in the texture left to right
            widgets.AddWidgetProperties(new Rectangle(0,0,55,64),new Vector2(27.5f,32.0f));
            // The second vector of each entry is half the 64-pixel height in y. For the first
            // entry, its x of 27.5 is also half the 55-pixel width.
            widgets.AddWidgetProperties(new Rectangle(58, 0, 84, 64), new Vector2(13.0f,32.0f));
        }

        // This is a slider menu item: a heading followed by a selectable
        // string, number or row of segments
        private string TextHeading;
        private GUIMenuSliderType sliderType;
        private string[] stringSliderItems;
        private int numericSliderMin;
        private int numericSliderMax;
        /// <summary>
        /// Its meaning depends on sliderType: an index into stringSliderItems for String, the
        /// displayed number for Numeric, and the count of lit segments for NumericGraphical.
        /// </summary>
        private int sliderValueOrIndex;
        private Color colour;
        private Color selectedColour;
        private bool isSelected;
        // events
        internal event MenuItemEventHandler MenuItemAccepted;
        internal event MenuItemEventHandler MenuValueChanged;
        internal event MenuItemEventHandler MenuItemCancelled;
        internal event MenuItemEventHandler MenuValueDecremented;
        internal event MenuItemEventHandler MenuValueIncremented;

        /// <summary>
        /// The start index is 0, from InitialiseToDefaultValues. The array is stored by reference,
        /// not copied, so it must be non-null and hold at least one item, because Draw indexes it
        /// straight away.
        /// </summary>
        internal GUIMenuSlider(float left, float top, string textHeading, string[] stringItems, float selectionTextPositionOffset, bool useDpadOnly)
        {
            InitialiseToDefaultValues(left, top, textHeading, selectionTextPositionOffset, GUIMenuSliderType.String);
            stringSliderItems = stringItems;
            // This has to come after InitialiseToDefaultValues, which resets the flag to false. It
            // is the only constructor that can turn D-pad-only control on.
            useDPadForControlOnly = useDpadOnly;
        }
        internal GUIMenuSlider(float left, float top, string textHeading, int minValue, int maxValue, int startValue, float selectionTextPositionOffset)
        {
            InitialiseToDefaultValues(left, top, textHeading, selectionTextPositionOffset, GUIMenuSliderType.Numeric);
            numericSliderMin = minValue;
            numericSliderMax = maxValue;
            // An out-of-range start falls back to the minimum. For example, min 1, max 5 and start
            // 9 gives a value of 1.
            if (startValue >= minValue && startValue <= maxValue)
            {
                sliderValueOrIndex = startValue;
            }
            else
            {
                sliderValueOrIndex = minValue;
            }
        }
        /// <summary>
        /// Segment mode always has a range from 0 to numberOfSegments. The value is the number of
        /// lit segments, so a full slider has all of them lit.
        /// </summary>
        internal GUIMenuSlider(float left, float top, string textHeading, int numberOfSegments, int startNumberOfSegments, float segmentsPositionOffset)
        {
            InitialiseToDefaultValues(left, top, textHeading, segmentsPositionOffset, GUIMenuSliderType.NumericGraphical);
            numericSliderMin = 0;
            numericSliderMax = numberOfSegments;
            if (startNumberOfSegments >= 0 && startNumberOfSegments <= numberOfSegments)
            {
                sliderValueOrIndex = startNumberOfSegments;
            }
            else
            {
                sliderValueOrIndex = numericSliderMin;
            }
        }
        /// <summary>
        /// Every constructor calls this first. It clears every field and event to a known state, so
        /// each constructor only sets its type-specific fields afterwards.
        /// </summary>
        private void InitialiseToDefaultValues(float left, float top, string textHeading, float SelectioTextOffset, GUIMenuSliderType slidertype)
        {
            TextHeading = textHeading;
            MenuItemAccepted = null;
            MenuValueChanged = null;
            MenuValueDecremented = null;
            MenuValueIncremented = null;
            MenuItemCancelled = null;
            positionOfText = new Vector2(left,top);
            colour = Color.DarkGray;
            selectedColour = Color.White;
            sliderType = slidertype;
            stringSliderItems = null;
            numericSliderMin = 0;
            numericSliderMax = 0;
            sliderValueOrIndex = 0;
            // Drives the pulsing scale of the arrow widgets. It only advances while the slider is
            // drawn selected.
            widgetWobble = new EddsXNAPatternsV2.CycleFloat(1.0f, 1.20f, 0.01f, EddsXNAPatternsV2.LoopType.Mirror);
            SelectionTextOffsetPosition = SelectioTextOffset;
            useDPadForControlOnly = false;
        }
        internal override void SetIsSelected(bool isselected)
        {
            isSelected = isselected;
        }
        internal override void Draw()
        {
            // The batch begun here is closed by DrawDifferentSliderTypes, so every path through
            // that method must reach its final End call, or the next Begin will fail.
            parentGUI.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            {
                Color currentSelectColour = isSelected ? selectedColour : colour;

                Vector2 transitionPos = positionOfText;
                Color currentColour = currentSelectColour;
                // The out call replaces both locals with the transition position and colour, the
                // same as text items.
                GetTransitionPositionAndColour(out transitionPos, out currentColour);

                if (isSelected == false)
                {
                    currentColour = GUITextColour.NotSelected(currentColour.A);
                }

                // the sprite batch is ended in here
                DrawDifferentSliderTypes(ref transitionPos, ref currentColour);

            }
        }
        /// <summary>
        /// The heading is drawn first at the transition position. The value text, or the segments,
        /// are then offset to the right by SelectionTextOffsetPosition, so all sliders built with
        /// the same offset line their values up in one column.
        /// </summary>
        private void DrawDifferentSliderTypes(ref Vector2 textPos, ref Color col)
        {
                // Always draw the heading text
                parentGUI.spriteBatch.DrawString(parentGUI.defaultFont, TextHeading, textPos, col);
            switch (sliderType)
            {
                case GUIMenuSliderType.String:
                    // Draw the Selection Text next along
                    string showText = stringSliderItems[sliderValueOrIndex];
                    // String and numeric sliders get the arrow widgets; segment sliders do not.
                    parentGUI.spriteBatch.DrawString(parentGUI.defaultFont, showText, textPos+new Vector2(SelectionTextOffsetPosition,0.0f), col);
                    DrawMoveLeftOrRightWidget(textPos, col);
                    break;
                case GUIMenuSliderType.Numeric:
                    // Draw the numeric value - and convert it to a string for output
                    parentGUI.spriteBatch.DrawString(parentGUI.defaultFont, Convert.ToString(sliderValueOrIndex), textPos+new Vector2(SelectionTextOffsetPosition,0.0f), col);
                    DrawMoveLeftOrRightWidget(textPos, col);
                    break;
                case GUIMenuSliderType.NumericGraphical:
                {
                    DrawGraphicalSegmentsSliderTypes(textPos,col);
                }
                break;
            }
            parentGUI.spriteBatch.End();
        }            
        /// <summary>
        /// Draws numericSliderMax squares spaced 18 pixels apart, starting at the selection offset
        /// and half a line down, at 0.7 scale. For example, with 10 segments and a value of 4,
        /// squares 0 to 3 use the full palette colour and squares 4 to 9 use the darkened one, all
        /// with the transition alpha.
        /// </summary>
        private void DrawGraphicalSegmentsSliderTypes(Vector2 textPos, Color col)
        {
            const float segmentXLoc = 18.0f;
            float yOffsetInPixels = parentGUI.defaultFont.LineSpacing * 0.5f;
            float scaling = 0.7f;
            Color drawcol;
            for (int i = 0; i < numericSliderMax; ++i)
            {
                if(i < sliderValueOrIndex)
                {
                    // Selection only changes the palette (gold-type selected colours against
                    // not-selected colours), not the number of lit segments.
                    drawcol = isSelected?GUITextColour.Selected(col.A):GUITextColour.NotSelected(col.A);
                }
                else
                {
                    drawcol = isSelected?GUITextColour.SelectedDarkened(col.A):GUITextColour.NotSelectedDarkened(col.A);
                }
                // widget 1 is the segment square in the slider texture
                widgets.DrawWidget(parentGUI.spriteBatch, 1, textPos + new Vector2(SelectionTextOffsetPosition + i * segmentXLoc, yOffsetInPixels), scaling, SpriteEffects.None, drawcol);
            }
        }
        /// <summary>
        /// Only a selected slider shows arrows. The right arrow sits 27 pixels past the end of the
        /// measured current value text, and the left arrow sits 27 pixels before the value and is
        /// flipped horizontally, so the arrows track the text width.
        /// </summary>
        private void DrawMoveLeftOrRightWidget(Vector2 textPos, Color col)
        {
            if (isSelected == true)
            {
                // The wobble is updated once per draw, which makes the pulse rate follow the draw
                // rate.
                widgetWobble.Update();
                float yOffsetInPixels = parentGUI.defaultFont.LineSpacing * 0.5f;
                float stringSizeOffset = 24.0f+3.0f;
                float stringSizeInPixels = Hack_CheckStringSizeInPixels(sliderValueOrIndex);

                float baseScale = 0.75f;
                float scaleRightWidget = baseScale; // use this for which size we need
                float scaleLeftWidget = baseScale; // use this for which size we need
                // check if at min or at max

                if (sliderType == GUIMenuSliderType.String)
                {
                    // An arrow pulses only when a move in its direction is still possible. At
                    // index 0, the left arrow stays at the static 0.75 scale.
                    if (sliderValueOrIndex < (stringSliderItems.Length - 1))
                    {
                        scaleRightWidget = scaleRightWidget * widgetWobble.currentValue;
                    }
                    if (sliderValueOrIndex > 0)
                    {
                        scaleLeftWidget = scaleLeftWidget * widgetWobble.currentValue;
                    }
                }
                else if (sliderType == GUIMenuSliderType.Numeric)
                {
                    // For example, with min 0, max 5 and value 5, only the left arrow pulses.
                    if (sliderValueOrIndex < numericSliderMax)
                    {
                        scaleRightWidget = scaleRightWidget * widgetWobble.currentValue;
                    }
                    if (sliderValueOrIndex > numericSliderMin)
                    {
                        scaleLeftWidget = scaleLeftWidget * widgetWobble.currentValue;
                    }
                }

                widgets.DrawWidget(parentGUI.spriteBatch,0, textPos + new Vector2(SelectionTextOffsetPosition+stringSizeInPixels+stringSizeOffset, yOffsetInPixels), scaleRightWidget, SpriteEffects.None, col);
                widgets.DrawWidget(parentGUI.spriteBatch,0, textPos + new Vector2(SelectionTextOffsetPosition-stringSizeOffset, yOffsetInPixels), scaleLeftWidget, SpriteEffects.FlipHorizontally, col);
            }
        }
        /// <summary>
        /// True only for string sliders built with useDpadOnly. The ordinary left and right flags
        /// are then ignored, leaving those inputs free for other controls.
        /// </summary>
        bool useDPadForControlOnly;
        // bypasses the left and rights key but then still allow's the edit box to do
        // left and right movements when it's being selected
        internal override void Update(Joypad joypad)
        {
            // Exactly one update path runs each frame.
            if (useDPadForControlOnly)
            {
                UpdateSliderSpecialCase(joypad);
            }
            else
            {
                UpdateSliderNormalCase(joypad);
            }
        }
        /// <summary>
        /// Only string sliders move in this mode, and only on the D-pad flags. Numeric and segment
        /// sliders still raise accept and cancel but never change value here.
        /// </summary>
        internal void UpdateSliderSpecialCase(Joypad joypad)
        {
            if (sliderType == GUIMenuSliderType.String)
            {
                // Right is checked before left, so if both are pressed in one frame, only the
                // right move happens.
                if (joypad.uiInfo.RightPressed_Dpad == true)
                {
                    if (sliderValueOrIndex < (stringSliderItems.Length - 1))
                    {
                        sliderValueOrIndex++;
                        HasMovedRight();
                    }
                }
                else if (joypad.uiInfo.LeftPressed_Dpad == true)
                {
                    if (sliderValueOrIndex > 0)
                    {
                        sliderValueOrIndex--;
                        HasMovedLeft();
                    }
                }
            }
            // Unlike text items, sliders raise accept and cancel with null arguments.
            if (joypad.uiInfo.AcceptPressed == true)
            {
                if (MenuItemAccepted != null)
                {
                    MenuItemAccepted(this, null);
                }
            }
            if (joypad.uiInfo.CancelPressed == true)
            {
                if (MenuItemCancelled != null)
                {
                    MenuItemCancelled(this, null);
                }
            }
        }
        /// <summary>
        /// String sliders step through indices 0 to Length-1. Numeric and segment sliders step
        /// between min and max inclusive. A move is refused at either bound, so no event or sound
        /// happens there.
        /// </summary>
        internal void UpdateSliderNormalCase(Joypad joypad)
        {
            if (sliderType == GUIMenuSliderType.String)
            {
                if (joypad.uiInfo.RightPressed == true)
                {
                    if (sliderValueOrIndex < (stringSliderItems.Length - 1))
                    {
                        sliderValueOrIndex++;
                        HasMovedRight();
                    }
                }
                else if (joypad.uiInfo.LeftPressed == true)
                {
                    if (sliderValueOrIndex > 0)
                    {
                        sliderValueOrIndex--;
                        HasMovedLeft();
                    }
                }
            }
            else if (sliderType == GUIMenuSliderType.Numeric || sliderType == GUIMenuSliderType.NumericGraphical)
            {
                if (joypad.uiInfo.RightPressed == true)
                {
                    if (sliderValueOrIndex < numericSliderMax)
                    {
                        sliderValueOrIndex++;
                        HasMovedRight();
                    }
                }
                else if (joypad.uiInfo.LeftPressed == true)
                {
                    if (sliderValueOrIndex > numericSliderMin)
                    {
                        sliderValueOrIndex--;
                        HasMovedLeft();
                    }
                }
            }
            if (joypad.uiInfo.AcceptPressed == true)
            {
                if (MenuItemAccepted != null)
                {
                    MenuItemAccepted(this, null);
                }
            }
            if (joypad.uiInfo.CancelPressed == true)
            {
                if (MenuItemCancelled != null)
                {
                    MenuItemCancelled(this, null);
                }
            }
        }
        /// <summary>
        /// The value has already changed by the time this runs. The order is: the general change
        /// event, then the direction event, then the sound, so handlers can read the new value
        /// through GetNumericSliderValue.
        /// </summary>
        private void HasMovedLeft()
        {
            HasChanged();
            if (MenuValueDecremented != null)
            {
                MenuValueDecremented(this, null);
            }
            AudioManager.PlayMenuMoveLeftRightSound();
        }
        private void HasMovedRight()
        {
            HasChanged();
            if (MenuValueIncremented != null)
            {
                MenuValueIncremented(this, null);
            }
            AudioManager.PlayMenuMoveLeftRightSound();
        }
        private void HasChanged()
        {
            if (MenuValueChanged != null)
            {
                MenuValueChanged(this, null);
            }
        }
        /// <summary>
        /// Returns the width of the widest string item, so stringSliderItems must be non-null here.
        /// </summary>
        private float Hack_CheckStringSizeInPixels()
        {
            float max = 0;
            Vector2 result;
            // temp hack two work out how big they are in the list
            foreach (string st in stringSliderItems)
            {
                result = parentGUI.defaultFont.MeasureString(st);
                if (result.X > max)
                {
                    max = result.X;
                }
            }
            return max;
        }
        /// <summary>
        /// For String, measures item i and returns 0 when i is out of range. For Numeric, it
        /// measures the current value's text and ignores i, so a value of 12 gives the width of
        /// "12". Segment sliders return 0.
        /// </summary>
        private float Hack_CheckStringSizeInPixels(int i)
        {
            float max = 0;
            switch (sliderType)
            {
                case GUIMenuSliderType.String:
                    if (i >= 0 && i < stringSliderItems.Length)
                    {
                        max = parentGUI.defaultFont.MeasureString(stringSliderItems[i]).X;
                    }
                    break;
                case GUIMenuSliderType.Numeric:
                    max = parentGUI.defaultFont.MeasureString(Convert.ToString(sliderValueOrIndex)).X;
                    break;
                case GUIMenuSliderType.NumericGraphical:
                    break;
                default:
                    break;
            }
            return max;
        }
        /// <summary>
        /// Will Set the position of the slider and the numeric range of the slider in one go
        /// As this is in general the code wants to do..(as positioning
        /// the slider in user control relates to it's numerical range in the code)
        /// </summary>
        /// <param name="max"></param>
        /// <param name="positionAt"></param>
        public void Hack_SetSliderRangeAndCurrentValue(int max, int positionAt)
        {
            // The value is clamped to the maximum first and then to the minimum. If max is below
            // min, the value therefore ends at min.
            numericSliderMax = max;
            sliderValueOrIndex = positionAt;
            if (sliderValueOrIndex > numericSliderMax)
            {
                sliderValueOrIndex = numericSliderMax;
            }
            if (sliderValueOrIndex < numericSliderMin)
            {
                sliderValueOrIndex = numericSliderMin;
            }
        }
        /// <summary>
        /// Stores the value without clamping, so for a string slider the caller must keep it within
        /// the item indices, because Draw indexes the array with it.
        /// </summary>
        public void Hack_SetSliderCurrentValue(int positionAt)
        {
            sliderValueOrIndex = positionAt;
        }
        public int GetNumericSliderValue()
        {
            return sliderValueOrIndex;
        }
        public float GetNumericGraphicalSliderValue()
        {
            // Float division. For example, 3 of 10 segments gives 0.3. When the value equals max,
            // the result is forced to 1.0, which also covers max 0 with value 0, where the
            // division would give NaN.
            float pos = (float)sliderValueOrIndex / (numericSliderMax);
            if (sliderValueOrIndex == numericSliderMax)
            {
                pos = 1.0f;
            }
            return pos;
        }
        /// <summary>
        /// Maps 0..1 onto min..max with truncation. Scaling pos by 1.01 first means a value that
        /// should reach a whole step still does: 0.3 with 10 segments gives 3.03 and then 3, and
        /// 1.0 gives 10.1 and then 10. The result is then clamped to the range.
        /// </summary>
        public void SetNumericGraphicalSliderValue(float pos)
        {
            // little bit of a hack
            pos = pos * 1.01f; // use 1.01f so that a full value still reaches the max after truncation
            // Computed in float so the product with pos keeps its fractional part until the int
            // cast.
            float region = ((float)numericSliderMax - numericSliderMin);
            int loc = (int)(numericSliderMin + region * pos);
            if (loc > numericSliderMax)
            {
                loc = numericSliderMax;
            }
            if (loc < numericSliderMin)
            {
                loc = numericSliderMin;
            }
            sliderValueOrIndex = loc;
        }
        // This is a bizarre way to handle string positioning within the slider..
        float SelectionTextOffsetPosition;
        private EddsXNAPatternsV2.CycleFloat widgetWobble;

    }
    #endregion
}
