/*
 * Declares registration of view model types under a key together with a root, scope and context,
 * lookup by key, and bulk unregistration.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public interface IViewModelRepository
    {
        void Register(INavigationRoot navigationRoot, string key, string scopeKey, string contextKey, System.Type viewModelType);

        bool TryGetInstance(string key, out NavigatableViewModel viewModel);

        void UnregisterEntries();
    }
}
