// Stand-in for the Unity engine (UnityEngine): the asset types TextAsset, Texture, Texture2D,
// Material, AudioClip, and the AudioSource that plays a clip. There is no sound and no pixels:
// an AudioSource counts as playing until Stop() or until the clip's length has passed in frame
// time (forever when it loops); a Texture2D keeps the image file's bytes and reads its size
// from the PNG or JPEG header.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;
        private readonly string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
            m_Bytes = new UTF8Encoding(false).GetBytes(m_Text);
        }

        internal TextAsset(string name, byte[] bytes)
        {
            m_Name = name;
            m_Bytes = bytes;
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                m_Text = reader.ReadToEnd();
            }
        }

        public string text
        {
            get { return m_Text; }
        }

        public byte[] bytes
        {
            get { return (byte[])m_Bytes.Clone(); }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        /// <summary>
        /// Width and height can be set here, unlike Unity, where a texture's size is read-only.
        /// </summary>
        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public sealed class Texture2D : Texture
    {
        private byte[] m_Data;

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>Takes a PNG or JPEG file's bytes; the size comes from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            int w;
            int h;
            if (data == null || !ImageSize(data, out w, out h))
            {
                m_Data = null;
                m_Width = 8;
                m_Height = 8;
                return false;
            }
            m_Data = (byte[])data.Clone();
            m_Width = w;
            m_Height = h;
            return true;
        }

        /// <summary>The loaded PNG's bytes, else a blank (transparent) PNG of this size.</summary>
        public byte[] EncodeToPNG()
        {
            // A texture loaded from a JPEG encodes as a blank image here, as does any texture not
            // loaded from a PNG. Unity instead encodes the texture's decoded pixels.
            if (m_Data != null && IsPng(m_Data))
            {
                return (byte[])m_Data.Clone();
            }
            return BlankPng(Math.Max(1, m_Width), Math.Max(1, m_Height));
        }

        internal static bool ImageSize(byte[] d, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (IsPng(d) && d.Length >= 24)
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    byte marker = d[i + 1];
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF)
                    {
                        i += marker == 0xFF ? 1 : 2;
                        continue;
                    }
                    int length = (d[i + 2] << 8) | d[i + 3];
                    bool startOfFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (startOfFrame)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        private static bool IsPng(byte[] d)
        {
            return d.Length >= 8 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47;
        }

        private static byte[] BlankPng(int width, int height)
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, width);
            WriteBigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", pixels.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, head, 4, 4);
            crc = Crc(crc, data, 0, data.Length);
            byte[] tail = new byte[4];
            WriteBigEndian(tail, 0, (int)(crc ^ 0xFFFFFFFF));
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] data, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }

        private static void WriteBigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
    }

    public class Material : Object
    {
        private Texture m_MainTexture;

        /// <summary>
        /// Unity's Material has no parameterless constructor; it can only be made from a shader or
        /// from another material.
        /// </summary>
        public Material()
        {
        }

        public Texture mainTexture
        {
            get { return m_MainTexture; }
            set { m_MainTexture = value; }
        }
    }

    public sealed class AudioClip : Object
    {
        private readonly float m_Length;

        internal AudioClip(string name, float length)
        {
            m_Name = name ?? string.Empty;
            m_Length = length;
        }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? lengthSamples / (float)frequency : 0f);
        }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return m_Length; }
        }

        /// <summary>The clip of a sound file: a WAV's length from its header, else estimated at 128 kbit/s.</summary>
        internal static AudioClip FromFile(string name, byte[] bytes, string extension)
        {
            float length = bytes.Length / 16000f;
            if (extension == ".wav" && bytes.Length >= 44 && Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF")
            {
                int byteRate = 0;
                int dataSize = 0;
                int i = 12;
                while (i + 8 <= bytes.Length)
                {
                    string id = Encoding.ASCII.GetString(bytes, i, 4);
                    int size = BitConverter.ToInt32(bytes, i + 4);
                    if (id == "fmt " && i + 20 <= bytes.Length)
                    {
                        byteRate = BitConverter.ToInt32(bytes, i + 16);
                    }
                    else if (id == "data")
                    {
                        dataSize = Math.Min(size, bytes.Length - i - 8);
                        break;
                    }
                    i += 8 + Math.Max(size, 0) + (size & 1);
                }
                if (byteRate > 0)
                {
                    length = dataSize / (float)byteRate;
                }
            }
            return new AudioClip(name, length);
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        internal float m_Volume = 1f;
        internal bool m_Loop;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private double m_StartTime;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Math.Clamp(value, 0f, 1f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = EngineLoop.s_Time;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        /// <summary>From Play() until Stop(), or until the clip's length has passed (never, when looping).</summary>
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || IsNull(clip) || m_Destroyed || !m_Enabled || !m_GameObject.activeInHierarchy)
                {
                    return false;
                }
                if (!m_Loop && EngineLoop.s_Time - m_StartTime >= clip.length - 1e-6)
                {
                    m_Playing = false;
                    return false;
                }
                return true;
            }
        }
    }
}
