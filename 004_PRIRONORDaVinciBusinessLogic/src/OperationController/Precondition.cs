/*
 * A parameterless delegate that produces a result derived from PreconditionResult.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "return")]
    public delegate TResult Precondition<TResult>() where TResult : PreconditionResult;
}
