using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using SkinningSample.GameWorld;

using EddsXNAPatternsV2;


namespace SkinningSample
{
    //This class manages the holding and drawing of miscellaneous model objects.
    //load them via LoadMiscellaneousModelsAndTextures().
    //draw them via DrawChicken(), DrawGoldBar()...etc

    public static class Renderer
    {
        /// <summary>
        /// Percentage of the back buffer kept as the safe area for on-screen UI.
        /// </summary>
        const int SCREEN_SAFE_PERCENT = 85;

        static ContentManager contentManager = null;       //must call InitialiseForContentLoading() before being able to load content
        public static GraphicsDevice graphicsDevice = null;       //must call InitialiseForContentLoading() before being able to load content
        public static SpriteBatch spriteBatch = null;     //use this from game1

        static Rectangle screenRect;
        static Rectangle screenSafeAreaRect;

        static Dictionary<int, Model> miscModels = new Dictionary<int, Model>();
        static Dictionary<int, Texture2D> miscTextures = new Dictionary<int, Texture2D>();

        static ShadowMapRenderer shadowMapRenderer = new ShadowMapRenderer();
        public static Matrix GetLightViewProjectionMatrix() { return shadowMapRenderer.LightViewProjection; }      //query and send to pickup item shader... (could also be used to handle other things, e.g. set these parameters on any model up the pipeline)
        public static Texture2D GetShadowMap() { return shadowMapRenderer.GetShadowMap(); }      //(for debug viewing)
        
        /// <summary>
        /// Normalizes the input and stores its negation, so callers pass the direction the light
        /// travels and get back the flipped unit vector.
        /// </summary>
        public static void SetSceneLightDirection(Vector3 dir) { dir.Normalize(); sceneLightDirection = -dir; }            //(for input directions motivated by light orientation in xml level files
        public static Vector3 GetSceneLightDirection( ) { return sceneLightDirection; }            //(for input directions motivated by light orientation in xml level files


        //used in shadow mapping
        static Effect pickupItemsShadowShader = null;
        /// <summary>
        /// Default stays unnormalized until SetSceneLightDirection is called.
        /// </summary>
        static Vector3 sceneLightDirection = new Vector3(1.0f, -1.0f, -1.0f);          //initialised to a postive light direction, but can adjust via SetSceneLightDirection

        //this one is for making pickup items flash.
        static CycleFloat cyclePickupFlash = new CycleFloat(0, 1, 0.02f, EddsXNAPatternsV2.LoopType.ForwardsThenJump);

        public static void StartShadowMapRendering(Matrix mainSceneCameraViewProjectionMatrix, Vector3 light_direction)
        {
            shadowMapRenderer.StartShadowMapRendering(mainSceneCameraViewProjectionMatrix, light_direction);
        }

        public static void EndShadowMapRendering()
        {
            shadowMapRenderer.EndShadowMapRendering();
        }

        public static void DrawShadowMapToScreen()
        {
            shadowMapRenderer.DrawShadowMapToScreen(spriteBatch);
        }

        //same as before, content loading initialisation, but also creates and sets up the shadow map renderer.
        public static void InitialiseForContentLoading(ContentManager content, GraphicsDevice graphics)
        {
            contentManager = content;
            graphicsDevice = graphics;
            spriteBatch = new SpriteBatch(graphics);

            DefineScreenRectangles(graphics);

            shadowMapRenderer.LoadContentCreateShadowMap(graphicsDevice);


            //shadow pickup items effect sub in here...
            pickupItemsShadowShader = content.Load<Effect>("PickupsEffect");
        }

        static void DefineScreenRectangles(GraphicsDevice graphics)
        {
            int screen_width = graphics.PresentationParameters.BackBufferWidth;
            int screen_height = graphics.PresentationParameters.BackBufferHeight;

            screenRect = new Rectangle(0, 0, screen_width, screen_height);
            screenSafeAreaRect = GraphicsHelpers.CreateSafeAreaRectangle(screen_width, screen_height, SCREEN_SAFE_PERCENT);
        }

        static bool HasBeenIntialisedForLoading()
        {
            return ((contentManager != null) && (graphicsDevice != null) && (spriteBatch != null));
        }

        //loads each model by path and name, along with the miscellaneous ID enumeration we will use to
        //access the model later, when we want to draw it.
        public static void LoadMiscellaneousModelsAndTextures()
        {
            // Quietly skips loading if not initialised; the draw calls that follow would then
            // throw on missing keys.
            if (!HasBeenIntialisedForLoading()) return;

            LoadAndAddModel(RendererModelID.Chicken, "ChickenCooked");

            LoadAndAddModel(RendererModelID.PowerPill, "PowerPill");
            // The three pill IDs load the same asset name; each model gets its own effect clone
            // from ReplaceModelsEffect, and DrawMiscModel swaps the texture per pill ID.
            LoadAndAddModel(RendererModelID.PowerPill_Drunk, "PowerPill");
            LoadAndAddModel(RendererModelID.PowerPill_Death, "PowerPill");
            LoadAndAddModel(RendererModelID.GoldBar, "GoldBar");

            LoadAndAddTexture(RendererTextureID.PowerPill_Strength, "PowerPillTex");
            LoadAndAddTexture(RendererTextureID.PowerPill_Drunk, "DrunkPillTex");
            LoadAndAddTexture(RendererTextureID.PowerPill_Death, "DeathPillTex");
        }

