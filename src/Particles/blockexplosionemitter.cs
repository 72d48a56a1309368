/*
 * Sprays BlockParticles from a point, leaning them toward a set direction, and deletes itself
 * after a fixed number of frames. Emitters come from a pool of 100 filled by the static
 * constructor. A dispensed emitter is readied with ResetAndInitialise and goes back through
 * ReturnEmitterToDispenser. Update chooses one of two profiles by isGroundPunchMove: a ground
 * punch emits for 11 frames and is marked for deletion after 60, while the power move emits for 30
 * frames and lasts 100. SendToRenderer draws every live particle in one additive, textured batch.
 */
using EddsXNAPatternsV2;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using EddsXNAPatternsV2.GarbageFree;
using Microsoft.Xna.Framework.Content;


namespace SkinningSample.Particles
{
    public class BlockExplosionEmitter : Emitter
    {
        /// <summary>
        /// Counts Update calls since the last reset; it decides both when particles spawn and when
        /// the emitter deletes itself.
        /// </summary>
        int emitterLife;

        public bool active;


      

        public Vector3 direction;

        public bool isGroundPunchMove = false;

         /// <summary>
         /// Texture shared by all emitters of this type; LoadContent must run before any emitter
         /// draws.
         /// </summary>
         public static Texture2D steamTexture;  



        static BlockExplosionEmitter()
        {
            // Runs once, before the type is first used, and fills the pool with 100 emitters made
            // through CreateNewInstance.
            ItemDispenser2<BlockExplosionEmitter>.InitiliseItemDispenser(new ItemDispenser2<BlockExplosionEmitter>.CreateInstanceOfItem(BlockExplosionEmitter.CreateNewInstance), 100);
        }

        /// <summary>
        /// Parameterless constructor used by the pool: position at zero, direction Forward,
        /// power-move profile.
        /// </summary>
        private BlockExplosionEmitter()
            : this(Vector3.Zero, Vector3.Forward, false)
        {

        }

   

        /// <summary>
        /// Calls ResetAndInitialise and then sets the same fields again, so new and reused emitters
        /// start in the same state.
        /// </summary>
        private BlockExplosionEmitter(Vector3 pos, Vector3 dir, bool baddieBlock)
            : base(pos)
        {
            this.ResetAndInitialise(pos, dir, baddieBlock);

            this.emitterLife = 0;

            this.direction = dir;

            this.active = true;

            this.isGroundPunchMove = baddieBlock;
          
        }



        /// <summary>
        /// Call this on every emitter taken from the dispenser. It clears the inherited particle
        /// lists and restarts the life count, so a reused emitter carries over no particles or
        /// timing from its last use.
        /// </summary>
        public void ResetAndInitialise(Vector3 pos, Vector3 dir, bool groundPunchMove)
        {
            base.ResetToInitialStateClearLists();

           
          
            this.position = pos;

            this.emitterLife = 0;

            this.direction = dir;

            this.active = true;

            this.isGroundPunchMove = groundPunchMove;
        }



        /// <summary>
        /// Creates a new instance of this class, use when initilising to Dispense through 
        /// the item dispenser
        /// </summary>
        /// <returns></returns>
        public static BlockExplosionEmitter CreateNewInstance()
        {
            return new BlockExplosionEmitter();
        }

        public static BlockExplosionEmitter GetItemFromDispenser()
        {
            return ItemDispenser2<BlockExplosionEmitter>.DispenseItem();
        }

        public static void ReturnItemToDispenser(BlockExplosionEmitter emitter)
        {
            ItemDispenser2<BlockExplosionEmitter>.ReturnItem(emitter);
        }


        public override void ReturnEmitterToDispenser()
        {
            BlockExplosionEmitter.ReturnItemToDispenser(this);
        }

        public static int NumberFreeInDispenser()
        {
            return ItemDispenser2<BlockExplosionEmitter>.ReservesLeft;
        }

        /// <summary>
        /// False marks this emitter as temporary: both Update profiles end with SetToBeDeleted.
        /// </summary>
        public override bool IsPermanentType
        {
            get { return false; }
        }




        public static void LoadContent(ContentManager contentManager)
        {
             steamTexture = contentManager.Load<Texture2D>("Flame");
        }


        public override void Update()
        {
            if(this.isGroundPunchMove == true)
            {
                Update_GroundPunch();
            }
            else
            {
                Update_PowerMove();
            }
        }

