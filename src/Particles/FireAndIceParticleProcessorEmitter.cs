/*
 * Renders fire-and-ice particles as one additive, textured triangle batch. LoadContent must run
 * first to fill the shared texture. An empty list returns without starting a batch.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using EddsXNAPatternsV2;

namespace SkinningSample.Particles
{
    public class FireAndIceParticleProcessorEmitter : ParticleProcessorEmitter
    {
        public static Texture2D energyBoltTexture1;
        
        public static void LoadContent(ContentManager contentManager)
        {
            energyBoltTexture1 = contentManager.Load<Texture2D>("FireAndIceParticle");
        }
        
        public override void SendToRenderer(PrimitiveRenderer polygonRenderer)
        {
            if (particles.Count == 0)
            {
                return;
            }

            polygonRenderer.StartNewBatch(PrimitiveRendererType.TrianglePrimitive);

            polygonRenderer.CurrentPrimitiveBatch.SetStateAdditiveBlend();
            
            polygonRenderer.CurrentPrimitiveBatch.IsTextured = true;
            polygonRenderer.CurrentPrimitiveBatch.texture2D = energyBoltTexture1;

            // Each particle adds itself to the batch just started, so the blend and texture set
            // above apply to all of them.
            foreach (Particle particle in particles.linkedList)
            {
                particle.SendToBeRendered();
            }
        }
    }
}
