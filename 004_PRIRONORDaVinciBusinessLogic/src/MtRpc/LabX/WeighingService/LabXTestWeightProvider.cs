/*
 * Supplies test weights to quality management by asking LabX through the weight notifier and
 * handing the replies to stored callbacks. Each request method stores its callback and sends a
 * notification; the answer arrives later through SetTestWeightsForTest or SetTestWeightDetails,
 * which call that stored callback once and clear it. At most one summary request and one detail
 * request are pending at a time: a new request first answers the pending one with an empty list or
 * null. CancelAll and Dispose drop both pending callbacks without calling them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService
{
    public class LabXTestWeightProvider : ITestWeightProvider, IDisposable
    {
        #region Constructor & Destructor
        
        public LabXTestWeightProvider(ILabXWeightNotifier weightNotifier)
        {
            _weightNotifier = ParameterHelper.ThrowIfNull(weightNotifier, "weightNotifier");
        }
        #endregion

        #region Private Fields

        private readonly ILabXWeightNotifier _weightNotifier;
        /// <summary>
        /// Shared by both summary requests, so an adjustment request and a test step request cannot
        /// be pending together.
        /// </summary>
        private TestWeightSummaryResultCallback _summaryResultCallback;
        private Action<ITestWeight> _testWeightResultCallback;
        #endregion

        #region Public Methods

        public void GetAvailableTestWeightsForExternalAdjustmentsAsync(TestWeightSummaryResultCallback resultCallback)
        {
            if (_summaryResultCallback != null)
            {
                Log.Error("LabXTestWeightProvider.GetAvailableTestWeightsForExternalAdjustmentsAsync: Another request is pending");
                // The pending caller receives an empty list before its callback is replaced.
                _summaryResultCallback(new List<TestWeightSummary>());
            }
            _summaryResultCallback = resultCallback;
            _weightNotifier.SendGetTestWeightsForAdjustmentNotification();
        }

        public void GetAvailableTestWeightsForRoutineTestStepAsync(WeightTestStep weightTestStep, TestWeightSummaryResultCallback resultCallback)
        {
            if (_summaryResultCallback != null)
            {
                Log.Error("LabXTestWeightProvider.GetAvailableTestWeightsForRoutineTestStepAsync: Another request is pending");
                _summaryResultCallback(new List<TestWeightSummary>());
            }
            _summaryResultCallback = resultCallback;
            OnGetTestWeightsForTestNotification notification;
            // ServiceLock.Instance is held while the test's steps are read, the same lock the
            // routine test service uses.
            using (new LockScope(ServiceLock.Instance))
            {
                // TestPointNumber counts only weight-number steps; with steps weight A, another
                // step, weight B, a request for B sends 1.
                notification = new OnGetTestWeightsForTestNotification
                    {
                        TestId = weightTestStep.RoutineTest.ExternalId.ToRpcGuid(true),
                        TestPointNumber = weightTestStep.RoutineTest.TestSteps.Where(s => s.StepType == RoutineTestStepType.WeightNumber).IndexOf(step => step.StepId == weightTestStep.StepId)
                    };
            }
            _weightNotifier.SendGetTestWeightsForTestNotification(notification);
        }

        public void GetTestWeightAsync(Guid externalId, Action<ITestWeight> resultCallback)
        {
            // The pending caller is answered with null before its callback is replaced.
            if (_testWeightResultCallback != null)
            {
                Log.Error("LabXTestWeightProvider.GetTestWeightAsync: Another request is pending");
                _testWeightResultCallback(null);
            }
            _testWeightResultCallback = resultCallback;
            // An empty id is answered at once with null through SetTestWeightDetails, and no
            // notification is sent.
            if (externalId == Guid.Empty)
            {
                Log.Error("LabXTestWeightProvider.GetTestWeightAsync: Request for an test weight with an empty Id is omitted.");
                SetTestWeightDetails(null);
                return;
            }
            _weightNotifier.SendGetTestWeightDetailsNotification(new OnGetTestWeightDetailsNotification
                {
                    WeightId = externalId.ToRpcGuid(true),
                });
        }

        public void SetTestWeightsForTest(IEnumerable<TestWeightSummary> testWeights)
        {
            // The callback is cleared before it runs, so a callback that starts a new request
            // keeps its newly stored callback.
            var resultCallback = _summaryResultCallback;
            _summaryResultCallback = null;
            if (resultCallback != null)
                resultCallback(testWeights);
        }

        public void SetTestWeightDetails(ITestWeight testWeight)
        {
            // Cleared before invoking, for the same reason as in SetTestWeightsForTest.
            var resultCallback = _testWeightResultCallback;
            _testWeightResultCallback = null;
            if (resultCallback != null)
                resultCallback(testWeight);
        }

        /// <summary>
        /// Pending callbacks are dropped without being called, so their callers receive no answer.
        /// </summary>
        public void CancelAll()
        {
            _testWeightResultCallback = null;
            _summaryResultCallback = null;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CancelAll();
            }
        }
        #endregion

        #region Private Static Fields
        private static readonly ILog Log = LogManager.GetLogger(typeof(LabXTestWeightProvider));
        #endregion
    }
}
