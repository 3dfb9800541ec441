/*
 * Holds the weights captured at intervals for one interval-weighing item. Each capture records the
 * elapsed time since the process started, the net weight as text, its unit and its status.
 * Captures are kept in an in-memory list that starts empty with either constructor and only grows
 * through AddIntervalWeighingCaptureResult.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing
{
    public class IntervalWeighingCaptureResult
    {
        public int TimeIntervalSinceProcessStart { get; set; }
        public string NetWeightValue { get; set; }
        public WeightUnit Unit { get; set; }
        public WeightStatus WeightStatus { get; set; }
    }

    internal class IntervalWeighingItem : WeighingItem, IIntervalWeighingItem
    {
        private readonly List<IntervalWeighingCaptureResult> _intervalWeighingCaptureResults = new List<IntervalWeighingCaptureResult>();


        public IntervalWeighingItem(IIntervalWeighingTask task, IIntervalWeighingItemTemplate itemTemplate, IWeighingMethodService weighingMethodService)
            : base(CreateAndInitDefaultEntity(), task, itemTemplate, weighingMethodService)
        {
            // Only the template constructor copies the display unit, storing it on the entity as
            // its integer value. The entity constructor keeps whatever unit the entity already
            // holds.
            Entity.DisplayUnit = (int)itemTemplate.DisplayUnit;
        }

        public IntervalWeighingItem(ItemEntity entity, IWeighingTask task, IWeighingMethodService weighingMethodService)
            : base(entity, task, weighingMethodService)
        {

        }

        public void AddIntervalWeighingCaptureResult(IntervalWeighingCaptureResult intervalWeighingCaptureResult)
        {
            // Appends in call order without any checks, so duplicates and nulls are kept.
            _intervalWeighingCaptureResults.Add(intervalWeighingCaptureResult);
        }

        public IEnumerable<IntervalWeighingCaptureResult> IntervalWeighingCaptureResults
        {
            // Returns the live list rather than a copy, so later additions appear in a sequence
            // already obtained. Adding while it is being enumerated makes the enumeration throw
            // InvalidOperationException.
            get { return _intervalWeighingCaptureResults; }
        }
    }
}
