namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Plays one audio stream.
    /// </summary>
    public interface IAudioPlayer : IDisposable
    {
        bool IsLoopingEnabled { get; set; }
        void PlayAsync();
        void StopPlaying();
    }
}
