/*
 * Wires the standard picker into navigation. RegisterNavigation binds four view types to view keys
 * in the caller's frame, then binds four view models to context keys in the picker scope, each
 * context showing one of those views. The four read-only properties hand back the matching context
 * keys. PickerService passes these keys to GetContextViewModel and NavigateToContext, so each
 * property must name a context registered here.
 */
using System.Collections.Generic;
using PRIRONOR.Spectra.GuiFramework.GuiServices;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    ///     Default view manager to show the standard date time picker
    /// </summary>
    public class DefaultPickerViewManager : IPickerViewManager
    {
        /// <summary>
        ///     <see cref="IPickerViewManager.RegisterNavigation"/>
        /// </summary>
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName)
        {
            // All four views go into the same frame passed by the caller, with the PerApplication
            // lifetime and no sub-frame keys; the wizard variants differ from the plain ones only
            // by key and view type.
            navigationRoot.RegisterView<TimePickerView>(ViewKeys.TimePickerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<DatePickerView>(ViewKeys.DatePickerViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<TimePickerWizardView>(ViewKeys.TimePickerWizardViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);
            navigationRoot.RegisterView<DatePickerWizardView>(ViewKeys.DatePickerWizardViewKey, InstanceLifetime.PerApplication, frameName, NavigatableViewDescription.NoSubFrameKeys);

            // Every context shares ScopeKeys.PickerScopeKey, so one LeaveContext on that scope in
            // PickerService closes whichever picker is open; each list holds the single view key
            // that the view model's OnEnterContext shows.
            navigationRoot.RegisterContext<TimePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerTimeContextKey, new List<string>{ViewKeys.TimePickerViewKey});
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
                return ContextKeys.PickerWizardTimeContextKey;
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
                return ContextKeys.PickerWizardDateContextKey;
            }
        }
    }
}
