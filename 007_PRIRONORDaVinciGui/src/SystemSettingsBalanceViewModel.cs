/*
 * Drives the balance page of the system settings: it shows the page and offers commands that move
 * forward to the door automation, region, display/sound, quality and general sub-pages. On entry
 * it reads the door automation configuration to decide whether the door automation entry is
 * available. If the settings GUI service asked for the region sub-area, it jumps straight there,
 * then re-requests the current area with no sub-area. The quality page is opened through the
 * dispatcher behind a busy indicator. A one-shot navigation handler hides the indicator again.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public class SystemSettingsBalanceViewModel : SystemSettingsContextViewModelBase
    {
        private static readonly ITypeDescriptor<SystemSettingsBalanceViewModel> TypeDescriptor = GetTypeDescriptor<SystemSettingsBalanceViewModel>();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static SystemSettingsBalanceViewModel()
        {
            // Registers the properties shared by all settings pages from the base class before the
            // page-specific ones below.
            MapSystemSettingsProperties(TypeDescriptor);

            TypeDescriptor.MapProperty(
                "IsDoorAutomationAvailable",
                vm => vm.IsDoorAutomationAvailable);

            TypeDescriptor.MapProperty(
                "ShowDoorAutomationCommand",
                vm => vm.ShowDoorAutomationCommand);

            TypeDescriptor.MapProperty(
                "ShowRegionCommand",
                vm => vm.ShowRegionCommand);

            TypeDescriptor.MapProperty(
                "ShowDisplaySoundCommand",
                vm => vm.ShowDisplaySoundCommand);

            TypeDescriptor.MapProperty(
                "ShowQualityCommand",
                vm => vm.ShowQualityCommand);

            TypeDescriptor.MapProperty(
                "ShowGeneralCommand",
                vm => vm.ShowGeneralCommand);
        }

        /// <summary>
        /// Fetched on each entry and set to null in ReleaseResources, so it is only valid between
        /// those two calls.
        /// </summary>
        private IModifiableDoorAutomationConfiguration _doorAutomationConfiguration;

        public SystemSettingsBalanceViewModel(
           IContext context,
           INavigationRoot navigationRoot,
           ILockTransactionScopeFactory transactionService)
            : base(TypeDescriptor, context, navigationRoot, transactionService)
        {
            this.ShowDoorAutomationCommand = new RelayCommand(this.HandleShowDoorAutomationCommand);
            this.ShowRegionCommand = new RelayCommand(this.HandleShowRegionCommand);
            this.ShowDisplaySoundCommand = new RelayCommand(this.HandleShowDisplaySoundCommand);
            this.ShowQualityCommand = new RelayCommand(this.HandleShowQualityCommand);
            this.ShowGeneralCommand = new RelayCommand(this.HandleShowGeneralCommand);
        }

        public bool IsDoorAutomationAvailable { get; private set; }

        public RelayCommand ShowDoorAutomationCommand { get; private set; }

        public RelayCommand ShowRegionCommand { get; private set; }

        public RelayCommand ShowDisplaySoundCommand { get; private set; }

        public RelayCommand ShowQualityCommand { get; private set; }

        public RelayCommand ShowGeneralCommand { get; private set; }

        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            base.OnEnterContext(navigationTicket);

            this._doorAutomationConfiguration = ServiceLocator.Default.GetInstance<IModifiableDoorAutomationConfiguration>();
            // Door automation counts as available only if at least one configured type is not
            // ViennaExpansion. Given only ViennaExpansion, or an empty list, the result is false.
            this.IsDoorAutomationAvailable = this._doorAutomationConfiguration.AvailableDoorSettingsTypes.Any(type => type != AutomaticDoorSettingsType.ViennaExpansion);

            this.ShowView(ViewKeys.SystemSettingsBalanceContent, navigationTicket);

            // Read after ShowView so the balance page exists underneath before a redirect to the
            // region page is made.
            SystemSettingsSubArea subAreaToShow = this.SettingsGuiService.SubAreaToShow;
            if (subAreaToShow == SystemSettingsSubArea.BalanceRegion)
            {
                this.NavigateToContext(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsRegion);
            }

            // Requests the same area again with SystemSettingsSubArea.None, so the sub-area just
            // acted on is not passed along again.
            this.SettingsGuiService.RequestShowArea(this.SettingsGuiService.AreaToShow, SystemSettingsSubArea.None);
        }

        /// <summary>
        /// Left empty: this page keeps no edited values of its own to apply.
        /// </summary>
        protected override void ApplyChanges()
        {
        }

        /// <summary>
        /// Left empty for the same reason: there is nothing local to discard.
        /// </summary>
        protected override void DiscardChanges()
        {
        }

        protected override void ReleaseResources()
        {
            // Drops the configuration reference taken in OnEnterContext.
            this._doorAutomationConfiguration = null;
        }

        private void HandleShowDoorAutomationCommand()
        {
            this.NavigateForward(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsDoorAutomation);
        }

        private void HandleShowRegionCommand()
        {
            this.NavigateForward(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsRegion);
        }

        private void HandleShowDisplaySoundCommand()
        {
            this.NavigateForward(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsDisplaySound);
        }

        private void HandleShowQualityCommand()
        {
            // The indicator is shown before the navigation is queued.
            ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Show(false);
            // Subscribes before navigating, so the ContextNavigated event for the quality page
            // cannot be raised before the handler is attached.
            this.NavigationRoot.ContextNavigated += this.QualityContextNavigatedHandler;
            // BeginInvoke queues the navigation on the dispatcher instead of running it inline.
            // The current handler returns first, and the busy indicator can appear before the
            // quality context tree is built.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => this.NavigateForward(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsQuality)));
        }

        // Needed the Context tree to be displayed before the Busyindicator is hided
        private void QualityContextNavigatedHandler(object sender, PRIRONOR.Spectra.GuiFramework.Navigation.NavigatedEventArgs args)
        {
            // Other navigation events pass through and leave the handler attached. Only the
            // NavigateToContext event for the quality page hides the indicator.
            if (args.NavigationType == PRIRONOR.Spectra.GuiFramework.Navigation.NavigationType.NavigateToContext && args.ContextKey == PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsQuality)
            {
                ServiceLocator.Default.GetInstance<IBusyIndicatorService>().Hide();
                // Unsubscribes here, so the hide happens once per quality command.
                this.NavigationRoot.ContextNavigated -= this.QualityContextNavigatedHandler;
            }
        }

        private void HandleShowGeneralCommand()
        {
            this.NavigateForward(PRIRONOR.DaVinci.Gui.Navigation.ContextKeys.SystemSettingsGeneral);
        }
    }
}
