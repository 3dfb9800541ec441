using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Gui.Helpers;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.MainApplication.Startup
{
	/// <summary>
	/// View model repository of the terminal: a view model whose factory method was registered is
	/// created by that method; every other view model comes from the wrapped repository.
	/// </summary>
	internal class FactoryMethodViewModelRepository : IViewModelRepository, IViewModelFactoryMethodRegistry, IDisposable
	{
		private readonly IocContainer _repository = new IocContainer();

		private readonly IViewModelRepository _viewModelRepository;

		private readonly IocContainer _container;

		public FactoryMethodViewModelRepository(IViewModelRepository viewModelRepository, IocContainer container)
		{
			_viewModelRepository = viewModelRepository;
			_container = container;
		}

		public void RegisterFactoryMethod(Type viewModelType, INavigationRoot navigationRoot, string scopeKey, string contextKey,
			Factory<IocContainer, IContext, NavigatableViewModel> createViewModel)
		{
			// Same key as NavigationRoot.RegisterContext gives the view model of this context.
			string key = scopeKey + '_' + contextKey + '_' + viewModelType.Name;
			_repository.RegisterDeferredInstance(() => createViewModel(_container, navigationRoot.GetScope(scopeKey).GetContext(contextKey)), key);
		}

		public void Register(INavigationRoot navigationRoot, string key, string scopeKey, string contextKey, Type viewModelType)
		{
			_viewModelRepository.Register(navigationRoot, key, scopeKey, contextKey, viewModelType);
		}

		public bool TryGetInstance(string key, out NavigatableViewModel viewModel)
		{
			return _repository.TryGetInstance(key, out viewModel) || _viewModelRepository.TryGetInstance(key, out viewModel);
		}

		public void UnregisterEntries()
		{
			_repository.UnregisterEntries();
			_viewModelRepository.UnregisterEntries();
		}

		public void Dispose()
		{
			_repository.Dispose();
			var disposable = _viewModelRepository as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}
}
