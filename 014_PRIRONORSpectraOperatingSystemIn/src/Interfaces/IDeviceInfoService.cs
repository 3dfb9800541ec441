namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// Service giving the versions and identifiers of the device.
    /// </summary>
    public interface IDeviceInfoService : IDisposable
    {
        Version RomVersion { get; }
        Version OSImageVersion { get; }
        Version XldrVersion { get; }
        Version EBootVersion { get; }
        Version BoardSupportPackageVersion { get; }
        Version OperatingSystemVersion { get; }
        string PlatformName { get; }
        int ProductId { get; }
        int HardwareId { get; }
        int DisplayId { get; }
    }
}
