using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// How a batch was asked to be sent. Every kind holds camera-facing quads and is drawn here as
    /// one triangle list.
    /// </summary>
    public enum PrimitiveRendererType
    {
        TriangleListBatch,
        Primitive,
        PolygonBuffered,
        TrianglePrimitive,
    }

    /// <summary>
    /// One draw call's worth of quads: their vertices, optional texture and blend. Batches are kept
    /// and reused from frame to frame.
    /// </summary>
    public class PrimitiveBatch
    {
        public bool IsTextured;
        public Texture2D texture2D;
        public BlendState blendState;
        public VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[600];
        public int vertexCount;

        /// <summary>
        /// Alpha blending of the (not premultiplied) particle colours.
        /// </summary>
        public void SetStateTransparentBlend()
        {
            blendState = BlendState.NonPremultiplied;
        }

        /// <summary>
        /// Adds the colour, scaled by its alpha, to what is behind: overlaps brighten.
        /// </summary>
        public void SetStateAdditiveBlend()
        {
            blendState = BlendState.Additive;
        }

        internal void Reset()
        {
            IsTextured = false;
            texture2D = null;
            blendState = BlendState.NonPremultiplied;
            vertexCount = 0;
        }

        internal void AddVertex(Vector3 position, Color colour, float u, float v)
        {
            if (vertexCount == vertices.Length)
            {
                Array.Resize(ref vertices, vertices.Length * 2);
            }
            vertices[vertexCount++] = new VertexPositionColorTexture(position, colour, new Vector2(u, v));
        }
    } // end class

    /// <summary>
    /// Collects camera-facing coloured (optionally textured) quads in batches during the frame and
    /// draws them with a BasicEffect in DrawCached, each batch with its own texture and blend.
    /// </summary>
    public class PrimitiveRenderer
    {
        GraphicsDevice graphicsDevice;
        BasicEffect basicEffect;
        readonly List<PrimitiveBatch> batches = new List<PrimitiveBatch>();
        int batchesInUse;

        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;
        Vector3 cameraRight = Vector3.Right;
        Vector3 cameraUp = Vector3.Up;

        public PrimitiveBatch CurrentPrimitiveBatch;

        public void LoadContent(GameServiceContainer services)
        {
            IGraphicsDeviceService deviceService = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
            graphicsDevice = deviceService.GraphicsDevice;
            basicEffect = new BasicEffect(graphicsDevice);
            basicEffect.VertexColorEnabled = true;
        }

        /// <summary>
        /// The quads are built in world space, so world is not used (the caller passes an empty
        /// matrix). cameraAxes is the camera's rotation: its Right and Up span the screen plane.
        /// </summary>
        public void SetEffectState(ref Matrix world, ref Matrix view, ref Matrix projection, ref Matrix cameraAxes)
        {
            this.view = view;
            this.projection = projection;
            cameraRight = cameraAxes.Right;
            cameraUp = cameraAxes.Up;
        }

        public void StartNewBatch(PrimitiveRendererType type)
        {
            if (batchesInUse == batches.Count)
            {
                batches.Add(new PrimitiveBatch());
            }
            CurrentPrimitiveBatch = batches[batchesInUse++];
            CurrentPrimitiveBatch.Reset();
        }

        /// <summary>
        /// Adds a quad centred on position, width across and height up the screen.
        /// </summary>
        public void AddScreenAlignedPolygon(Vector3 position, float width, float height, Color colour)
        {
            AddQuad(position, cameraRight * (width * 0.5f), cameraUp * (height * 0.5f), colour);
        }

        /// <summary>
        /// As above, turned by rotation (radians, anticlockwise on screen) about its centre.
        /// </summary>
        public void AddScreenAlignedPolygon(Vector3 position, float width, float height, Color colour, float rotation)
        {
            float cos = (float)Math.Cos(rotation);
            float sin = (float)Math.Sin(rotation);
            Vector3 right = cameraRight * cos + cameraUp * sin;
            Vector3 up = cameraUp * cos - cameraRight * sin;
            AddQuad(position, right * (width * 0.5f), up * (height * 0.5f), colour);
        }

        void AddQuad(Vector3 centre, Vector3 halfRight, Vector3 halfUp, Color colour)
        {
            Vector3 topLeft = centre - halfRight + halfUp;
            Vector3 topRight = centre + halfRight + halfUp;
            Vector3 bottomLeft = centre - halfRight - halfUp;
            Vector3 bottomRight = centre + halfRight - halfUp;

            PrimitiveBatch batch = CurrentPrimitiveBatch;
            batch.AddVertex(topLeft, colour, 0.0f, 0.0f);
            batch.AddVertex(topRight, colour, 1.0f, 0.0f);
            batch.AddVertex(bottomLeft, colour, 0.0f, 1.0f);
            batch.AddVertex(topRight, colour, 1.0f, 0.0f);
            batch.AddVertex(bottomRight, colour, 1.0f, 1.0f);
            batch.AddVertex(bottomLeft, colour, 0.0f, 1.0f);
        }

        /// <summary>
        /// Draws the batches in the order they were started. Particles are tested against the depth
        /// buffer but do not write to it; the device states are put back afterwards.
        /// </summary>
        public void DrawCached()
        {
            BlendState oldBlend = graphicsDevice.BlendState;
            DepthStencilState oldDepth = graphicsDevice.DepthStencilState;
            RasterizerState oldRasterizer = graphicsDevice.RasterizerState;

            graphicsDevice.DepthStencilState = DepthStencilState.DepthRead;
            graphicsDevice.RasterizerState = RasterizerState.CullNone;

            basicEffect.World = Matrix.Identity;
            basicEffect.View = view;
            basicEffect.Projection = projection;

            for (int i = 0; i < batchesInUse; i++)
            {
                PrimitiveBatch batch = batches[i];
                if (batch.vertexCount == 0)
                {
                    continue;
                }

                graphicsDevice.BlendState = batch.blendState;
                basicEffect.TextureEnabled = batch.IsTextured;
                basicEffect.Texture = batch.texture2D;

                foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, batch.vertices, 0, batch.vertexCount / 3);
                }
            }

            graphicsDevice.BlendState = oldBlend;
            graphicsDevice.DepthStencilState = oldDepth;
            graphicsDevice.RasterizerState = oldRasterizer;
        }

        /// <summary>
        /// Empties the renderer for the next frame; the batches are kept for reuse.
        /// </summary>
        public void RemoveAllPrimitiveBatches()
        {
            batchesInUse = 0;
            CurrentPrimitiveBatch = null;
        }
    } // end class
}
