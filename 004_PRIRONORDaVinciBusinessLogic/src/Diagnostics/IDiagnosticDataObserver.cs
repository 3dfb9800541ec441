/*
 * Observer side of diagnostics; Notify carries no data.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public interface IDiagnosticDataObserver 
    {
        void Notify();
    }
}
