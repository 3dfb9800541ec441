/*
 * Lists three internal request states: Ready, Running and Completed.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    internal enum NavigationRequestState
    {
        Ready,

        Running,

        Completed
    }
}
