using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Owns a list of particles, updates them and sends them to the renderer. Permanent emitters
    /// (one shared per particle type) stay for the whole game; pooled emitters mark themselves with
    /// SetToBeDeleted and EmitterManager then removes them and returns them to their dispenser.
    /// </summary>
    public abstract class Emitter
    {
        public Vector3 position;
        public GFLinkedList<Particle> particles = new GFLinkedList<Particle>();
        bool isToBeDeleted;

        protected Emitter(Vector3 position)
        {
            this.position = position;
        }

        public virtual bool IsPermanentType
        {
            get { return true; }
        }

        internal bool IsToBeDeleted
        {
            get { return isToBeDeleted; }
        }

        public virtual void Update()
        {
            GenericUpdateParticles();
        }

        /// <summary>
        /// Draws the particles in one untextured, alpha-blended batch; emitters with a texture or
        /// another blend override this.
        /// </summary>
        public virtual void SendToRenderer(PrimitiveRenderer polygonRenderer)
        {
            if (particles.Count == 0)
            {
                return;
            }

            polygonRenderer.StartNewBatch(PrimitiveRendererType.PolygonBuffered);

            foreach (Particle particle in particles.linkedList)
            {
                particle.SendToBeRendered();
            }
        }

        public virtual void ReturnEmitterToDispenser()
        {
        }

        /// <summary>
        /// Returns any particles still held to their dispensers and clears the deletion mark, so a
        /// pooled emitter starts again empty.
        /// </summary>
        protected internal void ResetToInitialStateClearLists()
        {
            LinkedListNode<Particle> node = particles.First;
            while (node != null)
            {
                LinkedListNode<Particle> next = node.Next;
                Particle particle = node.Value;
                particles.Remove(node);
                particle.ReturnParticleTo_Dispenser();
                node = next;
            }
            isToBeDeleted = false;
        }

        /// <summary>
        /// A particle marked for deletion is removed and returned to its dispenser on the next pass,
        /// so it is still drawn in the frame it was marked; the others are updated.
        /// </summary>
        protected void GenericUpdateParticles()
        {
            LinkedListNode<Particle> node = particles.First;
            while (node != null)
            {
                LinkedListNode<Particle> next = node.Next;
                Particle particle = node.Value;
                if (particle.isToBeDeleted)
                {
                    particles.Remove(node);
                    particle.ReturnParticleTo_Dispenser();
                }
                else
                {
                    particle.Update();
                }
                node = next;
            }
        }

        protected void SetToBeDeleted()
        {
            isToBeDeleted = true;
        }
    } // end class

    /// <summary>
    /// Plain emitter: updates and draws the particles it is given (the shared emitter of a type).
    /// </summary>
    public class ParticleProcessorEmitter : Emitter
    {
        public ParticleProcessorEmitter()
            : base(Vector3.Zero)
        {
        }
    } // end class
}
