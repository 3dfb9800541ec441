namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Controls the output volume.
    /// </summary>
    public interface IVolumeControl
    {
        uint MinValue { get; }
        uint MaxValue { get; }
        uint Value { get; set; }
    }
}
