using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Provides the visibility state of the SmartTrac evaluation
    /// </summary>
    public interface ISmartTracEvaluationVisibilityStateProvider : IDisposable
    {
        /// <summary>
        /// Occurs when the visibility of the evaluation has changed
        /// </summary>
        event EventHandler IsEvaluationVisibleChanged;

        /// <summary>
        /// Gets a value indicating whether the evaluation is visible
        /// </summary>
        bool IsEvaluationVisible { get; }
    }
}
