/*
 * Abstract base for system settings view models that offer system defaults: it supplies a title
 * and three commands (show, back, confirm) whose actions derived classes must implement. Derived
 * types call MapSystemSettingsWithDefaultsProperties while building their type descriptor. That
 * call maps the base system settings properties and then these four through getters only. The
 * constructor binds each command to its abstract handler.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class SystemSettingsContextWithDefaultsViewModelBase : SystemSettingsContextViewModelBase
    {
        #region fields
        private string _systemDefaultsTitle;
        #endregion

        /// <summary>
        /// The generic constraint lets the getters reach these members on the derived type; only
        /// getters are passed, so no setter is registered for any of the four.
        /// </summary>
        protected static void MapSystemSettingsWithDefaultsProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : SystemSettingsContextWithDefaultsViewModelBase
        {
            // map inherited properties
            MapSystemSettingsProperties(typeDescriptor);

            // map own properties
            typeDescriptor.MapProperty(
                "SystemDefaultsTitle",
                vm => vm.SystemDefaultsTitle);
            typeDescriptor.MapProperty(
                "ShowSystemDefaultsCommand",
                vm => vm.ShowSystemDefaultsCommand);
            typeDescriptor.MapProperty(
                "SystemDefaultsBackCommand",
                vm => vm.SystemDefaultsBackCommand);
            typeDescriptor.MapProperty(
                "SystemDefaultsConfirmCommand",
                vm => vm.SystemDefaultsConfirmCommand);
        }

        /// <summary>
        /// Each command is created once and forwards to an abstract handler, so every concrete
        /// subclass must implement all three handlers.
        /// </summary>
        protected SystemSettingsContextWithDefaultsViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService) : 
            base(typeDescriptor, context, navigationRoot, transactionService)
        {
            // create commands
            ShowSystemDefaultsCommand = new RelayCommand(HandleShowSystemDefaultsCommand);
            SystemDefaultsBackCommand = new RelayCommand(HandleSystemDefaultsBackCommand);
            SystemDefaultsConfirmCommand = new RelayCommand(HandleSystemDefaultsConfirmCommand);
        }
        #region public

        #region SystemDefaultsTitle
        public string SystemDefaultsTitle
        {
            get { return _systemDefaultsTitle; }
            // Protected so only derived view models set the title; an equal value returns early,
            // and a change raises only OnPropertyChanged, not OnSettingChanged.
            protected set
            {
                if (_systemDefaultsTitle == value)
                {
                    return;
                }

                _systemDefaultsTitle = value;

                OnPropertyChanged("SystemDefaultsTitle");
            }
        }
        #endregion

        #region ShowSystemDefaultsCommand

        /// <summary>
        /// Assigned in the constructor with a private setter, so the instance never changes;
        /// executing it calls HandleShowSystemDefaultsCommand.
        /// </summary>
        public ICommand ShowSystemDefaultsCommand { get; private set; }

        protected abstract void HandleShowSystemDefaultsCommand();
        #endregion

        #region SystemDefaultsBackCommand

        /// <summary>
        /// Set once in the constructor; executing it calls HandleSystemDefaultsBackCommand in the
        /// derived class.
        /// </summary>
        public ICommand SystemDefaultsBackCommand { get; private set; }

        protected abstract void HandleSystemDefaultsBackCommand();
        #endregion

        #region SystemDefaultsConfirmCommand

        /// <summary>
        /// Set once in the constructor; executing it calls HandleSystemDefaultsConfirmCommand in
        /// the derived class.
        /// </summary>
        public ICommand SystemDefaultsConfirmCommand { get; private set; }

        protected abstract void HandleSystemDefaultsConfirmCommand();
        #endregion

        #endregion
    }
}
