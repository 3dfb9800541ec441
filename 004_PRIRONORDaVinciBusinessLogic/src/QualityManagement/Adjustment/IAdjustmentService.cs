using System;
using System.Collections.Generic;
using System.ComponentModel;

using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.Database.Interfaces;

using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment.Procedure;
using PRIRONOR.DaVinci.BusinessLogic.SystemCheck;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Loadcell;

using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Describes the service providing access to services providing access to adjustment.
    /// </summary>
    public interface IAdjustmentService : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Sets the service's initial state. Activates the <see cref="IAdjustmentTriggerHandler"/>. Resets the <see cref="AdjustmentStartConditionService"/>.
        /// Attaches the <see cref="IAdjustmentBusinessEventInterface" /> if settings and prerequisites are given.
        /// </summary>
        void Activate();

        /// <summary>
        /// Stops the service's activities. Deactivates the <see cref="IAdjustmentTriggerHandler"/>.
        /// Detaches the <see cref="IAdjustmentBusinessEventInterface" />.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Sets the user mode to execute user adjustment.
        /// </summary>
        void SetUserAdjustmentMode();

        /// <summary>
        /// Sets the service mode to execute service adjustment.
        /// </summary>
        void SetServiceAdjustmentMode();

        /// <summary>
        /// Stops the active adjustment with the given <see paramref="action"/>.
        /// </summary>
        /// <param name="action">The action to stop.</param>
        void Stop(AdjustmentStopAction action);

        /// <summary>
        /// Starts adjustment with the given <see paramref="trigger"/>. Tries to attach the PRIRONOR-RPC business event listener.
        /// Then starts the procudure and delegates further control.
        /// </summary>
        /// <param name="adjustmentConfiguration">Set to <c>null</c> to use the current settings; otherwise use the passed configuration.</param>
        /// <param name="trigger">The trigger.</param>
        /// <param name="enforceAdjustment">if set to <c>true</c>, enforces the adjustment.</param>
        /// <param name="suppressUserInteractions">Suppresses user interactions if specified.</param>
        /// <returns>Returns true if start has been accepted; False otherwise.</returns>
        bool Start(BaseAdjustmentConfiguration adjustmentConfiguration, AdjustmentTrigger trigger, bool enforceAdjustment, SuppressUserInteractions suppressUserInteractions);

        /// <summary>Reloads the adjustment configuration.</summary>
        /// <returns>The adjustment configuration.</returns>
        BaseAdjustmentConfiguration Reload();

        /// <summary>Gets the adjustment configuration.</summary>
        /// <value>The adjustment configuration.</value>
        BaseAdjustmentConfiguration AdjustmentConfiguration { get; set; }

        /// <summary>
        /// Gets the Adjustment which is being processed currently.
        /// </summary>
        /// <value>The Adjustment in execution.</value>
        BaseAdjustment AdjustmentInExecution { get; }

        /// <summary>
        /// Gets the balance adjustment state machine state.
        /// </summary>
        AdjustmentStateMachineState AdjustmentStateMachineState { get; }

        /// <summary>
        /// Determines whether an adjustment execution is in progress.
        /// </summary>
        /// <value><c>true</c> if this instance is executing; otherwise, <c>false</c>.</value>
        bool IsExecuting { get; }

        /// <summary>
        /// Determines whether external adjustment can be executed or not.
        /// Returns <c>true</c> when an adjustment execution can be executed; <c>false</c> otherwise.
        /// </summary>
        /// <value><c>true</c> if this instance can execute adjustment; otherwise, <c>false</c>.</value>
        bool CanExecuteExternalAdjustment { get; }

        /// <summary>
        /// Called when an event occurs that postpones the adjustment.
        /// Typically caused by instability, temperature issues and unexpected weight values.
        /// </summary>
        event EventHandler<AdjustmentPendingEventArgs> AdjustmentPending;

        /// <summary>Postpones the adjustment.</summary>
        void PostponeAdjustment();

        /// <summary>Filters adjustments using the given configuration.</summary>
        /// <param name="configuration">The configuration for the filter operation.</param>
        /// <returns>A sequence of adjustment data.</returns>
        IEnumerable<AdjustmentData> FilterHistory(DataFilterConfiguration configuration);

        /// <summary>
        /// Gets all user ids of the users of all adjustment data items.
        /// </summary>
        IEnumerable<string> HistoryUserIds { get; }

        /// <summary>
        /// Filters the newest adjustments until count is reached by the <see paramref="types"/>.
        /// </summary>
        /// <param name="types">The types to use.</param>
        /// <param name="count">The maximum element count.</param>
        /// <returns>The newest adjustments until count is reached.</returns>
        IEnumerable<AdjustmentData> FilterNewestPassedAdjustmentsByType(IEnumerable<AdjustmentType> types, int count);

        /// <summary>
        /// Filters the newest adjustments until count is reached by the <see paramref="outcomes"/> and the <see paramref="types"/>.
        /// </summary>
        /// <param name="outcomes">The outcomes to use.</param>
        /// <param name="types">The types to use.</param>
        /// <param name="count">The maximum element count.</param>
        /// <returns>The newest adjustments until count is reached.</returns>
        IEnumerable<AdjustmentData> FilterNewestByOutcomeAndType(IEnumerable<AdjustmentOutcome> outcomes, IEnumerable<AdjustmentType> types, int count);

        /// <summary>
        /// Gets the adjustment result data of the last execution.
        /// </summary>
        AdjustmentData LatestNotCanceledUserAdjustmentResultData { get; }

        /// <summary>
        /// Gets a snapshot of the structural settings of the adjustment.
        /// </summary>
        IAdjustmentDefinitionAccessor RetrieveAdjustmentDefinition();

        /// <summary>
        /// Creates an empty adjustment configuration of the given type.
        /// </summary>
        /// <param name="typeOfConfiguration">Type of the configuration.</param>
        /// <returns>An empty adjustment configuration.</returns>
        BaseAdjustmentConfiguration CreateEmptyAdjustmentConfiguration(AdjustmentType typeOfConfiguration);

        /// <summary>
        /// Creates the adjustment configuration from current settings of the given type.
        /// </summary>
        /// <param name="typeOfConfiguration">Type of the configuration.</param>
        /// <returns>An adjustment configuration.</returns>
        BaseAdjustmentConfiguration CreateAdjustmentConfigurationFromSettings(AdjustmentType typeOfConfiguration);

        /// <summary>
        /// Creates a service adjustment configuration for the given arguments.
        /// </summary>
        /// <param name="method">The method for the adjustment.</param>
        /// <param name="nominalLoad">The nominal load for the adjustment.</param>
        /// <param name="lft">if set to <c>true</c> [use linearity and forces test].</param>
        /// <param name="lars">if set to <c>true</c> [use linear adjustment with reference system].</param>
        /// <param name="canStartAsInternalAdjustment">if set to <c>true</c> the service adjustment execution can auto start as a native internal adjustment at a full load (standby).</param>
        /// <param name="resultCallback">The callback invoked once the native adjustment has finished.</param>
        /// <returns>The service adjustment configuration.</returns>
        ServiceAdjustmentConfiguration CreateServiceAdjustmentConfiguration(AdjustmentMethod method, WeightValue nominalLoad, bool lft, bool lars, bool canStartAsInternalAdjustment, Action<PRIRONOR.DaVinci.Devices.Loadcell.Generated.AdjustmentResult> resultCallback);

        /// <summary>
        /// Determines, if the adjustment can start after temperature change
        /// </summary>
        /// <param name="startAfterTemperatureChange"> determines, if the adjustment should start in case of a temperature change.</param>
        /// <returns> true, if the adjustment should start after a temperature change. <c>false</c>, otherwise. </returns>
        bool IsStartAfterTemperatureChangeValid(bool startAfterTemperatureChange);
    }
}
