namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Result state of a dosing.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum DosingResultState : ushort {
        Success = 0,
        SuccessWithForceableWarnings = 1,
        Cancel = 2,
        StaticDetectionCancel = 3,
        TagError = 4,
        HeadError = 5,
        ErrorDosingDoorBlocked = 6,
        ErrorDosingDoorOverload = 7,
        ErrorNoVessel = 8,
        ErrorVesselNotDetected = 9,
        ErrorTareNegativeGrossWeight = 10,
        ErrorTareUnderload = 11,
        ErrorTareOverLoad = 12,
        ErrorTareAborted = 13,
        ErrorTargetWeightExceedCapacity = 14,
        ErrorPowderDispenserHardPowder = 15,
        ErrorCannotReachTargetWeight = 16,
        ErrorOtherDosed = 17,
        ErrorWeighingNotStable = 18,
        ErrorWeighingOverload = 19,
        ErrorWeighingUnderload = 20,
        ErrorWeighingAlibiBusy = 21,
        ErrorWeighingAlibiError = 22,
        ErrorNoValidWeighingResult = 23,
        ErrorTunnellingPumpError = 24,
        ErrorTaskPersisting = 25,
    }
}
