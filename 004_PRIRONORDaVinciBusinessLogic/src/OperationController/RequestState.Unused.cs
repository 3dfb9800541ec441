/*
 * State of a request, with an IsFinished extension. Every state except Accepted (Successful,
 * Canceled and Error) counts as finished.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Design", "CA1717:OnlyFlagsEnumsShouldHavePluralNames", Justification = "'RequestState' it self can have only 1 state at a time and is therefore not a flag.")]
    public enum RequestState
    {
        Accepted,
        Successful,
        Canceled,
        Error
    }

    public static class RequestStateExtensions
    {
        public static bool IsFinished(this RequestState requestState)
        {
            return requestState != RequestState.Accepted;
        }
    }
}
