//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Encapsulates a method that handles the cancelling of a routine test.
    /// </summary>
    /// <remarks>
    /// If a cancellation is not allowed and/or left over steps need to be performed anyway, the receiver <b>must</b> call <paramref name="cancelRoutineTestCallback"/> with (and only with) false.
    /// Otherwise, it <b>must</b> call back with true.
    /// </remarks>
    public delegate void CancelRoutineTestHandler(Action<bool> cancelRoutineTestCallback);
}
