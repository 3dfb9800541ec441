namespace PRIRONOR.DaVinci.Devices.SoundResources
{
    using System;
    using System.IO;

    /// <summary>
    /// The terminal's sounds as WAV data (16-bit mono PCM): a tone of one pitch and length each, in
    /// their plainest form.
    /// </summary>
    public static class SoundResources
    {
        private const int SampleRate = 8000;

        public static byte[] Error
        {
            get { return CreateTone(400, 400); }
        }

        public static byte[] Warning
        {
            get { return CreateTone(600, 300); }
        }

        public static byte[] Info
        {
            get { return CreateTone(800, 200); }
        }

        public static byte[] KeyPress
        {
            get { return CreateTone(2000, 20); }
        }

        public static byte[] BeepLow
        {
            get { return CreateTone(500, 150); }
        }

        public static byte[] BeepMedium
        {
            get { return CreateTone(1000, 150); }
        }

        public static byte[] BeepHigh
        {
            get { return CreateTone(1500, 150); }
        }

        private static byte[] CreateTone(int frequency, int milliseconds)
        {
            var samples = SampleRate * milliseconds / 1000;
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(new[] { 'R', 'I', 'F', 'F' });
                writer.Write(36 + samples * 2);
                writer.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(SampleRate);
                writer.Write(SampleRate * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(new[] { 'd', 'a', 't', 'a' });
                writer.Write(samples * 2);
                for (var i = 0; i < samples; i++)
                {
                    writer.Write((short)(Math.Sin(2 * Math.PI * frequency * i / SampleRate) * short.MaxValue / 2));
                }

                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
