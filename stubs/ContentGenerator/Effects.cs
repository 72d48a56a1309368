// Stands in for the Windows shader compiler (fxc and MonoGame's MGFX tool): writes the game's
// effects as MGFX version 10 for the OpenGL profile with plain GLSL. Each effect carries every
// technique and parameter the game sets or reads; the pictures draw their texture with flat light,
// and the CreateShadowMap techniques write depth.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ContentGenerator
{
    static class Effects
    {
        const string EffectReader = "Microsoft.Xna.Framework.Content.EffectReader";

        /// <summary>Bone matrices the skinned effect holds; the generated characters use 3.</summary>
        public const int MaxBones = 16;

        public static void WriteAll(string contentDir)
        {
            Write(contentDir, "SpriteBatchBlendPixelShader", SpriteBatchBlend());
            Write(contentDir, "BackgroundStageEffect", BackgroundStage());
            Write(contentDir, "PickupsEffect", Pickups());
        }

        static void Write(string dir, string name, byte[] mgfx)
        {
            Xnb.Write(Path.Combine(dir, name + ".xnb"), new[] { EffectReader }, 0, w =>
            {
                Xnb.WriteObjectStart(w, 0);
                WriteEffectBody(w, mgfx);
            });
        }

        /// <summary>An effect as EffectReader reads it, also inline in a model.</summary>
        public static void WriteEffectBody(BinaryWriter w, byte[] mgfx)
        {
            w.Write(mgfx.Length);
            w.Write(mgfx);
        }

        // --- Drawn around SpriteBatch: pixel shaders only, after SpriteBatch's own vertex shader.
        static byte[] SpriteBatchBlend()
        {
            Mgfx fx = new Mgfx();
            int texture = fx.Texture("Texture");
            int modBright = fx.Scalar("ModulateBrightness"), modAlpha = fx.Scalar("ModulateAlpha");
            int addBright = fx.Scalar("AddBrightness"), addAlpha = fx.Scalar("AddAlpha");
            int transColour = fx.Scalar("TransitionModulateColour"), transAlpha = fx.Scalar("TransitionModulateAlpha");
            int sourceAlpha = fx.Scalar("TransitionSourceAlpha");
            const string sprite = "varying vec4 vFrontColor; varying vec4 vTexCoord0;\n";

            int multiplyAdd = fx.PixelShader(sprite + @"
void main()
{
    vec4 c = texture2D(TextureSampler, vTexCoord0.xy) * vFrontColor;
    gl_FragColor = vec4(c.rgb * ModulateBrightness + AddBrightness, c.a * ModulateAlpha + AddAlpha);
}", new[] { modBright, modAlpha, addBright, addAlpha }, texture);
            int blend = fx.PixelShader(sprite + @"
void main()
{
    vec4 c = texture2D(TextureSampler, vTexCoord0.xy) * vFrontColor;
    gl_FragColor = vec4(c.rgb * TransitionModulateColour, c.a * TransitionModulateAlpha * TransitionSourceAlpha);
}", new[] { transColour, transAlpha, sourceAlpha }, texture);

            fx.Technique("MultiplyAndAddColour", -1, multiplyAdd);
            fx.Technique("BlendRenderTarget", -1, blend);
            return fx.ToArray();
        }

        static byte[] BackgroundStage()
        {
            Mgfx fx = new Mgfx();
            int world = fx.Matrix("World"), view = fx.Matrix("View"), projection = fx.Matrix("Projection");
            fx.Matrix("LightViewProj");
            int bgTexture = fx.Texture("BGTexture");
            fx.Texture("ShadowMapTexture");
            int multiplier = fx.Scalar("ColourMultiplier"), addition = fx.Scalar("ColourAddition");
            int alpha = fx.Scalar("AlphaValue");

            int vs = fx.VertexShader(WorldViewProjectionVertex, new[] { world, view, projection }, PositionTexCoord);
            int ps = fx.PixelShader(@"varying vec4 vTex;
void main()
{
    vec4 c = texture2D(BGTextureSampler, vTex.xy);
    gl_FragColor = vec4(c.rgb * ColourMultiplier + ColourAddition, c.a * AlphaValue);
}", new[] { multiplier, addition, alpha }, bgTexture);

            fx.Technique("DrawWithShadowMap", vs, ps);
            return fx.ToArray();
        }

        static byte[] Pickups()
        {
            Mgfx fx = new Mgfx();
            int texture = fx.Texture("Texture");
            int ambient = fx.Vector("AmbientColor", 4);
            int world = fx.Matrix("World"), view = fx.Matrix("View"), projection = fx.Matrix("Projection");
            int lightViewProj = fx.Matrix("LightViewProj");

            int vs = fx.VertexShader(WorldViewProjectionVertex, new[] { world, view, projection }, PositionTexCoord);
            int ps = fx.PixelShader(@"varying vec4 vTex;
void main()
{
    gl_FragColor = texture2D(TextureSampler, vTex.xy) * AmbientColor;
}", new[] { ambient }, texture);
            int shadowVs = fx.VertexShader(DepthVertex + @"
void vs()
{
    gl_Position = Position * World * LightViewProj;
    vDepth = gl_Position.zw;
}", new[] { world, lightViewProj }, PositionTexCoord);
            int shadowPs = fx.PixelShader(DepthPixel + "gl_FragColor = vec4(vDepth.x / vDepth.y, 0.0, 0.0, 1.0); }", new int[0], -1);

            fx.Technique("DrawSimple", vs, ps);
            fx.Technique("CreateShadowMap", shadowVs, shadowPs);
            return fx.ToArray();
        }

        /// <summary>
        /// The skinned characters' effect, inline in each character model. MiscSettings: x white
        /// addition, y alpha, w strength of SpecialFlashColour; in the shadow pass x pushes the
        /// depth back so a fading character's shadow fades.
        /// </summary>
        public static byte[] Skinned()
        {
            Mgfx fx = new Mgfx();
            int texture = fx.Texture("Texture");
            fx.Texture("ShadowMap");
            int lightViewProj = fx.Matrix("LightViewProj"), view = fx.Matrix("View"), projection = fx.Matrix("Projection");
            int bones = fx.Matrix("Bones", MaxBones);
            fx.Vector("AmbientColor", 3);
            fx.Vector("Light1Direction", 3);
            fx.Vector("Light1Color", 3);
            fx.Vector("Light2Color", 3);
            int flash = fx.Vector("SpecialFlashColour", 3);
            int misc = fx.Vector("MiscSettings", 4);

            (string, byte, byte)[] skinAttributes = PositionTexCoord.Concat(new (string, byte, byte)[] { ("BlendIndices", 6, 0), ("BlendWeights", 7, 0) }).ToArray();
            const string skin = @"
vec4 Skin()
{
    mat4 skin = Bones(int(BlendIndices.x)) * BlendWeights.x + Bones(int(BlendIndices.y)) * BlendWeights.y
              + Bones(int(BlendIndices.z)) * BlendWeights.z + Bones(int(BlendIndices.w)) * BlendWeights.w;
    return Position * skin;
}";
            int vs = fx.VertexShader(TexturedVertex + skin + @"
void vs()
{
    gl_Position = Skin() * View * Projection;
    vTex = TexCoord;
}", new[] { bones, view, projection }, skinAttributes);
            int ps = fx.PixelShader(@"varying vec4 vTex;
void main()
{
    vec4 c = texture2D(TextureSampler, vTex.xy);
    gl_FragColor = vec4(c.rgb + MiscSettings.x + SpecialFlashColour * MiscSettings.w, c.a * MiscSettings.y);
}", new[] { flash, misc }, texture);
            int shadowVs = fx.VertexShader(DepthVertex + skin + @"
void vs()
{
    gl_Position = Skin() * LightViewProj;
    vDepth = gl_Position.zw;
}", new[] { bones, lightViewProj }, skinAttributes);
            int shadowPs = fx.PixelShader(DepthPixel + "gl_FragColor = vec4(vDepth.x / vDepth.y + MiscSettings.x, 0.0, 0.0, 1.0); }", new[] { misc }, -1);

            fx.Technique("SkinnedModelTechnique", vs, ps);
            fx.Technique("Technique_FireAndIce", vs, ps);
            fx.Technique("CreateShadowMap", shadowVs, shadowPs);
            return fx.ToArray();
        }

        static readonly (string, byte, byte)[] PositionTexCoord = { ("Position", 0, 0), ("TexCoord", 2, 0) };
        const string TexturedVertex = "varying vec4 vTex;\n";
        const string WorldViewProjectionVertex = TexturedVertex + @"
void vs()
{
    gl_Position = Position * World * View * Projection;
    vTex = TexCoord;
}";
        const string DepthVertex = "varying vec2 vDepth;\n";
        const string DepthPixel = "varying vec2 vDepth;\nvoid main() { ";
    } // end class

    /// <summary>
    /// Builds one MGFX effect: parameters, shaders (each with its own constant buffer of the
    /// uniforms it names, declared for the GLSL under the parameters' names), techniques of one pass.
    /// </summary>
    sealed class Mgfx
    {
        record Param(byte Class, byte Type, string Name, byte Rows, byte Columns, int Elements);
        record Shader(bool Vertex, string Code, int Buffer, int Sampler, (string Name, byte Usage, byte Index)[] Attributes);

        readonly List<Param> parameters = new List<Param>();
        readonly List<(string Name, int Size, List<(int Param, int Offset)> Members)> buffers = new List<(string, int, List<(int, int)>)>();
        readonly List<Shader> shaders = new List<Shader>();
        readonly List<(string Name, int Vs, int Ps)> techniques = new List<(string, int, int)>();

        int Add(byte cls, byte type, string name, byte rows, byte columns, int elements)
        {
            parameters.Add(new Param(cls, type, name, rows, columns, elements));
            return parameters.Count - 1;
        }
        public int Scalar(string name) { return Add(0, 3, name, 1, 1, 0); }
        public int Vector(string name, byte size) { return Add(1, 3, name, 1, size, 0); }
        public int Matrix(string name, int elements = 0) { return Add(2, 3, name, 4, 4, elements); }
        public int Texture(string name) { return Add(3, 7, name, 0, 0, 0); }

        /// <summary>The body defines vs(); main() calls it, then applies MonoGame's posFixup.</summary>
        public int VertexShader(string body, int[] uniforms, (string, byte, byte)[] attributes)
        {
            string code = Uniforms("vs_uniforms_vec4", uniforms) + "uniform vec4 posFixup;\n"
                + string.Concat(attributes.Select(a => "attribute vec4 " + a.Item1 + ";\n")) + body + @"
void main()
{
    vs();
    gl_Position.y = gl_Position.y * posFixup.y;
    gl_Position.xy += posFixup.zw * gl_Position.ww;
    gl_Position.z = gl_Position.z * 2.0 - gl_Position.w;
}
";
            shaders.Add(new Shader(true, code, Buffer("vs_uniforms_vec4", uniforms), -1, attributes));
            return shaders.Count - 1;
        }

        /// <summary>The texture parameter, if any, is sampled as <c>NameSampler</c> on unit 0.</summary>
        public int PixelShader(string body, int[] uniforms, int texture)
        {
            string code = Uniforms("ps_uniforms_vec4", uniforms)
                + (texture < 0 ? "" : "uniform sampler2D " + parameters[texture].Name + "Sampler;\n") + body + "\n";
            shaders.Add(new Shader(false, code, Buffer("ps_uniforms_vec4", uniforms), texture, new (string, byte, byte)[0]));
            return shaders.Count - 1;
        }

        public void Technique(string name, int vs, int ps) { techniques.Add((name, vs, ps)); }

        static int Registers(Param p) { return p.Class == 2 ? 4 * System.Math.Max(1, p.Elements) : 1; }

        /// <summary>The uniform array and one #define per parameter naming its registers.</summary>
        string Uniforms(string array, int[] uniforms)
        {
            if (uniforms.Length == 0)
                return "";
            StringBuilder s = new StringBuilder();
            int r = 0;
            foreach (int i in uniforms)
            {
                Param p = parameters[i];
                string u = array + "[" + r;
                if (p.Class == 2 && p.Elements > 0)
                    s.Append($"#define {p.Name}(i) mat4({u}+4*(i)], {u}+4*(i)+1], {u}+4*(i)+2], {u}+4*(i)+3])\n");
                else if (p.Class == 2)
                    s.Append($"#define {p.Name} mat4({u}], {u}+1], {u}+2], {u}+3])\n");
                else
                    s.Append($"#define {p.Name} {u}]{(p.Columns == 4 ? "" : p.Columns == 1 ? ".x" : ".xyz")}\n");
                r += Registers(p);
            }
            return $"uniform vec4 {array}[{r}];\n" + s;
        }

        int Buffer(string name, int[] uniforms)
        {
            if (uniforms.Length == 0)
                return -1;
            List<(int, int)> members = new List<(int, int)>();
            int offset = 0;
            foreach (int i in uniforms)
            {
                members.Add((i, offset));
                offset += 16 * Registers(parameters[i]);
            }
            buffers.Add((name, offset, members));
            return buffers.Count - 1;
        }

        void WriteParam(BinaryWriter w, Param p, string name, int elements)
        {
            w.Write(p.Class);
            w.Write(p.Type);
            w.Write(name);
            w.Write("");            // semantic
            w.Write(0);             // annotations
            w.Write(p.Rows);
            w.Write(p.Columns);
            w.Write(elements);
            for (int e = 0; e < elements; e++)
                WriteParam(w, p, "", 0);
            w.Write(0);             // struct members
            // In this stub every scalar, vector and matrix parameter, and each element of a matrix
            // array, starts at zero, whereas the MGFX tool stores the initial value the .fx source
            // gives a parameter, so here a parameter the game never sets reads as zero in the
            // shaders.
            if (elements == 0 && p.Type == 3)
                for (int v = 0; v < p.Rows * p.Columns; v++)
                    w.Write(0f);
        }

        public byte[] ToArray()
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter w = new BinaryWriter(body);
            w.Write(buffers.Count);
            foreach (var b in buffers)
            {
                w.Write(b.Name);
                w.Write((ushort)b.Size);
                w.Write(b.Members.Count);
                foreach (var m in b.Members)
                {
                    w.Write(m.Param);
                    w.Write((ushort)m.Offset);
                }
            }
            w.Write(shaders.Count);
            foreach (Shader s in shaders)
            {
                w.Write(s.Vertex);
                byte[] code = Encoding.ASCII.GetBytes(s.Code);
                w.Write(code.Length);
                w.Write(code);
                w.Write((byte)(s.Sampler < 0 ? 0 : 1));
                // Each pixel shader here binds at most one texture, always on texture and sampler
                // slot 0 and with no sampler state of its own, so it samples with whatever sampler
                // state the device holds for slot 0; the MGFX tool instead writes one entry for
                // each sampler the shader uses, with its own slots and any sampler state the .fx
                // declares.
                if (s.Sampler >= 0)
                {
                    w.Write((byte)0);   // 2D
                    w.Write((byte)0);   // texture slot
                    w.Write((byte)0);   // sampler slot
                    w.Write(false);     // no sampler state
                    w.Write(parameters[s.Sampler].Name + "Sampler");
                    w.Write((byte)s.Sampler);
                }
                w.Write((byte)(s.Buffer < 0 ? 0 : 1));
                if (s.Buffer >= 0)
                    w.Write((byte)s.Buffer);
                w.Write((byte)s.Attributes.Length);
                foreach (var a in s.Attributes)
                {
                    w.Write(a.Name);
                    w.Write(a.Usage);
                    w.Write(a.Index);
                    w.Write((short)0);  // location, found after linking
                }
            }
            w.Write(parameters.Count);
            foreach (Param p in parameters)
                WriteParam(w, p, p.Name, p.Elements);
            w.Write(techniques.Count);
            foreach (var t in techniques)
            {
                w.Write(t.Name);
                w.Write(0);             // annotations
                // Every technique gets exactly one pass named P0 in this stub, whereas the MGFX
                // tool writes each pass a technique declares, under that pass's own name.
                w.Write(1);             // one pass
                w.Write("P0");
                w.Write(0);
                w.Write(t.Vs);
                w.Write(t.Ps);
                w.Write(false);         // no blend state
                // The 3D techniques test and write depth, as an .fx pass's ZEnable and ZWriteEnable do;
                // the sprite ones keep SpriteBatch's states.
                w.Write(t.Vs >= 0);
                if (t.Vs >= 0)
                {
                    w.Write(new byte[] { 0, 0, 0, 0 });                     // counter-clockwise stencil: keep, keep, always, keep
                    w.Write(true); w.Write((byte)3); w.Write(true);         // depth on, LessEqual, written
                    w.Write(0); w.Write((byte)0); w.Write(false);           // stencil reference, depth-fail keep, stencil off
                    w.Write((byte)0); w.Write((byte)0); w.Write(int.MaxValue); // fail keep, always, mask
                    w.Write((byte)0); w.Write(int.MaxValue); w.Write(false);   // pass keep, write mask, one-sided
                }
                w.Write(false);         // no rasterizer state
            }
            w.Flush();

            // The effect key is the device's effect-cache key, so it must differ between effects.
            int key = unchecked((int)2166136261);
            foreach (byte b in body.ToArray())
                key = unchecked((key ^ b) * 16777619);

            MemoryStream mgfx = new MemoryStream();
            BinaryWriter h = new BinaryWriter(mgfx);
            h.Write("MGFX"u8);
            h.Write((byte)10);          // version
            h.Write((byte)0);           // OpenGL profile
            h.Write(key);
            h.Write(body.ToArray());
            h.Write("MGFX"u8);
            return mgfx.ToArray();
        }
    } // end class
}
