/*
 * An operation that is started and canceled through callbacks and announces its end with Finished.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    public interface IOperation
    {
        event EventHandler<EventArgs> Finished;

        void Start(OperationStartCallback startCallback);

        void Cancel(OperationCancelCallback cancelCallback, bool forceCancel);
    }
}
