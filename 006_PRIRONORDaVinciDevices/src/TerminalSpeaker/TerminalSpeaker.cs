/*
 * Plays short alert sounds and timed looping beeps through an audio service, mapping a 0–100
 * volume onto the service's own volume range. The constructor builds one audio player per sound
 * from in-memory resource streams and sets the service volume to zero. The one-shot sounds play
 * only while Volume is above zero. Beep starts a looping player under a lock and arms a one-shot
 * timer whose callback ends the beep through the CurrentAudioPlayer setter, which stops the
 * previously current player before replacing it. Dispose stops any beep, then disposes the timer,
 * every player and the audio service.
 */
namespace PRIRONOR.DaVinci.Devices.TerminalSpeaker
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class TerminalSpeaker : ITerminalSpeaker
    {
        private const double SoundScalingFactor = 1.0;
        private readonly ITimerFactory _timerFactory;
        private readonly object _lock = new object();
        private volatile bool _disposed;
        private ITimer _timer;
        private IAudioService _audioService;
        private IAudioPlayer _errorSoundPlayer;
        private IAudioPlayer _warningSoundPlayer;
        private IAudioPlayer _infoSoundPlayer;
        private IAudioPlayer _keyPressSoundPlayer;
        private IAudioPlayer _lowBeepSoundPlayer;
        private IAudioPlayer _mediumBeepSoundPlayer;
        private IAudioPlayer _highBeepSoundPlayer;
        private IAudioPlayer _currentAudioPlayer;
        /// <summary>
        /// Starts at -1, so until Volume is first set the Play methods stay silent, and any valid
        /// first value differs from it and gets applied.
        /// </summary>
        private int _volume = -1;

        public TerminalSpeaker(IAudioService audioService, ITimerFactory timerFactory)
        {
            _audioService = ParameterHelper.ThrowIfNull(audioService, "audioService");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
            _errorSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.Error));
            _warningSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.Warning));
            _infoSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.Info));
            _keyPressSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.KeyPress));
            _lowBeepSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.BeepLow));
            _mediumBeepSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.BeepMedium));
            _highBeepSoundPlayer = _audioService.CreateAudioPlayer(new MemoryStream(SoundResources.SoundResources.BeepHigh));
            // A factor of zero makes the product zero even while _volume is still -1, so the
            // service starts silent without changing _volume.
            ApplyScaledVolume(0);
        }

        public int Volume
        {
            get
            {
                return _volume;
            }

            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException("value", "Volume has to be a value between 0 and 100");
                }

                // Returning early on an unchanged value skips rewriting the service volume.
                if (_volume == value)
                {
                    return;
                }

                _volume = value;
                ApplyScaledVolume(SoundScalingFactor);
            }
        }

        public void PlayErrorSound()
        {
            if (Volume > 0)
            {
                _errorSoundPlayer.PlayAsync();
            }
        }

        public void PlayWarningSound()
        {
            if (Volume > 0)
            {
                _warningSoundPlayer.PlayAsync();
            }
        }

        public void PlayInfoSound()
        {
            if (Volume > 0)
            {
                _infoSoundPlayer.PlayAsync();
            }
        }

        public void PlayKeyPressSound()
        {
            if (Volume > 0)
            {
                _keyPressSoundPlayer.PlayAsync();
            }
        }

        /// <summary>
        /// Every call restarts the countdown, so a beep lasts durationInMilliseconds from the most
        /// recent call.
        /// </summary>
        public void Beep(BeepVariant variant, int durationInMilliseconds)
        {
            lock (_lock)
            {
                // The timer is created on first use with both due time and period infinite, so it
                // cannot fire until Change arms it.
                if (_timer == null)
                {
                    _timer = _timerFactory.CreateTimer(TimerCallback, null, Timeout.Infinite, Timeout.Infinite);
                }

                try
                {
                    // If the variant matches the beep already playing, the setter returns early
                    // and the same looping player gets PlayAsync again. Otherwise the old player
                    // is stopped first. The setter takes _lock again, which works because Monitor
                    // locks are re-entrant.
                    CurrentAudioPlayer = GetAudioPlayer(variant);
                    CurrentAudioPlayer.IsLoopingEnabled = true;
                    CurrentAudioPlayer.PlayAsync();
                }
                finally
                {
                    // Runs in finally, so the timer is armed even when GetAudioPlayer throws for
                    // an unknown variant. The infinite period makes it fire once.
                    _timer.Change(durationInMilliseconds, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Setting null stops whatever player is current and leaves none current.
        /// </summary>
        public void StopBeep()
        {
            CurrentAudioPlayer = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Reads and writes go through _lock because the timer callback changes this from another
        /// thread while Beep and StopBeep may run on callers' threads.
        /// </summary>
        private IAudioPlayer CurrentAudioPlayer
        {
            get
            {
                IAudioPlayer audioPlayer;
                lock (_lock)
                {
                    audioPlayer = _currentAudioPlayer;
                }

                return audioPlayer;
            }

            set
            {
                lock (_lock)
                {
                    if (_currentAudioPlayer == value)
                    {
                        return;
                    }

                    if (_currentAudioPlayer != null)
                    {
                        _currentAudioPlayer.StopPlaying();
                    }

                    _currentAudioPlayer = value;
                }
            }
        }

        private void TimerCallback(object state)
        {
            // The timer may still fire after Dispose has released it and the players, so the
            // callback does nothing once disposed.
            if (_disposed)
            {
                return;
            }

            // Disarms the timer so it stays idle until the next Beep arms it.
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            StopBeep();
        }

        private IAudioPlayer GetAudioPlayer(BeepVariant variant)
        {
            switch (variant)
            {
                case BeepVariant.Low:
                    return _lowBeepSoundPlayer;
                case BeepVariant.Medium:
                    return _mediumBeepSoundPlayer;
                case BeepVariant.High:
                    return _highBeepSoundPlayer;
                default:
                    // Any value other than the three handled variants is rejected.
                    throw new ArgumentOutOfRangeException("variant");
            }
        }

        private void ApplyScaledVolume(double scalingFactor)
        {
            // The 0–100 volume is a percentage of the service maximum. For example, with MaxValue
            // 65535, Volume 50 and factor 1.0, the result is 65535 × 50 / 100 = 32767.5, which the
            // cast truncates to 32767. The checked cast throws if the result falls outside the
            // uint range.
            uint scaledVolume = checked((uint)(_audioService.Volume.MaxValue * (Volume * scalingFactor) / 100));
            _audioService.Volume.Value = scaledVolume;
        }

        /// <summary>
        /// Only the disposing path touches managed resources. The flag is set afterwards either
        /// way, so a second call returns at once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // The beep is stopped before ReleaseResources disposes the players, so no player
                // is still current and playing when it is disposed.
                StopBeep();
                ReleaseResources();
            }

            _disposed = true;
        }

        private void ReleaseResources()
        {
            // Each field is stopped, disposed and then nulled, so the null checks make a repeated
            // release skip anything already freed.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (_errorSoundPlayer != null)
            {
                _errorSoundPlayer.StopPlaying();
                _errorSoundPlayer.Dispose();
                _errorSoundPlayer = null;
            }

            if (_warningSoundPlayer != null)
            {
                _warningSoundPlayer.StopPlaying();
                _warningSoundPlayer.Dispose();
                _warningSoundPlayer = null;
            }

            if (_infoSoundPlayer != null)
            {
                _infoSoundPlayer.StopPlaying();
                _infoSoundPlayer.Dispose();
                _infoSoundPlayer = null;
            }

            if (_keyPressSoundPlayer != null)
            {
                _keyPressSoundPlayer.StopPlaying();
                _keyPressSoundPlayer.Dispose();
                _keyPressSoundPlayer = null;
            }

            if (_lowBeepSoundPlayer != null)
            {
                _lowBeepSoundPlayer.StopPlaying();
                _lowBeepSoundPlayer.Dispose();
                _lowBeepSoundPlayer = null;
            }

            if (_mediumBeepSoundPlayer != null)
            {
                _mediumBeepSoundPlayer.StopPlaying();
                _mediumBeepSoundPlayer.Dispose();
                _mediumBeepSoundPlayer = null;
            }

            if (_highBeepSoundPlayer != null)
            {
                _highBeepSoundPlayer.StopPlaying();
                _highBeepSoundPlayer.Dispose();
                _highBeepSoundPlayer = null;
            }

            // The audio service is released last, after all the players it created have been
            // disposed.
            if (_audioService != null)
            {
                _audioService.Dispose();
                _audioService = null;
            }
        }
    }
}
