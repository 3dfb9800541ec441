using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing
{
    /// <summary>
    /// Interface of a sample changer workflow
    /// </summary>
    public interface IDosingWorkflowPreconditionStateProvider
    {
        /// <summary>
        /// Gets the validation state.
        /// </summary>
        DosingWorkflowPreconditionState PreconditionState { get; }

        /// <summary>
        /// Gets the validation target.
        /// </summary>
        DosingValidationTarget ValidationTarget { get; }

        /// <summary>
        /// Raised when PreconditionState changes. The event arguments carry the state before and
        /// after the change, so subscribers need not keep their own copy of the previous value.
        /// </summary>
        event EventHandler<StateChangedEventArgs<DosingWorkflowPreconditionState>> PreconditionStateChanged;
    }
}
