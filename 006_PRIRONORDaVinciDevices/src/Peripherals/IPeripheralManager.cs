namespace PRIRONOR.DaVinci.Devices.Peripherals {
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Delegate to prioritize the creation of Peripheral clients.
    /// </summary>
    /// <param name="enumerationDone">
    /// True if the initial enumeration is done.
    /// False if the enumeration timed out.
    /// </param>
    public delegate void ActionAfterInitialEnumeration(bool enumerationDone);

    /// <summary>
    /// The peripheral manager.
    /// </summary>
    public interface IPeripheralManager : IActivatableService, INotifyPropertyChanged, IDisposable {
        /// <summary>
        /// Agregate definition of if IPeripheralManager instance is activated or not
        /// </summary>
        bool IsActivated { get; }

        /// <summary>
        /// Generate a unique name for the given peripheral.
        /// </summary>
        /// <param name="peripheral">The peripheral to generate the name.</param>
        void GenerateUniqueName(IPeripheral peripheral);

        /// <summary>
        /// Gets all peripherals of a defined list of <see cref="ManufacturerDescription"/>s.
        /// </summary>
        IEnumerable<IPeripheral> Peripherals { get; }

        /// <summary>
        /// Gets all USB peripherals that are currently connected as a defined list of <see cref="BusinessLogic.Peripherals.IUsbPeripheral"/>s.
        /// </summary>
        IEnumerable<IPeripheral> ConnectedUsbPeripherals { get; }

        /// <summary>
        /// Creates a network printer.
        /// </summary>
        /// <param name="hostName">The host name.</param>
        /// <param name="port">The port.</param>
        /// <param name="model"> Printer model for the peripheral to create.  </param>
        IPeripheral CreateNetworkPrinter(string hostName, int port, PrinterModel model);

        /// <summary>
        /// Registers a peripheral into the <see cref="IPeripheralManager"/> interface 
        /// and AddIn context.
        /// </summary>
        /// <param name="peripheral">The peripheral that should be registered.</param>
        void RegisterPeripheral(IPeripheral peripheral);

        /// <summary>
        /// Unregisters peripheral from the <see cref="IPeripheralManager"/> interface 
        /// and AddIn context.
        /// </summary>
        /// <param name="peripheral">The peripheral that should be unregistered.</param>
        void UnregisterPeripheral(IPeripheral peripheral);

        /// <summary>
        /// Triggered when a configured device was plugged in.
        /// </summary>
        event EventHandler<PluggedDeviceInfoEventArgs> ConfiguredDevicePluggedInfo;

        /// <summary>
        /// Triggered when a configured or unconfigured device was added.
        /// </summary>
        event EventHandler<PluggedDeviceInfoEventArgs> DeviceAdded;

        /// <summary>
        /// Triggered when a configured device was removed.
        /// </summary>
        event EventHandler<PluggedDeviceInfoEventArgs> DeviceRemoved;

        /// <summary>
        /// Triggered when a supported device was unplugged.
        /// </summary>
        event EventHandler<SupportedDeviceUnpluggedEventArgs> SupportedDeviceUnplugged;

        /// <summary>
        /// Triggered when a supported device was detected.
        /// </summary>
        event EventHandler<SupportedDeviceInfoEventArgs> SupportedDeviceInfo;

        /// <summary>
        /// Triggered when an unsupported device was detected.
        /// </summary>
        event EventHandler<UnsupportedDeviceInfoEventArgs> UnsupportedDeviceInfo;

        /// <summary>
        /// Triggered when an FTDI device was plugged.
        /// </summary>
        event EventHandler<FtdiDevicePluggedEventArgs> FtdiDevicePlugged;

        /// <summary>
        /// Triggered when a production adapter device was detected.
        /// </summary>
        event EventHandler<ProductionAdapterDeviceInfoEventArgs> ProductionAdapterDeviceInfo;

        /// <summary>
        /// Triggered when a USB device info discovered.
        /// </summary>
        event EventHandler<DlcInfoEventArgs> DlcInfo;

        /// <summary>
        /// Initializes the peripheral management.
        /// </summary>
        /// <param name="deviceFactory">The factory for peripheral instance creation.</param>
        void Initialize(IPeripheralDeviceFactory deviceFactory);

        /// <summary>
        /// Releases the client peripheral creation, so client peripherals will be created after this call.
        /// </summary>
        void ReleaseClientPeripheralCreation();

        /// <summary>
        /// Checks whether the current user has the permission to configure peripherals.
        /// </summary>
        /// <returns>True, if the current user is permitted to configure peripherals.</returns>
        bool HasConfigurePermission();

        /// <summary>
        /// Configures the peripheral based on the specified arguments.
        /// </summary>
        /// <param name="args">The arguments describing the peripheral device.</param>
        /// <param name="device">The determined device type.</param>
        /// <returns>A new created FTDI peripheral.</returns>
        IPeripheral ConfigurePeripheral(UsbDeviceChangedEventArgs args, FtdiDevice device);

        /// <summary>
        /// Defines an action to be executed after the initial enumeration. 
        /// Will executed immediatelly if the enumeration is completed.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        void ExecuteAfterInitialEnumeration(ActionAfterInitialEnumeration action);
    }
}
