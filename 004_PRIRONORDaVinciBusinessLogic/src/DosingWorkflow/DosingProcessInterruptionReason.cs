namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
    /// <summary>
    /// Defines possible dosing process interruption reasons.
    /// </summary>
    public enum DosingProcessInterruptionReason
    {
        /// <summary>
        /// Could not get a valid static charges detection.
        /// </summary>
        StaticDetectionError,

        /// <summary>
        /// Dosing process interrupt because state is not available.
        /// </summary>
        StateNotAvailable,

        /// <summary>
        /// Static charge detection cannot be executed because preconditions (ionizer and fan set to HIGH recently) are not fulfilled (anymore).
        /// </summary>
        StaticDetectionCannotBeExecuted,

        /// <summary>
        /// Static charge detected during dosing process.
        /// </summary>
        StaticChargeDetected,

        /// <summary>
        /// The status of doors are not okay to execute static charge detection.
        /// </summary>
        UnstableEnvironment,

        /// <summary>
        /// The upper contact is open.
        /// </summary>
        UpperContactOpen,

        /// <summary>
        /// The lower contact is open.
        /// </summary>
        LowerContactOpen,

        /// <summary>
        /// Wrong drip tray mounted.
        /// </summary>
        WrongDripTrayMounted,
        ElectrostaticDetectionElectrodeFastLower = LowerContactOpen,
        ElectrostaticDetectionElectrodeFastUpper = UpperContactOpen,
        ElectrostaticDetectionNotSupportedWithSmartSample = WrongDripTrayMounted,
        ElectrostaticDetectionPositive = StaticChargeDetected,
        ElectrostaticDetectionUnknown = StateNotAvailable,
        ElectrostaticDetectionWeightChangeWhileMeasuring = UnstableEnvironment,
        ElectrostaticDetectionError = StaticDetectionCannotBeExecuted,
        Unknown = StaticDetectionError,
    }
}
