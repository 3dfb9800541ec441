/*
 * Delegate for work that is handed a callback to call when it has finished.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    public delegate void AsyncAction(Action finishedCallback);
}
