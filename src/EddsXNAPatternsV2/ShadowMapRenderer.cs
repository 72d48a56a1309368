using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EddsXNAPatternsV2
{
    /// <summary>
    /// Renders depth from a directional light into a render target. Start fits an orthographic
    /// light view-projection around what the camera sees and binds the target; the casters then
    /// draw with LightViewProjection; End returns to the back buffer.
    /// </summary>
    public class ShadowMapRenderer
    {
        const int ShadowMapSize = 1024;
        const float CasterMargin = 10.0f;     // how far toward the light casters outside the view still count

        GraphicsDevice graphicsDevice;
        RenderTarget2D shadowMap;
        Vector3[] corners = new Vector3[BoundingFrustum.CornerCount];

        public Matrix LightViewProjection = Matrix.Identity;

        public void LoadContentCreateShadowMap(GraphicsDevice device)
        {
            graphicsDevice = device;
            shadowMap = new RenderTarget2D(device, ShadowMapSize, ShadowMapSize, false, SurfaceFormat.Single, DepthFormat.Depth24);
        }

        public Texture2D GetShadowMap()
        {
            return shadowMap;
        }

        /// <summary>
        /// viewProjection: the camera's; lightDirection: from the scene toward the light.
        /// </summary>
        public void StartShadowMapRendering(Matrix viewProjection, Vector3 lightDirection)
        {
            Matrix lightView = Matrix.CreateLookAt(Vector3.Zero, -lightDirection, Vector3.Up);

            new BoundingFrustum(viewProjection).GetCorners(corners);
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = Vector3.Transform(corners[i], lightView);
            }
            BoundingBox box = BoundingBox.CreateFromPoints(corners);

            // The light looks down its -Z, so the box's max Z is nearest the light.
            Matrix lightProjection = Matrix.CreateOrthographicOffCenter(box.Min.X, box.Max.X, box.Min.Y, box.Max.Y,
                -box.Max.Z - CasterMargin, -box.Min.Z);
            LightViewProjection = lightView * lightProjection;

            graphicsDevice.SetRenderTarget(shadowMap);
            graphicsDevice.Clear(Color.White);
        }

        public void EndShadowMapRendering()
        {
            graphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Debug view: the shadow map in the top-left corner of the screen.
        /// </summary>
        public void DrawShadowMapToScreen(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.PointClamp, null, null);
            spriteBatch.Draw(shadowMap, new Rectangle(0, 0, 256, 256), Color.White);
            spriteBatch.End();
        }
    } // end class
}
