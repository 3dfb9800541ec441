/*
 * Declares the GUI side of peripheral handling: starting device setup wizards, exposing
 * IsWizardStarted with change notification and a WizardStarted event, showing message boxes for
 * blocked, busy or unsupported peripherals, and cancelling wizards.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IPeripheralGuiService : INotifyPropertyChanged
    {
        event EventHandler WizardStarted;

        void StartGryphonGD4130Wizard();

        void StartBluetoothPeripheralWizard();

        bool IsWizardStarted { get; }

        void ShowNoPermissionMessageBox(Action closeAction);

        void ShowServiceModeMessageBox(Action closeAction);

        void ShowDeviceInErrorStateMessageBox(Action closeAction);

        void ShowBalanceBlockedMessageBox(Action closeAction);

        /// <summary>
        /// Here closeAction is the first parameter, while the version and device-type message
        /// methods take it last, so callers must mind the differing argument order.
        /// </summary>
        void ShowAnotherActiveDeviceConnectedMessageBox(Action closeAction, string deviceName, PeripheralType peripheralType);

        void ShowDeviceVersionNotSupportedMessageBox(string version, string supportedVersions, Action closeAction);

        void ShowDeviceNotSupportedMessageBox(string deviceTypeName, Action closeAction);

        void ShowAutomaticFeederNotSupportedMessageBox(Action closeAction);

        void ShowRfidReaderNotSupportedForXsrMessageBox(Action closeAction);

        void CancelWizards();
    }
}
