// Stands in for the paint program: writes every texture the game loads as a blank PNG (flat white
// for sprite sheets and particles, flat grey for pictures, light grey for model paint, so characters
// stand out on the grey stage and white hit flashes on them), big enough for every
// source rectangle the code cuts. Names loaded with a literal that the table lacks (the title logo)
// are taken from the game's own Load<Texture2D> calls. ModelTexture, which the static models name
// as an external reference (loaded as Texture, so no PNG fallback), is written as a Texture2D .xnb.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ContentGenerator
{
    static class Textures
    {
        const byte White = 255, Grey = 128, LightGrey = 192;

        static readonly (string Name, int Width, int Height, byte Shade)[] Table =
        {
            ("HUDElements", 1280, 512, White), ("BigLevelText", 1280, 780, White),
            ("GUISLiderGraphics", 320, 160, White), ("GUISliderGraphics", 320, 160, White),
            ("PressAToStart", 512, 64, White),
            ("CharacterProfileSheet", 2048, 2048, Grey), ("LevelStoryPanel", 2560, 1440, Grey),
            ("HowToPlay", 1280, 720, Grey), ("ControlPadSetup", 1280, 720, Grey),
            ("EndingPictureGood", 1280, 720, Grey), ("EndingPictureEvil", 1280, 720, Grey),
            ("EndingPictureSleazy", 1280, 720, Grey),
            ("Flame", 32, 32, White), ("FireAndIceParticle", 32, 32, White), ("Dust", 32, 32, White),
            ("HitFlash", 32, 32, White),
        };

        static readonly string[] Paint =
        {
            "PowerPillTex", "DrunkPillTex", "DeathPillTex",
            "RushClothing1", "RushClothing2", "RobotPaint1", "IansClothing", "ZacksClothing", "RobotPaintMini",
            "FireAndIce_Fire", "FireAndIce_Ice", "SvenClothing1", "SvenClothing2", "ZombieClothing",
            "RobotPaintMicro", "RobotMayorPaint", "WomanClothing1", "WomanClothing2",
            "LeroyWaistcoat1", "LeroyWaistcoat2", "LeroyWaistcoat3", "LeroyWaistcoat4",
        };

        public static void WriteAll(string dir, string src)
        {
            var all = Table.ToList();
            all.AddRange(Paint.Select(n => (n, 64, 64, LightGrey)));
            var loaded = Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Load<Texture2D>\(\s*""([^""]+)""\s*\)"))
                .Select(m => m.Groups[1].Value).Distinct();
            all.AddRange(loaded.Where(n => !all.Any(t => t.Name == n)).Select(n => (n, 800, 300, White)));
            foreach (var t in all)
                File.WriteAllBytes(Path.Combine(dir, t.Name + ".png"), Png(t.Width, t.Height, t.Shade));

            // ModelTexture: SurfaceFormat.Color, 64x64, one level of RGBA.
            Xnb.Write(Path.Combine(dir, "ModelTexture.xnb"), new[] { "Microsoft.Xna.Framework.Content.Texture2DReader" }, 0, w =>
            {
                Xnb.WriteObjectStart(w, 0);
                w.Write(0); w.Write(64); w.Write(64); w.Write(1);
                w.Write(64 * 64 * 4);
                for (int i = 0; i < 64 * 64; i++) w.Write(new byte[] { Grey, Grey, Grey, 255 });
            });
        }

        /// <summary>
        /// A flat 8-bit greyscale PNG.
        /// </summary>
        static byte[] Png(int width, int height, byte shade)
        {
            byte[] row = new byte[width + 1];           // filter byte 0, then the pixels
            Array.Fill(row, shade, 1, width);
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.SmallestSize, true))
                for (int y = 0; y < height; y++) z.Write(row);

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;                              // bit depth; colour type 0 = greyscale
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
            data.CopyTo(b, 8);
            BigEndian(b, 8 + data.Length, (int)Crc(b, 4, 4 + data.Length));
            s.Write(b);
        }

        static uint Crc(byte[] b, int start, int count)
        {
            uint c = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                c ^= b[i];
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    } // end class
}
