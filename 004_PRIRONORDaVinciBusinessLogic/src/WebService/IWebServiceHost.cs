using System;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// The host that lets web service clients reach the balance: activated, it listens on the web service port of
    /// the communication settings; deactivated, it closes the port.
    /// </summary>
    public interface IWebServiceHost : IDisposable
    {
        void Activate();

        void Deactivate();
    }
}
