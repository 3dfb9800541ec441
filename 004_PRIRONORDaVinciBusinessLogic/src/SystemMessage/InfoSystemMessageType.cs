namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// Member order defines the underlying numbers, so insert new values only at the end if the
    /// numbers are stored.
    /// </summary>
    public enum InfoSystemMessageType
    {
        OutOfLevel,
        DateNotSetOrLost,
        WeighingBridgeError,
        LevelingSensorError,
        AutomaticDoorNotWorking,
        WeighingDisplayNotWorking,
        SmartSensNotWorking,
        DosingLiftNotWorking,
        ServiceReminder,
        BalanceResetFailed,
        PairingError,
        HighMemoryUsage,
        CriticalMemoryUsage,
        HighSystemStorageUsage,
        CriticalSystemStorageUsage,
        AlibiMemoryAlmostFull,
        AlibiMemoryFull,
        AlibiMemoryNotWorking,
        GwpModeHasError,
        LicenseAgreementMissing,
        AutomaticDoorErrorRadial,
        AutomaticDoorErrorLeftInner,
        AutomaticDoorErrorLeftOuter,
        AutomaticDoorErrorRightInner,
        AutomaticDoorErrorRightOuter,
        AutomaticDoorErrorFlap,
        AutomaticDoorErrorTop,
        AutomaticInternalIonizerNotWorking,
        DosingLiftMovingDueToBlocking,
        DosingModuleCouplingError,
        PumpNoPressureIncreaseError,
        PumpOverpressureError,
        PumpNoPressureDecreaseWithOpenValveError,
        NoPumpAttached,
        DosingProcessFailed,
        MoveDosingHeadToHomeFailed,
        SampleChangerInitializeError,
        SampleChangerTooStrongResistanceError,
        SampleChangerMissingError,
        DosingModuleGeneralError,
        PumpHardwareError,
        StaticDetectionNotWorking,
        McpInitializationError,
        McpTempOrOverCurrentError,
        McpConnectionError,
        RfidReaderConnectionError,
        UnknownSubDeviceDetected,

        /// <summary>
        /// Name under which 007's GUI (BalanceInfoViewModel) reads LicenseAgreementMissing.
        /// </summary>
        EulaNotAgreed = LicenseAgreementMissing
    }
}
