/*
 * A web session's id, its inactivity timeout and its elapsed inactivity, both in minutes.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    interface IDaVinciServiceSession
    {
        string SessionId { get; }

        int InactivityTimeoutInMinutes { get; }

        int InactivityInMinutes { get; set; }
    }
}
