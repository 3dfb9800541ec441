/*
 * Disposable service that is given an inactivity period in minutes and reports whether it is
 * active.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.GuiService
{
    public interface ILabXUserInactivityService : IDisposable
    {
        void SetUserInactivityDetectionTime(int userInactivityPeriodInMinutes);
        bool IsActive { get; }
    }
}
