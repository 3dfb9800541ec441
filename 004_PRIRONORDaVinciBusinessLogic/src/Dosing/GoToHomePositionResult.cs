/*
 * Outcome of moving the dosing lift to its home position; the last three names alias earlier
 * members.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
	public enum GoToHomePositionResult
	{
        Canceled,
        PositionedDueToBlocking,
        Positioned,
        /// <summary>
        /// The attribute only silences the code analysis casing rule for "PinUp" in this name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PinUp")]
        PinUpDownMotorError,
        DosingLiftBlocked = PositionedDueToBlocking,
        HeadCouplingNotPossible = PinUpDownMotorError,
        Successful = Positioned,
	}
}
