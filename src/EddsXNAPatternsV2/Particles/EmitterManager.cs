using System.Collections.Generic;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Holds every emitter: updates them each frame, removes the pooled ones that have finished
    /// (returning them and their particles to their dispensers) and sends them all to the renderer.
    /// </summary>
    public static class EmitterManager
    {
        static readonly GFLinkedList<Emitter> emitters = new GFLinkedList<Emitter>(128);

        /// <summary>
        /// Particles send their polygons to this renderer.
        /// </summary>
        public static void ConnectToRenderer(PrimitiveRenderer renderer)
        {
            Particle.ConnectToRenderer(renderer);
        }

        public static void AddEmitter(Emitter emitter)
        {
            emitters.AddLast(emitter);
        }

        public static void AddParticle(Particle particle)
        {
            particle.AddParticleToDefaultEmitter();
        }

        public static void Update()
        {
            LinkedListNode<Emitter> node = emitters.First;
            while (node != null)
            {
                LinkedListNode<Emitter> next = node.Next;
                Emitter emitter = node.Value;

                emitter.Update();

                if (emitter.IsToBeDeleted && emitter.IsPermanentType == false)
                {
                    emitters.Remove(node);
                    emitter.ResetToInitialStateClearLists();
                    emitter.ReturnEmitterToDispenser();
                }
                node = next;
            }
        }

        public static void SendToRenderer(PrimitiveRenderer renderer)
        {
            foreach (Emitter emitter in emitters.linkedList)
            {
                emitter.SendToRenderer(renderer);
            }
        }
    } // end class
}
