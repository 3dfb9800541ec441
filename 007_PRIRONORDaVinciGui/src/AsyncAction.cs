//------------------------------------------------------------------------------
//     This code was created by code smith templates.
//     Changing the code might lead to unexpected behavior and shall therefore be avoided.
//------------------------------------------------------------------------------

using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Async version of System.Action
    /// </summary>
    /// <param name="finishedCallback">called when asynchronous processing is complete</param>
    public delegate void AsyncAction(Action finishedCallback);
}
