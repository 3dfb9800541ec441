/*
 * Reads and sets the wave output volume, keeping the left and right channels at the same level
 * within the 0 to 0xFFFF range.
 */
using System;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents the volume control
    /// </summary>
    internal class VolumeControl : IVolumeControl
    {
        #region Constructors and Destructors

        public VolumeControl()
        {
            uint value = Value;
            // An out-of-range reading is reset to the minimum, which is silence, on construction.
            if (value < MinValue || value > MaxValue)
            {
                Value = MinValue;
            }
        }

        #endregion

        #region IVolumeControl Members

        public uint MinValue
        {
            get { return 0; }
        }

        public uint MaxValue
        {
            get { return 0xFFFF; }
        }

        public uint Value
        {
            get
            {
                uint volume;
                MMRESULT result = NativeMethods.WaveOutGetVolume(IntPtr.Zero, out volume);
                if (result != MMRESULT.MMSYSERR_NOERROR)
                {
                    ExceptionTranslator.ThrowFrom(result);
                }
                // The low word holds the left channel, so only that level is returned.
                return volume & 0xFFFF;
            }

            set
            {
                uint val = (Math.Max(Math.Min(value, MaxValue), MinValue) & 0xFFFF);
                // The level is clamped to 0..0xFFFF and copied into the high word for the right
                // channel, e.g. 0x8000 becomes 0x80008000 and 70000 becomes 0xFFFFFFFF.
                uint volume = (uint)checked(val + (val << 16));
                NativeMethods.WaveOutSetVolume(IntPtr.Zero, volume);
            }
        }

        #endregion
    }
}
