namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.IO;

    /// <summary>
    /// Service used to play audio and control the volume.
    /// </summary>
    public interface IAudioService : IDisposable
    {
        IVolumeControl Volume { get; }
        IAudioPlayer CreateAudioPlayer(Stream audioStream);
    }
}
