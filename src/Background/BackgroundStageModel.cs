/*
 * Loads one background model and draws it with a custom shadow-mapped effect through the camera
 * handed to Load. Load picks a loader by name. Each loader loads the model and the shared
 * BackgroundStageEffect, saves each mesh's original texture, then gives the mesh's first part the
 * custom effect. Only the first Load of an instance loads anything, because haveLoadedAlready
 * stays set. Draw renders mesh 0 opaque and, when present, mesh 1 alpha-blended over it with a
 * tint chosen by the stored name.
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
 *  Background Stage Model
 * 
 * ////////////////////////////////////////////////
 */

namespace SkinningSample.Background
{
    public class BackgroundStageModel
    {
        public BackgroundStageCamera Camera;
        Model model;
        Effect effect;
        Texture2D[] meshPartTextures;
        bool haveLoadedAlready;
        /// <summary>
        /// Scale 1 and a 0 degree Y rotation leave only a 0.1 shift toward -Z; this is the World
        /// matrix for every draw.
        /// </summary>
        Matrix hack_offset_rot_and_pos;
        BackgroundName modelName;

        public BackgroundStageModel()
        {
            model = null;
            effect = null;
            Camera = null;

            meshPartTextures = null;
            haveLoadedAlready = false;

            hack_offset_rot_and_pos = Matrix.CreateScale(1.0f)
                                        * Matrix.CreateTranslation(0.0f, 0.0f, -0.1f)
                                        * Matrix.CreateRotationY(MathHelper.ToRadians(0.0f));
            modelName = BackgroundName.NotSet;
        }

        public void Clear()
        {

        }

        public void Load(ContentManager content, BackgroundName bgName, BackgroundStageCamera camera)
        {
            Camera = camera;
            // The name is stored only on the first load, so it stays paired with the model that
            // was actually loaded.
            IntialiseName(bgName);

            switch (bgName)
            {
                case BackgroundName.DaSlumz:
                    IntialiseAndLoad_DaSlumz(content);
                    break;
                case BackgroundName.Cemetery:
                    IntialiseAndLoad_Cemetery(content);
                    break;
                case BackgroundName.Laboratory:
                    IntialiseAndLoad_Lab(content);
                    break;
                case BackgroundName.Mansion:
                    IntialiseAndLoad_Mansion(content);
                    break;
                // Any other name, including NotSet, loads DaSlumz.
                default:
                    IntialiseAndLoad_DaSlumz(content);
                    break;
            }
        }

        private void IntialiseName(BackgroundName bgName)
        {
            if (!haveLoadedAlready)
            {
                modelName = bgName;
            }
        }

        private void IntialiseAndLoad_DaSlumz(ContentManager content)
        {
            // A later Load on this instance returns here and keeps the first model, even if a
            // different name was passed.
            if (haveLoadedAlready)
                return;

            haveLoadedAlready = true;

            model = content.Load<Model>("DaSlumz");
            effect = content.Load<Effect>("BackgroundStageEffect");

            meshPartTextures = new Texture2D[model.Meshes.Count];

            for (int i = 0; i < model.Meshes.Count; i++)
            {
                // The texture is read before the effect is replaced, since afterwards the mesh no
                // longer holds its BasicEffect. If a mesh's first effect is not a BasicEffect, the
                // as-cast gives null and the Texture read throws.
                BasicEffect basicEffect = model.Meshes[i].Effects[0] as BasicEffect;
                meshPartTextures[i] = basicEffect.Texture;
                model.Meshes[i].MeshParts[0].Effect = effect;
            }
        }

