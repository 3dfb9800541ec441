/*
 * Lists dispatcher operation states, with explicit values fixed at 0, 1 and 2.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    public enum DispatcherOperationStatus
    {
        Pending = 0,
        Completed = 1,
        Executing = 2
    }
}
