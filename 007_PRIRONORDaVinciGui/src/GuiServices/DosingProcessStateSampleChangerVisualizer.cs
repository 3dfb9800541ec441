/*
 * Tracks whether a sample changer run is idle, processing, pausing, running an internal adjustment
 * or aborting, and uses that to filter each dosing process state before the base visualizer shows
 * it. The Do and Handle methods move this private state, and some of them ask the base class to
 * process the current state again or call the step visualizer directly. ExecuteProcessStateChanged
 * reads the same state to pick the state passed on and the flag returned. A failed move to home
 * switches to aborting from any state.
 */
using System;

using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui.GuiServices
{
    public class DosingProcessStateSampleChangerVisualizer : DosingProcessStateVisualizer, IDosingProcessStateSampleChangerVisualizer, IDisposable
    {
        public DosingProcessStateSampleChangerVisualizer(IDosingProcessStateProvider dosingProcessStateProvider,
                                                         IWorker guiWorker,
                                                         IDosingProcessStepVisualizer dosingProcessStepVisualizer,
                                                         IDosingProcessFailureVisualizer dosingProcessFailureVisualizer)
            : base(dosingProcessStateProvider, guiWorker, dosingProcessStepVisualizer, dosingProcessFailureVisualizer)
        {
            // A new instance starts idle, so DoProcess is the call that starts processing.
            _state = ProcessingState.Idle;
        }

        /// <summary>
        /// Only a processing run can pause; in every other state the call does nothing and shows
        /// nothing.
        /// </summary>
        public void DoPause()
        {
            if (_state == ProcessingState.Processing)
            {
                _state = ProcessingState.Pausing;
                DosingProcessStepVisualizer.VisualizeCompletingWhenPausing();
            }
        }

        /// <summary>
        /// Sets idle from any state, including aborting and internal adjustment, and removes the
        /// status bar.
        /// </summary>
        public void DoPaused()
        {
            _state = ProcessingState.Idle;
            DosingProcessStepVisualizer.VisualizeProcessNotRunning();
        }

        /// <summary>
        /// Acts only from idle; after a move to home failure the state stays aborting until
        /// DoPaused or HandleInternalAdjustmentStarted replaces it.
        /// </summary>
        public void DoProcess()
        {
            if (_state == ProcessingState.Idle)
            {
                _state = ProcessingState.Processing;
                ProcessDosingProcessState(false);
            }
        }

        /// <summary>
        /// Goes back to idle before reprocessing, so ExecuteProcessStateChanged takes the idle
        /// branch: a null state becomes Waiting with false, and any other state passes through with
        /// true.
        /// </summary>
        public void DoProcessed()
        {
            if (_state == ProcessingState.Processing)
            {
                _state = ProcessingState.Idle;
                ProcessDosingProcessState(false);
            }
        }

        /// <summary>
        /// Only resets the state and calls no visualizer, unlike DoPaused; internal adjustment and
        /// aborting are left as they are.
        /// </summary>
        public void DoCancel()
        {
            if (_state == ProcessingState.Pausing || _state == ProcessingState.Processing)
            {
                _state = ProcessingState.Idle;
            }
        }

        private enum ProcessingState
        {
            Idle,
            Pausing,
            Processing,
            InternalAdjustmentRunning,
            Aborting
        }

        private ProcessingState _state;

        /// <summary>
        /// Entered from any state; while it holds, ExecuteProcessStateChanged returns each state
        /// unchanged with false.
        /// </summary>
        public void HandleInternalAdjustmentStarted()
        {
            _state = ProcessingState.InternalAdjustmentRunning;
            DosingProcessStepVisualizer.VisualizeInternalAdjustmentRunning();
        }

        /// <summary>
        /// Resumes as processing, not as the state held before the adjustment; if another call
        /// changed the state meanwhile, nothing happens.
        /// </summary>
        public void HandleInternalAdjustmentFinished()
        {
            if (_state == ProcessingState.InternalAdjustmentRunning)
            {
                _state = ProcessingState.Processing;
                ProcessDosingProcessState(false);
            }
        }

        public void ShowMoveToHomeFailedWithLiftBlockedErrorMessage()
        {
            ExecuteOnGuiWorker(delegate
            {
                DosingProcessFailureVisualizer.ShowDosingLiftBlockedWarningMessage(null);
            });
        }

        public void ShowMoveToHomeFailedWithDecouplingErrorErrorMessage()
        {
            ExecuteOnGuiWorker(delegate
            {
                DosingProcessFailureVisualizer.ShowHeadCouplingOperationWarningMessage();
            });
        }

        /// <summary>
        /// Checks run in this order: adjustment, move to home failure, processing, pausing, then a
        /// null state. Example: while processing, an Interruption with no abort reason becomes
        /// Finished with true, while an Interruption with an abort reason passes through unchanged
        /// with true.
        /// </summary>
        protected override bool ExecuteProcessStateChanged(DosingProcessState currentState, out DosingProcessState nextState)
        {
            if (_state == ProcessingState.InternalAdjustmentRunning)
            {
                nextState = currentState;
                return false;
            }

            // A failed move to home is checked before the processing branch and switches to
            // Aborting whatever the previous state was, so the failure always gets shown. It is
            // shown as the end of the run, which shows the failure of its abort reason.
            if (currentState != null && currentState.DosingProcessStep == DosingProcessStep.MoveToHomeFailed)
            {
                _state = ProcessingState.Aborting;
                nextState = new DosingProcessState(DosingProcessStep.Finished);
                return true;
            }

            if (_state == ProcessingState.Processing)
            {
                if (currentState == null || (currentState.DosingProcessStep == DosingProcessStep.Interruption && !currentState.DosingProcessAbortReason.HasValue))
                {
                    nextState = new DosingProcessState(DosingProcessStep.Finished);
                    return true;
                }

                nextState = currentState;
                return true;
            }
            // Pausing holds back each state, unchanged with false, until DoPaused or DoCancel
            // leaves it.
            if (_state == ProcessingState.Pausing)
            {
                nextState = currentState;
                return false;
            }

            // Reached only when idle or aborting.
            if (currentState == null)
            {
                nextState = new DosingProcessState(DosingProcessStep.Waiting);
                return false;
            }

            nextState = currentState;
            return true;
        }
    }
}
