// Stands in for the XNA content pipeline's .xnb writer (the art tools' output format): writes
// uncompressed DesktopGL .xnb files as MonoGame 3.8.3's ContentManager reads them.
using System;
using System.IO;

namespace ContentGenerator
{
    static class Xnb
    {
        /// <summary>
        /// Writes header, reader list and shared-resource count, then lets body write the primary
        /// object and the shared resources. An object starts with its reader's index in readers
        /// plus one (WriteObjectStart); a shared-resource reference is its index plus one.
        /// </summary>
        public static void Write(string path, string[] readers, int sharedResources, Action<BinaryWriter> body)
        {
            MemoryStream content = new MemoryStream();
            BinaryWriter w = new BinaryWriter(content);
            w.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                w.Write(reader);
                w.Write(0); // reader version, ignored
            }
            w.Write7BitEncodedInt(sharedResources);
            body(w);
            w.Flush();

            using (BinaryWriter file = new BinaryWriter(File.Create(path)))
            {
                file.Write("XNBd"u8); // 'd' = DesktopGL
                file.Write((byte)5);  // format version
                file.Write((byte)0);  // flags: uncompressed
                file.Write(10 + (int)content.Length);
                file.Write(content.ToArray());
            }
        }

        public static void WriteObjectStart(BinaryWriter w, int readerIndex)
        {
            w.Write7BitEncodedInt(readerIndex + 1);
        }

        /// <summary>Row-major M11..M44, as ContentReader.ReadMatrix reads it.</summary>
        public static void WriteMatrix(BinaryWriter w, float[] m)
        {
            foreach (float f in m)
                w.Write(f);
        }

        public static float[] Translation(float x, float y, float z)
        {
            return new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, x, y, z, 1 };
        }
    } // end class
}
