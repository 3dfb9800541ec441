using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    /// <summary>
    /// Defines the possible dosing algorithm.
    /// </summary>
    public enum AlgorithmType
    {
        /// <summary>
        /// Indicates a dosing of a liquid.
        /// </summary>
        Liquid = 0,

        /// <summary>
        /// Indicates a dosing of a powder.
        /// </summary>
        Powder = 1,
        // values read by 004 BusinessLogic
        NirV2 = 2,
        NirV1 = 3
    }

    /// <summary>
    /// Doing module coupling results.
    /// </summary>
    public enum CouplingResult
    {
        /// <summary>
        /// The dosing module has been successfully coupled or decoupled.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The dosing module failed to go up or down.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PinUp")]
        PinUpDownMotorError = 1,
        // values read by 004 BusinessLogic
        Failed = 2,
        Error = 3,
        Successful = Success
    }

    /// <summary>
    /// Defines the possible status of the coupling.
    /// </summary>
    public enum CouplingStatus
    {
        /// <summary>
        /// The dosing module is in an error state, e.g. motor error.
        /// </summary>
        Error = 4,

        /// <summary>
        /// The module is below coupled state.
        /// </summary>
        BelowCoupled = 3,

        /// <summary>
        /// The dosing module is in coupled state.
        /// </summary>
        Coupled = 2,

        /// <summary>
        /// The dosing module is between coupled and decoupled state.
        /// </summary>
        BetweenCoupledAndDecoupled = 1,

        /// <summary>
        /// The dosing module is in decoupled state.
        /// </summary>
        Decoupled = 0,
        // values read by 004 BusinessLogic
        ToDecoupled = 5,
        ToCoupled = 6,
        NotCoupled = Decoupled
    }

    /// <summary>
    /// Describes the different dosing modules.
    /// </summary>
    public enum DosingModuleType
    {
        // The names read by 004 BusinessLogic and 007 Gui for the modules stand beside them, all in
        // the order of their values, so that Mono names each module by its own name (the text keys
        // of the incompatible dosing head message end with it).
        NotAttached = None,
        NONE = None,

        /// <summary>
        /// Unknown dosing module.
        /// </summary>
        None = 0,
        LiquidDosingModule = QLX3,
        QuadraLiquid3Part = QLX3,
        Libs = QLX3,

        /// <summary>
        /// QLX3 dosing module.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "QLX")]
        QLX3 = 1,
        SfdpStandard = QLX3,
        MicroPowder = Q3,
        TransAir = Q3,
        QuadraPowder = Q3,
        Dosieren = Q3,
        VialPusher = Q3,
        SmallDosingModule = Q3,

        /// <summary>
        /// Q3 dosing module.
        /// </summary>
        Q3 = 2,
        NumeroSeven = Q3,
        DosingHead = Q3,
        DM200 = Q3,
        SfdpMyril = Q3,
        // values read by 004 BusinessLogic
        TameModule = 6,
        DosingModule = 8,
        Q3Module = 13,
        MicroLiquid = 16,
        Manual = 17,
        HandlingTool = 19,
        Cha = 22,
        Automatic = 23,
        SimultaneousDosingModule = 25,
        Dispensing = 26,
        SequentialDosingModule = 27,
    }

    /// <summary>
    /// The algorithm depended weighing result of the dosing module.
    /// </summary>
    public enum DosingResult
    {
        /// <summary>
        /// Indicates that an error occurred during the dosing process.
        /// </summary>
        Error = 0,

        /// <summary>
        /// Indicates that the dosing process has been cancelled.
        /// </summary>
        Canceled = 1,

        /// <summary>
        /// Indicates the the target weight of then dosing process has been exceeded.
        /// </summary>
        Overload = 2,

        /// <summary>
        /// Indicates that the target weight of the dosing process has been undershot.
        /// </summary>
        Underload = 3,

        /// <summary>
        /// Indicates that the the powder is too hard to dose.
        /// </summary>
        PowderTooHard = 4,

        /// <summary>
        /// Indicates that the dosing has been finished because the time elapsed.
        /// </summary>
        TimeoutFlowTooLow = 5,

        /// <summary>
        /// Indicates that the dosing process has been finished successfully.
        /// </summary>
        Finished = 6
    }

    /// <summary>
    /// Defines additional device status.
    /// </summary>
    public enum DosingStatus
    {
        /// <summary>
        /// Indicates an error in the motor of the pen.
        /// </summary>
        ErrorPuller = 0,

        /// <summary>
        /// Indicates an error in the spiral of the pen.
        /// </summary>
        ErrorRotation = 1,

        /// <summary>
        /// Indicates an error in the opening motor of the pen.
        /// </summary>
        ErrorOpening = 2,

        /// <summary>
        /// Indicates an error in the microscale of the dosing module.
        /// </summary>
        ErrorDosingStream = 3,

        /// <summary>
        /// Indicates an error in the microscale counter of the dosing module.
        /// </summary>
        ErrorDosingStreamCounter = 4,

        /// <summary>
        /// Indicates no error.
        /// </summary>
        Ok = 5
    }

    #region Enum-like types

    /// <summary>
    /// Returned information about sucessful moving of the pin.
    /// </summary>
    public enum MovePinResult
    {
        /// <summary>
        /// The dosing module has been successfully moved up or down.
        /// </summary>
        Success = 0,

        /// <summary>
        /// The dosing module failed to do the pin move up or down.
        /// </summary>
        MotorError = 1
    }

    /// <summary>
    /// Defines the possible purge results.
    /// </summary>
    public enum PurgeStatus
    {
        /// <summary>
        /// Is being returned when the successfully run procedure has been finished without an interruption.
        /// </summary>
        Finished = 0,

        /// <summary>
        /// Is being returned when the successfully run procedure hasn't been finished and has been interrupted.
        /// </summary>
        Canceled = 1,
        // values read by 004 BusinessLogic
        Timeout = 2,
        Completed = Finished
    }
    #endregion
}
