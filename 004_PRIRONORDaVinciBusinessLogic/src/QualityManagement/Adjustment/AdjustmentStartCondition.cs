/*
 * Record that pairs a yes/no check with the description and result to report for it; all three
 * values are set once in the constructor.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    public class AdjustmentStartCondition : IAdjustmentStartCondition
    {
        /// <summary>
        /// Internal, so code outside this assembly cannot create instances directly.
        /// </summary>
        internal AdjustmentStartCondition(string description, AdjustmentStartResult startResult, Func<bool> condition)
        {
            Description = description;
            StartResult = startResult;
            Condition = condition;
        }

        public string Description { get; private set; }

        public AdjustmentStartResult StartResult { get; private set; }

        public Func<bool> Condition { get; private set; }
    }
}
