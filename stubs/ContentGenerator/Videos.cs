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
            Xnb.Write(Path.Combine(dir, name + ".xnb"), new[] { "SkinningSample.VideoReader, SkinningSample" }, 0, w =>
            {
                Xnb.WriteObjectStart(w, 0);
                w.Write(durationMs);
                w.Write(1280);
                w.Write(720);
            });
        }
    } // end class
}
