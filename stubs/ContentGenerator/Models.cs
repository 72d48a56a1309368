// Stands in for the art tools and the XNA content pipeline's model processors: writes every model
// the game loads as a placeholder box. Static models: one textured box with a BasicEffect naming
// the ModelTexture placeholder. Skinned characters: a body box and a head box on three bones, the
// skinned effect inline, and a SkinningData tag whose first clip keys every bone at every 1/60 s
// for 33 s, longer than every clip range the game cuts (the longest ends at 32.97 s).
using System;
using System.IO;

namespace ContentGenerator
{
    static class Models
    {
        static readonly string[] Readers =
        {
            "Microsoft.Xna.Framework.Content.ModelReader",
            "Microsoft.Xna.Framework.Content.VertexBufferReader",
            "Microsoft.Xna.Framework.Content.VertexDeclarationReader",
            "Microsoft.Xna.Framework.Content.IndexBufferReader",
            "Microsoft.Xna.Framework.Content.BasicEffectReader",
            "Microsoft.Xna.Framework.Content.EffectReader",
            "SkinnedModel.SkinningDataReader, SkinningSample",
        };
        const int ModelReader = 0, VertexBufferReader = 1, IndexBufferReader = 3, BasicEffectReader = 4,
                  EffectReader = 5, SkinningDataReader = 6;

        const int Frames = 33 * 60;

        public static void WriteAll(string contentDir)
        {
            // Pickups are about a hand in size; a stage is a floor slab along the 60+ unit track,
            // its top at y = 0, reaching from behind the walkable depth (0..4) to the camera side.
            foreach (string name in new[] { "ChickenCooked", "PowerPill", "GoldBar" })
                WriteStatic(contentDir, name, new[] { 0f, 0.15f, 0f }, new[] { 0.2f, 0.15f, 0.15f });
            foreach (string name in new[] { "DaSlumz", "Mansion", "Laboratory", "Cemetery" })
                WriteStatic(contentDir, name, new[] { 40f, -0.5f, 0f }, new[] { 60f, 0.5f, 8f });

            // Characters stand about 1.75 units tall (their collision capsules reach 1.5); the
            // robots are about 2.5 tall and 2 wide (collision spheres of radius 1.1).
            byte[] effect = Effects.Skinned();
            foreach (string name in new[] { "TestDummy", "LeroyWaistcoat", "Woman", "Rush", "Sven" })
                WriteSkinned(contentDir, name, effect, 1.75f, 0.6f);
            foreach (string name in new[] { "Robot", "RobotMayor" })
                WriteSkinned(contentDir, name, effect, 2.5f, 2.0f);
        }

        static void WriteStatic(string dir, string name, float[] centre, float[] half)
        {
            MemoryStream vertices = new MemoryStream();
            int count = Box(new BinaryWriter(vertices), centre, half, -1);
            WriteModel(dir, name, count, vertices.ToArray(), 32, centre, half, w =>
            {
                Xnb.WriteObjectStart(w, BasicEffectReader);
                w.Write("ModelTexture");                        // external reference
                foreach (float f in new[] { 1f, 1, 1, 0, 0, 0, 0, 0, 0 })
                    w.Write(f);                                 // diffuse, emissive, specular
                w.Write(16f);                                   // specular power
                w.Write(1f);                                    // alpha
                w.Write(false);                                 // vertex colours
            }, null);
        }

        static void WriteSkinned(string dir, string name, byte[] effect, float height, float width)
        {
            // Bone 0 is the root, bone 1 the body (y 0 up to the neck), bone 2 the head.
            float neck = height * 0.8f;
            MemoryStream vertices = new MemoryStream();
            BinaryWriter v = new BinaryWriter(vertices);
            int count = Box(v, new[] { 0f, neck / 2, 0f }, new[] { width / 2, neck / 2, 0.2f }, 1);
            count += Box(v, new[] { 0f, (neck + height) / 2, 0f }, new[] { width * 0.3f, (height - neck) / 2, 0.15f }, 2);
            float[] centre = { 0f, height / 2, 0f }, half = { width / 2, height / 2, 0.2f };

            WriteModel(dir, name, count, vertices.ToArray(), 52, centre, half, w =>
            {
                Xnb.WriteObjectStart(w, EffectReader);
                Effects.WriteEffectBody(w, effect);
            }, w =>
            {
                // SkinningData, as SkinningDataReader reads it: the first clip, keyed per frame,
                // with the body bobbing once a second.
                w.Write(TimeSpan.FromSeconds(Frames / 60).Ticks);
                w.Write((Frames + 1) * 3);
                for (int f = 0; f <= Frames; f++)
                {
                    long ticks = (long)Math.Round(f * (double)TimeSpan.TicksPerSecond / 60);
                    float bob = 0.03f * (float)Math.Sin(f * Math.PI / 30);
                    float[][] pose = { Xnb.Translation(0, 0, 0), Xnb.Translation(0, bob, 0), Xnb.Translation(0, neck, 0) };
                    for (int bone = 0; bone < 3; bone++)
                    {
                        w.Write(bone);
                        w.Write(ticks);
                        Xnb.WriteMatrix(w, pose[bone]);
                    }
                }
                float[][] bindPose = { Xnb.Translation(0, 0, 0), Xnb.Translation(0, 0, 0), Xnb.Translation(0, neck, 0) };
                float[][] inverseBindPose = { Xnb.Translation(0, 0, 0), Xnb.Translation(0, 0, 0), Xnb.Translation(0, -neck, 0) };
                foreach (float[][] list in new[] { bindPose, inverseBindPose })
                {
                    w.Write(list.Length);
                    foreach (float[] m in list)
                        Xnb.WriteMatrix(w, m);
                }
                w.Write(3);
                foreach (int parent in new[] { -1, 0, 1 })
                    w.Write(parent);
            });
        }

