/*
 * Wraps a loaded XNA model and texture with per-instance shader settings, and draws the model
 * skinned by a caller-supplied bone palette. Draw picks one of two colour passes by a flag. Both
 * passes set the shared scene light, choose blend states from the alpha setting, then fill the
 * same named parameters on every effect of every mesh before drawing that mesh. DrawShadow uses
 * the shadow-map technique and sends only the bones, the light matrix and a fade value. The four
 * float settings are packed into one Vector4, which is handed to the shader whole.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;


namespace SkinningSample
{
    /// <summary>
    /// Empty base type from which the animated model derives.
    /// </summary>
    public class BGameModel
    {        
        public BGameModel()
        {
        }
    }


    //**************************************//


    /// <summary>
    /// The general game model wrapper.
    /// </summary>
    public class BGameAnimModel : BGameModel
    {

        public Model xnaModel;
        public Texture2D xnaTexture;

        /// <summary>
        /// X, Y, Z and W back WhiteAddition, AlphaOutput, TextureCycle and SpecialColourCycle. The
        /// normal pass sends the whole vector unchanged as the MiscSettings parameter. The default
        /// constructor zeroes it, so AlphaOutput starts at 0.
        /// </summary>
        private Vector4 miscSettings;
        public float WhiteAddition
        {
            set { miscSettings.X = value; }
            get { return miscSettings.X; }
        }
        public float AlphaOutput
        {
            set { miscSettings.Y = value; }
            get { return miscSettings.Y; }
        }
        /// <summary>
        /// Example:
        /// on a model with slight yellow skin, this will recolour skin to for example red skin and animate between red and yellow
        /// </summary>
        public float TextureCycle
        {
            set { miscSettings.Z = value; }
            get { return miscSettings.Z; }
        }
        public float SpecialColourCycle
        {
            set { miscSettings.W = value; }
            get { return miscSettings.W; }
        }
        //********************//
        //********************//
        private Vector3 specialFlashColour;
        public Vector3 SpecialFlashColour
        {
            set { specialFlashColour = value; }
            get { return specialFlashColour; }
        }
        //********************//
        //********************//
        public bool hack_isFireIceModel;
        //********************//
        //********************//

        public BGameAnimModel()
        {
            // A model built by this constructor has no meshes to draw. Draw and DrawShadow iterate
            // xnaModel.Meshes, so xnaModel must be assigned before either is called.
            xnaModel = null;
            xnaTexture = null;
            miscSettings = new Vector4();
            specialFlashColour = new Vector3();
            hack_isFireIceModel = false;
        }

        public BGameAnimModel(Model model)
            : this()
        {
            xnaModel = model;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="bGameAnimModel"></param>
        public BGameAnimModel(BGameAnimModel bGameAnimModel)
            : this()
        {
            // Only the model and texture references are taken from the source. Shader settings,
            // flash colour and the fire-and-ice flag keep the defaults set by this().
            xnaModel = bGameAnimModel.xnaModel;
            xnaTexture = bGameAnimModel.xnaTexture;
        }




        /// <summary>
        /// The early return keeps the normal pass from also running after the fire-and-ice pass.
        /// </summary>
        public void Draw(Matrix view, Matrix projection, Matrix[] bones)
        {
            if (hack_isFireIceModel == true)
            {
                Draw_FireAndIce(view, projection, bones);
                return;
            }

            Draw_Normal(view, projection, bones);
        }

        public void Draw_Normal(Matrix view, Matrix projection, Matrix[] bones)
        {
            // Overwrites the light direction held by Renderer on every draw, then reads it back.
            // The shader therefore gets whatever value Renderer stores rather than the literal.
            Renderer.SetSceneLightDirection(new Vector3(1, -1, -0.4f));

            Vector3 lightDirection = Renderer.GetSceneLightDirection();





            // Blend states are set once before the mesh loop, so every mesh of this model is drawn
            // with the same state.
            SetRenderStates();



            foreach (ModelMesh mesh in xnaModel.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {

                    // Each effect is switched to the skinned technique and given every parameter
                    // by name, so the model's effects must define this technique and all of these
                    // parameter names. Bones is uploaded whole for each effect on every draw.
                    effect.CurrentTechnique = effect.Techniques["SkinnedModelTechnique"];
                    effect.Parameters["Texture"].SetValue(xnaTexture);
                    effect.Parameters["ShadowMap"].SetValue(Renderer.GetShadowMap());
                    effect.Parameters["LightViewProj"].SetValue(Renderer.GetLightViewProjectionMatrix());


                    effect.Parameters["Bones"].SetValue(bones);
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);
                    effect.Parameters["AmbientColor"].SetValue(Vector3.Zero);
                    effect.Parameters["Light1Direction"].SetValue(lightDirection);
                    effect.Parameters["Light1Color"].SetValue(new Vector3(1, 1, 1));
                    effect.Parameters["Light2Color"].SetValue(new Vector3(0.5f, 0.5f, 0.5f));




                    // Sends the stored settings as they are, including the current TextureCycle
                    // and SpecialColourCycle.
                    effect.Parameters["MiscSettings"].SetValue(miscSettings);

                    effect.Parameters["SpecialFlashColour"].SetValue(specialFlashColour);
                }

                mesh.Draw();
            }
        }

        public void Draw_FireAndIce(Matrix view, Matrix projection, Matrix[] bones)
        {

            Renderer.SetSceneLightDirection(new Vector3(1, -1, -0.4f));

            Vector3 lightDirection = Renderer.GetSceneLightDirection();







            // Works on a copy, so the random values reach the shader without changing the stored
            // TextureCycle and SpecialColourCycle. X and Y still come from WhiteAddition and
            // AlphaOutput.
            Vector4 temp_miscSettings = miscSettings;
            // New values are drawn on every call, so these two inputs change each frame this pass
            // runs.
            temp_miscSettings.Z = GenerateRandom.Float();
            temp_miscSettings.W = GenerateRandom.Float();











            // Uses the same alpha-driven choice of blend states as the normal pass.
            SetRenderStates();



            foreach (ModelMesh mesh in xnaModel.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    // Same parameters as the normal pass; only the technique and the MiscSettings
                    // copy differ.
                    effect.CurrentTechnique = effect.Techniques["Technique_FireAndIce"];
                    effect.Parameters["Texture"].SetValue(xnaTexture);
                    effect.Parameters["ShadowMap"].SetValue(Renderer.GetShadowMap());
                    effect.Parameters["LightViewProj"].SetValue(Renderer.GetLightViewProjectionMatrix());


                    effect.Parameters["Bones"].SetValue(bones);
                    effect.Parameters["View"].SetValue(view);
                    effect.Parameters["Projection"].SetValue(projection);
                    effect.Parameters["AmbientColor"].SetValue(Vector3.Zero);
                    effect.Parameters["Light1Direction"].SetValue(lightDirection);
                    effect.Parameters["Light1Color"].SetValue(new Vector3(1, 1, 1));
                    effect.Parameters["Light2Color"].SetValue(new Vector3(0.5f, 0.5f, 0.5f));




                    effect.Parameters["MiscSettings"].SetValue(temp_miscSettings);

                    effect.Parameters["SpecialFlashColour"].SetValue(specialFlashColour);
                }

                mesh.Draw();
            }
        }

        //********************//
        //********************//

        public void DrawShadow(ref Matrix view_projection, Matrix[] bones)
        {
            DrawShadow(ref view_projection, bones, 0);
        }

        /// <summary>
        /// The fade is scaled by 0.035 before it reaches MiscSettings.X: 1 becomes 0.035 and 0.5
        /// becomes 0.0175. The two-argument overload passes 0.
        /// </summary>
        public void DrawShadow(ref Matrix view_projection, Matrix[] bones, float fade_out_0_1)
        {
            fade_out_0_1 *= 0.035f;

            SetRenderStates_ForShadow();


            foreach (ModelMesh mesh in xnaModel.Meshes)
            {
                foreach (Effect effect in mesh.Effects)
                {
                    effect.CurrentTechnique = effect.Techniques["CreateShadowMap"];
                    effect.Parameters["Bones"].SetValue(bones);
                    effect.Parameters["LightViewProj"].SetValue(view_projection);


                    // The shadow pass sends only the scaled fade. The instance's own settings are
                    // not used here.
                    effect.Parameters["MiscSettings"].SetValue(new Vector4(fade_out_0_1, 0, 0, 0));
                }

                mesh.Draw();
            }
            
        }








        //****************************//
        //****************************//


        private void SetRenderStates()
        {
            // Example: AlphaOutput 0.5, or the default 0, selects alpha blending; 0.99 or 1
            // selects opaque states.
            if (AlphaOutput < 0.99f)
            {
                Renderer.SetRenderStatesFor_Transparency_AlphaBlend();
            }
            else
            {
                Renderer.SetRenderStatesFor_NoTransparency();
            }
        }

        /// <summary>
        /// Uses the same alpha threshold, but in the opaque case it selects the fire-and-ice states
        /// instead of the plain opaque ones.
        /// </summary>
        private void SetRenderStates_FireAndIce()
        {
            if (AlphaOutput < 0.99f)
            {
                Renderer.SetRenderStatesFor_Transparency_AlphaBlend();
            }
            else
            {
                Renderer.SetRenderStatesFor_FireAndIceExperiment();
            }
        }

        private void HackSetRenderStatesBack()
        {
            Renderer.SetRenderStatesFor_NoTransparency();
        }


        private void SetRenderStates_ForShadow()
        {
            Renderer.SetRenderStatesFor_NoTransparency();
        }


    }
}
