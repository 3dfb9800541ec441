/*
 * Activatable web service whose connection is refreshed via UpdateConnection.
 */
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    public interface IWebService : IActivatableService
    {
        void UpdateConnection();
    }
}