        private void IntialiseAndLoad_Mansion(ContentManager content)
        {
            if (haveLoadedAlready)
                return;

            haveLoadedAlready = true;

            model = content.Load<Model>("Mansion");
            effect = content.Load<Effect>("BackgroundStageEffect");

            meshPartTextures = new Texture2D[model.Meshes.Count];

            for (int i = 0; i < model.Meshes.Count; i++)
            {
                BasicEffect basicEffect = model.Meshes[i].Effects[0] as BasicEffect;
                meshPartTextures[i] = basicEffect.Texture;
                model.Meshes[i].MeshParts[0].Effect = effect;
            }
        }
        private void IntialiseAndLoad_Lab(ContentManager content)
        {
            if (haveLoadedAlready)
                return;

            haveLoadedAlready = true;

            model = content.Load<Model>("Laboratory");
            effect = content.Load<Effect>("BackgroundStageEffect");

            meshPartTextures = new Texture2D[model.Meshes.Count];

            for (int i = 0; i < model.Meshes.Count; i++)
            {
                BasicEffect basicEffect = model.Meshes[i].Effects[0] as BasicEffect;
                meshPartTextures[i] = basicEffect.Texture;
                model.Meshes[i].MeshParts[0].Effect = effect;
            }
        }
        private void IntialiseAndLoad_Cemetery(ContentManager content)
        {
            if (haveLoadedAlready)
                return;

            haveLoadedAlready = true;

            model = content.Load<Model>("Cemetery");
            effect = content.Load<Effect>("BackgroundStageEffect");

            meshPartTextures = new Texture2D[model.Meshes.Count];

            for (int i = 0; i < model.Meshes.Count; i++)
            {
                BasicEffect basicEffect = model.Meshes[i].Effects[0] as BasicEffect;
                meshPartTextures[i] = basicEffect.Texture;
                model.Meshes[i].MeshParts[0].Effect = effect;
            }
        }

        public void IntialiseForLevelStart_Slumz()
        {

        }

        private void SetTextureFilterState(Effect be)
        {
            GraphicsDevice graphics = be.GraphicsDevice;

            graphics.SamplerStates[0] = SamplerState.AnisotropicWrap;      // anisotropic min/mag, linear mips, 4 taps
        }

        /// <summary>
        /// Sets the shader's tint parameters and blend state. The opaque pass uses multiplier 1,
        /// addition 0 and alpha 1 with no transparency. The transparent pass uses 1.7, 0.2 and 0.6
        /// for Laboratory, or 0.6, 0 and 0.5 otherwise, with alpha blending.
        /// </summary>
        private void SetRenderStatesForTransparency(Effect effect, bool isTransparent)
        {
            if (!isTransparent)
            {
                effect.Parameters["ColourMultiplier"].SetValue(1.0f);
                effect.Parameters["ColourAddition"].SetValue(0.0f);
                effect.Parameters["AlphaValue"].SetValue(1.0f);
                Renderer.SetRenderStatesFor_NoTransparency();
                return;
            }

            //The foreground mask wants a different tint to the BG mask
            if (modelName == BackgroundName.Laboratory)
            {
                effect.Parameters["ColourMultiplier"].SetValue(1.7f);
                effect.Parameters["ColourAddition"].SetValue(0.2f);
                effect.Parameters["AlphaValue"].SetValue(0.6f);
            }
            else
            {
                effect.Parameters["ColourMultiplier"].SetValue(0.6f);
                effect.Parameters["ColourAddition"].SetValue(0.0f);
                effect.Parameters["AlphaValue"].SetValue(0.5f);
            }

            Renderer.SetRenderStatesFor_Transparency_AlphaBlend();
        }

        internal void Draw()
        {
            DrawCustomEffectWithShadow();
        }

        private void DrawCustomEffectWithShadow()
        {
            // Needs Load to have run, since effect, model, meshPartTextures and Camera are all set
            // there.
            effect.CurrentTechnique = effect.Techniques["DrawWithShadowMap"];

            effect.Parameters["World"].SetValue(hack_offset_rot_and_pos);
            // Uses the camera's main projection with far plane 500, not the short light-map one.
            effect.Parameters["Projection"].SetValue( Camera.GetProjectionMatrix());
            effect.Parameters["View"].SetValue( Camera.GetViewMatrix());

            effect.Parameters["BGTexture"].SetValue(meshPartTextures[0]);

            // The shadow inputs are fetched from Renderer on every draw.
            Texture2D shadowMap = Renderer.GetShadowMap();
            effect.Parameters["ShadowMapTexture"].SetValue(shadowMap);
            effect.Parameters["LightViewProj"].SetValue( Renderer.GetLightViewProjectionMatrix());

            SetTextureFilterState(effect);

            //Draw background mask part
            SetRenderStatesForTransparency(effect, false);
            // The opaque mesh goes first so mesh 1 blends over it; meshes after index 1 are not
            // drawn.
            model.Meshes[0].Draw(SaveStateMode.None);

            if (model.Meshes.Count > 1)
            {
                //Draw foreground transparent mask part
                SetRenderStatesForTransparency(effect, true);
                // Switches to mesh 1's saved texture, since BGTexture still holds mesh 0's.
                effect.Parameters["BGTexture"].SetValue(meshPartTextures[1]);
                model.Meshes[1].Draw(SaveStateMode.None);
            }
        }

    }
}
