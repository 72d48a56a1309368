// Stands in for the video encoder: writes the two placeholder videos IntroScreen loads. Each holds
// only what the video-player stand-in (stubs/Video.cs) reads: duration in ms, width, height.
using System.IO;

namespace ContentGenerator
{
    static class Videos
    {
        public static void WriteAll(string dir)
        {
            Write(dir, "GameLevels", 3000);
            Write(dir, "StoryIntro", 3000);
        }

        static void Write(string dir, string name, int durationMs)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(durationMs);
            w.Write(1280);
            w.Write(720);
            Program.WriteXnb(Path.Combine(dir, name + ".xnb"), "SkinningSample.VideoReader, SkinningSample", ms.ToArray());
        }
    } // end class
}
