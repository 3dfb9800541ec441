/*
 * Immutable event data for a weighing task process change, holding its type, new state, error
 * state and optional tare error, all set only through the constructor.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	public class WeighingTaskProcessStateChangedEventArgs : EventArgs
	{
		public WeighingTaskProcessStateChangedEventArgs(WeighingTaskProcessType processType, WeighingTaskProcessState processState, WeighingTaskProcessErrorState processErrorState, WeighingTaskProcessTareError? processTareError)
		{
			ProcessType = processType;
			ProcessState = processState;
			ProcessErrorState = processErrorState;
			ProcessTareError = processTareError;
		}

		public WeighingTaskProcessType ProcessType { get; private set; }
		public WeighingTaskProcessState ProcessState { get; private set; }
		public WeighingTaskProcessErrorState ProcessErrorState { get; private set; }
		/// <summary>
		/// This is nullable, so handlers must allow for a change that carries no tare error.
		/// </summary>
		public WeighingTaskProcessTareError? ProcessTareError { get; private set; }
	}
}
