/*
 * Contract for running operations under GUI control. Current operations are listed in
 * CurrentOperations, and RunningOperationsChanged announces changes to them; a TransitionState is
 * published through TransitionStateChanging and TransitionStateChanged. The Start overloads add,
 * step by step, a callback and separate business logic and user interface preconditions, and the
 * generic Start and Cancel bind the callback and both preconditions to one PreconditionResult
 * subtype.
 */
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.Gui.GuiServices.OperationController {
    public interface IOperationControllerGuiService {
        /// <summary>
        /// Event that is raised whenever a Operation is started or stopped
        /// </summary>
        event EventHandler<EventArgs> RunningOperationsChanged;

        IEnumerable<IOperation> CurrentOperations { get; }

        event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanging;

        event EventHandler<TransitionStateChangeEventArgs> TransitionStateChanged;

        TransitionState TransitionState { get; }

        /// <summary>
        /// Asks by operation type, so no instance is needed to check whether such an operation
        /// runs.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        bool IsOperationRunning<T>() where T : IOperation;
        
        void Start(IOperation operation, bool exclusive);

        void Start(IOperation operation, bool exclusive, OperationControllerCallbackWithoutPrecondition callback);

        void Start(IOperation operation, bool exclusive, Precondition<PreconditionResult> businessLogicPrecondition, Precondition<PreconditionResult> userInterfacePrecondition);
        
        void Start<TPreconditionResult>(IOperation operation, bool exclusive, OperationControllerCallback<TPreconditionResult> callback, 
            Precondition<TPreconditionResult> businessLogicPrecondition, Precondition<TPreconditionResult> userInterfacePrecondition) 
            where TPreconditionResult : PreconditionResult;

        void Cancel(Action action, bool forceCancel);

        void Cancel<TPreconditionResult>(OperationControllerCallback<TPreconditionResult> callback, bool forceCancel, 
            Precondition<TPreconditionResult> businessLogicPrecondition, 
            Precondition<TPreconditionResult> userInterfacePrecondition)
            where TPreconditionResult : PreconditionResult;

        /// <summary>
        /// The caller passes the transition state it sees now together with the indicator
        /// visibility.
        /// </summary>
        void ShowBusyIndicatorUntilTransitionStateChanged(TransitionState currentTransitionState, bool visible);
    }
}
