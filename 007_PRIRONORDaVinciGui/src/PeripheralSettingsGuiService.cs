/*
 * Opens the system settings peripherals page with a given peripheral selected, and only works on
 * the UI thread. ShowPeripheral resolves the system settings service on its first call and fetches
 * the peripherals view model from the navigation root. If the peripherals area is already shown,
 * it sets the selection directly. Otherwise it stores the peripheral as the initial selection and
 * requests that area.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class PeripheralSettingsGuiService : IPeripheralSettingsGuiService
    {
        /// <summary>
        /// Resolved from the service locator on the first ShowPeripheral call instead of being
        /// injected, then cached for later calls.
        /// </summary>
        private ISystemSettingsGuiService _systemSettingsGuiService;
        private readonly INavigationRoot _navigationRoot;

        public PeripheralSettingsGuiService(INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public void ShowPeripheral(IPeripheral peripheral)
        {
            CheckUiThread();
            ParameterHelper.ThrowIfNull(peripheral, "peripheral");

            if (_systemSettingsGuiService == null)
            {
                _systemSettingsGuiService = Base.Ioc.ServiceLocator.Default.GetInstance<ISystemSettingsGuiService>();
            }

            var viewModel = GetViewModel();

            // When the peripherals area is already showing, the selection is changed in place.
            // Otherwise the peripheral is stored in InitiallySelectedPeripheral before the area is
            // requested.
            if (_systemSettingsGuiService.AreaToShow == SystemSettingsArea.Peripherals)
            {
                viewModel.SelectedPeripheral = peripheral;
            }
            else
            {
                viewModel.InitiallySelectedPeripheral = peripheral;
                _systemSettingsGuiService.RequestShowArea(SystemSettingsArea.Peripherals, SystemSettingsSubArea.None);
            }
        }

        private static void CheckUiThread()
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("PeripheralSettingsGuiService must only be accessed on UI thread");
            }
        }

        /// <summary>
        /// Throws instead of returning null when no view model of this type exists for the system
        /// settings scope and peripherals context, so callers need no null check.
        /// </summary>
        private SystemSettingsPeripheralsViewModel GetViewModel()
        {
            SystemSettingsPeripheralsViewModel peripheralsViewModel;
            peripheralsViewModel = _navigationRoot.GetContextViewModel(ScopeKeys.SystemSettings, ContextKeys.SystemSettingsPeripherals) as SystemSettingsPeripheralsViewModel;
            if (peripheralsViewModel == null)
            {
                throw new InvalidOperationException("SystemSettingsPeripheralsViewModel is required, but has not been registered.");
            }
            return peripheralsViewModel;
        }
    }
}
