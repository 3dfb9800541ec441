/*
 * Holds step counts and derives a whole-number percentage.
 */
using System;

namespace PRIRONOR.DaVinci.Base.Progress
{
	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(Int32 totalSteps, Int32 currentStep)
		{
			TotalSteps = totalSteps;
			CurrentStep = currentStep;
		}

		public Int32 TotalSteps { get; private set; }
		public Int32 CurrentStep { get; private set; }

		public Int32 Progress
		{
			get
			{
				// Integer division truncates: step 2 of 3 gives 200 / 3 = 66. A TotalSteps of zero
				// throws DivideByZeroException.
				return checked(100 * CurrentStep) / TotalSteps;
			}
		}
	}
}
