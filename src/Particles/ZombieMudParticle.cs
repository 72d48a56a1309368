/*
 * Pools mud particles that rise, slow, fall and fade as transparent, textured screen-aligned
 * quads. ZombieMudParticle's static constructor creates one shared emitter, registers it with
 * EmitterManager, and sets up a 200-item dispenser. A dispensed particle is prepared with
 * Initialise, and on its first Update, ChangeInitialSettings shifts its start and sets its size
 * and alpha. Every Update then pulls its velocity down, moves it, grows it and fades it until it
 * is flagged for deletion. The emitter draws its particles in one transparent-blend batch using
 * the texture from LoadContent.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Particles
{
    public class ZombieMudParticleProcessorEmitter : ParticleProcessorEmitter
    {
        /// <summary>
        /// Shared by every mud emitter and set by LoadContent.
        /// </summary>
        public static Texture2D particleTexture1;

        public static void LoadContent(ContentManager contentManager)
        {
            particleTexture1 = contentManager.Load<Texture2D>("Dust");
        }

        public override void SendToRenderer(PrimitiveRenderer polygonRenderer)
        {
            // Nothing to draw, so no batch is started.
            if (particles.Count == 0)
            {
                return;
            }

            polygonRenderer.StartNewBatch(PrimitiveRendererType.TriangleListBatch);
            // Transparent blending, unlike additive, lets the mud's alpha fade it out.
            polygonRenderer.CurrentPrimitiveBatch.SetStateTransparentBlend();
            polygonRenderer.CurrentPrimitiveBatch.IsTextured = true;
            polygonRenderer.CurrentPrimitiveBatch.texture2D = particleTexture1;

            foreach (Particle particle in particles.linkedList)
            {
                particle.SendToBeRendered();
            }
        }
    }

    public class ZombieMudParticle : Particle
    {
        /////// STATIC ///////////////////////////

        static ZombieMudParticleProcessorEmitter DefaultEmitterForSimpleParticle;
        
        /// <summary>
        /// Runs once before the type is first used, so the emitter and pool exist before any
        /// particle is dispensed.
        /// </summary>
        static ZombieMudParticle()
        {
            DefaultEmitterForSimpleParticle = new ZombieMudParticleProcessorEmitter();
            EmitterManager.AddEmitter(DefaultEmitterForSimpleParticle);

            ItemDispenser2<ZombieMudParticle>.InitiliseItemDispenser(new ItemDispenser2<ZombieMudParticle>.CreateInstanceOfItem(CreateNewInstance), 200);
        }
        protected override Emitter DefaultEmitter()
        {
            return DefaultEmitterForSimpleParticle;
        }
        /// <summary>
        /// The factory the dispenser uses; it can reach the protected constructor.
        /// </summary>
        public static ZombieMudParticle CreateNewInstance()
        {
            ZombieMudParticle instance = new ZombieMudParticle();
            return instance;
        }
        public static ZombieMudParticle GetItemFromDispenser()
        {
            return ItemDispenser2<ZombieMudParticle>.DispenseItem();
        }
        public static void ReturnItemToDispenser(ZombieMudParticle particle)
        {
            ItemDispenser2<ZombieMudParticle>.ReturnItem(particle);
        }
        public override void ReturnParticleTo_Dispenser()
        {
            ReturnItemToDispenser(this);
        }
        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<ZombieMudParticle>.ReservesLeft;
        }
                
        /////// MEMBER STATE /////////////////////

        public Vector3 position;
        /// <summary>
        /// Velocity per update, scaled by 0.07 when applied to position.
        /// </summary>
        public Vector3 direction;
        /// <summary>
        /// Colour channels in the 0 to 1 range, with W as alpha.
        /// </summary>
        public Vector4 colour;
        public float size;

        /////// INHERIT INTERACE /////////////////

        public override Vector3 Position
        {
            get { return position; }
        }
        public override Color Colour
        {
            // Builds a new Color from the vector each time it is read.
            get { return new Color(colour); }
        }

        /////// METHODS //////////////////////////

        protected ZombieMudParticle()
        {

        }
        /// <summary>
        /// Sets the start state for a dispensed particle. Sideways speed is within plus or minus
        /// 0.4 on X and Z, and upward speed is 1.0 to 1.5. Size stays 0 until the first Update.
        /// </summary>
        public void Initialise(Vector3 pos)
        {
            base.ResetToInitialState();
            const float screenSpeedNearZero = 0.4f;
            position = pos;
            direction = new Vector3(GenerateRandom.FloatPositiveOrNegative(screenSpeedNearZero), GenerateRandom.Float(1.0f, 1.5f), GenerateRandom.FloatPositiveOrNegative(screenSpeedNearZero));
            // A life of 0 makes the first Update run ChangeInitialSettings.
            life = 0;
            size = 0.0f;
            // The brown base is about (0.41, 0.31, 0.15) with alpha 1. Scaling the whole vector by
            // 1.0 to 1.4 brightens it, and alpha is replaced on the first update.
            colour = new Color(105,78,38).ToVector4();
            colour = colour * GenerateRandom.Float(1.0f, 1.4f);
            isToBeDeleted = false;
        }
        void ChangeInitialSettings() // to resolve things like starting offset distance
        {
            // Drops the start 0.3 lower and moves X by two random offsets of up to 0.2 each, so up
            // to 0.4 in total.
            position.Y -= 0.3f;
            const float offsetSlightly = 0.2f;
            position.X += GenerateRandom.FloatPositiveOrNegative(offsetSlightly);
            position.X += GenerateRandom.FloatPositiveOrNegative(offsetSlightly);
            
            // With smoketype set to 2, the middle branch applies: size 0.68 and alpha 0.85.
            int smoketype = 2;
            if (smoketype == 1)
            {
                size = 0.35f;
                colour.W = 0.65f;
            }
            else if (smoketype == 2)
            {
                size = 0.68f;
                colour.W = 0.85f;
            }
            else // smoketype == 0
            {
                size = 0.35f;
                colour.W = 1.0f;
            }
        }
        public override void Update()
        {
            // Only true on the first Update after Initialise.
            if (life == 0)
            {
                ChangeInitialSettings();
            }

            const float speedMultiplierifUwant = 0.07f;
            int smoketype = 2;
            if(smoketype == 1)
            {
                direction.Y -= 0.03f;
                size += 0.19f;
            }
            else if (smoketype == 2)
            {
                // Pulls vertical speed down by 0.07 per update. From 1.2 it reaches zero after
                // about 17 updates, and the mud then falls.
                direction.Y -= 0.07f;
                size += 0.05f;
            }
            else // smoketype == 0
            {
                direction.Y -= 0.07f;
                size += 0.05f;
            }

            


            position = position + (direction * speedMultiplierifUwant);
            // Alpha starts at 0.85 and loses 0.04 per update, reaching about 0.05 after 20
            // updates.
            colour.W -= 0.04f;

            // Clamps RGB to at most 1 and alpha to at least 0 before Colour builds a Color from
            // them.
            if(colour.X > 1.0f)
            {
                colour.X = 1.0f;
            }
            if(colour.Y > 1.0f)
            {
                colour.Y = 1.0f;
            }
            if(colour.Z > 1.0f)
            {
                colour.Z = 1.0f;
            }
            if(colour.W < 0.0f)
            {
                colour.W = 0.0f;
            }
            life++;
            // Either condition ends the particle. With alpha starting at 0.85, the fade gets under
            // 0.05 around the 21st update, before life passes 25.
            if(life > 25 || colour.W < 0.05f)
            {
                isToBeDeleted = true;
            }
        }
        public override void SendToBeRendered()
        {
            // Draws a square quad of side size at Position in Colour.
            polyRenderer.AddScreenAlignedPolygon(Position, size, size, Colour);
        }
    }
}
