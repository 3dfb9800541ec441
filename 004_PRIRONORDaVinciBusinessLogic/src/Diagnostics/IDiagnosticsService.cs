/*
 * Diagnostic data subject that registers and unregisters observers and has a Start call.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public interface IDiagnosticsService : IDiagnosticDataSubject
    {
        void Register(IDiagnosticDataObserver observer);
        void Unregister(IDiagnosticDataObserver observer);
        void Start();
    }
}
