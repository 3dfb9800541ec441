/*
 * Activatable service that starts and cancels an EasyScan test, signals its end by event, and
 * handles external-reader RFID tags.
 */
using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings
{
    public interface ISystemSettingsService : IActivatableService
    {
        event EventHandler EasyScanTestFinished;

        bool StartEasyScanTest();

        void CancelEasyScanTest();
        
        void HandleRfidTagConnectedOnExternalReader();
    }
}
