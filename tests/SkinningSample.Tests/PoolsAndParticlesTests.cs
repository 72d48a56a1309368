/*
 * Exercises the object pools, a fixed-size circular list, a text-and-number formatter, the
 * particle and emitter life cycle run by EmitterManager, and the geometry of screen-aligned quads.
 * ItemDispenser2<T> and EmitterManager are used through static members, so their state persists
 * across tests, with one pool for each closed generic type. For that reason the particle test
 * measures pool reserves relative to a reading taken at its start. The test particle and emitter
 * types register their emitter and fill their pools in static constructors, which run once before
 * each type is first used.
 */
using System.Collections.Generic;
using EddsXNAPatternsV2;
using EddsXNAPatternsV2.GarbageFree;
using Microsoft.Xna.Framework;
using Xunit;

public class PoolsAndParticlesTests
{
    class Pooled
    {
        /// <summary>
        /// Counts constructions so the test can tell a reused item from a newly allocated one.
        /// Because it is static, the test resets it to zero first.
        /// </summary>
        public static int made;
        public Pooled() { made++; }
    }

    /// <summary>
    /// A particle that lives 3 updates, from a pool of 10, drawn by a shared permanent emitter.
    /// </summary>
    class TestParticle : Particle
    {
        /// <summary>
        /// One emitter instance is shared by every TestParticle and returned by DefaultEmitter. The
        /// particle test expects AddParticle to attach new particles to it.
        /// </summary>
        public static readonly ParticleProcessorEmitter Shared = new ParticleProcessorEmitter();
        static TestParticle()
        {
            // Runs once before the type is first used: it registers the shared emitter with the
            // manager and fills a pool of 10 particles.
            EmitterManager.AddEmitter(Shared);
            ItemDispenser2<TestParticle>.InitiliseItemDispenser(() => new TestParticle(), 10);
        }
        public static TestParticle Get()
        {
            TestParticle p = ItemDispenser2<TestParticle>.DispenseItem();
            // The reset runs on every dispense, because a pooled particle can come back carrying
            // the life and flags of its previous use.
            p.ResetToInitialState();
            return p;
        }
        public static int Free { get { return ItemDispenser2<TestParticle>.ReservesLeft; } }
        public override Vector3 Position { get { return Vector3.Zero; } }
        public override Color Colour { get { return Color.White; } }
        public override void ReturnParticleTo_Dispenser() { ItemDispenser2<TestParticle>.ReturnItem(this); }
        /// <summary>
        /// With life starting at 0, the particle is flagged on its 4th update, when life reaches 4.
        /// </summary>
        public override void Update() { life++; if (life > 3) isToBeDeleted = true; }
        /// <summary>
        /// Each particle adds one 1 x 1 quad, which the particle test counts as six vertices.
        /// </summary>
        public override void SendToBeRendered() { polyRenderer.AddScreenAlignedPolygon(Position, 1, 1, Colour); }
        protected override Emitter DefaultEmitter() { return Shared; }
    }

