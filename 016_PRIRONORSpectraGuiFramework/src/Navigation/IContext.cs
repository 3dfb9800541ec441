/*
 * Describes a navigation context by its key, the IScope it belongs to and the NavigatableViewModel
 * it carries.
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public interface IContext
    {
        string Key { get; }

        [Obsolete("Don't use the unique context key anymore! Instead use references to IContext instances.")]
        string UniqueContextKey { get; }

        IScope Scope { get; }

        NavigatableViewModel ViewModel { get; }
    }
}
