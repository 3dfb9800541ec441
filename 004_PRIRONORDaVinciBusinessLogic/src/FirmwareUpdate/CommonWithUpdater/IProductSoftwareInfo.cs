using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater
{
  /// <summary>
  /// Provides information about the product software
  /// </summary>
  public interface IProductSoftwareInfo
  {
    /// <summary>
    /// Gets the file name of the package
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gets the unique product software id
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets the version of the product software
    /// </summary>
    string Version { get; }

    /// <summary>
    /// Gets the version of the application component of the device.
    /// </summary>
    string TerminalApplicationVersion { get; }

    /// <summary>
    /// Gets the version of the operating system component of the device.
    /// </summary>
    string TerminalOperatingSystemVersion { get; }

    /// <summary>
    /// Gets the version of the bootloader component of the device.
    /// </summary>
    string TerminalBootloaderVersion { get; }

    /// <summary>
    /// Gets the version of the bootloader configuration component of the device.
    /// </summary>
    string TerminalBootloaderConfigurationVersion { get; }

    /// <summary>
    /// Gets all optional components of a firmware package
    /// </summary>
    IList<string> OptionalComponents { get; }

    /// <summary>
    /// Gets the information about the software of the connected device
    /// </summary>
    IList<DeviceSoftwareInfo> DeviceSoftware { get; }

    /// <summary>
    /// Gets the information about the attached peripherals.
    /// </summary>
    IList<PeripheralDevice> Peripherals { get; }
  }
}