    /// <summary>
    /// A pooled emitter that spawns one long-lived particle and finishes after 3 updates.
    /// </summary>
    class TestBurstEmitter : Emitter
    {
        /// <summary>
        /// Counts this emitter's updates since Get. It is reset there because the emitter object is
        /// reused from its pool.
        /// </summary>
        int age;
        static TestBurstEmitter()
        {
            ItemDispenser2<TestBurstEmitter>.InitiliseItemDispenser(() => new TestBurstEmitter(), 2);
        }
        TestBurstEmitter() : base(Vector3.Zero) { }
        public static TestBurstEmitter Get()
        {
            TestBurstEmitter e = ItemDispenser2<TestBurstEmitter>.DispenseItem();
            e.ResetToInitialStateClearLists();
            e.age = 0;
            return e;
        }
        public override bool IsPermanentType { get { return false; } }
        public override void ReturnEmitterToDispenser() { ItemDispenser2<TestBurstEmitter>.ReturnItem(this); }
        public override void Update()
        {
            // Particles already held are updated first, then a single particle is spawned on the
            // first update only.
            GenericUpdateParticles();
            if (age == 0)
            {
                TestParticle p = TestParticle.Get();
                // A life of -100 keeps the particle far below the cutoff of 3, so it is still held
                // when the emitter finishes, and it goes back to its pool with the emitter.
                p.life = -100;
                p.parentEmitter = this;
                particles.AddLast(p);
            }
            // The age reaches 1, 2 and 3 on successive updates, so the emitter flags itself on its
            // third update.
            if (++age > 2) SetToBeDeleted();
        }
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-5f, $"expected {expected}, got {actual}");
    }

    [Fact]
    public void PoolHandsOutWhatItWasFilledWithAndStillGivesWhenEmpty()
    {
        Pooled.made = 0;
        // Filling the pool constructs both items up front, as the count of 2 shows.
        ItemDispenser2<Pooled>.InitiliseItemDispenser(() => new Pooled(), 2);
        Assert.Equal(2, Pooled.made);
        Assert.Equal(2, ItemDispenser2<Pooled>.ReservesLeft);

        Pooled a = ItemDispenser2<Pooled>.DispenseItem();
        Pooled b = ItemDispenser2<Pooled>.DispenseItem();
        Assert.NotSame(a, b);
        Assert.Equal(0, ItemDispenser2<Pooled>.ReservesLeft);
        Assert.Equal(2, Pooled.made);

        // Callers never check the reserve: an empty pool makes another item.
        Pooled c = ItemDispenser2<Pooled>.DispenseItem();
        Assert.NotNull(c);
        Assert.Equal(3, Pooled.made);

        // Only a and c go back; b stays out. The next two dispenses hand out exactly those two, in
        // no asserted order, and no new item is built.
        ItemDispenser2<Pooled>.ReturnItem(a);
        ItemDispenser2<Pooled>.ReturnItem(c);
        Assert.Equal(2, ItemDispenser2<Pooled>.ReservesLeft);
        var handedOut = new HashSet<Pooled> { ItemDispenser2<Pooled>.DispenseItem(), ItemDispenser2<Pooled>.DispenseItem() };
        Assert.True(handedOut.SetEquals(new[] { a, c }));
        Assert.Equal(3, Pooled.made);
    }

    [Fact]
    public void CircularListEndItemIsTheOldestOfTheLastN()
    {
        // The list holds the last 3 items. On an empty list the end item reads 0.
        GFCircularList list = new GFCircularList(3);
        Assert.Equal(0.0f, list.GetEndItem());
        list.AddItem(1);
        list.AddItem(2);
        Assert.Equal(1.0f, list.GetEndItem());
        list.AddItem(3);
        list.AddItem(4);
        // After 1 to 4, the last three are 2, 3 and 4, so the oldest is 2. After 5, 6 and 7 it is
        // 5.
        Assert.Equal(2.0f, list.GetEndItem());
        list.AddItem(5);
        list.AddItem(6);
        list.AddItem(7);
        Assert.Equal(5.0f, list.GetEndItem());
        list.Clear();
        // Clear empties the list, so a single new item becomes the end item.
        list.AddItem(9);
        Assert.Equal(9.0f, list.GetEndItem());
    }

    [Fact]
    public void NumberTextShowsTheNumberRightAligned()
    {
        // The number is padded on the left to a width of 6 after the prefix, so 1203 becomes "
        // 1203".
        GFTextAndNumber score = new GFTextAndNumber("Score ", 6);
        score.SetNumberRightAligned(1203);
        Assert.Equal("Score   1203", score.strbuild.ToString());
        score.SetNumberRightAligned(0);
        Assert.Equal("Score      0", score.strbuild.ToString());
        // Eight digits exceed the width of 6 and are written in full, so the text grows instead of
        // being cut.
        score.SetNumberRightAligned(12345678);
        Assert.Equal("Score 12345678", score.strbuild.ToString());

        GFTextAndNumber lives = new GFTextAndNumber("x", 1);
        lives.SetNumberRightAligned(3);
        Assert.Equal("x3", lives.strbuild.ToString());
    }

    [Fact]
    public void ParticlesLiveTheirLifeThenGoBackToTheirPools()
    {
        PrimitiveRenderer renderer = new PrimitiveRenderer();
        EmitterManager.ConnectToRenderer(renderer);

        TestParticle p = TestParticle.Get();
        // The reserve is read after this particle has been taken. The pool is static and may hold
        // a different count from earlier tests, so later asserts compare with this value.
        int free = TestParticle.Free;
        EmitterManager.AddParticle(p);
        Assert.Same(TestParticle.Shared, p.parentEmitter);

        // Each manager update updates the particle once. It stays in the emitter's list through
        // frame 4, even after it is flagged.
        for (int frame = 1; frame <= 4; frame++)
        {
            EmitterManager.Update();
            Assert.Equal(frame, p.life);
            Assert.Contains(p, TestParticle.Shared.particles.linkedList);
        }
        // Marked on its 4th update (life 4 > 3), it is still drawn that frame.
        Assert.True(p.isToBeDeleted);
        EmitterManager.SendToRenderer(renderer);
        // Six vertices is one quad made of two triangles of three vertices each.
        Assert.Equal(6, renderer.CurrentPrimitiveBatch.vertexCount);
        renderer.RemoveAllPrimitiveBatches();

        // The next update removes the flagged particle from the list and returns it to its pool,
        // so the reserve rises by one.
        EmitterManager.Update();
        Assert.DoesNotContain(p, TestParticle.Shared.particles.linkedList);
        Assert.Equal(free + 1, TestParticle.Free);

        // A finished pooled emitter leaves the manager and goes back to its pool with its particles.
        TestBurstEmitter burst = TestBurstEmitter.Get();
        EmitterManager.AddEmitter(burst);
        EmitterManager.Update();
        Assert.Equal(1, burst.particles.Count);
        Assert.Equal(free, TestParticle.Free);
        Assert.Equal(1, ItemDispenser2<TestBurstEmitter>.ReservesLeft);
        // The third update flags the emitter. In that same update it leaves the manager, its
        // particle goes back to its pool and it returns to its own pool, bringing both reserves
        // back up.
        EmitterManager.Update();
        EmitterManager.Update();
        Assert.Equal(0, burst.particles.Count);
        Assert.Equal(free + 1, TestParticle.Free);
        Assert.Equal(2, ItemDispenser2<TestBurstEmitter>.ReservesLeft);
        // The emitter is no longer managed, so further updates leave its list empty.
        EmitterManager.Update();
        Assert.Equal(0, burst.particles.Count);
    }

    [Fact]
    public void ScreenAlignedPolygonIsAQuadFacingTheCameraOfTheSizeAsked()
    {
        PrimitiveRenderer renderer = new PrimitiveRenderer();
        Matrix world = new Matrix(), view = Matrix.Identity, projection = Matrix.Identity;
        // The camera orientation is a tilt about X followed by a turn about Y. The quad's axes are
        // checked against its Right, Up and Forward vectors.
        Matrix camera = Matrix.CreateRotationX(-0.3f) * Matrix.CreateRotationY(0.7f);
        renderer.SetEffectState(ref world, ref view, ref projection, ref camera);

        renderer.StartNewBatch(PrimitiveRendererType.Primitive);
        Vector3 centre = new Vector3(1, 2, 3);
        renderer.AddScreenAlignedPolygon(centre, 2.0f, 0.5f, Color.Red);
        // The last argument turns the quad a quarter turn within its plane.
        renderer.AddScreenAlignedPolygon(centre, 2.0f, 0.5f, Color.Red, MathHelper.PiOver2);

        PrimitiveBatch batch = renderer.CurrentPrimitiveBatch;
        // Two quads of six vertices each.
        Assert.Equal(12, batch.vertexCount);
        for (int i = 0; i < 12; i++)
        {
            // Every vertex lies in the plane through the centre at right angles to the camera's
            // forward direction, so the quad faces the camera.
            Assert.Equal(0.0f, Vector3.Dot(batch.vertices[i].Position - centre, camera.Forward), 4);
            Assert.Equal(Color.Red, batch.vertices[i].Color);
        }
        for (int q = 0; q < 2; q++)
        {
            // The corners are read from offsets 0, 1, 2 and 4 within each quad's six vertices.
            Vector3 topLeft = batch.vertices[q * 6].Position, topRight = batch.vertices[q * 6 + 1].Position;
            Vector3 bottomLeft = batch.vertices[q * 6 + 2].Position, bottomRight = batch.vertices[q * 6 + 4].Position;
            // The four corners average to the centre, so the quad is centred on the position
            // given.
            Near(centre, (topLeft + topRight + bottomLeft + bottomRight) / 4);
            // Unturned: width along the camera's right, height along its up; a quarter turn swaps them.
            Near(q == 0 ? camera.Right * 2.0f : camera.Up * 2.0f, topRight - topLeft);
            // The top edge keeps its length of 2 and the side edge its length of 0.5, so turning
            // the quad does not change its size.
            Near(q == 0 ? camera.Up * 0.5f : camera.Left * 0.5f, topLeft - bottomLeft);
        }
    }
}