        private void Update_PowerMove()
        {
            // Existing particles are advanced before new ones are added, so particles spawned this
            // frame are not yet in the list when the update runs.
            base.GenericUpdateParticles();

            int upperLimit = 30;

            int number = 4;
            float blockRotate = 0.02f;

            // Any integer modulo 1 is zero, so the upper limit alone gates spawning: 4 particles
            // on each of frames 0 to 29, 120 in all.
            if (this.emitterLife % 1 == 0)
            {
                if (this.emitterLife < upperLimit)
                {
                    for (int i = 0; i < number; i++)
                    {
                        BlockParticle bp = BlockParticle.GetItemFromDispenser();


                        bp.RandomiseValues();
                        bp.parentEmitter = this;

                        bp.position = this.position;

                        
                        float disperseDist = 0.25f;

                        // Spawn points scatter up to 0.25 in X and Z around the emitter, while Y
                        // stays at the emitter's height.
                        bp.position.X += GenerateRandom.Float(-disperseDist, disperseDist);
                        bp.position.Z += GenerateRandom.Float(-disperseDist, disperseDist);

                        float blockBlendDirection = 5.0f;

                        // The random unit direction is added to direction scaled by 5 and then
                        // normalised, so particles fan out close to direction. With direction
                        // (1,0,0), a random (0,1,0) becomes (5,1,0) normalised, about (0.98, 0.20,
                        // 0). With a zero direction, each particle keeps its random direction.
                        bp.direction = Vector3.Normalize(bp.direction + (direction * blockBlendDirection));
                        bp.colour.W =  0.40f;
                        
                        // Stamping the emitter's age means later spawns count as older.
                        // BlockParticle adds this to its own life to decide when it is drawn and
                        // faded.
                        bp.emitterlife = this.emitterLife;

                        bp.rotationIncr = GenerateRandom.Float(-blockRotate, blockRotate);

                        this.particles.AddLast(bp);
                    }
                }

            }

            this.emitterLife++;

            // emitterLife is 101 after the 101st Update, so deletion is requested then, about 70
            // frames after the last spawn.
            if (this.emitterLife > 100)
            {
                base.SetToBeDeleted();
            }
        }






        /// Normal punch
        private void Update_GroundPunch()
        {
            // Ground punch profile: 4 particles on each of frames 0 to 10, 44 in all. Compared
            // with the power move it has a wider scatter (0.5) and a weaker lean toward direction
            // (2.8), and it does not stamp emitterlife, so each particle's draw window depends on
            // its own life alone.
            base.GenericUpdateParticles();

            int upperLimit = 11;

            int number = 4;

            float blockRotate = 0.02f;

            if (this.emitterLife % 1 == 0)
            {
                if (this.emitterLife < upperLimit)
                {

                    for (int i = 0; i < number; i++)
                    {
                        BlockParticle bp = BlockParticle.GetItemFromDispenser();


                        bp.RandomiseValues();
                        bp.parentEmitter = this;

                        bp.position = this.position;

                       
                        float disperseDist = 0.50f;

                        bp.position.X += GenerateRandom.Float(-disperseDist, disperseDist);
                        bp.position.Z += GenerateRandom.Float(-disperseDist, disperseDist);


                        // A starting life of 16 skips BlockParticle's first-frame setup, which
                        // runs only at life 0 or -1, so the size and alpha set here are not
                        // overwritten.
                        bp.life = 16;

                        bp.size = 0.5f;

                        float blockBlendDirection = 2.8f;

                        bp.direction = Vector3.Normalize(bp.direction + (direction * blockBlendDirection));
                        bp.colour.W = 0.40f;

                        bp.rotationIncr = GenerateRandom.Float(-blockRotate, blockRotate);

                        this.particles.AddLast(bp);
                    }
                }

            }

            this.emitterLife++;

            // Marked for deletion on the 61st Update.
            if (this.emitterLife > 60)
            {
                base.SetToBeDeleted();
            }
        }



        
        /// <summary>
        /// Rock splitting punch
        /// </summary>
        private void Update_GroundPunch2()
        {
            // Same counts, scatter, lean and lifetime as Update_PowerMove.
            base.GenericUpdateParticles();

            int upperLimit = 11;

            int number = 4;
            float blockRotate = 0.02f;

            if (this.emitterLife % 1 == 0)
            {
                if (this.emitterLife < upperLimit)
                {

                    for (int i = 0; i < number; i++)
                    {
                        BlockParticle bp = BlockParticle.GetItemFromDispenser();


                        bp.RandomiseValues();
                        bp.parentEmitter = this;

                        bp.position = this.position;

                        float disperseDist = 0.25f;

                        bp.position.X += GenerateRandom.Float(-disperseDist, disperseDist);
                        bp.position.Z += GenerateRandom.Float(-disperseDist, disperseDist);

                        float blockBlendDirection = 5.0f;

                        bp.direction = Vector3.Normalize(bp.direction + (direction * blockBlendDirection));
                        bp.colour.W = 0.40f;
                        bp.emitterlife = this.emitterLife;

                        bp.rotationIncr = GenerateRandom.Float(-blockRotate, blockRotate);

                        this.particles.AddLast(bp);
                    }
                }

            }

            this.emitterLife++;

         
            if (this.emitterLife > 100)
            {
                base.SetToBeDeleted();
            }

           
        }

     



        public override void SendToRenderer(PrimitiveRenderer polygonRenderer)
        {
            // An empty list returns before a batch is started, so no empty batch is created.
            if (particles.Count == 0)
            {
                return;
            }

            // All particles go into this one batch with the shared texture and additive blending;
            // each particle's SendToBeRendered then adds its own polygon.
            polygonRenderer.StartNewBatch(PrimitiveRendererType.PolygonBuffered);
            polygonRenderer.CurrentPrimitiveBatch.IsTextured = true;
            polygonRenderer.CurrentPrimitiveBatch.texture2D = BlockExplosionEmitter.steamTexture;
            polygonRenderer.CurrentPrimitiveBatch.SetStateAdditiveBlend();

            foreach(Particle prt in particles.linkedList)
            {
                prt.SendToBeRendered();
            }
            
        }
    }

}