        //automatically replaces the effects on the model mesh to use the pickup items effect with shadows
        static void LoadAndAddModel(RendererModelID model_ID, string pathAndName)
        {
            Model new_mod = null;

            new_mod = contentManager.Load<Model>(pathAndName);
            int key = (int)model_ID;

            // The effect is replaced before the duplicate-key check, so a repeated ID still loads
            // and converts a model but keeps the first entry.
            ReplaceModelsEffect(new_mod);

            if (!miscModels.ContainsKey(key))
            {
                miscModels.Add(key, new_mod);
            }
        }

        //use this to replace all the effects (it copies the texture assignment, and uses the pickup items shadow effect, not the basic effect)
        static void ReplaceModelsEffect(Model new_mod)
        {
            if (new_mod == null) return;

            // Only the first mesh's first effect is read; if that is not a BasicEffect, the model
            // keeps its original effects and later lookups of "DrawSimple" will fail.
            BasicEffect first_frist_effect = new_mod.Meshes[0].Effects[0] as BasicEffect;

            if (first_frist_effect == null) return;

            Texture2D my_tex = first_frist_effect.Texture;

            // One clone per model, shared by all its parts, so setting a parameter on Effects[0]
            // changes every part of that model.
            Effect eff = pickupItemsShadowShader.Clone(graphicsDevice);
            eff.Parameters["Texture"].SetValue(my_tex);

            foreach (ModelMesh my_mesh in new_mod.Meshes)
            {
                foreach (ModelMeshPart my_part in my_mesh.MeshParts)
                {
                    my_part.Effect = eff;
                }
            }

        }

        static Model GetModel(RendererModelID model_ID)
        {
            // Throws KeyNotFoundException if the ID was never loaded.
            return miscModels[(int)model_ID];
        }

        static void LoadAndAddTexture(RendererTextureID texture_ID, string pathAndName)
        {
            Texture2D newTexture = null;

            newTexture = contentManager.Load<Texture2D>(pathAndName);
            int key = (int)texture_ID;

            if (!miscTextures.ContainsKey(key))
            {
                miscTextures.Add(key, newTexture);
            }
        }

        static Texture2D GetTexture(RendererTextureID texture_ID)
        {
            return miscTextures[(int)texture_ID];
        }

        public static void UpdatePickupItemFlash()
        {
            cyclePickupFlash.Update();
        }



        /// <summary>
        /// The last argument is a Y rotation in radians (named sc), not a scale.
        /// </summary>
        public static void DrawChicken(Vector3 pos) { DrawMiscModel(RendererModelID.Chicken, ref pos, -1.1f); }
        public static void DrawPill_PowerPill(Vector3 pos) { DrawMiscModel(RendererModelID.PowerPill, ref pos, -0.6f); }
        public static void DrawPill_DrunkPill(Vector3 pos) { DrawMiscModel(RendererModelID.PowerPill_Drunk, ref pos, -0.6f); }
        public static void DrawPill_DeathPill(Vector3 pos) { DrawMiscModel(RendererModelID.PowerPill_Death, ref pos, -0.6f); }
        public static void DrawGoldBar(Vector3 pos) { DrawMiscModel(RendererModelID.GoldBar, ref pos, 1.1f); }

        //this allows us to draw a model with its basic effect
        public static void DrawMiscModel_WithBasicEffect(RendererModelID modId, ref Vector3 pos, float sc)
        {
            Model mod = GetModel(modId);

            BasicEffect be = mod.Meshes[0].Effects[0] as BasicEffect;

            // This method expects a BasicEffect, but loaded models have had theirs replaced, so as
            // holds null here for those models.
            if (be == null) { DrawMiscModel(modId, ref pos, sc); return; }
            SetPickupItemLighting(be);     //relies on fading in and out...

            be.World = Matrix.CreateRotationY(sc) * Matrix.CreateTranslation(pos);
            be.View = World.BG.GetViewMatrix();
            be.Projection = World.BG.GetProjectionMatrix();

            // Only the first mesh is drawn; any further meshes in the model are skipped.
            mod.Meshes[0].Draw();           //FIRE one out!
        }


