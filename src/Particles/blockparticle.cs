/*
 * A pooled, screen-aligned textured square that drifts along its direction, grows, spins and
 * fades. The static constructor fills a pool of 500 and registers a ParticleProcessorEmitter as
 * the default emitter. An emitter takes a particle from the pool, calls RandomiseValues and sets
 * its fields. Update then moves the particle each frame until fading marks it for deletion.
 * SendToBeRendered draws it only while the emitter's age at spawn plus the particle's own life
 * lies in a fixed window.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;





namespace SkinningSample.Particles
{
    public class BlockParticle : Particle
    {
        static Emitter DefaultEmitterForBlockParticle;

        public Vector3 position;
        
        public Vector3 direction;

        public float size;

        public float rotation;

        public float sizeIncr;

        public float rotationIncr;

        /// <summary>
        /// Alpha removed per frame once life passes 15; the first-frame setup in Update sets it.
        /// </summary>
        float fadeSpeed;

        /// <summary>
        /// Emitter age at the moment of spawn. SendToBeRendered adds it to life to time the
        /// visibility window and the fade.
        /// </summary>
        public int emitterlife;


        public override Vector3 Position
        {
            get { return this.position; }
        }

        public Vector4 colour;

        public override Color Colour
        {
            get { return new Color(colour); }
        }

        private BlockParticle()
        {
            ResetToInitialState();

        }

        public void ResetToInitialState()
        {
            base.ResetToInitialState();

            position = new Vector3();

            direction = new Vector3();

            size = 0.0f;

            this.life = 0;

            colour = Color.Beige.ToVector4();

            this.isToBeDeleted = false;

            rotation = 0.0f;

            sizeIncr = 0.0f;

            rotationIncr = 0.0f;

            fadeSpeed = 0.0f;

            emitterlife = 0;

        }

        /// <summary>
        /// Starts from a full reset, then sets a random direction and a white colour; emitters
        /// overwrite fields after this call.
        /// </summary>
        public void RandomiseValues()
        {
            ResetToInitialState();
            direction = GenerateRandom.DirectionVector();

            colour = Color.White.ToVector4();

            this.rotation = 0.0f;

        }


        static BlockParticle()
        {
            DefaultEmitterForBlockParticle = new ParticleProcessorEmitter();

            EmitterManager.AddEmitter(DefaultEmitterForBlockParticle);

            ItemDispenser2<SkinningSample.Particles.BlockParticle>.InitiliseItemDispenser(
               
                new ItemDispenser2<BlockParticle>.CreateInstanceOfItem(SkinningSample.Particles.BlockParticle.CreateNewInstance), 500);
        }

        public static new BlockParticle GetItemFromDispenser()
        {
            return ItemDispenser2<BlockParticle>.DispenseItem();
        }

        public static void ReturnItemToDispenser(BlockParticle particle)
        {
            ItemDispenser2<BlockParticle>.ReturnItem(particle);
        }

        public override void ReturnParticleTo_Dispenser()
        {
            BlockParticle.ReturnItemToDispenser(this);
        }

        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<BlockParticle>.ReservesLeft;
        }

        public static BlockParticle CreateNewInstance()
        {
            BlockParticle p = new BlockParticle();

           

            return p;
        }

        public override void Update()
        {


            // Life 0, a fresh particle, or -1 runs one-time setup. It sets size 0.5 and full
            // alpha, overwriting the 0.40 alpha and rotation increment the emitters set, and a
            // fade of 1/12 per frame. A life of -1 jumps to 15, so fading starts on the next
            // frame.
            if (this.life == 0 || this.life == -1)
            {
                if (this.life == -1)
                {
                    this.life = 15;
                }

                this.size = 0.5f;
                this.colour.W = 1.0f;

               
                this.fadeSpeed = this.colour.W / 12.0f;
                this.rotation = GenerateRandom.Float();
                this.rotationIncr = GenerateRandom.Float(-0.1f, 0.1f);

                this.fadeSpeed = this.fadeSpeed;
                

            }


            // Per-frame steps: the particle moves 1.4/15 ≈ 0.093 along direction and grows 0.2/15
            // ≈ 0.013 in size.
            float growthRate = 0.20f / 15.0f;
            float speed = 1.4f / 15.0f;
            
            position += direction * speed;
            size += growthRate;

            this.rotation += this.rotationIncr;


            // Fading starts once life passes 15. With full alpha and fadeSpeed 1/12, alpha is 1/12
            // after the fade at life 26, still above 0.05, and about 0 after the fade at life 27,
            // which sets isToBeDeleted.
            if (this.life > 15)
            {
                colour.W -= this.fadeSpeed;

                if (colour.W < 0.05f)
                {
                    this.isToBeDeleted = true;
                }
            }

            this.life ++;

        }

        public override void SendToBeRendered()
        {
            


            Vector4 col = colour;

            // The combined age is mapped from the 25..50 range onto 0..1 and taken from 1 to scale
            // alpha down. At a combined age of 30 this gives (30-25)/25 = 0.2, so alpha is
            // multiplied by 0.8.
            col.W *= (1.0f - GeneralMathsHelpers.MapTo(25.0f, 50.0f, 0.0f, 1.0f, emitterlife + life));

            
            // Drawn only while the combined age is above 10 and at most 50, so a power-move
            // particle spawned on emitter frame 0 stays hidden until its own life passes 10.
            if ((this.emitterlife + this.life) > 10 && (this.emitterlife + this.life) <= 50)
            {
                polyRenderer.AddScreenAlignedPolygon(this.Position, this.size, this.size, new Color(col), rotation);
            }
            
        }

        protected override Emitter DefaultEmitter()
        {
            return BlockParticle.DefaultEmitterForBlockParticle;
        }

    }





}
