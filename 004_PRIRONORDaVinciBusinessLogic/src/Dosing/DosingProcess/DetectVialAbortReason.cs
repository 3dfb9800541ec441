/*
 * Why vial detection stopped: no vial found, or the lift was positioned because of overload or
 * blocking.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
	public enum DetectVialAbortReason
	{
		NoVialDetected,
		PositionedDueToOverload,
		PositionedDueToBlocking
	}
}
