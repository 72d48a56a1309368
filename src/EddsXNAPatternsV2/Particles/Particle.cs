using Microsoft.Xna.Framework;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Base of every pooled particle. A particle sits in the particle list of an emitter, which
    /// updates it each frame and, once it is marked isToBeDeleted, unlinks it and hands it back to
    /// its dispenser through ReturnParticleTo_Dispenser.
    /// </summary>
    public abstract class Particle
    {
        public static PrimitiveRenderer polyRenderer;

        public int life;
        public bool isToBeDeleted;
        public Emitter parentEmitter;

        public static void ConnectToRenderer(PrimitiveRenderer renderer)
        {
            polyRenderer = renderer;
        }

        public abstract Vector3 Position { get; }
        public abstract Color Colour { get; }

        public void ResetToInitialState()
        {
            life = 0;
            isToBeDeleted = false;
            parentEmitter = null;
        }

        public abstract void ReturnParticleTo_Dispenser();
        public abstract void Update();
        public abstract void SendToBeRendered();
        protected abstract Emitter DefaultEmitter();

        /// <summary>
        /// Puts the particle in the particle list of its type's shared emitter.
        /// </summary>
        public void AddParticleToDefaultEmitter()
        {
            parentEmitter = DefaultEmitter();
            parentEmitter.particles.AddLast(this);
        }
    } // end class

    /// <summary>
    /// Particle with its own position, direction and colour (RGBA as a Vector4).
    /// </summary>
    public abstract class SimpleParticle : Particle
    {
        public Vector3 position;
        public Vector3 direction;
        public Vector4 colour;
        public Axes3D positionAndDirection = new Axes3D();

        public override Vector3 Position
        {
            get { return position; }
        }

        public override Color Colour
        {
            get { return new Color(colour); }
        }
    } // end class
}
