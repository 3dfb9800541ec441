/*
 * Wraps a System.Media.SoundPlayer created over a caller-supplied stream so the audio can be
 * played once or looped, stopped and released through the IAudioPlayer interface.
 */
using System;
using System.IO;
using System.Media;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Represents an audio player for a defined audio stream
    /// </summary>
    internal sealed class AudioPlayer : IAudioPlayer
    {
        #region Fields

        private readonly SoundPlayer _soundPlayer;
        private bool _isDisposed;

        #endregion

        #region Constructors and Destructors

        internal AudioPlayer(Stream audioStream)
        {
            _soundPlayer = new SoundPlayer(audioStream);
        }

        #endregion

        #region Properties

        public bool IsLoopingEnabled { get; set; }

        #endregion

        #region Operations

        public void PlayAsync()
        {
            // The flag is read only when playback starts, so changing IsLoopingEnabled during
            // playback takes effect on the next PlayAsync call.
            if (IsLoopingEnabled)
            {
                _soundPlayer.PlayLooping();
            }
            else
            {
                _soundPlayer.Play();
            }
        }

        public void StopPlaying()
        {
            _soundPlayer.Stop();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // The flag makes repeated Dispose calls release the SoundPlayer just once.
            if (!_isDisposed)
            {
                _soundPlayer.Dispose();
                _isDisposed = true;

                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
