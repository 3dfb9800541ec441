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
	/// Global navigation configuration for DaVinci terminals with 480 x 800 resolution.
	/// On these terminals there are special custom specific picker view models/views.
	/// </summary>
	public class DefaultSmallPickerViewManager : IPickerViewManager
	{
		/// <summary>
		/// Registers the navigation.
		/// </summary>
		/// <param name="navigationRoot">The navigation root.</param>
		/// <param name="frameName">Name of the frame.</param>
		public void RegisterNavigation(INavigationRoot navigationRoot, string frameName)
		{
			// see IPickerViewManager.RegisterNavigation

			navigationRoot.RegisterView<TimePickerViewSmall>(ViewKeys.TimePickerViewKey, InstanceLifetime.PerApplication, frameName);
			// Only the normal time and date pickers have small variants; the wizard views are the
			// same as in DefaultPickerViewManager.
			navigationRoot.RegisterView<DatePickerViewSmall>(ViewKeys.DatePickerViewKey, InstanceLifetime.PerApplication, frameName);
			// The wizard views and contexts are registered, yet the wizard properties below never
			// return their keys.
			navigationRoot.RegisterView<TimePickerWizardView>(ViewKeys.TimePickerWizardViewKey, InstanceLifetime.PerApplication, frameName);
			navigationRoot.RegisterView<DatePickerWizardView>(ViewKeys.DatePickerWizardViewKey, InstanceLifetime.PerApplication, frameName);

			// Context registration is identical to DefaultPickerViewManager; only the view types
			// differ.
			navigationRoot.RegisterContext<TimePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerTimeContextKey, new List<string> { ViewKeys.TimePickerViewKey });
			navigationRoot.RegisterContext<TimePickerWizardViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerWizardTimeContextKey, new List<string> { ViewKeys.TimePickerWizardViewKey });
			navigationRoot.RegisterContext<DatePickerViewModel>(ScopeKeys.PickerScopeKey, ContextKeys.PickerDateContextKey, new List<string> { ViewKeys.DatePickerViewKey });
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
				// Returns the normal time context, which opens TimePickerViewSmall.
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
				// Returns the normal time context, not the wizard one, so wizard callers get the
				// small time picker.
				return ContextKeys.PickerTimeContextKey;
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
				// Returns the normal date context, which opens DatePickerViewSmall.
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
				// Returns the normal date context, not the wizard one, so wizard callers get the
				// small date picker.
				return ContextKeys.PickerDateContextKey;
			}
		}
	}
}
