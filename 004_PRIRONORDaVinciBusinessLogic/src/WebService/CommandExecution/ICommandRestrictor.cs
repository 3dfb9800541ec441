/*
 * Checks whether a request may run; the generic method builds its error response as the caller's
 * response type, which must be constructible with new().
 */
using PRIRONOR.DaVinci.WebServiceContracts.Requests;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution
{
    interface ICommandRestrictor
    {
        TResponse GetErrorResponseIfNotAllowedToExecute<TResponse>(Request request) where TResponse : BaseResponse, new();
    }
}
