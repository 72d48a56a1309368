// Stands in for the art tools (XACT authoring tool, video encoder, paint program): writes blank
// placeholder content into the Content folder given. Usage: ContentGenerator <contentDir> <gameSrcDir>
// (the game's sources name the XACT files, the cues and a few textures; they are read from there).
using System.IO;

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
            Effects.WriteAll(dir);
            Models.WriteAll(dir);
        }
    } // end class
}
