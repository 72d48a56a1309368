// Stands in for the art tools (XACT authoring tool, video encoder, paint program): writes blank
// placeholder content into the Content folder given. Usage: ContentGenerator <contentDir> <gameSrcDir>
// (the game's sources name the XACT files, the cues and a few textures; they are read from there).
using System.IO;
using System.Text;

namespace ContentGenerator
{
    static class Program
    {
        static void Main(string[] args)
        {
            string dir = args[0];
            string src = args[1];
            Directory.CreateDirectory(dir);
            Xact.WriteAll(dir, src);
            Videos.WriteAll(dir);
            Textures.WriteAll(dir, src);
        }

        /// <summary>
        /// Writes an uncompressed DesktopGL .xnb holding one object read by the one reader named.
        /// </summary>
        public static void WriteXnb(string path, string readerName, byte[] body)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.UTF8);
            w.Write(Encoding.ASCII.GetBytes("XNBd"));
            w.Write((byte)5);
            w.Write((byte)0);
            w.Write(0);                 // file size, patched below
            w.Write7BitEncodedInt(1);   // reader count
            w.Write(readerName);
            w.Write(0);                 // reader version
            w.Write7BitEncodedInt(0);   // shared resources
            w.Write7BitEncodedInt(1);   // primary object: reader 1
            w.Write(body);
            w.Seek(6, SeekOrigin.Begin);
            w.Write((int)ms.Length);
            File.WriteAllBytes(path, ms.ToArray());
        }
    } // end class
}
