#region Using Directives

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;

#endregion

namespace PRIRONOR.DaVinci.Gui.Navigation
{
    /// <summary>
    /// Default navigation configuration for spectra terminals.
    /// On these terminals there are default picker view models/views.
    /// </summary>
    public class DefaultPickerViewManager : IPickerViewManager
    {
        /// <summary>
        /// Registers the navigation.
        /// </summary>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="frameName">Name of the frame.</param>
        public void RegisterNavigation(INavigationRoot navigationRoot, string frameName)
        {
            // see IPickerViewManager.RegisterNavigation

            navigationRoot.RegisterView<TimePickerView>(ViewKeys.TimePickerViewKey, InstanceLifetime.PerApplication, frameName);
            // Time and date share one set of view keys with DefaultSmallPickerViewManager; only
            // the view types differ.
            navigationRoot.RegisterView<DatePickerView>(ViewKeys.DatePickerViewKey, InstanceLifetime.PerApplication, frameName);
            // Wizard pickers have their own views, contexts and view model types, separate from
            // the normal pickers.
            navigationRoot.RegisterView<TimePickerWizardView>(ViewKeys.TimePickerWizardViewKey, InstanceLifetime.PerApplication, frameName);
            navigationRoot.RegisterView<DatePickerWizardView>(ViewKeys.DatePickerWizardViewKey, InstanceLifetime.PerApplication, frameName);

            // Each context maps to a single view key registered above, all in the picker scope.
            navigationRoot.RegisterContext<TimePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerTimeContextKey, new List<string> { ViewKeys.TimePickerViewKey });
            navigationRoot.RegisterContext<TimePickerWizardViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerWizardTimeContextKey, new List<string> { ViewKeys.TimePickerWizardViewKey });
            navigationRoot.RegisterContext<DatePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerDateContextKey, new List<string> { ViewKeys.DatePickerViewKey });
            // Last context; the four properties below return exactly these four context keys.
            navigationRoot.RegisterContext<DatePickerWizardViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerWizardDateContextKey, new List<string> { ViewKeys.DatePickerWizardViewKey });
        }

        /// <summary>
        /// Gets the time picker context.
        /// </summary>
        /// <value>
        /// The time picker context.
        /// </value>
        public string TimePickerContext
        {
            get
            {
                // This must match the key registered in RegisterNavigation, or the picker cannot
                // open.
                return ContextKeys.PickerTimeContextKey;
            }
        }

        /// <summary>
        /// Gets the wizard time picker context.
        /// </summary>
        /// <value>
        /// The wizard time picker context.
        /// </value>
        public string TimePickerWizardContext
        {
            get
            {
                // Unlike the small variant, this returns the separate wizard context, so the
                // wizard view is shown.
                return ContextKeys.PickerWizardTimeContextKey;
            }
        }

        /// <summary>
        /// Gets the date picker context.
        /// </summary>
        /// <value>
        /// The date picker context.
        /// </value>
        public string DatePickerContext
        {
            get
            {
                // Returns the same key as registered for DatePickerViewModel.
                return ContextKeys.PickerDateContextKey;
            }
        }

        /// <summary>
        /// Gets the wizard date picker context.
        /// </summary>
        /// <value>
        /// The wizard date picker context.
        /// </value>
        public string DatePickerWizardContext
        {
            get
            {
                // Returns the wizard date context, which opens DatePickerWizardView.
                return ContextKeys.PickerWizardDateContextKey;
            }
        }
    }
}
