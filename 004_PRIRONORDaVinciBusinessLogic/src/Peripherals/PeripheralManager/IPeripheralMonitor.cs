/*
 * An activatable monitor that raises events for USB plug and unplug, USB function virtual COM port
 * changes and network adapter changes.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager
{
    public interface IPeripheralMonitor : IActivatableService, IDisposable
    {
        event EventHandler<UsbDeviceChangedEventArgs> UsbDevicePlugged;
        event EventHandler<UsbDeviceChangedEventArgs> UsbDeviceUnplugged;
        event EventHandler<DeviceChangedEventArgs> UsbFunctionVirtualComportEvent;
        event EventHandler<NetworkAdapterChangedEventArgs> NetworkAdapterChanged;

		/// <summary>
		/// Takes an action tied to the initial device enumeration.
		/// </summary>
		void ExecuteAfterInitialEnumeration(ActionAfterInitialEnumeration action);
    }
}
