/*
 * Exposes a SmartSens RPC device service that raises SmartSensEvent and reports property changes.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;

namespace PRIRONOR.DaVinci.Devices.SmartSens {

    public interface ISmartSens : IRpcDeviceService, INotifyPropertyChanged {
        event EventHandler<SmartSensEventArgs> SmartSensEvent;
    }
}
