// Stands in for XNA 3.1's Video and VideoPlayer (Microsoft.Xna.Framework.Media): MonoGame DesktopGL
// plays no video, and constructing its Video kills the process at the next garbage collection.
// A placeholder video asset carries only its duration and size; the player hands out a blank frame
// of that size while playing and reports Stopped once the duration has run on the wall clock.
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace SkinningSample
{
    public class Video
    {
        internal TimeSpan Duration;
        internal Texture2D BlankFrame;
    } // end class

    public class VideoPlayer
    {
        Video video;
        readonly Stopwatch clock = new Stopwatch();

        public float Volume { get; set; }

        public MediaState State
        {
            get { return video != null && clock.Elapsed < video.Duration ? MediaState.Playing : MediaState.Stopped; }
        }

        public void Play(Video video)
        {
            this.video = video;
            clock.Restart();
        }

        public void Stop()
        {
            video = null;
            clock.Reset();
        }

        public Texture2D GetTexture()
        {
            return video == null ? null : video.BlankFrame;
        }
    } // end class

    /// <summary>
    /// Reads the placeholder video asset: duration in ms, width, height.
    /// </summary>
    public class VideoReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            var video = new Video { Duration = TimeSpan.FromMilliseconds(input.ReadInt32()) };
            int width = input.ReadInt32(), height = input.ReadInt32();
            var device = ((IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService))).GraphicsDevice;
            video.BlankFrame = new Texture2D(device, width, height);
            var black = new Color[width * height];
            Array.Fill(black, Color.Black);
            video.BlankFrame.SetData(black);
            return video;
        }
    } // end class
}
