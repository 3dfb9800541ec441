/*
 * Drives automatic doors as an activatable, disposable service. It reads door settings through the
 * ActiveConfiguration it holds and reacts to registered IDoorAutomationTrigger sources. Door
 * movements are requested through the open, close and pressure equalization calls, and several of
 * these report completion through a bool callback. The AutomatedDoorCommandStarted and
 * AutomatedDoorCommandFinished events announce automated commands.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IDoorAutomationService : IActivatableService, IDisposable
    {
        /// <summary>
        /// Gets the door opening with.
        /// </summary>
        /// <param name="doorSettingsType">The <see cref="AutomaticDoorSettingsType"/>.</param>
        /// <returns>The opening width for the door opening with.</returns>
        int GetOpeningWidth(AutomaticDoorSettingsType doorSettingsType);

        /// <summary>
        /// Suspending needs a settings type, but ResumeDoorAutomation takes none.
        /// </summary>
        void SuspendDoorAutomation(AutomaticDoorSettingsType doorSettingsType);

        void ResumeDoorAutomation();

        /// <summary>
        /// Triggers are added and removed as instances, so the same object must be passed to
        /// RemoveTrigger that was passed to AddTrigger.
        /// </summary>
        void AddTrigger(IDoorAutomationTrigger trigger);
        void RemoveTrigger(IDoorAutomationTrigger trigger);

        IReadOnlyDoorAutomationConfiguration ActiveConfiguration { get; set; }

        bool IsAnyAutoDoorConfigured { get; }

        void CloseAutoDoors(Action<bool> onAutoDoorsClosed);
        void CloseAutoDoorsImmediately(Action<bool> onAutoDoorsClosed);
        void CancelClosingOfAutoDoors();
        void OpenAutoDoors();

        /// <summary>
        /// RevertDoorMovementsForPressureEqualization below is the reverse of this call. The
        /// leaveOpenDoorsOpen flag belongs only to the forward move.
        /// </summary>
        void MoveDoorsForPressureEqualization(bool leaveOpenDoorsOpen);
        void RevertDoorMovementsForPressureEqualization();

        void OpenDoorsWithAutoDoorEnabledAndMoveDoorsForPressureEqualization();
        void OpenDoorsWithAutoDoorEnabledAndRevertMovementsForPressureEqualization();

        void OpenAllLinearAutoDoors(AsyncCallback<bool> onAutoDoorsOpen);
        void CloseAllLinearDoorsIfAnyAutoDoor();
        /// <summary>
        /// Same request as the overload above, plus an AsyncCallback&lt;bool&gt; for the outcome.
        /// </summary>
        void CloseAllLinearDoorsIfAnyAutoDoor(AsyncCallback<bool> onAutoDoorsClosed);

        event EventHandler<AutomatedDoorCommandFinishedEventArgs> AutomatedDoorCommandFinished;
        event EventHandler<AutomatedDoorCommandStartedEventArgs> AutomatedDoorCommandStarted;
    }
}
