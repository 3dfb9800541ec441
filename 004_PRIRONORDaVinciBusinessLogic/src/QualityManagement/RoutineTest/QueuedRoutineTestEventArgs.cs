/*
 * Event data that carries a routine test and rejects a null test at construction.
 */
using System;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
	public class QueuedRoutineTestEventArgs : EventArgs
	{
		public QueuedRoutineTestEventArgs(BaseRoutineTest test)
		{
			Test = test.ThrowIfNull("test");
		}

		public BaseRoutineTest Test
		{
			get;
			private set;
		}
	}
}
