/*
 * Read-only set of permission flags, with property-change notification so that listeners can react
 * when a flag changes. The flags cover zero and initial zero, tare and auto zero tare, adding
 * results, proceeding, home, manual and automatic standby, automatic logout, the door, top, right
 * and left fly-ins, and barcode processing.
 */
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.CommandExecution
{
    public interface ICommandExecutionStrategy : INotifyPropertyChanged
    {
        bool IsZeroAllowed { get; }
        bool IsInitialZeroAllowed { get; }
        bool IsAutoZeroTareAllowed { get; }
        bool IsTareAllowed { get; }
        bool IsAddResultAllowed { get; }
        bool IsProceedItemWorkflowAllowed { get; }
        bool IsAutomaticProceedAllowed { get; }
        bool IsAutomaticAddResultAllowed { get; }
        bool IsHomeAllowed { get; }
        bool IsManualStandbyAllowed { get; }
        bool IsAutomaticStandbyAllowed { get; }
        bool IsAutomaticLogoutAllowed { get; }
        bool IsDoorAllowed { get; } 
        bool IsTopFlyInAllowed { get; }
        bool IsRightFlyInAllowed { get; }
        bool IsLeftFlyInAllowed { get; }
        bool IsBarcodeProcessingAllowed { get; }
    }
}
