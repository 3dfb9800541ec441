/*
 * Handler delegate that receives a callback for the cancel outcome and a forceCancel flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public delegate void CancelOperationHandler(CancelOperationCallback cancelOperationCallback, bool forceCancel);
}
