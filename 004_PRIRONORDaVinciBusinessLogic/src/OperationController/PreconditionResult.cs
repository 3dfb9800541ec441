/*
 * Yes/no answer to a precondition check. GetResult returns one of two shared instances instead of
 * allocating a new one. The protected constructor lets subclasses create their own instances, and
 * Fulfilled is assigned only in that constructor.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    using System.Diagnostics.CodeAnalysis;

    public class PreconditionResult
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly PreconditionResult FulfilledResult = new PreconditionResult(true);

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly PreconditionResult NotFulfilledResult = new PreconditionResult(false);

        public static PreconditionResult GetResult(bool fulfilled)
        {
            return fulfilled ? FulfilledResult : NotFulfilledResult;
        }

        protected PreconditionResult(bool fulfilled)
        {
            Fulfilled = fulfilled;
        }

        public bool Fulfilled
        {
            get;
            private set;
        }
    }
}
