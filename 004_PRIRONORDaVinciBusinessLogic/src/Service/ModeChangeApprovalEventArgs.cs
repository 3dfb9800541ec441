using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// Carries a requested mode change; a handler of the approval request sets <see cref="ModeChangeApprovalResult"/>
    /// (it stays <see cref="Service.ModeChangeApprovalResult.Approved"/> when no handler objects), and the result
    /// notification reports it.
    /// </summary>
    public class ModeChangeApprovalEventArgs : EventArgs
    {
        public ModeChangeApprovalEventArgs(ModeChangeOperation modeChangeOperation)
        {
            ModeChangeOperation = modeChangeOperation;
            ModeChangeApprovalResult = ModeChangeApprovalResult.Approved;
        }

        public ModeChangeOperation ModeChangeOperation { get; private set; }

        public ModeChangeApprovalResult ModeChangeApprovalResult { get; set; }
    }
}
