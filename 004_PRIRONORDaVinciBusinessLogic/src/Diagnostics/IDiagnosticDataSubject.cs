/*
 * Disposable source that exposes a DiagnosticData property.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public interface IDiagnosticDataSubject : IDisposable
    {
        DiagnosticData DiagnosticData { get; }
    }
}
