using PRIRONOR.DaVinci.Base.Threading;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines an interface to control sample changer adjustment within HomeTab.
    /// </summary>
    public interface ISampleChangerAdjustmentService : ISampleChangerAdjustmentBase
    {
        /// <summary>
        /// Starts sample changer adjustment.
        /// </summary>
        /// <param name="onAdjustmentStartFinished">Invoked after process start of sample changer adjustment is finished.</param>
        void StartSampleChangerAdjustment(AsyncCallback onAdjustmentStartFinished);

        /// <summary>
        /// Terminates sample changer adjustment.
        /// </summary>
        /// <param name="onTerminateFinished">Invoked after termination of sample changer adjustment is finished.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void TerminateSampleChangerAdjustment(AsyncCallback<TerminateSampleChangerAdjustmentAbortReason?> onTerminateFinished);

        /// <summary>
        /// Gets the current sampleChanger adjustment distance between two positions
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property as it retrieves a value from the device.")]
        int GetAdjustmentDistance();
    }
}
