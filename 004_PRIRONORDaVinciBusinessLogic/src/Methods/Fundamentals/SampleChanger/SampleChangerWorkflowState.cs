/*
 * Carries a read-only snapshot of a sample changer workflow's progress for derived state types.
 * All values are set once through the protected constructor and cannot change afterwards through
 * this class.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.SampleChanger
{
	public abstract class SampleChangerWorkflowState
	{
		/// <summary>
		/// Values are stored exactly as given, with no validation. The dictionary and the sequence
		/// are kept by reference, so later changes the caller makes to them show through, and null
		/// is accepted for either one.
		/// </summary>
		protected SampleChangerWorkflowState(Component component, int numberOfSamples, int currentSample, int sampleChangerPosition, bool areLoadedSamplesCompletelyProcessed, bool areAllSamplesCompletelyProcessed, bool isProcessing, IDictionary<int, ItemOnSampleChangerQuickState> itemOnSampleChangerQuickStates, IEnumerable<int> spilloverRiskSamplePositions, SubstanceProcessorPausedReason pausedReason)
		{
			Component = component;
			NumberOfSamples = numberOfSamples;
			CurrentSample = currentSample;
			SampleChangerPosition = sampleChangerPosition;
			AreLoadedSamplesCompletelyProcessed = areLoadedSamplesCompletelyProcessed;
			AreAllSamplesCompletelyProcessed = areAllSamplesCompletelyProcessed;
			IsProcessing = isProcessing;
			ItemOnSampleChangerQuickStates = itemOnSampleChangerQuickStates;
			SpilloverRiskSamplePositions = spilloverRiskSamplePositions;
			PausedReason = pausedReason;
		}

		public Component Component { get; private set; }

		public int NumberOfSamples { get; private set; }

		public int CurrentSample { get; private set; }

		public int SampleChangerPosition { get; private set; }

		public bool AreLoadedSamplesCompletelyProcessed { get; private set; }

		public bool AreAllSamplesCompletelyProcessed { get; private set; }

		public bool IsProcessing { get; private set; }

		public IDictionary<int, ItemOnSampleChangerQuickState> ItemOnSampleChangerQuickStates { get; private set; }

		public IEnumerable<int> SpilloverRiskSamplePositions { get; private set; }

		public SubstanceProcessorPausedReason PausedReason { get; private set; }
	}
}
