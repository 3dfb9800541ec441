/*
 * Starts and cancels IOperation instances, either exclusive or not, optionally guarded by a
 * precondition whose result goes back to the caller with the RequestState. It reports its
 * TransitionState and its running operations through events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public interface IOperationController
    {
        event EventHandler<EventArgs> RunningOperationsChanged;

        event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanging;

        event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanged;

        void Start(IOperation operation, bool exclusive, bool forceCancel, OperationControllerCallbackWithoutPrecondition callback);

        void Start(IOperation operation, bool exclusive, OperationControllerCallbackWithoutPrecondition callback);

        /// <summary>
        /// The precondition returns a TPreconditionResult, and the callback receives the same type,
        /// so the caller gets the check's result alongside the RequestState.
        /// </summary>
        void Start<TPreconditionResult>(Precondition<TPreconditionResult> precondition, IOperation operation, bool exclusive, OperationControllerCallback<TPreconditionResult> callback) where TPreconditionResult : PreconditionResult;

        void Start<TPreconditionResult>(Precondition<TPreconditionResult> precondition, IOperation operation, bool exclusive, bool forceCancel, OperationControllerCallback<TPreconditionResult> callback) where TPreconditionResult : PreconditionResult;

        /// <summary>
        /// This overload names no operation, while CancelOperation targets the given one. The
        /// generic Cancel adds a precondition.
        /// </summary>
        void Cancel(OperationControllerCallbackWithoutPrecondition callback, bool forceCancel);

        void CancelOperation(IOperation operation, OperationControllerCallbackWithoutPrecondition callback, bool forceCancel);

        /// <summary>
        /// Cancel overloads take the callback before forceCancel, while the Start overloads take
        /// forceCancel before the callback.
        /// </summary>
        void Cancel<TPreconditionResult>(Precondition<TPreconditionResult> precondition, OperationControllerCallback<TPreconditionResult> callback, bool forceCancel) where TPreconditionResult : PreconditionResult;

        TransitionState TransitionState { get; }

        /// <summary>
        /// The type argument alone picks the IOperation type to look for, since no parameter
        /// carries it; hence the suppressed rule.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        bool IsOperationRunning<T>() where T : IOperation;

        IEnumerable<IOperation> CurrentOperations { get; }
    }
}
