using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using PRIRONOR.Spectra.DdkWrapper;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Service used to access the Status Light HW on supported devices.
    /// </summary>
    /// <remarks>
    /// This service wraps the OS Services (OSS) library provided by the OEM.
    /// </remarks>
    internal class StatusLightService : IStatusLightService, IDisposable
    {
        /// <summary>
        /// Gets a value indicating whether the Status Light supports Brightness control.
        /// </summary>
        public bool BrightnessSupported
        {
            // Each getter makes a separate native info query and keeps one field; reading several
            // properties means several native calls.
            get
            {
                bool bColorsSupported;
                bool bBrightnessSupported;
                int iMin;
                int iMax;
                NativeMethods.OssStatusLightInfo(out bBrightnessSupported, out bColorsSupported, out iMin, out iMax);
                return bBrightnessSupported;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Status Light supports Color control.
        /// </summary>
        public bool ColorsSupported
        {
            get
            {
                bool bColorsSupported;
                bool bBrightnessSupported;
                int iMin;
                int iMax;
                NativeMethods.OssStatusLightInfo(out bBrightnessSupported, out bColorsSupported, out iMin, out iMax);
                return bColorsSupported;
            }
        }

        /// <summary>
        /// Gets or sets the current brightness.
        /// </summary>
        /// <value>The current brightness.</value>
        public int Brightness
        {
            get
            {
                int iBrightness;
                // The native return value is ignored, so a failed read returns whatever the out
                // parameter holds.
                NativeMethods.OssStatusLightBrightnessGet(out iBrightness);
                return iBrightness;
            }
            set { NativeMethods.OssStatusLightBrightnessSet(value); }
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>The color.</value>
        public Color Color
        {
            get
            {
                int iRed;
                int iGreen;
                int iBlue;
                NativeMethods.OssStatusLightColorGet(out iRed, out iGreen, out iBlue);
                // Color.FromArgb throws ArgumentException if the native layer returns any channel
                // outside 0 to 255.
                return Color.FromArgb(iRed, iGreen, iBlue);
            }
            // Only RGB is passed to the native layer; the alpha channel of the value is dropped.
            set { NativeMethods.OssStatusLightColorSet(value.R, value.G, value.B); }
        }

        /// <summary>
        /// Gets or sets the configured flash timeout value in ms.
        /// </summary>
        /// <value>The speed.</value>
        public int Speed
        {
            get
            {
                int iTimeout;
                int iResolution;
                NativeMethods.OssStatusLightConfigGet(out iTimeout, out iResolution);
                return iTimeout;
            }
            // Timeout and resolution are set together, so the current resolution is read first and
            // written back unchanged alongside the new timeout.
            set
            {
                int iTimeout;
                int iResolution;
                // Two callers setting Speed and Resolution at the same time can lose one update,
                // because this read-modify-write is not locked.
                NativeMethods.OssStatusLightConfigGet(out iTimeout, out iResolution);
                iTimeout = value;
                NativeMethods.OssStatusLightConfigSet(iTimeout, iResolution);
            }
        }

        /// <summary>
        /// Gets or sets the configured fade in/out duration in ms.
        /// </summary>
        /// <value>The resolution.</value>
        public int Resolution
        {
            get
            {
                int iTimeout;
                int iResolution;
                NativeMethods.OssStatusLightConfigGet(out iTimeout, out iResolution);
                return iResolution;
            }
            // This mirrors the Speed setter: the current timeout is read first so that only the
            // resolution changes.
            set
            {
                int iTimeout;
                int iResolution;
                NativeMethods.OssStatusLightConfigGet(out iTimeout, out iResolution);
                iResolution = value;
                NativeMethods.OssStatusLightConfigSet(iTimeout, iResolution);
            }
        }

        /// <summary>
        /// Gets the minimum value for brightness.
        /// </summary>
        public int Min
        {
            get
            {
                bool bColorsSupported;
                bool bBrightnessSupported;
                int iMin;
                int iMax;
                NativeMethods.OssStatusLightInfo(out bBrightnessSupported, out bColorsSupported, out iMin, out iMax);
                return iMin;
            }
        }

        /// <summary>
        /// Gets the maximum value for brightness.
        /// </summary>
        public int Max
        {
            get
            {
                bool bColorsSupported;
                bool bBrightnessSupported;
                int iMin;
                int iMax;
                NativeMethods.OssStatusLightInfo(out bBrightnessSupported, out bColorsSupported, out iMin, out iMax);
                return iMax;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
            // no-op
        }
        #endregion
    }
}