        public static void DrawMiscModel(RendererModelID modId, ref Vector3 pos, float sc)
        {
            Model mod = GetModel(modId);

            Effect eff = mod.Meshes[0].Effects[0];

            //starting to get things drawn...
            SetRenderStatesFor_NoTransparency();
            eff.CurrentTechnique = eff.Techniques["DrawSimple"];

            // Maps the flash cycle's 0..1 onto 0.5..1 brightness, e.g. 0.4 gives 0.7, so items dim
            // but never go black.
            float flash_bri = 0.5f + cyclePickupFlash.currentValue * 0.5f;

            eff.Parameters["AmbientColor"].SetValue(new Vector4(flash_bri, flash_bri, flash_bri, 1.0f));

            eff.Parameters["World"].SetValue(Matrix.CreateRotationY(sc) * Matrix.CreateTranslation(pos));
            eff.Parameters["View"].SetValue(World.BG.GetViewMatrix());
            eff.Parameters["Projection"].SetValue(World.BG.GetProjectionMatrix());

            // Texture is set on every draw because the pill models reuse one asset; plain models
            // keep the texture copied at load time.
            if (modId == RendererModelID.PowerPill_Death)
                eff.Parameters["Texture"].SetValue(GetTexture(RendererTextureID.PowerPill_Death));
            else if (modId == RendererModelID.PowerPill_Drunk)
                eff.Parameters["Texture"].SetValue(GetTexture(RendererTextureID.PowerPill_Drunk));
            else if (modId == RendererModelID.PowerPill)
                eff.Parameters["Texture"].SetValue(GetTexture(RendererTextureID.PowerPill_Strength));

            mod.Meshes[0].Draw();           //FIRE one out!
        }

        public static void DrawChicken_IntoShadowMap(Vector3 pos) { DrawIntoShadowMap(RendererModelID.Chicken, ref pos, -1.1f); }
        public static void DrawPill_PowerPill_IntoShadowMap(Vector3 pos) { DrawIntoShadowMap(RendererModelID.PowerPill, ref pos, -0.6f); }
        public static void DrawPill_DrunkPill_IntoShadowMap(Vector3 pos) { DrawIntoShadowMap(RendererModelID.PowerPill_Drunk, ref pos, -0.6f); }
        public static void DrawPill_DeathPill_IntoShadowMap(Vector3 pos) { DrawIntoShadowMap(RendererModelID.PowerPill_Death, ref pos, -0.6f); }
        public static void DrawGoldBar_IntoShadowMap(Vector3 pos) { DrawIntoShadowMap(RendererModelID.GoldBar, ref pos, 1.1f); }

        public static void DrawIntoShadowMap(RendererModelID modId, ref Vector3 pos, float sc)
        {
            Model mod = GetModel(modId);

            Effect effect = mod.Meshes[0].Effects[0];

            // Shadow map passes are drawn opaque.
            SetRenderStatesFor_NoTransparency();        //all rendered off-screen effects are opaque post processed effects.

            effect.CurrentTechnique = effect.Techniques["CreateShadowMap"];         //now always have CreateShadowMap...

            //no further parameters needed now, except for this transformation...
            effect.Parameters["World"].SetValue(Matrix.CreateRotationY(sc) * Matrix.CreateTranslation(pos));
            // Light matrix comes from the shadow renderer, so StartShadowMapRendering must already
            // have set it for this frame.
            effect.Parameters["LightViewProj"].SetValue(GetLightViewProjectionMatrix());

            mod.Meshes[0].Draw();           //FIRE one out!
        }


        
        //This is for the shadow casting pickup items...
        static void SetPickupItemLighting(BasicEffect be)
        {
            // Same 0.5..1 flash mapping as DrawMiscModel.
            be.DiffuseColor = new Vector3(0.5f + cyclePickupFlash.currentValue * 0.5f);
            be.EmissiveColor = new Vector3(0, 0,0);
        }

        //================================================================================================

        //shared render states, and when they are applied!
        public static void SetRenderStatesFor_Transparency_AlphaBlend()
        {
            graphicsDevice.RenderState.AlphaBlendEnable = true;
            graphicsDevice.RenderState.SourceBlend = Blend.SourceAlpha;
            graphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            graphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        }

        public static void SetRenderStatesFor_Transparency_Additive()
        {
            graphicsDevice.RenderState.AlphaBlendEnable = true;
            graphicsDevice.RenderState.SourceBlend = Blend.One;
            graphicsDevice.RenderState.DestinationBlend = Blend.One;
            graphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        }

        /// <summary>
        /// Blend factors are set too, so a later enable of alpha blending without resetting them
        /// blends additively.
        /// </summary>
        public static void SetRenderStatesFor_NoTransparency()
        {
            graphicsDevice.RenderState.AlphaBlendEnable = false;
            graphicsDevice.RenderState.SourceBlend = Blend.One;
            graphicsDevice.RenderState.DestinationBlend = Blend.One;
            graphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        }


        //-------------------------------------------------------------------

        public static void SetRenderStatesFor_FireAndIceExperiment()
        {
            graphicsDevice.RenderState.AlphaBlendEnable = true;
            graphicsDevice.RenderState.SourceBlend = Blend.One;
            graphicsDevice.RenderState.DestinationBlend = Blend.InverseSourceColor;
            graphicsDevice.RenderState.BlendFunction = BlendFunction.Add;
        }
    }
}
