// Stand-in for the Gif2Textures plug-in (GifFrames): reads a GIF's block layout (size, frames, frame delays) but decodes
// no pixels; every frame is a blank Texture2D of the GIF's size (missing art).
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Gif2Textures
{
    public class GifFrames
    {
        private readonly List<float> delays = new List<float>();   // seconds, one a frame
        private Texture2D blank;
        private int next;

        // True when the stream is a GIF with at least one image; false otherwise (the caller then drops it).
        public bool Load(Stream stream, bool fasterButMoreMemoryUsage)
        {
            delays.Clear();
            next = 0;
            var r = new BinaryReader(stream);
            try
            {
                string sig = System.Text.Encoding.ASCII.GetString(r.ReadBytes(6));
                if (sig != "GIF87a" && sig != "GIF89a") return false;
                int width = r.ReadUInt16(), height = r.ReadUInt16();
                byte packed = r.ReadByte();
                r.ReadBytes(2);                                        // background colour, aspect ratio
                if ((packed & 0x80) != 0) r.ReadBytes(3 << ((packed & 7) + 1));
                float delay = 0f;
                while (true)
                {
                    int b = stream.ReadByte();
                    if (b == 0x21)                                     // extension
                    {
                        int label = r.ReadByte();
                        byte[] first = ReadSubBlocks(r);
                        if (label == 0xF9 && first != null && first.Length >= 3)
                            delay = (first[1] | (first[2] << 8)) / 100f;
                    }
                    else if (b == 0x2C)                                // image
                    {
                        r.ReadBytes(8);                                // left, top, width, height
                        byte ipacked = r.ReadByte();
                        if ((ipacked & 0x80) != 0) r.ReadBytes(3 << ((ipacked & 7) + 1));
                        r.ReadByte();                                  // LZW minimum code size
                        ReadSubBlocks(r);
                        delays.Add(delay);
                        delay = 0f;
                    }
                    else break;                                        // trailer 0x3B, end of stream or bad data
                }
                if (delays.Count == 0) return false;
                blank = new Texture2D(width, height);
                return true;
            }
            catch (EndOfStreamException)
            {
                return false;                                          // cut short: not a whole GIF
            }
        }

        // Gives the next frame (blank) and how long it shows, in seconds; wraps round after the last frame.
        public void GetNextFrame(out Texture2D texture, out float delay)
        {
            texture = blank;
            delay = delays.Count > 0 ? delays[next] : 0f;
            if (delays.Count > 0) next = (next + 1) % delays.Count;
        }

        // Skips data sub-blocks up to the zero terminator; returns the first one's bytes.
        private static byte[] ReadSubBlocks(BinaryReader r)
        {
            byte[] first = null;
            int size;
            while ((size = r.ReadByte()) != 0)
            {
                byte[] data = r.ReadBytes(size);
                if (data.Length < size) throw new EndOfStreamException();
                if (first == null) first = data;
            }
            return first;
        }
    }
}
