using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Implementors of this interface provide conditions which must be evaluated to <c>true</c>
    /// before an external (e.g LabX) connection will be accepted.
    /// </summary>
    public interface ILabXConnectionCondition
    {
        /// <summary>
        /// Port is not available for communication unless the condition evaluates to <c>true</c>.
        /// </summary>
        /// <returns><c>true</c> if it's okay to create LabX connection; <c>false</c> otherwise</returns>
        bool Evaluate();

        /// <summary>
        /// Is raised every time the value of the condition changes. Handler can subsequentyl call <c>Evaluate</c>
        /// method to find out whether it's okay to create connection.
        /// </summary>
        event EventHandler<EventArgs> ConditionChanged;
    }
}
