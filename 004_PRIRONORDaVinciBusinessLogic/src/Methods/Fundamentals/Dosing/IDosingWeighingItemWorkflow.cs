namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DosingWorkflow = PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Events;
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
    using DosingHead = PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;

    /// <summary>
    /// Interface to be implemented by a dosing weighing item workflow
    /// </summary>
    public interface IDosingWeighingItemWorkflow :
        IWeighingItemWorkflow,
        IWorkflowState,
        IDosingHeadInformationProvider,
        IDosingWorkflowPreconditionStateProvider
    {
        /// <summary>
        /// Is raised when a dosing head was connected.
        /// </summary>
        event System.EventHandler DosingHeadConnected;

        /// <summary>
        /// Gets the type of the dosing head.
        /// </summary>
        DosingHead.DosingHeadType? DosingHeadType { get; }

        /// <summary>
        /// Gets the name of the current substance.
        /// </summary>
        string CurrentSubstanceName { get; }

        /// <summary>
        /// Gets the result of the last read of a dosing head's data.
        /// </summary>
        ReadDosingHeadDataResult ReadDosingHeadDataResult { get; }

        /// <summary>
        /// Chooses the dosing head of the specified type.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="headId">The the dosing head id.</param>
        void ChooseDosingHead(DosingHead.DosingHeadType dosingHeadType, Guid headId);
        
        /// <summary>
        /// Reads the dosing head data of the specified dosing head.
        /// </summary>
        /// <param name="dosingHeadType">The specified dosing head type.</param>
        /// <param name="headId">The dosing head id.</param>
        /// <param name="isNewHeadInserted">Indicates whether or not the method is called by a connected or removed head.</param>
        void ReadDosingHeadData(DosingHead.DosingHeadType dosingHeadType, Guid headId, bool isNewHeadInserted);

        /// <summary>
        /// Invalidates the chosen dosing head.
        /// </summary>
        void InvalidateChosenDosingHead();

        /// <summary>
        /// Gets the environment awareness interface.
        /// </summary>
        IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler DosingProcessStateProvider { get; }
    }
}
