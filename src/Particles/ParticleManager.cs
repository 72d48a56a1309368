/*
 * Static front end for particle effects, built around one PrimitiveRenderer made by the static
 * constructor. LoadParticles is the setup step: it stores the content manager and graphics device,
 * loads the renderer, connects EmitterManager and Particle to it, and loads each emitter type's
 * content. Each frame, Update gives the renderer the camera's view, projection and axes matrices
 * and updates EmitterManager; Draw submits the emitters, draws the cached primitives and empties
 * the renderer. The Add methods take a particle or emitter from its type's dispenser, set
 * position, colour and size, and hand it to EmitterManager.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;

using SkinningSample.Collision;

using SkinningSample.GameWorld;


namespace SkinningSample.Particles
{
    public static class ParticleManager
    {
        /// <summary>
        /// One renderer serves every particle type and emitter: the same instance is loaded, given
        /// camera state, filled and drawn.
        /// </summary>
        static PrimitiveRenderer primRenderer;
        static ContentManager contentManager;
        static GraphicsDevice graphicsDevice;

        static ParticleManager()
        {
            // Creates the renderer without loading it; its content is loaded in LoadParticles.
            primRenderer = new PrimitiveRenderer();
        }

        public static void LoadParticles(ContentManager content, GraphicsDevice graphics, GameServiceContainer gameSerives)
        {
            contentManager = content;
            graphicsDevice = graphics;
            primRenderer.LoadContent(gameSerives);

            EmitterManager.ConnectToRenderer(primRenderer);

            // Particle.ConnectToRenderer is called before each particle type's content load, each
            // time with the same renderer.
            Particle.ConnectToRenderer(primRenderer);
            HitFlashParticleProcessorEmitter.LoadContent(content);

            Particle.ConnectToRenderer(primRenderer);
            FireAndIceParticleProcessorEmitter.LoadContent(content);

            Particle.ConnectToRenderer(primRenderer);
            ZombieMudParticleProcessorEmitter.LoadContent(content);


            Particle.ConnectToRenderer(primRenderer);
            RobotFlameParticleProcessorEmitter.LoadContent(content);

            // BlockExplosionEmitter loads without its own ConnectToRenderer call; EmitterManager
            // was connected above.
            BlockExplosionEmitter.LoadContent(content);
        }

        public static void Update()
        {
            // A zero-filled matrix fills the first argument, while view and projection come from
            // World.BG's camera.
            Matrix dummyMatrix = new Matrix();
            Matrix viewMatrix = World.BG.GetViewMatrix();
            Matrix projMatrix = World.BG.GetProjectionMatrix();
            Matrix camAxes;

            World.BG.GetCameraAxesMatrix(out camAxes);

            primRenderer.SetEffectState(ref dummyMatrix, ref viewMatrix, ref projMatrix, ref camAxes);
            EmitterManager.Update();
        }

        public static void AddHitFlashParticle(Vector3 pos)
        {
            HitFlashParticle baby = HitFlashParticle.GetItemFromDispenser();
            // RandomiseValues runs first, so the fields set below replace whatever it chose for
            // them.
            baby.RandomiseValues();
            baby.position = pos;
            baby.direction = Vector3.Up;
            baby.colour = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
            // Starts as opaque white, and this field adds no alpha decay.
            baby.alphaDecayPerFrame = 0.0f;

            baby.initialPosition = baby.position;
            // initialPosition takes the spawn point, but its X is replaced by a fixed 0.1f.
            baby.initialPosition.X = 0.1f;
            baby.size = 0.1f;

            EmitterManager.AddParticle(baby);
        }

        public static void AddRobotFlameParticle(Vector3 pos, float startAlpha)
        {
            // Full size: a sizePercentage of 1 gives size 0.2.
            AddRobotFlameParticle(pos, startAlpha, 1.0f);
        }

        public static void AddRobotFlameParticle(Vector3 pos, float startAlpha, float sizePercentage)
        {
            RobotFlameParticle baby = RobotFlameParticle.GetItemFromDispenser();
            baby.RandomiseValues();
            baby.position = pos;
            baby.direction = Vector3.Up;
            baby.colour = new Vector4(1.0f, 1.0f, 1.0f, startAlpha);
            baby.alphaDecayPerFrame = 0.0f;

            baby.initialPosition = baby.position;
            baby.initialPosition.X = 0.15f;

            // For example, a sizePercentage of 0.5 gives 0.1.
            baby.size = 0.2f * sizePercentage;

            EmitterManager.AddParticle(baby);
        }


        #region helpers

        public static void AddParticle(Vector3 pos)
        {
            // A generic particle request produces a hit flash.
            AddHitFlashParticle(pos);
        }

        public static void AddSuperSpecialEmitter(Vector3 pos, bool groundPunchMove) 
        {
            BlockExplosionEmitter emitta = BlockExplosionEmitter.GetItemFromDispenser();
            // Sets up the emitter from the dispenser at pos, pointing up, with the ground-punch
            // flag, before EmitterManager takes it.
            emitta.ResetAndInitialise(pos, Vector3.Up, groundPunchMove);
            EmitterManager.AddEmitter(emitta);
        }

        public static void AddFireAndIceParticle_ForMicroRobotHack(Vector3 pos)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            // Reset comes before the fields below, so they are set on a particle in its initial
            // state.
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 2.5f;
            // Each base channel is scaled by brigh, capped at 255, then divided by 255:
            // 104*2.5=260 caps to 1.0, 41*2.5=102.5 gives about 0.40, and 6*2.5=15 gives about
            // 0.06.
            firey.colour = new Vector4(Math.Min(104.0f * brigh,255) / 255.0f, Math.Min(41.0f * brigh,255) / 255.0f, Math.Min(6.0f * brigh,255) / 255.0f, 1.0f);

            firey.size = 1.0f;
            EmitterManager.AddParticle(firey);
        }

        public static void AddFireAndIceParticle_ForMiniRobotHack(Vector3 pos, float size)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 2.5f;
            // Same colour as the micro version; only the size comes from the caller.
            firey.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(41.0f * brigh, 255) / 255.0f, Math.Min(6.0f * brigh, 255) / 255.0f, 1.0f);

            firey.size = size;
            EmitterManager.AddParticle(firey);
        }

        public static void AddFireAndIceParticle_ForBossRobotsHack(Vector3 pos, float size)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            // Written directly, close to the capped colour at brightness 2.5 (1.0, 0.40, 0.06) but
            // with more blue.
            firey.colour = new Vector4(1.0f, 0.4f, 0.13f, 1.0f);

            firey.size = size;
            EmitterManager.AddParticle(firey);
        }

        public static void AddFireAndIceParticle_IanBurningFist_GroundPunch(Vector3 pos, float size)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 1.0f;
            // At brightness 1 no channel reaches the cap: about (0.41, 0.16, 0.02).
            firey.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(41.0f * brigh, 255) / 255.0f, Math.Min(6.0f * brigh, 255) / 255.0f, 1.0f);


            firey.size = size;
            EmitterManager.AddParticle(firey);
        }

        public static void AddFireAndIceParticle_IanBurningFist_Uppercut(Vector3 pos, float size)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 2.45f;
            // 2.45 keeps red just under the cap: 104*2.45=254.8, about 0.999.
            firey.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(41.0f * brigh, 255) / 255.0f, Math.Min(6.0f * brigh, 255) / 255.0f, 1.0f);


            firey.size = size;
            EmitterManager.AddParticle(firey);
        }

        public static void AddFireAndIceParticle_ForFireAndIceExplosion(Vector3 pos, float size)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 2.5f;
            // A different base colour: 260 caps to 1.0, 152.5 gives about 0.60, and 215 about
            // 0.84.
            firey.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(61.0f * brigh, 255) / 255.0f, Math.Min(86.0f * brigh, 255) / 255.0f, 1.0f);


            firey.size = size;
            EmitterManager.AddParticle(firey);
        }


        public static void AddFireAndIceParticle_Fire(Vector3 pos)
        {
            FireAndIceParticle firey = FireAndIceParticle.GetItemFromDispenser();
            firey.ResetToInitialState();
            firey.position = pos;

            float brigh = 1.0f;
            firey.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(41.0f * brigh, 255) / 255.0f, Math.Min(6.0f * brigh, 255) / 255.0f, 1.0f);


            // Fire uses the brightness-1 colour with a fixed size of 0.1.
            firey.size = 0.1f;
            EmitterManager.AddParticle(firey);
        }


        public static void AddFireAndIceParticle_Ice(Vector3 pos, float p_start_size_incr)
        {
            FireAndIceParticle coldy = FireAndIceParticle.GetItemFromDispenser();
            coldy.ResetToInitialState();
            coldy.position = pos;

            float brigh = 0.5f;
            brigh = 0.5f;
            // Half brightness of a blue base gives about (0.20, 0.26, 0.41); the size is 0.1 plus
            // the caller's increment.
            coldy.colour = new Vector4(Math.Min(104.0f * brigh, 255) / 255.0f, Math.Min(133.0f * brigh, 255) / 255.0f, Math.Min(211.0f * brigh, 255) / 255.0f, 1.0f);
            
            coldy.size = 0.1f + p_start_size_incr;
            EmitterManager.AddParticle(coldy);
        }

        public static void AddZombieMudParticle(Vector3 pos)
        {
            ZombieMudParticle muddie = ZombieMudParticle.GetItemFromDispenser();
            // Mud particles are set up from the position by Initialise, not by fields set here.
            muddie.Initialise(pos);
            EmitterManager.AddParticle(muddie);
        }
        #endregion helpers

        internal static void Draw()
        {

            // Submit, draw, then clear: clearing after the draw means the next Draw starts from an
            // empty renderer.
            EmitterManager.SendToRenderer(primRenderer);
            primRenderer.DrawCached();
            primRenderer.RemoveAllPrimitiveBatches(); // empty the renderer stack
        }
    }
}
