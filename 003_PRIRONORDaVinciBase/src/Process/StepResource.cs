/*
 * Pairs a managed resource with the action that releases it, as a struct whose properties can both
 * be set.
 */
using System;

using PRIRONOR.DaVinci.Base.ResourceManagement;


namespace PRIRONOR.DaVinci.Base.Process
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public struct StepResource
    {
        public IManagedResource ManagedResource { get; set; }

        public Action ReleaseManagedResource { get; set; }
    }
}
