using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Weight and quality messages pushed to LabX. The basic weight, zero and tare methods take
    /// Answer contracts, so they deliver results for earlier requests. Tests are reported as
    /// perform, then result created, then a data-less finished message. Test weights and their
    /// details are sent separately. Adjustment results may be reported more than once, so
    /// SendAdjustmentFinishedNotification must follow the last result as the single end marker.
    /// Dynamic weight comes in a filtered form and a timed form. Interval weighing starts with an
    /// answer, then streams weighing and interval timing data as separate notifications.
    /// </summary>
    public interface ILabXWeightNotifier
    {
        /// <summary>
        /// Sends the get weight answer notification.
        /// </summary>
        /// <param name="answer">The get weight measurement answer.</param>
        void SendGetWeightNotification(GetWeightMeasurementAnswer answer);

        /// <summary>
        /// Sends the detect weight answer notification.
        /// </summary>
        /// <param name="answer">The detect weight answer.</param>
        void SendDetectWeightNotification(DetectWeightAnswer answer);

        /// <summary>
        /// Sends the do zero answer notification.
        /// </summary>
        /// <param name="answer">The do zero answer.</param>
        void SendZeroNotification(DoZeroAnswer answer);

        /// <summary>
        /// Sends the do tare answer notification.
        /// </summary>
        /// <param name="answer">The do tare answer.</param>
        void SendTareNotification(DoTareAnswer answer);

        /// <summary>
        /// Sends the perform test notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendPerformTestNotification(OnPerformTestNotification notification);

        /// <summary>
        /// Sends the on performadjustment notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendPerformAdjustmentNotification(OnPerformAdjustmentNotification notification);

        /// <summary>
        /// Sends the test result created notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendTestResultCreatedNotification(OnTestResultCreatedNotification notification);

        /// <summary>
        /// Sends the test finished notification.
        /// </summary>
        void SendTestFinishedNotification();

        /// <summary>
        /// Sends the get test weights for test notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendGetTestWeightsForTestNotification(OnGetTestWeightsForTestNotification notification);

        /// <summary>
        /// Sends the get get test weights details notification.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendGetTestWeightDetailsNotification(OnGetTestWeightDetailsNotification notification);

        /// <summary>
        /// Informs the server to get adjustment history for a specific Test.
        /// </summary>
        void SendGetTestWeightsForAdjustmentNotification();

        /// <summary>
        /// Notifies that the adjustment was done
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendAdjustmentResultCreatedNotification(OnAdjustmentResultCreatedNotification notification);

        /// <summary>
        /// Invoked from server when adjustment was finished.
        /// Needed, because AdjustmentResultCreatedNotification was sent multiple times and LabX had troubles parsing them.
        /// </summary>
        void SendAdjustmentFinishedNotification();

        /// <summary>
        /// Sends the filtered dynamic weight.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendGetFilteredDynamicWeightNotification(GetFilteredDynamicWeightNotification notification);

        /// <summary>
        /// Sends the timed dynamic weight.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendGetTimedDynamicWeightNotification(GetTimedDynamicWeightNotification notification);

        /// <summary>
        /// Sends the start interval weighting answer.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendStartIntervalWeighingNotification(StartIntervalWeighingAnswer notification);

        /// <summary>
        /// Sends the interval weighting data.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendIntervalWeighingNotification(IntervalWeighingNotification notification);

        /// <summary>
        /// Sends the interval timing data.
        /// </summary>
        /// <param name="notification">The notification data.</param>
        void SendIntervalDataNotification(IntervalDataNotification notification);
    }
}
