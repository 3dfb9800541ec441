/*
 * Outcome of an ESD prompt: not prompted with continue or cancel, or the user accepted or
 * canceled.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Esd")]
    public enum EsdPromptResult
    {
        NotPromptedContinue,
        NotPromptedCancel,
        UserAccepted,
        UserCanceled
    }
}
