// Stands in for the XACT authoring tool: writes the settings file, sound bank and wave bank that
// AudioManager opens, with blank placeholders: categories SFX and Music, one cue for every cue name
// the game plays (PlayCue names in SFX, GetCue names, the music, in Music), all on one short silent
// wave. File and cue names are read from the game's AudioManager.cs. Formats: MonoGame's Xact readers.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ContentGenerator
{
    static class Xact
    {
        static readonly string[] Categories = { "SFX", "Music" };

        public static void WriteAll(string dir, string src)
        {
            string code = File.ReadAllText(Path.Combine(src, "AudioManager.cs"));
            var files = Regex.Matches(code, @"new (AudioEngine|SoundBank|WaveBank)\([^""]*""Content\\\\([^""]+)""")
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            var sfx = Regex.Matches(code, @"PlayCue\(\s*""([^""]+)""").Select(m => m.Groups[1].Value).Distinct().ToList();
            var music = Regex.Matches(code, @"GetCue\(\s*""([^""]+)""").Select(m => m.Groups[1].Value).Distinct().ToList();
            string bankName = Path.GetFileNameWithoutExtension(files["WaveBank"]);

            File.WriteAllBytes(Path.Combine(dir, files["AudioEngine"]), Settings());
            File.WriteAllBytes(Path.Combine(dir, files["SoundBank"]), SoundBank(bankName, sfx, music));
            File.WriteAllBytes(Path.Combine(dir, files["WaveBank"]), WaveBank(bankName));
        }

        static byte[] Settings()
        {
            byte[] names = Encoding.ASCII.GetBytes(string.Concat(Categories.Select(c => c + "\0")));
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0x46534758u);                       // "XGSF"
            w.Write((ushort)46); w.Write((ushort)42); w.Write((ushort)0);
            w.Write(0); w.Write(0); w.Write((byte)1);
            w.Write((ushort)Categories.Length);
            for (int i = 0; i < 6; i++) w.Write((ushort)0);  // variables, 2 unknown, RPC, DSP presets, DSP params
            uint cats = 77, catNames = cats + 10u * (uint)Categories.Length;
            uint[] offsets = { cats, 0, 0, 0, 0, 0, catNames, 0, 0, 0, 0 };
            foreach (uint o in offsets) w.Write(o);
            foreach (string c in Categories)
            {
                w.Write((byte)0xFF);                    // no instance limit
                w.Write((ushort)0); w.Write((ushort)0); // fade in, fade out
                w.Write((byte)0); w.Write((ushort)0);
                w.Write((byte)0xB4);                    // 0 dB
                w.Write((byte)(c == "Music" ? 3 : 2));  // public, music flagged as background music
            }
            w.Write(names);
            return ms.ToArray();
        }

        static byte[] SoundBank(string bankName, List<string> sfx, List<string> music)
        {
            var cues = sfx.Concat(music).ToList();
            byte[] names = Encoding.ASCII.GetBytes(string.Join("\0", cues) + "\0");
            uint bankNames = 74, cueNames = bankNames + 64, simpleCues = cueNames + (uint)names.Length;
            uint sounds = simpleCues + 5u * (uint)cues.Count;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0x4B424453u);                       // "SDBK"
            w.Write((ushort)46); w.Write((ushort)43); w.Write((ushort)0);
            w.Write(0); w.Write(0); w.Write((byte)1);
            w.Write((ushort)cues.Count); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)cues.Count);
            w.Write((byte)1);                           // wave banks
            w.Write((ushort)Categories.Length);         // sounds: one per category
            w.Write((ushort)names.Length); w.Write((ushort)0);
            uint[] offsets = { simpleCues, 0, cueNames, 0, 0, 0, bankNames, 0, 0, sounds };
            foreach (uint o in offsets) w.Write(o);
            w.Write(Fixed(bankName, 64));
            w.Write(names);
            foreach (string cue in cues)
            {
                w.Write((byte)0);
                w.Write(sounds + 12u * (uint)(music.Contains(cue) ? 1 : 0));
            }
            for (int category = 0; category < Categories.Length; category++)
            {
                w.Write((byte)0);                       // simple sound
                w.Write((ushort)category);
                w.Write((byte)0xB4); w.Write((short)0); w.Write((byte)0); w.Write((ushort)0);
                w.Write((ushort)0); w.Write((byte)0);   // track 0 of wave bank 0
            }
            return ms.ToArray();
        }

        static byte[] WaveBank(string bankName)
        {
            const int rate = 22050;
            byte[] wave = new byte[rate / 10 * 2];      // 0.1 s of 16-bit mono silence
            int data = 52, meta = data + 84, play = meta + 24;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("WBND"));
            w.Write(46); w.Write(44);                    // version, header version
            int[] segments = { data, 84, meta, 24, 0, 0, 0, 0, play, wave.Length };
            foreach (int s in segments) w.Write(s);
            w.Write(0); w.Write(1);                     // in-memory bank, one entry
            w.Write(Fixed(bankName, 64));
            w.Write(24); w.Write(64); w.Write(4);       // meta size, name size, alignment
            w.Write(0);                                 // flags and duration
            w.Write((1 << 2) | (rate << 5) | (2 << 23) | (1 << 31));  // PCM, mono, 22050 Hz, align 2, 16-bit
            w.Write(0); w.Write(wave.Length); w.Write(0); w.Write(0);
            w.Write(wave);
            return ms.ToArray();
        }

        static byte[] Fixed(string s, int length)
        {
            byte[] b = new byte[length];
            Encoding.UTF8.GetBytes(s).CopyTo(b, 0);
            return b;
        }
    } // end class
}
