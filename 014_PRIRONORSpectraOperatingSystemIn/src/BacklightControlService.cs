namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>Provides functionality of backlight.</summary>
    internal class BacklightControlService : IBacklightControlService
    {
        /// <summary>
        /// Gets or sets if the device has a working backlight.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool backlightEnabled;
                // The return value of the native call is ignored, so on failure this getter
                // returns false with no exception.
                NativeMethods.OssBacklightEnabled(out backlightEnabled);
                return backlightEnabled;
            }

            set
            {
                if (value)
                {
                    // Enable and disable results are not checked; a failed switch goes unreported.
                    NativeMethods.OssBacklightEnable();
                }
                else
                {
                    NativeMethods.OssBacklightDisable();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if brightness setting is supported.
        /// </summary>
        public bool BrightnessSupported
        {
            get
            {
                bool unused, adjustmentSupported;
                int unused2, unused3;
                // One info call supplies four values; only the adjustment flag is kept here.
                NativeMethods.OssBacklightInfo(out unused, out adjustmentSupported, out unused2, out unused3);
                return adjustmentSupported;
            }
        }

        /// <summary>
        /// Gets or sets the center of the backlight range.
        /// </summary>
        public int Brightness
        {
            get 
            {
                int brightness;
                // The native result is ignored, so a failed read returns the default value of
                // zero.
                NativeMethods.OssBacklightBrightnessGet(out brightness);
                return brightness; 
            }

            set
            {
                // The value is passed through without a range check against Min and Max.
                NativeMethods.OssBacklightBrightnessSet(value);
            }
        }

        /// <summary>
        /// Gets the current target brightness.
        /// </summary>
        public int Target
        {
            get
            {
                int target;
                NativeMethods.OssBacklightBrightnessTarget(out target);
                return target;
            }
        }

        /// <summary>
        /// Gets or sets the backlight speed.
        /// </summary>
        public int Speed
        {
            get
            {
                int speed, unused;
                NativeMethods.OssBacklightConfigGet(out speed, out unused);
                return speed;
            }

            set
            {
                int speed;
                int resolution;
                // Speed and resolution are written together, so the current resolution is read
                // first to write it back unchanged.
                NativeMethods.OssBacklightConfigGet(out speed, out resolution);
                
                // Only the speed slot is overwritten; the second value keeps the resolution just
                // read.
                speed = value;
                bool success = NativeMethods.OssBacklightConfigSet(speed, resolution);
                if (!success)
                {
                    // Unlike the getters, a failed write throws, using the last Win32 error.
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }
        }

        /// <summary>
        /// Gets or sets the level of intensity that each step in the adjustment range represents.
        /// </summary>
        public int Resolution
        {
            get
            {
                int unused, resolution;
                NativeMethods.OssBacklightConfigGet(out unused, out resolution);
                return resolution;
            }

            set
            {
                int speed;
                int resolution;
                // The current speed is read first so that setting the resolution leaves the speed
                // as it was.
                NativeMethods.OssBacklightConfigGet(out speed, out resolution);

                // Only the resolution slot is replaced before both values are written back.
                resolution = value;
                bool success = NativeMethods.OssBacklightConfigSet(speed, resolution);
                if (!success)
                {
                    ExceptionTranslator.ThrowFromLastWin32Error();
                }
            }
        }

        /// <summary>
        /// Gets the minimum backlight brightness.
        /// </summary>
        public int Min
        {
            get
            {
                bool unused, unused2;
                int min, unused3;
                // Min and Max each make their own info call, so reading both costs two native
                // calls.
                NativeMethods.OssBacklightInfo(out unused, out unused2, out min, out unused3);
                return min;
            }
        }

        /// <summary>
        /// Gets the maximum backlight brightness.
        /// </summary>
        public int Max
        {
            get
            {
                bool unused, unused2;
                int unused3, max;
                NativeMethods.OssBacklightInfo(out unused, out unused2, out unused3, out max);
                return max;
            }
        }

        /// <summary>Releases backlight resources used.</summary>
        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
        }
    }
}
