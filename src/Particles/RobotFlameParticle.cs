/*
 * Pools flame particles and draws them as additive, textured screen-aligned quads.
 * RobotFlameParticle's static constructor creates one shared emitter, registers it with
 * EmitterManager, and sets up a 200-item dispenser. AddParticle takes a particle from the
 * dispenser, seeds it and adds it to that emitter. Each Update ages the particle and grows it by
 * the step stored in initialPosition.X, flagging it for deletion once life passes 8. The emitter
 * draws its particles with the texture that LoadContent loads.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SkinningSample.Particles
{
    public class RobotFlameParticleProcessorEmitter : ParticleProcessorEmitter
    {
        /// <summary>
        /// Static, so every flame emitter shares the one texture set by LoadContent.
        /// </summary>
        public static Texture2D energyBoltTexture1;

        public static void LoadContent(ContentManager contentManager)
        {
            energyBoltTexture1 = contentManager.Load<Texture2D>("Flame");
        }

        public override void SendToRenderer(PrimitiveRenderer polygonRenderer)
        {
            // Returning early avoids starting a batch when there is nothing to draw.
            if (particles.Count == 0)
            {
                return;
            }

            // Batch state is set before the loop because each particle's SendToBeRendered adds its
            // quad to the current batch. With additive blending, overlapping flames brighten.
            polygonRenderer.StartNewBatch(PrimitiveRendererType.TriangleListBatch);
            polygonRenderer.CurrentPrimitiveBatch.SetStateAdditiveBlend();
            polygonRenderer.CurrentPrimitiveBatch.IsTextured = true;
            polygonRenderer.CurrentPrimitiveBatch.texture2D = energyBoltTexture1;

            foreach (Particle particle in particles.linkedList)
            {
                particle.SendToBeRendered();
            }
        }
    }

    class RobotFlameParticle : SimpleParticle
    {
        /// <summary>
        /// The one emitter every flame particle joins, created in the static constructor.
        /// </summary>
        static Emitter DefaultEmitterForRainbowParticle;

        public float size;
        public float alphaDecayPerFrame;
        /// <summary>
        /// Only X is used, as the size growth per update.
        /// </summary>
        public Vector3 initialPosition;

        /////// INIT /////////////////////////////

        RobotFlameParticle()
        {
            this.ResetToInitialState();
        }
        public void ResetToInitialState()
        {
            // The base state is reset first, then this class's own fields.
            base.ResetToInitialState();
            size = 0.0f;
            alphaDecayPerFrame = 0.0f;
            initialPosition = new Vector3();
        }
        public void RandomiseValues()
        {
            this.ResetToInitialState();
            // Position is cleared here; AddParticle then sets the real one.
            position = new Vector3();
            direction = GenerateRandom.DirectionVector();
            colour = GenerateRandom.Vec4OpaqueColour();
        }

        /////// STATIC METHODS ///////////////////

        static RobotFlameParticle()
        {
            DefaultEmitterForRainbowParticle = new RobotFlameParticleProcessorEmitter();
            EmitterManager.AddEmitter(DefaultEmitterForRainbowParticle);

            // The dispenser holds up to 200 particles, built through CreateNewInstance.
            ItemDispenser2<RobotFlameParticle>.InitiliseItemDispenser(new ItemDispenser2<RobotFlameParticle>.CreateInstanceOfItem(CreateNewInstance), 200);
        }
        public static RobotFlameParticle CreateNewInstance()
        {
            RobotFlameParticle instance = new RobotFlameParticle();
            return instance;
        }
        public static RobotFlameParticle GetItemFromDispenser()
        {
            return ItemDispenser2<RobotFlameParticle>.DispenseItem();
        }
        public static void ReturnItemToDispenser(RobotFlameParticle particle)
        {
            ItemDispenser2<RobotFlameParticle>.ReturnItem(particle);
        }
        public override void ReturnParticleTo_Dispenser()
        {
            ReturnItemToDispenser(this);
        }
        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<RobotFlameParticle>.ReservesLeft;
        }

        /////// ADDS /////////////////////////////

        internal static void AddParticle(Vector3 pos, int direction)
        {
            RobotFlameParticle particle = RobotFlameParticle.GetItemFromDispenser();
            particle.RandomiseValues();
            particle.position = pos;
            // Each update adds 0.15 to the starting size of 0.2, so after 8 updates the size is
            // 0.2 + 8 × 0.15 = 1.4.
            particle.initialPosition.X = 0.15f;
            particle.size = 0.2f;
            particle.AddParticleToDefaultEmitter();
        }

        ///////  INERITANCE //////////////////////

        public override void Update()
        {
            life++;
            Vector3 direction = positionAndDirection.GetZAxis();
            int lifetime = 18;
            lifetime = 8;

            size += initialPosition.X;
            // The particle is only flagged here; removing it is left to whatever reads
            // isToBeDeleted.
            if (life > lifetime)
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
            // Draws a square quad of side size at Position in Colour.
            polyRenderer.AddScreenAlignedPolygon(Position, size, size, Colour);
        }
    }

}
