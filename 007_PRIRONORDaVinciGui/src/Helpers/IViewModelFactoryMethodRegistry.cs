using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using System;

namespace PRIRONOR.DaVinci.Gui.Helpers {
    /// <summary>
    /// Registers the factory methods for creating the ViewModels supported in the navigation configuration xml.
    /// </summary>
    public interface IViewModelFactoryMethodRegistry {
        /// <summary>
        /// The factory receives the container and the context and must return a
        /// NavigatableViewModel for viewModelType.
        /// </summary>
        void RegisterFactoryMethod(
            Type viewModelType,
            INavigationRoot navigationRoot, string scopeKey, string contextKey,
            Factory<IocContainer, IContext, NavigatableViewModel> createViewModel);
    }
}
