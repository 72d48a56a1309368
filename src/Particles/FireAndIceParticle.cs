/*
 * Pooled particle for the Fire and Ice effect. The static constructor registers one shared emitter
 * and fills a dispenser with 200 instances. AddParticle takes an instance, randomises its
 * direction, colour and texture offset, places it and hands it to that emitter. Each Update makes
 * it rise, grow, scroll its texture and fade, then flags it after its lifetime;
 * ReturnParticleTo_Dispenser puts it back in the pool.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using SkinningSample.Collision;
using SkinningSample.GameWorld;
using SkinningSample.Particles;

namespace SkinningSample.Particles
{
    internal class FireAndIceParticle : SimpleParticle
    {
        /// <summary>
        /// One emitter shared by every instance and returned by DefaultEmitter.
        /// </summary>
        static Emitter DefaultEmitterForRainbowParticle;
        public float size;
        public float alphaDecayPerFrame;
        public Vector3 initialPosition;
        public float textureV;

        /// <summary>
        /// Private, so instances come only through CreateNewInstance, which the dispenser uses to
        /// fill its pool.
        /// </summary>
        private FireAndIceParticle() : base()
        {
            ResetToInitialState();
        }

        public void ResetToInitialState()
        {
            base.ResetToInitialState();
            size = 0;
            alphaDecayPerFrame = 0;
            initialPosition = new Vector3(0, 0, 0);

            textureV = 0;
        }

        public void RandomiseValues()
        {
            // Reset first, so a reused pooled particle keeps nothing from its previous life.
            ResetToInitialState();

            position = new Vector3(0, 0, 0);

            this.direction = GenerateRandom.DirectionVector();
            this.colour = GenerateRandom.Vec4OpaqueColour();
            this.textureV = GenerateRandom.Float();
        }


        static FireAndIceParticle()
        {
            DefaultEmitterForRainbowParticle = new FireAndIceParticleProcessorEmitter();
            EmitterManager.AddEmitter(DefaultEmitterForRainbowParticle);

            ItemDispenser2<FireAndIceParticle>.InitiliseItemDispenser(CreateNewInstance, 200);


        }

        public static FireAndIceParticle CreateNewInstance()
        {
            FireAndIceParticle s = new FireAndIceParticle();
            return s;
        }

        public static FireAndIceParticle GetItemFromDispenser()
        {
            return ItemDispenser2<FireAndIceParticle>.DispenseItem();
        }

        public static void ReturnItemToDispenser(FireAndIceParticle particle)
        {
            ItemDispenser2<FireAndIceParticle>.ReturnItem(particle);
        }

        public override void ReturnParticleTo_Dispenser()
        {
            ReturnItemToDispenser(this);
        }


        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<FireAndIceParticle>.ReservesLeft;
        }

        static internal void  AddParticle(Vector3 pos, int direction)

        {
            FireAndIceParticle p = GetItemFromDispenser();

            p.RandomiseValues();
            p.position = pos;

            p.AddParticleToDefaultEmitter();
        }




        public override void Update()
        {
            // Each frame the particle rises 0.07, grows 0.1 in size and scrolls its texture by
            // 0.01.
            life++;
            int lifetime = 13;
            position.Y += 0.07f;


            size += 0.1f;
            textureV += 0.01f; //texture move.

            // Alpha follows a fade-in, hold, fade-out curve over the particle's age. The fade-out
            // starts at 65% of the 13-frame lifetime (8.45) and ends at 14, and any negative value
            // is clamped to 0.
            colour.W = GeneralMathsHelpers.MapTo_FadeIn_Hold_FadeOut(0f, 0f, lifetime * 0.65f, lifetime + 1, life);
            if (colour.W < 0.0f) colour.W = 0.0f;
     

            // Once life passes 13 the particle is only flagged for deletion; Update does not
            // return it to the dispenser itself.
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
            Particle.polyRenderer.AddScreenAlignedPolygon(this.Position, this.size, this.size, this.Colour);
        }




    }




}
