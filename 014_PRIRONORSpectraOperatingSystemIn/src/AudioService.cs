using System;
using System.IO;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Service to play audio streams and control the volume control
    /// </summary>
    internal class AudioService : IAudioService
    {
        /// <summary>
        /// VolumeControl's constructor reads the current device volume and may reset it, so
        /// creating the service touches the audio hardware.
        /// </summary>
        internal AudioService()
        {
            // Initialize instance fields
            Volume = new VolumeControl();
        }

        #region IAudioService Members

        public IVolumeControl Volume { get; private set; }

        /// <summary>
        /// Each call returns a new player, and the caller owns and disposes it.
        /// </summary>
        public IAudioPlayer CreateAudioPlayer(Stream audioStream)
        {
            return new AudioPlayer(audioStream);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
