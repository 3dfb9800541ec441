namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
    /// <summary>
    /// Different steps of dosing process.
    /// </summary>
    public enum DosingProcessStep
    {
        // The names read by 007 Gui for the steps stand beside them, all in the order of their
        // values, so that Mono names each step by its own name in the log.
        NotRunning = NotAvailable,

        /// <summary>
        /// Workflow is not yet initialized, dosing requests are rejected.
        /// </summary>
        NotAvailable = 0,

        /// <summary>
        /// Workflow is initializing, dosing requests are accepted.
        /// </summary>
        Initializing = 1,

        /// <summary>
        /// Preparing pressure for liquid dosing.
        /// </summary>
        BuildingPressure = 2,

        /// <summary>
        /// Preparing the balance for fast-weighing.
        /// </summary>
        Preparing = 3,

        /// <summary>
        /// Detecting static charges.
        /// </summary>
        DetectingStaticCharge = 4,

        /// <summary>
        /// Waiting for handling of detected static charges in FMH balance.
        /// </summary>
        WaitingForStaticChargeDetectedHandling = 5,

        /// <summary>
        /// Taring before weighing, or setting zero if tare is below threshold to avoid tare drift.
        /// </summary>
        Taring = 6,

        /// <summary>
        /// Moving the dosing lift to the configured dosing position.
        /// </summary>
        MovingLiftToDosingPosition = 7,
        PositionReaching = MovingLiftToDosingPosition,

        /// <summary>
        /// Taping the dosing head after weighing.
        /// </summary>
        Taping = 8,

        /// <summary>
        /// Dosing the sample until target weight is reached.
        /// </summary>
        Dosing = 9,

        /// <summary>
        /// Waiting for stable weight of the dosed sample and capturing the weight.
        /// </summary>
        CapturingWeight = 10,

        /// <summary>
        /// Storing the weight in dosing history table.
        /// </summary>
        PersistingResult = 11,

        /// <summary>
        /// Determines the completion of the dosing workflow. As a result, doors are opened or dosing head is tapped.
        /// </summary>
        Completing = 12,

        /// <summary>
        /// Opening auto-doors.
        /// </summary>
        OpeningAutoDoors = 13,

        /// <summary>
        /// Dosing aborted from LabX.
        /// </summary>
        Aborting = 14,
        ActionCanceled = Aborting,
        DosingFinished = Finished,

        /// <summary>
        /// Dosing of one sample completed.
        /// </summary>
        Finished = 15,
        RemovingCartridge = Finished,
        ActionCanceledResultNotRelevantForProtocol = 17,
        CompleteDosingProcessWithContactlessEmptying = 19,
        CompleteDosingProcessWithContactlessEmptyingWithDynamicEvaluation = 20,
        CompleteDosingProcessWithoutValuesLowToleranceRecognition = 21,
        CompleteDosingProcessWithPrintLabelProtocol = 22,
        CompleteDosingProcessWithPrintLabelProtocolWithDynamicEvaluation = 23,
        CompleteDosingProcessWithProtocol = 24,
        CompleteDosingProcessWithProtocolAndEmptyingAndLowToleranceRecognition = 25,
        CompleteDosingProcessWithProtocolWithDynamicEvaluation = 26,
        CreateProtocol = 27,
        DosingLayerCycle = 29,
        EnforceMetrologicalTolerance = 30,
        Handling = 31,
        InitTolerances = 32,
        Interruption = 33,
        MoveToHomeFailed = 34,
        PositionRetracting = 37,
        PreparationMessage = 38,
        RemoveSample = 39,
        Sieving = 41,
        StaticChargeDetection = 42,
        TareHandling = 43,
        ValveCleaning = 44,
        WaitForMetrologicalTolerance = 45,
        Waiting = 46,
    }
}
