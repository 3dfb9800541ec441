using System;
using System.Diagnostics.CodeAnalysis;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines an interface used from UI layer to control sample changer adjustment application.
    /// </summary>
    public interface ISampleChangerAdjustmentApplicationFacade : ISampleChangerAdjustmentBase
    {
        /// <summary>
        /// The position adjustment is requested to be started
        /// </summary>
        event EventHandler<PositionAdjustmentStartRequestedEventArgs> PositionAdjustmentStartRequested;

        /// <summary>
        /// A check should be done, whether the preconditions are ok to continue.
        /// </summary>
        event EventHandler CheckPreconditions;

        /// <summary>
        /// Notifies that adjustment of sample changer is finished.
        /// </summary>
        event EventHandler<EventArgs> OnFinishAdjustment;

        /// <summary>
        /// Notifies that the sample changer adjustment has finished.
        /// </summary>
        event EventHandler AdjustmentFinished;

        /// <summary>
        /// Notifies that a position adjustment start has been requested
        /// </summary>
        /// <param name="initiator">The source of the request</param>
        /// <param name="isStartedCallback">Invoked with true if the adjustment has been started</param>
        void NotifyPositionAdjustmentStartRequest(SampleChangerAdjustmentInitiator initiator, Action<bool> isStartedCallback);

        /// <summary>
        /// Returns whether a dosing head is connected
        /// </summary>
        /// <returns>True if a head is connected</returns>
        bool IsDosingHeadConnected();

        /// <summary>
        /// Initializes the sample changer adjustment
        /// </summary>
        /// <param name="onStartFinished">Callback invoked when the startup finishes (may also return with an error)</param>
        void StartAdjustment(AsyncCallback onStartFinished);

        /// <summary>
        /// Replies the clients preconditin request
        /// </summary>
        void ConfirmPreconditions();

        /// <summary>
        /// Terminates the sample changer adjustment
        /// </summary>
        /// <param name="finishOperation">Indicates if operation try to finish.</param>
        /// <param name="onFinished">Invoked when the termination finishes (may also return with an error)</param>
        void FinishAdjustment(bool finishOperation, AsyncCallback onFinished);

        /// <summary>
        /// Creates a dosing lift configuration service
        /// </summary>
        /// <returns>The dosing lift configuration service</returns>
        IDosingLiftConfigurationService CreateDosingLiftConfigurationService();

        /// <summary>
        /// Gets the current sampleChanger adjustment distance between two positions
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property as it retrieves a value from the device.")]
        int GetAdjustmentDistance();
    }
}
