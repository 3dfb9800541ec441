/*
 * Shows, hides and reports a data filter configuration view held in the second-level overlay scope
 * of a navigation root. Show, Hide and IsShown must run on the UI thread and throw otherwise.
 * Navigation events may arrive on any thread and are moved to the UI thread before PropertyChanged
 * is raised. Dispose removes the subscription added in the constructor.
 */
using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class DataFilterConfigurationGuiService : IDataFilterConfigurationGuiService, INotifyPropertyChanged, IDisposable
    {
        ///<summary>Occurs when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The navigation root keeps a reference to this service through the event subscription
        /// until Dispose is called.
        /// </summary>
        public DataFilterConfigurationGuiService (INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
        }

        /// <summary>
        /// If no view model is registered for this scope and context, it throws before navigating.
        /// The view model is initialized before navigation, so it already holds the title,
        /// arguments and callback when the context becomes active.
        /// </summary>
        public void Show (String title, DataFilterConfigurationArgs dataFilterConfigurationArgs, Action<Workaction, PRIRONOR.DaVinci.BusinessLogic.Helpers.DataFilterConfiguration> resultCallback)
        {
            CheckUiThread();

            String navigationOverlay = ScopeKeys.OverlayLevel2;
            String contextKey = ContextKeys.DataFilterConfiguration;

            var viewModel = _navigationRoot.GetContextViewModel(navigationOverlay, contextKey) as DataFilterConfigurationViewModel;
            if (viewModel == null)
            {
                throw new InvalidOperationException("DataFilterConfigurationViewModel is required, but has not been registered.");
            }           
            
            viewModel.Initialize(title, dataFilterConfigurationArgs, resultCallback);

            _navigationRoot.NavigateToContext(navigationOverlay, contextKey);
        }

        public void Hide()
        {
            CheckUiThread();

            // Leaves the scope only when this context is the active one, so a different level-2
            // overlay stays open and a repeated Hide does nothing.
            if (ContextKeys.DataFilterConfiguration.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.OverlayLevel2)))
            {
                _navigationRoot.LeaveContext(ScopeKeys.OverlayLevel2);
            }
        }

        public Boolean IsShown
        {
            get
            {
                CheckUiThread ();

                return ContextKeys.DataFilterConfiguration.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.OverlayLevel2));
            }
        }

        #region Private helpersions

        private void NavigationRootOnContextNavigated(Object sender, NavigatedEventArgs args)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (!dispatcher.CheckAccess())
            {
                // When called off the UI thread, the handler posts itself to the dispatcher and
                // returns at once, so the event is raised later.
                dispatcher.BeginInvoke(new Action(() => NavigationRootOnContextNavigated(sender, args)));
                return;
            }

            if (ScopeKeys.OverlayLevel2.Equals(args.ScopeKey))
            {
                // An empty property name tells listeners that all properties changed, so IsShown
                // is read again.
                FirePropertyChanged(String.Empty);
            }
        }

        private void FirePropertyChanged (String propertyName)
        {
            var temp = PropertyChanged;
            if (temp != null)
            {
                temp(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static void CheckUiThread()
        {
            // This throws instead of marshalling, unlike the navigation handler.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("DataFilterConfirutionGuiService must be used on UI thread.");
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            }
        }

        #endregion

        #region Private fields

        private readonly INavigationRoot _navigationRoot;

        #endregion
    }
}
