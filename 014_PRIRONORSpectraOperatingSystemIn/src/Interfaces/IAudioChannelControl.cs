namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Volume control of one audio channel.
    /// </summary>
    public interface IAudioChannelControl
    {
        uint Volume { get; set; }
        uint VolumeMax { get; }
        uint VolumeMin { get; }
    }
}
