/*
 * Immutable snapshot of a dosing process: the current step plus at most one reason, either for an
 * abort or for an interruption, since no constructor sets both.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;

namespace PRIRONOR.DaVinci.BusinessLogic.DosingWorkflow
{
	public class DosingProcessState
	{
		public DosingProcessState(DosingProcessStep dosingProcessStep)
		{
			DosingProcessStep = dosingProcessStep;
		}

		/// <summary>
		/// Chains to the step-only constructor, so the step is always set; passing null gives the
		/// same state as that constructor.
		/// </summary>
		public DosingProcessState(DosingProcessStep dosingProcessStep, DosingProcessAbortReason? dosingProcessAbortReason) : this(dosingProcessStep)
		{
			DosingProcessAbortReason = dosingProcessAbortReason;
		}

		public DosingProcessState(DosingProcessStep dosingProcessStep, DosingProcessInterruptionReason dosingProcessInterruptionReason): this(dosingProcessStep)
		{
			DosingProcessInterruptionReason = dosingProcessInterruptionReason;
		}

		public DosingProcessStep DosingProcessStep { get; private set; }

		public DosingProcessAbortReason? DosingProcessAbortReason { get; private set; }

		public DosingProcessInterruptionReason? DosingProcessInterruptionReason { get; private set; }
	}
}
