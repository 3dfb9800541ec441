/*
 * Carries a snapshot of a substance processor's state: its sample changer position, the job it is
 * working on and why it paused. All values are set only through the constructors.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
    public class SampleChangerSubstanceProcessorStatus
    {
        /// <summary>
        /// The pause reason defaults to None, so callers that are not pausing can leave it out.
        /// </summary>
        public SampleChangerSubstanceProcessorStatus(SubstanceProcessorState state, Int32 sampleChangerPosition, Guid currentJobId)
        {
            this.State = state;
            this.SampleChangerPosition = sampleChangerPosition;
            this.CurrentJobId = currentJobId;
            this.PausedReason = SubstanceProcessorPausedReason.None;
        }

        /// <summary>
        /// Used when the state needs a specific pause reason. No check ties the reason to the given
        /// state.
        /// </summary>
        public SampleChangerSubstanceProcessorStatus(SubstanceProcessorState state, Int32 sampleChangerPosition, Guid currentJobId, SubstanceProcessorPausedReason pausedReason)
        {
            this.State = state;
            this.SampleChangerPosition = sampleChangerPosition;
            this.CurrentJobId = currentJobId;
            this.PausedReason = pausedReason;
        }

        public SubstanceProcessorState State { get; private set; }
        public Int32 SampleChangerPosition { get; private set; }
        public Guid CurrentJobId { get; private set; }
        public SubstanceProcessorPausedReason PausedReason { get; private set; }
    }
}
