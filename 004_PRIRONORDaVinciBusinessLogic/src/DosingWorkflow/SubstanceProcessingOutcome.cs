/*
 * Pairs a round outcome with a round failure for one substance processing round; both go through
 * the only constructor and cannot be changed from outside afterwards.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
	public class SubstanceProcessingOutcome
	{
		public SubstanceProcessingOutcome(SubstanceProcessorRoundOutcome substanceProcessorRoundOutcome, SubstanceProcessorRoundFailure substanceProcessorRoundFailure)
		{
			SubstanceProcessorRoundOutcome = substanceProcessorRoundOutcome;
			SubstanceProcessorRoundFailure = substanceProcessorRoundFailure;
		}

		public SubstanceProcessorRoundOutcome SubstanceProcessorRoundOutcome { get; private set; }

		public SubstanceProcessorRoundFailure SubstanceProcessorRoundFailure { get; private set; }
	}
}
