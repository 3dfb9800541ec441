/*
 * Registers the same four picker contexts as the standard manager, but maps the plain time and
 * date view keys to their small view types and leaves the wizard views unchanged. The view keys
 * and context keys match the standard manager, so PickerService and the view models work with
 * either manager; only the view type chosen for a key differs. Pass an instance to the
 * PickerService.Initialize overload that takes a view manager to use it.
 */
using System.Collections.Generic;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    ///     Default view manager to show the small date time picker
    /// </summary>
    public class DefaultSmallPickerViewManager : IPickerViewManager
    {
        /// <summary>
        ///     <see cref="IPickerViewManager.RegisterNavigation"/>
        /// </summary>
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName)
        {
            // Only these two registrations differ from the standard manager: the plain time key
            // resolves to TimePickerViewSmall and the plain date key to DatePickerViewSmall.
            navigationRoot.RegisterView<TimePickerViewSmall>(ViewKeys.TimePickerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<DatePickerViewSmall>(ViewKeys.DatePickerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<TimePickerWizardView>(ViewKeys.TimePickerWizardViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<DatePickerWizardView>(ViewKeys.DatePickerWizardViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);

            // The contexts are identical to the standard manager's, so TimePickerViewModel still
            // enters with TimePickerViewKey and now receives the small view.
            navigationRoot.RegisterContext<TimePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerTimeContextKey, new List<string> { ViewKeys.TimePickerViewKey });
            navigationRoot.RegisterContext<TimePickerWizardViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerWizardTimeContextKey, new List<string> { ViewKeys.TimePickerWizardViewKey });
            navigationRoot.RegisterContext<DatePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerDateContextKey, new List<string> { ViewKeys.DatePickerViewKey });
            navigationRoot.RegisterContext<DatePickerWizardViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerWizardDateContextKey, new List<string> { ViewKeys.DatePickerWizardViewKey });
        }

        /// <summary>
        ///     <see cref="IPickerViewManager.TimePickerContext"/>
        /// </summary>
        public string TimePickerContext
        {
            get
            {
                return ContextKeys.PickerTimeContextKey;
            }
        }

        /// <summary>
        ///     <see cref="IPickerViewManager.TimePickerWizardContext"/>
        /// </summary>
        public string TimePickerWizardContext
        {
            get
            {
                return ContextKeys.PickerTimeContextKey;
            }
        }

        /// <summary>
        ///     <see cref="IPickerViewManager.DatePickerContext"/>
        /// </summary>
        public string DatePickerContext
        {
            get
            {
                return ContextKeys.PickerDateContextKey;
            }
        }

        /// <summary>
        ///     <see cref="IPickerViewManager.DatePickerWizardContext"/>
        /// </summary>
        public string DatePickerWizardContext
        {
            get
            {
                return ContextKeys.PickerDateContextKey;
            }
        }
    }
}
