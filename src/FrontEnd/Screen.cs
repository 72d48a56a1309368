/*
 * Front-end screens derive from this base. It holds the static graphics objects shared by all
 * screens, set by InitialiseGlobals. Each screen runs a transition state machine: ScreenNotActive,
 * then GoingIn, Arrived, GoingOut, and back to ScreenNotActive. OnScreenChangeEnter and
 * OnScreenChangeLosingFocus start the transitions. UpdateScreen counts transition frames, calls
 * the derived hooks, and when the out-transition ends runs the exit hook and
 * ScreenManager.RemoveLowerScreen. Derived screens override the virtual hooks and use the helpers
 * that draw the bottom row of button prompts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace SkinningSample.FrontEnd
{
    class Screen
    {
        #region Static ContentManager Stuff
        /// <summary>
        /// These statics are null until InitialiseGlobals runs. The font loaders and every screen
        /// constructor that loads content depend on contentManager being set.
        /// </summary>
        public static SpriteBatch spriteBatch = null;
        public static GraphicsDevice graphicsDevice = null;
        public static ContentManager contentManager = null;
        #region The Game's Graphics
        public static SpriteFont defaultSpriteFont = null;
        public static Texture2D buttonsAndWidgetsTexture = null;
        public static Texture2D backingPictureProbablyNotUsed = null;
        #endregion

        public static void InitialiseGlobals(GraphicsDevice graphicsdevice, SpriteBatch spritebatch, ContentManager contentmanager)
        {
            spriteBatch = spritebatch;
            graphicsDevice = graphicsdevice;
            contentManager = contentmanager;
        }
        #endregion
        /// <summary>
        /// A new screen starts inactive with zero-length transitions. With zero in-frames,
        /// OnScreenChangeEnter goes straight to Arrived.
        /// </summary>
        public Screen()
        {
            transitionState = ScreenTransitionState.ScreenNotActive;
            transitionInCounter = 0;
            endTransitionInAt = 0;
            transitionOutCounter = 0;
            endTransitionOutAt = 0;
            hasControlFocus = false;
        }

        #region Virtual Functions


        #region transition information


        public int NumberOfTransitionOutFrames { get { return endTransitionOutAt; } }
        public int NumberOfTransitionInFrames { get { return endTransitionInAt; } }  
        public bool HasControlFocus { get { return hasControlFocus; } }

        /// <summary>
        /// Only GoingIn and GoingOut count as transitioning; Arrived and ScreenNotActive do not.
        /// </summary>
        public bool IsTransitioning
        {
            get { return (this.transitionState == ScreenTransitionState.GoingOut || this.transitionState == ScreenTransitionState.GoingIn); }
        }
        public ScreenTransitionState TransitionState { get { return this.transitionState; } }
        /// <summary>
        /// Gives how far the transition has progressed, from 0 to 1. For example, 4 of 10 in-frames
        /// gives 0.4. OnScreenChangeEnter never enters GoingIn with zero in-frames, so the division
        /// does not see a zero length from that path.
        /// </summary>
        public float TransitionPercentage
        {
            get
            {
                if (this.TransitionState == ScreenTransitionState.Arrived) { return 1.0f; }
                else if (this.TransitionState == ScreenTransitionState.GoingIn)
                {
                    return (float)(transitionInCounter) / (this.endTransitionInAt);
                }
                else if (this.TransitionState == ScreenTransitionState.GoingOut)
                {
                    return (float)(transitionOutCounter) / (this.endTransitionOutAt);
                }
                else return 0.0f; //ScreenNotActive
            }
        }
        /// <summary>
        /// Same as TransitionPercentage, except that going out is inverted. With 10 out-frames, a
        /// counter of 4 gives 0.6, so anything drawn with this alpha fades in and then fades out.
        /// </summary>
        public float TransitionAlpha // try to use this where possible since it allows for an easier transition system
        {
            get
            {
                if (this.TransitionState == ScreenTransitionState.Arrived) { return 1.0f; }
                else if (this.TransitionState == ScreenTransitionState.GoingIn)
                {
                    return (float)(transitionInCounter) / (this.endTransitionInAt);
                }
                else if (this.TransitionState == ScreenTransitionState.GoingOut)
                {
                    return 1.0f - ((float)(transitionOutCounter) / (this.endTransitionOutAt));
                }
                else return 0.0f; //ScreenNotActive
            }
        }




        #endregion
        /// <summary>
        /// Each counter counts frames since its transition began, and each end value is that
        /// transition's length. The lengths are set only by the SetNumberOfTransition methods.
        /// </summary>
        ScreenTransitionState transitionState;
        int transitionInCounter;
        int endTransitionInAt;
        int transitionOutCounter ;
        int endTransitionOutAt ;

        bool hasControlFocus;

        /// <summary>
        /// Set the lengths before OnScreenChangeEnter or OnScreenChangeLosingFocus, because those
        /// read them to decide whether a transition happens at all.
        /// </summary>
        public void SetNumberOfTransitionFrames(int numberOfFramesIn, int numberOfFramesOut)
        {
            this.endTransitionInAt = numberOfFramesIn;
            endTransitionOutAt = numberOfFramesOut;
        }
        public void SetNumberOfTransitionInFrames(int numberOfFramesIn) { this.endTransitionInAt = numberOfFramesIn; }
        public void SetNumberOfTransitionOutFrames(int numberOfFramesOut) { endTransitionOutAt = numberOfFramesOut; }

        void LosingFocus()
        {
            SetFocus(false);
        }

        public void SetFocus(bool hasControl)
        {
            hasControlFocus = hasControl;
        }

        public void RouteInMainGameObjects()
        {


        }

        protected virtual void Initialise()
        {
        }

        #endregion

        #region Overidable pure virtual functions

        /// <summary>
        /// Needs InitialiseGlobals first. Otherwise contentManager is null and Load throws.
        /// </summary>
        public static void LoadDefaultFont(string filenameAndPath)
        {
            defaultSpriteFont = contentManager.Load<SpriteFont>(filenameAndPath);
        }
        public static void LoadDefaultFontAndButtons(string fontPathAndName, string buttonPathAndName)
        {
            defaultSpriteFont = contentManager.Load<SpriteFont>(fontPathAndName);
            buttonsAndWidgetsTexture = contentManager.Load<Texture2D>(buttonPathAndName);
        }


        //for derived screens to return thier own
        //also can do the required set content mananger bits
        protected virtual void LoadGraphicsContent(bool loadAllContent)
        {

        }

        #endregion

        #region Screen update check functions
        /// <summary>
        /// Only forwards to the derived exit hook. It changes no transition state.
        /// </summary>
        public void OnScreenChangeExit(GameTime gameTime)
        {
            OnScreenChangeExitDerived(gameTime);
        }
        /// <summary>
        /// With out-frames, the screen enters GoingOut and UpdateScreen later finishes the exit.
        /// With none, the exit hook and RemoveLowerScreen run immediately.
        /// </summary>
        public void OnScreenChangeLosingFocus(GameTime gameTime)
        {
            SetFocus(false);
            if (endTransitionOutAt > 0)
            {
                this.transitionState = ScreenTransitionState.GoingOut;
                TransitionOutBeginning(gameTime);
            }
            else
            {
                this.transitionState = ScreenTransitionState.ScreenNotActive;
                this.OnScreenChangeExitDerived(gameTime);
                ScreenManager.RemoveLowerScreen();

            }

        }
        /// <summary>
        /// Resets both counters so that a repeat visit replays its transition. The derived enter
        /// hook runs after the state is set, so it already sees GoingIn or Arrived.
        /// </summary>
        public void OnScreenChangeEnter(GameTime gameTime)
        {
            SetFocus(true);
            this.transitionInCounter = 0;
            this.transitionOutCounter = 0;
            if (endTransitionInAt > 0)
            {
                this.transitionState = ScreenTransitionState.GoingIn;
            }
            else
            {
                this.transitionState = ScreenTransitionState.Arrived;
            }
            this.OnScreenChangeEnterDerived(gameTime);
        }

        public virtual void OnScreenChangeExitDerived(GameTime gameTime) { }
        public virtual void OnScreenChangeEnterDerived(GameTime gameTime) { }

        public virtual void TransitionInEnded(GameTime gameTime) { }
        public virtual void TransitionOutBeginning(GameTime gameTime) { }


        public virtual void UpdateScreen_TransitioningIn(GameTime gameTime, float percentDone, int currentTransitionFrame, int lastTransitionFrame) { }
        public virtual void UpdateScreen_TransitioningOut(GameTime gameTime, float percentDone, int currentTransitionFrame, int lastTransitionFrame) { }
        public virtual void UpdateScreen_AllTransitionStates(GameTime gameTime, ScreenTransitionState transitionState) { }
        public virtual void UpdateScreen_NotIncludingTransitions(GameTime gameTime) { }
        /// <summary>
        /// The new state is held in a local variable and stored only after the switch. Hooks called
        /// inside the switch, TransitionInEnded and OnScreenChangeExitDerived, still see the old
        /// state. UpdateScreen_AllTransitionStates sees the new one on the same update.
        /// </summary>
        public void UpdateScreen(GameTime gameTime)
        {
            ScreenTransitionState state = this.transitionState;
            switch (this.transitionState)
            {
                case ScreenTransitionState.Arrived: { UpdateScreen_NotIncludingTransitions(gameTime); } break;
                case ScreenTransitionState.GoingIn:
                    {
                        // The fraction is taken before the counter increments. With 4 in-frames
                        // the hook receives 0, 0.25, 0.5 and 0.75, and the fourth update switches
                        // to Arrived.
                        UpdateScreen_TransitioningIn(gameTime, (float)(transitionInCounter) / (this.endTransitionInAt), transitionInCounter, this.endTransitionInAt);
                        this.transitionInCounter++;
                        if (this.transitionInCounter >= this.endTransitionInAt)
                        {
                            
                            state = ScreenTransitionState.Arrived;
                            TransitionInEnded(gameTime);
                        }
                    }
                    break;
                case ScreenTransitionState.GoingOut:
                    {
                        // Works like the in-transition. When the last out-frame ends, the exit
                        // hook runs and the screen manager removes the lower screen.
                        UpdateScreen_TransitioningOut(gameTime, (float)(transitionOutCounter) / (this.endTransitionOutAt), transitionOutCounter, this.endTransitionOutAt);
                        this.transitionOutCounter++;
                        if (this.transitionOutCounter >= this.endTransitionOutAt)
                        {
                            state = ScreenTransitionState.ScreenNotActive;
                            OnScreenChangeExitDerived(gameTime);
                            ScreenManager.RemoveLowerScreen(); // this is getting hacked together for now
                        }
                    }
                    break;
                case ScreenTransitionState.ScreenNotActive: { } break;
            }
            this.transitionState = state;
            UpdateScreen_AllTransitionStates(gameTime, this.transitionState);
        }
        #endregion


        #region Draw Screen Virtual Overridables
        public virtual void DrawScreen(GameTime gameTime) { }
        #endregion


        #region Specific Menu Screen Drawing

        /// <summary>
        /// Passes true for both drawBack and resumeInsteadOfBack, so the back slot is always
        /// labelled "Resume Game".
        /// </summary>
        protected void DrawScreenInfo_ResumePlay(bool drawConfirm, bool drawSilverBarsAtTopAndBottom)
        {
            DrawScreenInfo_Multi(drawConfirm, true, drawSilverBarsAtTopAndBottom, false,true); ;
        }
        protected void DrawScreenInfo_ConfirmAndBack(bool drawConfirm, bool drawBack)
        {
            DrawScreenInfo_ConfirmAndBack(drawConfirm, drawBack, true);
        }

        /// <summary>
        /// Draws only a "Play" prompt, at x 96.
        /// </summary>
        protected void DrawScreenInfo_Play(bool drawSilverBarsAtTopAndBottom)
        {
            DrawScreenInfo_Multi(false, false, drawSilverBarsAtTopAndBottom, true, false);            
        }

        /// <summary>
        /// Draws "Now Loading" at x 96 with no button icon.
        /// </summary>
        protected void DrawScreenInfo_NowLoading()
        {
            DrawScreenInfo_Text("Now Loading",false, false, true);
        }

        protected void DrawScreenInfo_ConfirmAndBack(bool drawConfirm, bool drawBack, bool drawSilverBarsAtTopAndBottom)
        {
            DrawScreenInfo_Multi(drawConfirm, drawBack, drawSilverBarsAtTopAndBottom, false, false);
        }

        /// <summary>
        /// Lays out the bottom prompt row. Text sits at y = 666 − text height − 5. Confirm is at x
        /// 153 (96 for Play) and Back at x 380. Each 35-pixel button icon sits 1 pixel right of its
        /// label and 6 pixels below the text top. For example, a text height of 30 puts the text at
        /// y 631 and the icon at y 637. The row height is measured from the back label for both
        /// entries.
        /// </summary>
        protected void DrawScreenInfo_Multi(bool drawConfirm, bool drawBack, bool drawSilverBarsAtTopAndBottom, bool drawPlayInsteadOfConfirm, bool resumeInsteadOfBack)
        {
            drawSilverBarsAtTopAndBottom = false; //the text needs removing before this can be better done.
            Color textColour = new Color(1.0f, 1.0f, 1.0f, TransitionAlpha);
            int AButtonSize = 35;
            int confirmTopPadding = 6;
            int silverBarThickness = 10;

            int buttonMainPadding = 1;
            int topOfRowExtraPadding = -5;

            string confirmwords = "Confirm";
            string backwords = "Back";
            // The Play and Resume options force their entries on, whatever drawConfirm and
            // drawBack were.
            if (drawPlayInsteadOfConfirm)
            {
                confirmwords = "Play";
                drawConfirm = true;
            }
            if (resumeInsteadOfBack)
            {
                backwords = "Resume Game";
                drawBack = true;
            }
            Vector2 confirmStrBounds = Screen.defaultSpriteFont.MeasureString(confirmwords);
            Vector2 backStrBounds = Screen.defaultSpriteFont.MeasureString(backwords);

            float bottomRowHeight = 720 - backStrBounds.Y;

            float confirmXCoord = 153;
            float backXCoord = 380;
            if (drawPlayInsteadOfConfirm)
            {
                confirmXCoord = 96;
            }

            //the actual drawing code - below

            Screen.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            //added padding optin for non-resolution independent games
            bottomRowHeight = 666 - backStrBounds.Y;//(7 * 720/8)

            if (drawConfirm)
            {

                spriteBatch.DrawString(Screen.defaultSpriteFont, confirmwords, new Vector2(confirmXCoord, bottomRowHeight + topOfRowExtraPadding), textColour);
                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle((int)(confirmXCoord + confirmStrBounds.X) + buttonMainPadding, (int)bottomRowHeight + confirmTopPadding + topOfRowExtraPadding, AButtonSize, AButtonSize), GUIImageRectangles.ButtonA, textColour);

            }
            if (drawBack)
            {
                // When Confirm is not drawn, Back takes the Confirm slot so the row does not start
                // with a gap.
                if (!drawConfirm)
                {
                    backXCoord = confirmXCoord;
                }
                spriteBatch.DrawString(Screen.defaultSpriteFont, backwords, new Vector2(backXCoord, bottomRowHeight + topOfRowExtraPadding), textColour);
                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle((int)(backXCoord + backStrBounds.X) + buttonMainPadding, (int)bottomRowHeight + confirmTopPadding + topOfRowExtraPadding, AButtonSize, AButtonSize), GUIImageRectangles.ButtonB, textColour);

            }
            if (drawSilverBarsAtTopAndBottom)
            {

                float silverBarTopTextPadding = 55;

                int topRowSilverZone = (int)(silverBarTopTextPadding + backStrBounds.Y);
                int bottomRowSilverZone = (int)(720 - silverBarTopTextPadding - silverBarThickness - backStrBounds.Y);

                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle(0, topRowSilverZone, 1280, 10), GUIImageRectangles.EdgeStrip, textColour);
                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle(0, bottomRowSilverZone, 1280, 10), GUIImageRectangles.EdgeStrip, textColour);

            }
            spriteBatch.End();
        }

        /// <summary>
        /// Single-label version of the same row layout. When requested, silver bars 1280 wide and
        /// 10 tall are drawn at 55 + text height and at 720 − 55 − 10 − text height. For example, a
        /// text height of 30 puts them at y 85 and y 625.
        /// </summary>
        protected void DrawScreenInfo_Text(string confirmText, bool drawAButton, bool drawSilverBarsAtTopAndBottom, bool IsOnLoadingScreen)
        {
            Color textColour = new Color(1.0f, 1.0f, 1.0f, TransitionAlpha);
            int AButtonSize = 35;
            int confirmTopPadding = 6;
            int silverBarThickness = 10;

            int buttonMainPadding = 1;
            int topOfRowExtraPadding = -5;
            Vector2 confirmStrBounds = Screen.defaultSpriteFont.MeasureString(confirmText);

            float bottomRowHeight = 720 - confirmStrBounds.Y;

            float XCoord = 153;
            if (IsOnLoadingScreen)
            {
                XCoord = 96;
            }

            //the actual drawing code - below

            Screen.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            bottomRowHeight = 666 - confirmStrBounds.Y;//(7 * 720/8)

            spriteBatch.DrawString(Screen.defaultSpriteFont, confirmText, new Vector2(XCoord, bottomRowHeight + topOfRowExtraPadding), textColour);
            if (drawAButton)
            {
                Rectangle AButtonRectangle = GUIImageRectangles.ButtonA;

                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle((int)(XCoord + confirmStrBounds.X) + buttonMainPadding, (int)bottomRowHeight + confirmTopPadding + topOfRowExtraPadding, AButtonSize, AButtonSize), AButtonRectangle, textColour);
            }


            if (drawSilverBarsAtTopAndBottom)
            {

                float silverBarTopTextPadding = 55;

                int topRowSilverZone = (int)(silverBarTopTextPadding + confirmStrBounds.Y);
                int bottomRowSilverZone = (int)(720 - silverBarTopTextPadding - silverBarThickness - confirmStrBounds.Y);

                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle(0, topRowSilverZone, 1280, 10), GUIImageRectangles.EdgeStrip, textColour);
                spriteBatch.Draw(Screen.buttonsAndWidgetsTexture, new Rectangle(0, bottomRowSilverZone, 1280,10), GUIImageRectangles.EdgeStrip, textColour);

            }
            spriteBatch.End();
        }

        #endregion
        #region aux methods
        protected void ClearScreen_ToBlack()
        {
            Screen.graphicsDevice.Clear(Color.Black);
        }

        /// <summary>
        /// Static helper that derived screens call from their update. Any state other than Arrived
        /// clears all UI input through OrganonInput for that update.
        /// </summary>
        protected static void Hack_BlankAllUIInput_IfWeHaveNotArrived(ScreenTransitionState tstate)
        {
            if (tstate != ScreenTransitionState.Arrived)
            {
                OrganonInput.Hack_BlankAllUIInput_ShouldSortOutControlFocusInstead();
            }

        }
        #endregion

    }
}
