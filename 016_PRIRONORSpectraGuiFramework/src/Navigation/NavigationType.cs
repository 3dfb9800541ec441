/*
 * Names the kinds of navigation. Scope checks for NavigateToPreviousContext so that it does not
 * push a history entry.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public enum NavigationType
    {
        Undefined,

        Internal,

        NavigateToContext,

        NavigateToPreviousContext,

        LeaveContext,

        ShowView,

        HideView
    }
}
