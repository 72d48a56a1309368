/*
 * Short-lived hit flashes. HitFlashParticle instances come from a pool set up with 200 items; each
 * moves slowly forward, grows and fades, then is marked for deletion after 13 updates. The class's
 * static constructor creates one HitFlashParticleProcessorEmitter, registers it with
 * EmitterManager and makes it the default emitter for every flash. That emitter draws all its
 * particles as one additive, textured primitive batch with the "HitFlash" texture, which
 * LoadContent must load before any draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using EddsXNAPatternsV2;


namespace SkinningSample.Particles
{
    public class HitFlashParticleProcessorEmitter : ParticleProcessorEmitter
    {
        public static Texture2D energyBoltTexture1;

        public HitFlashParticleProcessorEmitter()
        {
        }

        public static void LoadContent( ContentManager contentManager )
        {
            energyBoltTexture1 = contentManager.Load<Texture2D>("HitFlash");
        }


        public override void SendToRenderer( PrimitiveRenderer polygonRenderer )
        {
            // Returns early so no batch is started when there is nothing to draw.
            if( particles.Count == 0 )
            {
                return;
            }

            polygonRenderer.StartNewBatch( PrimitiveRendererType.Primitive );

            polygonRenderer.CurrentPrimitiveBatch.SetStateAdditiveBlend();
            polygonRenderer.CurrentPrimitiveBatch.IsTextured = true;
            polygonRenderer.CurrentPrimitiveBatch.texture2D = energyBoltTexture1;

            foreach (Particle p in particles.linkedList )
            {
                p.SendToBeRendered( );
            }
        }
    } // end class



    class HitFlashParticle : SimpleParticle
    {
        static Emitter DefaultEmitterForRainbowParticle;

        public float size;
        public float alphaDecayPerFrame;
        public Vector3 initialPosition;


        #region constructors

        static HitFlashParticle()
        {
            DefaultEmitterForRainbowParticle = new HitFlashParticleProcessorEmitter();
            EmitterManager.AddEmitter(DefaultEmitterForRainbowParticle);

            // CreateNewInstance is the factory the pool uses to build items; 200 is the count
            // passed to the pool setup.
            ItemDispenser2<HitFlashParticle>.InitiliseItemDispenser(
                new ItemDispenser2<HitFlashParticle>.CreateInstanceOfItem(CreateNewInstance), 200);
        }

        HitFlashParticle()
        {
            ResetToInitialState();
        }

        #endregion


        /// <summary>
        /// Declared with new, so it hides the base method: a call through a base-typed reference
        /// runs only the base version.
        /// </summary>
        public new void ResetToInitialState()
        {
            base.ResetToInitialState();

            size = 0;
            alphaDecayPerFrame = 0;
            initialPosition = Vector3.Zero;
        }

        public void RandomiseValues()
        {
            // Clears fields left over from the pooled object's earlier use before new values are
            // set.
            ResetToInitialState();

            position = Vector3.Zero;
            direction = GenerateRandom.DirectionVector();
            colour = GenerateRandom.Vec4OpaqueColour();
        }


        #region dispenser

        public static HitFlashParticle CreateNewInstance()
        {
            HitFlashParticle p = new HitFlashParticle();
            return p;
        }

        public static HitFlashParticle GetItemFromDispenser()
        {
            return ItemDispenser2<HitFlashParticle>.DispenseItem();
        }

        public static void ReturnItemToDispenser( HitFlashParticle particle )
        {
            ItemDispenser2<HitFlashParticle>.ReturnItem(particle);
        }

        public override void ReturnParticleTo_Dispenser()
        {
            ReturnItemToDispenser(this);
        }

        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<HitFlashParticle>.ReservesLeft;
        }

        #endregion


        internal static void AddParticle( Vector3 pos, int direction )
        {
            HitFlashParticle p = GetItemFromDispenser();

            p.RandomiseValues();
            p.position = pos;
            // initialPosition.X holds the per-update growth of size, not a position.
            p.initialPosition.X = 0.1f;
            p.size = 0.1f;

            p.AddParticleToDefaultEmitter();
        }


        public override void Update()
        {
            life++;

            Vector3 forward = positionAndDirection.GetZAxis();
            float speed = 0.32f;
            int lifeSpan = 13;

            // Moves 0.32 / 128 = 0.0025 units per update along the particle's forward (Z) axis.
            position += forward * (speed / 128.0f);

            // Size grows by 0.1 each update: starting from 0.1, it reaches 1.4 after 13 updates.
            size += initialPosition.X;

            // Breakpoints 0, 0, 8.45 (13 × 0.65) and 14 are passed along with the current life;
            // any negative result is clamped to 0 below.
            colour.W = GeneralMathsHelpers.MapTo_FadeIn_Hold_FadeOut(0.0f, 0.0f, lifeSpan * 0.65f, lifeSpan + 1, life);

            if( colour.W < 0 )
            {
                colour.W = 0;
            }

            // Once life passes 13, the flash is marked for deletion, which bounds its lifetime
            // alongside the fade.
            if( life > lifeSpan )
            {
                isToBeDeleted = true;
            }
        }


        protected override Emitter DefaultEmitter()
        {
            return DefaultEmitterForRainbowParticle;
        }


        public override void SendToBeRendered()
        {
            // Adds a size×size screen-aligned square at the particle's position in its current
            // colour, into the batch the emitter started.
            Particle.polyRenderer.AddScreenAlignedPolygon(Position, size, size, Colour);
        }
    } // end class

} // end namespace