        /// <summary>
        /// A model of one root bone and one mesh of one part; its vertex buffer, index buffer and
        /// effect are the three shared resources.
        /// </summary>
        static void WriteModel(string dir, string name, int vertexCount, byte[] vertices, int stride,
                               float[] centre, float[] half, Action<BinaryWriter> effect, Action<BinaryWriter> skinningData)
        {
            Xnb.Write(Path.Combine(dir, name + ".xnb"), Readers, 3, w =>
            {
                Xnb.WriteObjectStart(w, ModelReader);
                w.Write(1u);                                    // bones
                w.Write7BitEncodedInt(0);                       // no name
                Xnb.WriteMatrix(w, Xnb.Translation(0, 0, 0));
                w.Write((byte)0);                               // no parent
                w.Write(0u);                                    // no children
                w.Write(1);                                     // meshes
                w.Write7BitEncodedInt(0);                       // no name
                w.Write((byte)1);                               // parent bone: the root
                foreach (float f in centre)
                    w.Write(f);
                w.Write((float)Math.Sqrt(half[0] * half[0] + half[1] * half[1] + half[2] * half[2]));
                w.Write7BitEncodedInt(0);                       // no mesh tag
                w.Write(1);                                     // parts
                w.Write(0);                                     // vertex offset
                w.Write(vertexCount);
                w.Write(0);                                     // start index
                w.Write(vertexCount / 2);                       // triangles: 2 per 4 vertices
                w.Write7BitEncodedInt(0);                       // no part tag
                w.Write7BitEncodedInt(1);                       // shared resources 1, 2, 3
                w.Write7BitEncodedInt(2);
                w.Write7BitEncodedInt(3);
                w.Write((byte)1);                               // root bone
                if (skinningData == null)
                    w.Write7BitEncodedInt(0);                   // no tag
                else
                {
                    Xnb.WriteObjectStart(w, SkinningDataReader);
                    skinningData(w);
                }

                // Vertex buffer: position, normal, texture coordinate, and for skinning the blend
                // indices (Byte4) and weights.
                Xnb.WriteObjectStart(w, VertexBufferReader);
                (int Format, int Usage)[] elements = { (2, 0), (2, 3), (1, 2), (5, 6), (3, 7) };
                int elementCount = stride == 32 ? 3 : 5;
                w.Write(stride);
                w.Write(elementCount);
                for (int e = 0, offset = 0; e < elementCount; e++)
                {
                    w.Write(offset);
                    w.Write(elements[e].Format);
                    w.Write(elements[e].Usage);
                    w.Write(0);
                    offset += new[] { 12, 12, 8, 4, 16 }[e];
                }
                w.Write((uint)vertexCount);
                w.Write(vertices);

                // Index buffer: 16 bit, each face of 4 vertices as two clockwise triangles.
                Xnb.WriteObjectStart(w, IndexBufferReader);
                w.Write(true);
                w.Write(vertexCount / 4 * 12);
                for (int q = 0; q < vertexCount; q += 4)
                    foreach (int i in new[] { 0, 2, 1, 0, 3, 2 })
                        w.Write((ushort)(q + i));

                effect(w);
            });
        }

        /// <summary>
        /// Writes a box's 24 vertices (4 per face, counter-clockwise round the outward normal) and
        /// returns 24. A bone of -1 writes no skinning data; otherwise all weight is on that bone.
        /// </summary>
        static int Box(BinaryWriter w, float[] centre, float[] half, int bone)
        {
            // Per face: normal axis, its sign, and two edge axes u and v with u x v along the normal.
            int[,] faces = { { 0, 1, 1, 2 }, { 0, -1, 2, 1 }, { 1, 1, 2, 0 }, { 1, -1, 0, 2 }, { 2, 1, 0, 1 }, { 2, -1, 1, 0 } };
            int[,] corners = { { -1, -1 }, { 1, -1 }, { 1, 1 }, { -1, 1 } };
            for (int f = 0; f < 6; f++)
            {
                int axis = faces[f, 0], sign = faces[f, 1], u = faces[f, 2], v = faces[f, 3];
                for (int c = 0; c < 4; c++)
                {
                    float[] p = (float[])centre.Clone();
                    p[axis] += sign * half[axis];
                    p[u] += corners[c, 0] * half[u];
                    p[v] += corners[c, 1] * half[v];
                    float[] n = new float[3];
                    n[axis] = sign;
                    foreach (float x in p) w.Write(x);
                    foreach (float x in n) w.Write(x);
                    w.Write((corners[c, 0] + 1) / 2f);
                    w.Write((1 - corners[c, 1]) / 2f);
                    if (bone >= 0)
                    {
                        w.Write(new byte[] { (byte)bone, 0, 0, 0 });
                        foreach (float x in new[] { 1f, 0, 0, 0 }) w.Write(x);
                    }
                }
            }
            return 24;
        }
    } // end class
}
