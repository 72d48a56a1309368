// Stands in for the XNA 3.1 graphics API that MonoGame 3.8.3 lacks: GraphicsDevice.RenderState (blend settings),
// SpriteBlendMode, SaveStateMode, SpriteBatch.Begin(SpriteBlendMode, SpriteSortMode, SaveStateMode), Effect.Begin/End,
// EffectPass.Begin/End, Effect.Clone(GraphicsDevice), ModelMesh.Draw(SaveStateMode), ResolveTexture2D with
// GraphicsDevice.ResolveBackBuffer, and ShaderProfile with GraphicsDeviceManager.Minimum*ShaderProfile.
// Only the members the game calls; each hands on to MonoGame.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend,
    } // end enum

    // MonoGame's SpriteBatch never saves or restores device state, so both values draw alike.
    public enum SaveStateMode
    {
        None,
        SaveState,
    } // end enum

    public enum ShaderProfile
    {
        PS_2_0,
        VS_2_0,
    } // end enum

    /// <summary>
    /// XNA 3.1 per-device blend settings. Every change is handed on as the device's BlendState;
    /// colour and alpha share one blend, as in XNA 3.1 without separate alpha blending.
    /// </summary>
    public sealed class RenderState
    {
        readonly GraphicsDevice device;
        readonly Dictionary<int, BlendState> blendStates = new Dictionary<int, BlendState>();
        bool alphaBlendEnable = false;
        Blend sourceBlend = Blend.One;
        Blend destinationBlend = Blend.Zero;
        BlendFunction blendFunction = BlendFunction.Add;

        internal RenderState(GraphicsDevice device) { this.device = device; }

        public bool AlphaBlendEnable { get { return alphaBlendEnable; } set { alphaBlendEnable = value; Apply(); } }
        public Blend SourceBlend { get { return sourceBlend; } set { sourceBlend = value; Apply(); } }
        public Blend DestinationBlend { get { return destinationBlend; } set { destinationBlend = value; Apply(); } }
        public BlendFunction BlendFunction { get { return blendFunction; } set { blendFunction = value; Apply(); } }

        void Apply()
        {
            if (!alphaBlendEnable)
            {
                device.BlendState = BlendState.Opaque;
                return;
            }
            // A bound BlendState can't be changed, so one is made for each setting and kept.
            int key = ((int)sourceBlend * 32 + (int)destinationBlend) * 8 + (int)blendFunction;
            BlendState state;
            if (!blendStates.TryGetValue(key, out state))
            {
                state = new BlendState
                {
                    ColorSourceBlend = sourceBlend, AlphaSourceBlend = sourceBlend,
                    ColorDestinationBlend = destinationBlend, AlphaDestinationBlend = destinationBlend,
                    ColorBlendFunction = blendFunction, AlphaBlendFunction = blendFunction,
                };
                blendStates.Add(key, state);
            }
            device.BlendState = state;
        }
    } // end class

    /// <summary>
    /// XNA 3.1 texture that receives a copy of the back buffer (GraphicsDevice.ResolveBackBuffer).
    /// </summary>
    public class ResolveTexture2D : Texture2D
    {
        internal Color[] pixels;

        public ResolveTexture2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
            : base(graphicsDevice, width, height, numberLevels > 1, format)
        {
        }
    } // end class

    public static class Xna31Graphics
    {
        static readonly ConditionalWeakTable<GraphicsDevice, RenderState> renderStates = new ConditionalWeakTable<GraphicsDevice, RenderState>();

        // The batch last begun in the XNA 3.1 form, until an Effect.Begin takes it.
        static SpriteBatch openBatch;
        static SpriteSortMode openSortMode;

        static ShaderProfile minimumVertexShaderProfile = ShaderProfile.VS_2_0;
        static ShaderProfile minimumPixelShaderProfile = ShaderProfile.PS_2_0;

        extension(GraphicsDevice device)
        {
            public RenderState RenderState => renderStates.GetValue(device, d => new RenderState(d));

            public void ResolveBackBuffer(ResolveTexture2D destination)
            {
                if (destination.pixels == null)
                    destination.pixels = new Color[destination.Width * destination.Height];
                device.GetBackBufferData(destination.pixels);
                destination.SetData(destination.pixels);
            }
        }

        extension(SpriteBatch spriteBatch)
        {
            // XNA 3.1's AlphaBlend (SourceAlpha, InverseSourceAlpha) is MonoGame's NonPremultiplied.
            public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
            {
                spriteBatch.Begin(sortMode, BlendState.NonPremultiplied);
                openBatch = spriteBatch;
                openSortMode = sortMode;
            }
        }

        extension(Effect effect)
        {
            // XNA 3.1 drew the sprites queued after Effect.Begin through the effect; MonoGame takes the effect at
            // SpriteBatch.Begin, so the batch just begun (nothing drawn yet) is begun again with it.
            public void Begin(SaveStateMode saveStateMode)
            {
                if (openBatch == null)
                    return;
                openBatch.End();
                openBatch.Begin(openSortMode, BlendState.NonPremultiplied, null, null, null, effect);
                openBatch = null;
            }

            public void End()
            {
            }

            public Effect Clone(GraphicsDevice graphicsDevice) => effect.Clone();
        }

        extension(EffectPass pass)
        {
            public void Begin() => pass.Apply();

            public void End()
            {
            }
        }

        extension(ModelMesh mesh)
        {
            public void Draw(SaveStateMode saveStateMode) => mesh.Draw();
        }

        // MonoGame's lowest profile (Reach) already meets shader model 2.0, so these are only kept.
        extension(GraphicsDeviceManager manager)
        {
            public ShaderProfile MinimumVertexShaderProfile { get => minimumVertexShaderProfile; set => minimumVertexShaderProfile = value; }
            public ShaderProfile MinimumPixelShaderProfile { get => minimumPixelShaderProfile; set => minimumPixelShaderProfile = value; }
        }
    } // end class
}
