using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a delegate for persisting failed taring.
    /// </summary>
    /// <param name="exclusionCommentOrResourceKey">User-defined comment or the LabX resource key if available</param>
    /// <param name="onTareFailurePersisted">The callback given by caller for reporting the result of the asynchronous operation.</param>
    public delegate void PersistFailedTaring(string exclusionCommentOrResourceKey, AsyncCallback onTareFailurePersisted);
}
