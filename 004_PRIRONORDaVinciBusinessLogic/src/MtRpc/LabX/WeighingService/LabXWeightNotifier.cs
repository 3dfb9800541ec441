/*
 * Pushes weighing-service events to the LabX client through an ILabXWeighingServiceCallbackProxy
 * by routing every call through InvokeWithLog, which it inherits from LabXNotifier. Each Send
 * method passes a label string, a second argument and a lambda that calls exactly one proxy
 * callback. That lambda captures the payload and hands it on without changing it. The class keeps
 * no state of its own, so any proxy lookup, delivery and error handling come from the base class.
 */
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    /// <summary>
    /// Satisfies ILabXWeightNotifier, so callers can depend on the interface instead of this
    /// proxy-bound implementation.
    /// </summary>
    internal class LabXWeightNotifier : LabXNotifier<ILabXWeighingServiceCallbackProxy>, ILabXWeightNotifier
    {
        /// <summary>
        /// Sends no payload. This is the only method that passes a delegate as the second argument,
        /// and that delegate returns string.Empty; every other method passes null.
        /// </summary>
        public void SendTestFinishedNotification()
        {
            InvokeWithLog(
                "SendTestFinishedNotification",
                () => string.Empty,
                proxy => proxy.OnTestFinished());
        }

        /// <summary>
        /// Carries no payload; the callback only tells the client that adjustment test weights are
        /// requested.
        /// </summary>
        public void SendGetTestWeightsForAdjustmentNotification()
        {
            InvokeWithLog(
                "SendGetTestWeightsForAdjustmentNotification",
                null,
                proxy => proxy.OnGetTestWeightsForAdjustment());
        }

        public void SendAdjustmentFinishedNotification()
        {
            InvokeWithLog(
                "SendAdjustmentFinishedNotification",
                null,
                proxy => proxy.OnAdjustmentFinished());
        }

        /// <summary>
        /// The interval data notification is forwarded as received, inside the lambda passed to
        /// InvokeWithLog.
        /// </summary>
        public void SendIntervalDataNotification(IntervalDataNotification notification)
        {
            InvokeWithLog("SendIntervalDataNotification", null, proxy => proxy.OnIntervalData(notification));
        }

        /// <summary>
        /// The label passed is SendGetWeightMeasurementNotification, which follows the proxy
        /// callback name rather than this method's name.
        /// </summary>
        public void SendGetWeightNotification(GetWeightMeasurementAnswer answer)
        {
            InvokeWithLog(
                "SendGetWeightMeasurementNotification",
                null,
                proxy => proxy.OnGetWeightMeasurement(answer));
        }

        /// <summary>
        /// Forwards the detect-weight answer to OnDetectWeight.
        /// </summary>
        public void SendDetectWeightNotification(DetectWeightAnswer answer)
        {
            InvokeWithLog(
                "SendDetectWeightNotification",
                null,
                proxy => proxy.OnDetectWeight(answer));
        }

        /// <summary>
        /// Forwards the zero answer to OnDoZero under the label SendDoZeroNotification.
        /// </summary>
        public void SendZeroNotification(DoZeroAnswer answer)
        {
            InvokeWithLog(
                "SendDoZeroNotification",
                null,
                proxy => proxy.OnDoZero(answer));
        }

        /// <summary>
        /// Forwards the tare answer to OnDoTare.
        /// </summary>
        public void SendTareNotification(DoTareAnswer answer)
        {
            InvokeWithLog(
                "SendDoZeroNotification",
                null,
                proxy => proxy.OnDoTare(answer));
        }

        /// <summary>
        /// Forwards the test notification to OnPerformTest.
        /// </summary>
        public void SendPerformTestNotification(OnPerformTestNotification notification)
        {
            InvokeWithLog(
                "SendPerformTestNotification",
                null,
                proxy => proxy.OnPerformTest(notification));
        }

        /// <summary>
        /// Forwards the adjustment notification to OnPerformAdjustment.
        /// </summary>
        public void SendPerformAdjustmentNotification(OnPerformAdjustmentNotification notification)
        {
            InvokeWithLog(
                "SendPerformAdjustmentnNotification",
                null,
                proxy => proxy.OnPerformAdjustment(notification));
        }

        /// <summary>
        /// Forwards the created test result notification to OnTestResultCreated.
        /// </summary>
        public void SendTestResultCreatedNotification(OnTestResultCreatedNotification notification)
        {
            InvokeWithLog(
                "SendTestResultCreatedNotification",
                null,
                proxy => proxy.OnTestResultCreated(notification));
        }

        /// <summary>
        /// Forwards the request for test weights to OnGetTestWeightsForTest.
        /// </summary>
        public void SendGetTestWeightsForTestNotification(OnGetTestWeightsForTestNotification notification)
        {
            InvokeWithLog(
                "SendGetTestWeightsForTestNotification",
                null,
                proxy => proxy.OnGetTestWeightsForTest(notification));
        }

        /// <summary>
        /// The payload goes to OnGetTestWeightDetails, while the label passed is
        /// SendGetAdjustmentWeightDetailsNotification.
        /// </summary>
        public void SendGetTestWeightDetailsNotification(OnGetTestWeightDetailsNotification notification)
        {
            InvokeWithLog(
                "SendGetAdjustmentWeightDetailsNotification",
                null,
                proxy => proxy.OnGetTestWeightDetails(notification));
        }

        /// <summary>
        /// Forwards the created adjustment result notification to OnAdjustmentResultCreated.
        /// </summary>
        public void SendAdjustmentResultCreatedNotification(OnAdjustmentResultCreatedNotification notification)
        {
            InvokeWithLog(
                "SendAdjustmentResultCreatedNotification",
                null,
                proxy => proxy.OnAdjustmentResultCreated(notification));
        }

        /// <summary>
        /// Uses a block-bodied lambda, which has the same effect as the expression lambdas in the
        /// other methods.
        /// </summary>
        public void SendGetFilteredDynamicWeightNotification(GetFilteredDynamicWeightNotification notification)
        {
            InvokeWithLog(
                "SendGetFilteredDynamicWeightNotification",
                null,
                proxy => { proxy.OnGetFilteredDynamicWeight(notification); });
        }

        /// <summary>
        /// Forwards the timed dynamic weight notification to OnGetTimedDynamicWeight through a
        /// block lambda.
        /// </summary>
        public void SendGetTimedDynamicWeightNotification(GetTimedDynamicWeightNotification notification)
        {
            InvokeWithLog(
                "SendGetTimedDynamicWeightNotification",
                null,
                proxy => { proxy.OnGetTimedDynamicWeight(notification); });
        }

        /// <summary>
        /// The parameter is a StartIntervalWeighingAnswer even though it is named notification; it
        /// is passed to OnStartIntervalWeighing.
        /// </summary>
        public void SendStartIntervalWeighingNotification(StartIntervalWeighingAnswer notification)
        {
            InvokeWithLog(
                "SendStartIntervalWeighingNotification",
                null,
                proxy => proxy.OnStartIntervalWeighing(notification));
        }

        /// <summary>
        /// Reports interval weighing state changes through OnIntervalWeighingStateChanged, using a
        /// label named after that callback.
        /// </summary>
        public void SendIntervalWeighingNotification(IntervalWeighingNotification notification)
        {
            InvokeWithLog(
                "SendIntervalWeighingStateChangedNotification",
                null,
                proxy => proxy.OnIntervalWeighingStateChanged(notification));
        }
    }
}
