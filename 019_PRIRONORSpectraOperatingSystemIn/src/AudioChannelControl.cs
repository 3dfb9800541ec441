namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    [Obsolete("Please use the IAudioService from the DDK")]
    internal class AudioChannelControl : IAudioChannelControl
    {
        /// <summary>
        /// The flags choose which 16-bit half of the packed device volume the setter writes; the
        /// getter ignores them and returns both halves.
        /// </summary>
        private readonly bool _controlLeft;
        private readonly bool _controlRight;

        /// <summary>
        /// Ctor for the audio channel control
        /// </summary>
        /// <param name="left">True if left channel should be controlled</param>
        /// <param name="right">True if right channel should be controlled</param>
        public AudioChannelControl(bool left, bool right)
        {
            _controlLeft = left;
            _controlRight = right;
        }

        /// <summary>
        /// Get/Set the volume for the audio channel
        /// </summary>
        public uint Volume
        {
            get
            {
                uint currentVolume;
                MMRESULT result = NativeMethods.WaveOutGetVolume(IntPtr.Zero, out currentVolume);
                if (result != MMRESULT.MMSYSERR_NOERROR)
                {
                    ExceptionTranslator.ThrowFrom(result);
                }

                return currentVolume;
            }

            set
            {
                uint newVolume = Volume;                     // use current volume of both channels (both)
                // Out-of-range values clamp to VolumeMax, so 0x12345 becomes 0xffff rather than
                // wrapping to 0x2345.
                uint newChannelVolume = Math.Max(Math.Min(value, VolumeMax), VolumeMin) & 0x0000ffff;        // bits (truncation could be used as well)

                // overwrite the channel settings that should be updated
                if (_controlLeft)
                {
                    // The low word is left and the high word is right. Example: current 0x80004000
                    // set left-only to 0x1000 gives 0x80001000; set right-only gives 0x10004000.
                    newVolume = (newVolume & 0xffff0000) | newChannelVolume;        // left volume
                }

                if (_controlRight)
                {
                    newVolume = (newVolume & 0x0000ffff) | (newChannelVolume << 16);        // right volume
                }

                NativeMethods.WaveOutSetVolume(IntPtr.Zero, newVolume);
            }
        }

        /// <summary>
        /// Gets the max volume supported
        /// </summary>
        public uint VolumeMax
        {
            get { return 0xffff; }
        }

        /// <summary>
        /// Gets the min volume supported
        /// </summary>
        public uint VolumeMin
        {
            get { return 0x0; }
        }
    }
}
