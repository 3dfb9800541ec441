namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
    using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;

    /// <summary>
    /// Interface to execute the response for the detected static charge on a dosing process
    /// </summary>
    public interface IDosingProcessStateProviderWithStaticChargeDetectedResponseHandler : 
        IDosingProcessStateProvider
    {
        /// <summary>
        /// Continues the dosing process with the detected static charge.
        /// </summary>
        void ContinueDosingProcessWithDetectedStaticCharge();

        /// <summary>
        /// Cancels the dosing process after static charge was detected.
        /// </summary>
        void CancelDosingProcessAfterStaticChargeDetected();
    }
}
