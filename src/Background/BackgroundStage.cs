/*
 * Ties one background's model to the shared camera and its play-area data. The constructor only
 * allocates; Load attaches the camera and loads the model; InitialiseForLevelStart applies the
 * play-area values and passes the camera slide start position to World.BG.ResetForLevelStart. Draw
 * needs Load to have run first, since the model draws through the camera it was given there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using SkinningSample.GameWorld;

/* ////////////////////////////////////////////////
 *  Background Stage
 * 
 * ////////////////////////////////////////////////
 */

namespace SkinningSample.Background
{
    public class BackgroundStage
    {
        BackgroundName backgroundName;
        BackgroundStageModel bgStageModel;
        BackgroundStageCamera Camera;
        public BackgroundPlayArea playAreaInfo;

        public BackgroundStage(BackgroundName name)   //New level
        {
            backgroundName = name;
            bgStageModel = new BackgroundStageModel();
            Camera = null;
            playAreaInfo = new BackgroundPlayArea();
        }
        
        public void Load(ContentManager content, BackgroundName bgName, BackgroundStageCamera camera)
        {
            Camera = camera;

            backgroundName = bgName;
            bgStageModel.Load(content, bgName, camera);
        }

        public void InitialiseForLevelStart()
        {
            // Must run before the next call, which reads the slide start position this sets (9).
            playAreaInfo.Initialise(backgroundName);

            World.BG.ResetForLevelStart(playAreaInfo.CameraSlideLimits_Length_StartPos);

            InitialiseCameraPosition();
        }

        private void InitialiseCameraPosition()
        {
        }

        public void Draw()
        {
            bgStageModel.Draw();
        }

    }
}
