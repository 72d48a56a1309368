/*
 * Owns the single camera and a dictionary of background stages keyed by the integer value of their
 * name, and tracks which stage is current. InitialiseForContentLoading must run before
 * LoadBackground, which passes the stored ContentManager to the stage. LoadBackground creates a
 * stage on demand, loads it with the shared camera and makes it current. Level start and Draw go
 * to the current stage and do nothing while none is set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/* ////////////////////////////////////////////////
 *  Background Stages Manager
 * 
 * Scrolling backgrounds - or the illusion of - and similar to the old game Stage.
 * 
 * Each stage is like a panning video.
 * 
 * ////////////////////////////////////////////////
 */

namespace SkinningSample.Background
{
    public class BackgroundStagesManager
    {
        /// <summary>
        /// Z depth of the play area, used by the camera's Z clamps and tests as the upper bound.
        /// </summary>
        public const float PlayAreaWidth = 4.0f;

        /// <summary>
        /// One camera shared by every stage loaded through this manager.
        /// </summary>
        public BackgroundStageCamera Camera;
        public Dictionary<int, BackgroundStage> backgrounds;
        public BackgroundStage currentBackground;

        //For adding new backgrounds as they're needed
        ContentManager contentManager;

        public BackgroundStagesManager()
        {
            Camera = new BackgroundStageCamera();
            backgrounds = new Dictionary<int, BackgroundStage>();
            currentBackground = null;
            contentManager = null;
        }

        public void ResetBackgroundToStartState()
        {

        }

        public void InitialiseForContentLoading(ContentManager content)
        {
            contentManager = content;
        }

        public BackgroundStage AddNewBackground(BackgroundName name)
        {
            BackgroundStage newBackground = new BackgroundStage( name);
            // Dictionary.Add throws if a stage with this name is already present.
            backgrounds.Add((int)name, newBackground);
            return newBackground;
        }

        private BackgroundStage GetBackground(BackgroundName name)
        {
            BackgroundStage bg = null;
            if (!backgrounds.TryGetValue((int)name, out bg))
            {
                //If it doesn't exist in the dictionary (because was missed off the loading list) then add it here
                bg = AddNewBackground(name);
            }

            return bg;
        }

        public void LoadBackground(BackgroundName name)
        {
            BackgroundStage bg = GetBackground(name);
            bg.Load(contentManager, name, Camera);
            SetCurrentBackground(name);
        }

        private void SetCurrentBackground(BackgroundName name)
        {
            // Looks the stage up again by key; LoadBackground has just made sure it exists.
            backgrounds.TryGetValue((int)name, out currentBackground);
        }

        internal void InitialiseCurrentBackgroundForLevelStart()
        {
            if (currentBackground != null)
            {
                currentBackground.InitialiseForLevelStart();
            }
        }

        internal void Draw()
        {
            if (currentBackground != null)
            {
                currentBackground.Draw();
            }
        }
    }
}
