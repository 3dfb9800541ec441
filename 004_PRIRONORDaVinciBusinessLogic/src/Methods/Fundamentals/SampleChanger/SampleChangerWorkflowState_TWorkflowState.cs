/*
 * Holds a snapshot of a sample changer's progress together with a workflow state of any type, and
 * changes it only by building new instances. Each Change method passes every current property
 * value to the full constructor, swapping in just the one argument it was given. Callers must
 * therefore keep the returned object, because the old one stays as it was. The paused reason
 * survives all these changes because the copies go through the constructor that takes it.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;
using PRIRONOR.DaVinci.Devices.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
    /// <summary>
    /// Adds a typed WorkflowState to the base sample changer state. TWorkflowState has no
    /// constraint, so it may be an enum, a class or a struct, and ToString prints its type name.
    /// </summary>
    public class SampleChangerWorkflowState<TWorkflowState>: SampleChangerWorkflowState
    {
        /// <summary>
        /// Shorter form for a state that is not paused: it hands
        /// SubstanceProcessorPausedReason.None to the base, so a paused state needs the other
        /// constructor.
        /// </summary>
        public SampleChangerWorkflowState(Component component, int numberOfSamples, int currentSample, TWorkflowState workflowState, int sampleChangerPosition, bool areLoadedSamplesCompletelyProcessed, bool areAllSamplesCompletelyProcessed, bool isProcessing, IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates, IEnumerable<int> spilloverRiskSamplePositions): base(component, numberOfSamples, currentSample, sampleChangerPosition, areLoadedSamplesCompletelyProcessed, areAllSamplesCompletelyProcessed, isProcessing, itemOnSampleChangerQuickStates, spilloverRiskSamplePositions, SubstanceProcessorPausedReason.None)
        {
            WorkflowState = workflowState;
        }
        /// <summary>
        /// Full form used by every Change method, so that PausedReason is carried over instead of
        /// being reset to None.
        /// </summary>
        public SampleChangerWorkflowState(Component component, int numberOfSamples, int currentSample, TWorkflowState workflowState, int sampleChangerPosition, bool areLoadedSamplesCompletelyProcessed, bool areAllSamplesCompletelyProcessed, bool isProcessing, IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates, IEnumerable<int> spilloverRiskSamplePositions, SubstanceProcessorPausedReason pausedReason): base(component, numberOfSamples, currentSample, sampleChangerPosition, areLoadedSamplesCompletelyProcessed, areAllSamplesCompletelyProcessed, isProcessing, itemOnSampleChangerQuickStates, spilloverRiskSamplePositions, pausedReason)
        {
            WorkflowState = workflowState;
        }
        
        /// <summary>
        /// The setter is private and is only called from the constructors, so a different workflow
        /// state means a new instance via ChangeWorkflowState.
        /// </summary>
        public TWorkflowState WorkflowState { get; private set; }

        /// <summary>
        /// Moves the workflow to a new step while the sample counts, positions, quick states and
        /// paused reason stay as they were. A new object is built even if the step is the same.
        /// </summary>
        public SampleChangerWorkflowState<TWorkflowState> ChangeWorkflowState(TWorkflowState workflowState)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, workflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeComponent(Component component)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeNumberOfSamples(int numberOfSamples)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, numberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeCurrentSample(int currentSample)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, currentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeSampleChangerPosition(int sampleChangerPosition)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, sampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeAreLoadedSamplesCompletelyProcessed(bool areLoadedSamplesCompletelyProcessed)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, areLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeAreAllSamplesCompletelyProcessed(bool areAllSamplesCompletelyProcessed)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, areAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        /// <summary>
        /// Unlike the other Change methods, this one returns the same instance when the flag
        /// already matches. For example, ChangeIsProcessing(true) on a state that is already
        /// processing gives back this.
        /// </summary>
        public SampleChangerWorkflowState<TWorkflowState> ChangeIsProcessing(bool isProcessing)
        {
            if(isProcessing == IsProcessing)
            {
                return this;
            }
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, isProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        /// <summary>
        /// Replaces the per-position quick states as a whole; this class offers no way to change
        /// one entry, so callers pass a full dictionary.
        /// </summary>
        public SampleChangerWorkflowState<TWorkflowState> ChangeItemOnSampleChangerQuickStates(IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, itemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, PausedReason);
            return result;
        }
        public SampleChangerWorkflowState<TWorkflowState> ChangeSpilloverRiskSamplePositions(IEnumerable<int> spilloverRiskSamplePositions)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, spilloverRiskSamplePositions, PausedReason);
            return result;
        }
        /// <summary>
        /// The only way here to give a state built with the shorter constructor a reason other than
        /// None.
        /// </summary>
        public SampleChangerWorkflowState<TWorkflowState> ChangePausedReason(SubstanceProcessorPausedReason pausedReason)
        {
            var result = new SampleChangerWorkflowState<TWorkflowState>(Component, NumberOfSamples, CurrentSample, WorkflowState, SampleChangerPosition, AreLoadedSamplesCompletelyProcessed, AreAllSamplesCompletelyProcessed, IsProcessing, ItemOnSampleChangerQuickStates, SpilloverRiskSamplePositions, pausedReason);
            return result;
        }

        public override string ToString()
        {
            // Example: with TWorkflowState an enum named Step at value Dosing, sample 3 of 10 and
            // position 5, this gives "Step.Dosing, Component=..., Sample=3/10,
            // SampleChangerPosition=5", where the component text comes from Component's own
            // ToString.
            return "{0}.{1}, Component={2}, Sample={3}/{4}, SampleChangerPosition={5}".FormatInvariant(typeof(TWorkflowState).Name, WorkflowState, Component, CurrentSample, NumberOfSamples, SampleChangerPosition);
        }
    }
}
