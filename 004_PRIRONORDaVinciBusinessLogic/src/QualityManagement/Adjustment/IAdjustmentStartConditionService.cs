using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
    /// <summary>
    /// Provides an adjustment start condition service.
    /// </summary>
    public interface IAdjustmentStartConditionService
    {
        /// <summary>
        /// Adds an start condition.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="startResult">The adjustment state that leads to a blocked adjustment.</param>
        /// <param name="startCondition">The start condition.</param>
        void AddStartCondition(string description, AdjustmentStartResult startResult, Func<bool> startCondition);

        /// <summary>
        /// Gets the adjustment start condition.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        IAdjustmentStartCondition GetAdjustmentStartCondition();
    }
}
