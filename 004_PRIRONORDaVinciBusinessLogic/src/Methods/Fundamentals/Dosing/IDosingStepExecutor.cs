namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.Base.Process;
    using PRIRONOR.DaVinci.Base.Progress;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

    /// <summary>
    /// Defines the interface of a dosing step executor.
    /// </summary>
    public interface IDosingStepExecutor : IDisposable
    {
        /// <summary>
        /// Registers the delegate the executor calls to collect workflow validation errors. The
        /// handler returns every DosingWorkflowValidationError found, so an empty sequence means no
        /// errors; a later call presumably replaces the earlier handler rather than adding to it.
        /// </summary>
        void SetValidationHandler(ValidationHandler validationHandler);

        /// <summary>
        /// Raised whenever the executor's state changes. The event carries no data, so subscribers
        /// must read the current properties themselves to learn the new state.
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Raised when a dosing head is connected. ConnectionStatusChanged reports the status value
        /// itself, while this event only signals the connection without passing any details.
        /// </summary>
        event EventHandler DosingHeadConnected;

        /// <summary>
        /// To detect if a liquid head is connected an the corresponding pump is missing.
        /// </summary>
        bool IsLiquidHeadConnectedAndPumpMissing { get; }

        /// <summary>
        /// Gets the connection status of the dosing head.
        /// </summary>
        DosingHeadConnectionStatus ConnectionStatus { get; }
        
        /// <summary>
        /// Is raised when <see cref="ConnectionStatus" /> has changed.
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadConnectionStatus>> ConnectionStatusChanged;

        /// <summary>
        /// Gets the substance data of the currently connected dosing head.
        /// </summary>
        DosingHeadSubstanceData CurrentSubstanceData { get; }

        /// <summary>
        /// Is raised when <see cref="CurrentSubstanceData" /> has changed.
        /// </summary>
        event EventHandler<DataEventArgs<DosingHeadSubstanceData>> CurrentSubstanceDataChanged;

        /// <summary>
        /// Gets the type of the dosing head.
        /// </summary>
        DosingHeadType? DosingHeadType { get; }

        /// <summary>
        /// Gets the liquid algorithm parameter data.
        /// </summary>
        LiquidAlgorithmParameterData LiquidAlgorithmParameterData { get; }

        /// <summary>
        /// Gets the dosing head version data.
        /// </summary>
        DosingHeadProductionData DosingHeadProductionData { get; }

        /// <summary>
        /// Gets the service general version.
        /// </summary>
        int ServiceGeneralVersion { get; }

        /// <summary>
        /// Gets the dosing process.
        /// </summary>
        IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> Process { get; }
            
        /// <summary>
        /// Chooses the dosing head of the specified type.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="headId">Identifier of the new head.</param>
        void ChooseDosingHead(DosingHeadType dosingHeadType, Guid headId);

        /// <summary>
        /// Invalidates the chosen dosing head.
        /// </summary>
        void InvalidateChosenDosingHead();

        /// <summary>
        /// Reads the initial dosing head data of the chosen dosing head.
        /// </summary>
        /// <param name="onDosingHeadDataRead">Called when the dosing head data read child process was finished.</param>
        void ReadInitialDosingHeadData(AsyncCallback onDosingHeadDataRead);

        /// <summary>
        /// Reads the dosing head data of the specified dosing head.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="headId">The specified dosing head id.</param>
        /// <param name="onDosingHeadDataRead">Called when the dosing head data read child process was finished.</param>
        void ReadDosingHeadData(
            DosingHeadType dosingHeadType,
            Guid headId,
            AsyncCallback onDosingHeadDataRead);

        /// <summary>
        /// Starts the dosing process
        /// </summary>
        /// <param name="dosingTask">The dosing task.</param>
        /// <param name="setSubstanceName">Sets the substance name of the dosed substance.</param>
        /// <param name="processFinishedCallback">The process finished callback.</param>
        /// <param name="parameter">The parameter for the dosing process.</param>
        void StartDosingProcessAsync(
            IDosingTask dosingTask,
            Action<string> setSubstanceName,
            Action<ProcessOutcome> processFinishedCallback,
            DosingProcessParameter parameter);

        /// <summary>
        /// Cancels the dosing process async.
        /// </summary>
        void CancelDosingProcessAsync();
    }
}
