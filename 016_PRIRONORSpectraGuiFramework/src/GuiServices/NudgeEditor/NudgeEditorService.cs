/*
 * Puts a single INudgeEditorService into an IoC container and opens the nudge editor by navigating
 * to its context. The Initialize overloads fill in the default container, the INavigationRoot
 * resolved from it, and a DefaultNudgeEditorViewManager. The full overload checks that it runs on
 * the UI thread, has the view manager register its navigation under the frame name, and then
 * registers the service. ShowNudgeEditor validates the numbers, gets the context's view model,
 * initializes it, and only then navigates. The view model gets its view manager only from
 * Initialize and uses it in OnEnterContext.
 */
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public sealed class NudgeEditorService : INudgeEditorService
    {
        private readonly INavigationRoot _navigationRoot;
        private readonly INudgeEditorViewManager _viewManager;

        public static void Initialize(string frameName)
        {
            // The navigation root is resolved from the default container when this is called, so
            // it must already be registered.
            Initialize(IocContainer.Default, IocContainer.Default.GetInstance<INavigationRoot>(), frameName);
        }

        public static void Initialize(IocContainer container, INavigationRoot navigationRoot, string frameName)
        {
            Initialize(container, navigationRoot, frameName, new DefaultNudgeEditorViewManager());
        }

        public static void Initialize(string frameName, INudgeEditorViewManager viewManager)
        {
            Initialize(IocContainer.Default, IocContainer.Default.GetInstance<INavigationRoot>(), frameName, viewManager);
        }

        public static void Initialize(IocContainer container, INavigationRoot navigationRoot, string frameName, INudgeEditorViewManager viewManager)
        {
            // The thread check runs first, so nothing is registered when Initialize is called off
            // the UI thread.
            CheckUiThread();
            viewManager.RegisterNavigation(navigationRoot, frameName);

            // The constructor is private, so this is the only place an instance is created.
            container.RegisterStaticInstance<INudgeEditorService>(new NudgeEditorService(navigationRoot, viewManager));
        }

        private static void CheckUiThread()
        {
            if (!XamlBridge.Framework.View.Application.Current.Dispatcher.CheckAccess())
            {
                throw new System.InvalidOperationException("Navigation framework must be used on UI thread.");
            }
        }

        private NudgeEditorService(INavigationRoot navigationRoot, INudgeEditorViewManager viewManager)
        {
            _navigationRoot = navigationRoot;
            _viewManager = viewManager;

            // Cursor wrapping is on by default; nothing in this class reads the flag.
            AllowCursorWrapping = true;
        }

        public bool AllowCursorWrapping { get; set; }

        public void ShowNudgeEditor(string title, IEnumerable<INumber> numbers)
        {
            // Passes a null user parameter.
            ShowNudgeEditor(title, numbers, null);
        }

        public void ShowNudgeEditor(string title, IEnumerable<INumber> numbers, object userParameter)
        {
            // Rejects any number whose bounds, default or lengths are inconsistent before the view
            // model is touched.
            NumberValidator.ValidateNumbers(numbers);

            // The cast requires the context's view model to be a NudgeEditorViewModel; any other
            // type throws InvalidCastException.
            var nudgeEditorViewModel = (NudgeEditorViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.NudgeEditorScopeKey, _viewManager.NudgeEditorContext);

            nudgeEditorViewModel.Initialize(_viewManager, title, numbers, userParameter);

            _navigationRoot.NavigateToContext(ScopeKeys.NudgeEditorScopeKey, _viewManager.NudgeEditorContext);
        }
    }
}
