/*
 * Runs the time and date pickers as one UI-thread service that closes any open picker before
 * showing another. Initialize registers the picker views and contexts through an
 * IPickerViewManager and stores a single PickerService in the IoC container; it must run before
 * the service is resolved. Each Show call cancels the open picker, gets the context's view model
 * from the navigation root, initializes it with the caller's callbacks and a hide action,
 * navigates to the context and records the view model. The recorded view model fields drive the
 * shown flags and their change events. Hiding leaves the picker scope and clears the field.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    /// <summary>
    ///     Implementation of <see cref="IPickerService"/>
    /// </summary>
    public sealed class PickerService : IPickerService
    {
        #region events
        /// <summary>
        /// Raised from UpdateTimePickerViewModel whenever the stored time view model reference
        /// changes, which covers the picker opening and closing.
        /// </summary>
        public event EventHandler IsTimePickerShownChanged;

        public event EventHandler IsDatePickerShownChanged;
        #endregion

        private readonly IPickerViewManager _viewManager;
        private readonly INavigationRoot _navigationRoot;

        /// <summary>
        /// Non-null exactly while the matching picker is shown; assigned only through the Update
        /// methods so the change events fire.
        /// </summary>
        private DatePickerViewModelBase _datePickerViewModel = null;
        private TimePickerViewModelBase _timePickerViewModel = null;

        public bool IsDatePickerShown
        {
            get
            {
                return this._datePickerViewModel != null;
            }
        }

        public bool IsTimePickerShown
        {
            get
            {
                return this._timePickerViewModel != null;
            }
        }

        /// <summary>
        /// Private, so instances come only from Initialize, which hands the one instance to the
        /// container.
        /// </summary>
        private PickerService(IPickerViewManager viewManager, INavigationRoot navigationRoot)
        {
            this._viewManager = viewManager;
            this._navigationRoot = navigationRoot;
        }

        #region initialize
        /// <summary>
        ///     Initialize the picker service singleton. Must be called before the first usage of <see cref="IServiceList.PickerService"/>
        /// </summary>
        public static void Initialize(string frameName)
        {
            // Resolves the navigation root from the default container and, through the chained
            // overloads, uses DefaultPickerViewManager.
            Initialize(IocContainer.Default, IocContainer.Default.GetInstance<INavigationRoot>(), frameName);
        }

        /// <summary>
        ///     Initialize the picker service singleton. Must be called before the first usage of <see cref="IServiceList.PickerService"/>
        /// </summary>
        public static void Initialize(
            IocContainer container,
            INavigationRoot navigationRoot,
            string frameName)
        {
            Initialize(container, navigationRoot, frameName, new DefaultPickerViewManager());
        }

        /// <summary>
        ///     Initialize the picker service singleton. Must be called before the first usage of <see cref="IServiceList.PickerService"/>
        /// </summary>
        public static void Initialize(string frameName, IPickerViewManager viewManager)
        {
            Initialize(IocContainer.Default, IocContainer.Default.GetInstance<INavigationRoot>(), frameName, viewManager);
        }

        /// <summary>
        ///     Initialize the picker service singleton. Must be called before the first usage of <see cref="IServiceList.PickerService"/>
        /// </summary>
        public static void Initialize(
            IocContainer container,
            INavigationRoot navigationRoot,
            string frameName,
            IPickerViewManager viewManager)
        {
            // Registration must happen before the service exists, since every Show call asks the
            // navigation root for contexts the view manager registered.
            CheckUiThread();
            viewManager.RegisterNavigation(navigationRoot, frameName);
            // The new service is stored in the container under IPickerService; callers reach it
            // there, not through the private constructor.
            container.RegisterStaticInstance<IPickerService>(new PickerService(viewManager, navigationRoot));
        }
        #endregion

        #region IPickerService
        /// <summary>
        ///      <see cref="IPickerService.ShowDatePicker"/>
        /// </summary>
        public void ShowDatePicker(
            DateTime? date,
            CultureInfo cultureInfo, string title, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback)
        {
            ShowDatePicker(date, cultureInfo, title, callback, immediateCallback, this._viewManager.DatePickerContext);
        }

        /// <summary>
        ///      <see cref="IPickerService.ShowWizardDatePicker"/>
        /// </summary>
        public void ShowWizardDatePicker(DateTime? date, CultureInfo cultureInfo, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback)
        {
            // Wizard pickers pass an empty title and differ only by the context key the view
            // manager supplies.
            ShowDatePicker(date, cultureInfo, string.Empty, callback, immediateCallback, this._viewManager.DatePickerWizardContext);
        }

        private void ShowDatePicker(
            DateTime? date,
            CultureInfo cultureInfo, string title, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback,
            string pickerContextKey)
        {
            CheckUiThread();
            // Passing false cancels any open picker, so its callback receives its original value
            // before this picker replaces it.
            this.HideAnyPicker(false);
            var viewModel = (DatePickerViewModelBase)this._navigationRoot.GetContextViewModel(ScopeKeys.PickerScopeKey, pickerContextKey);
            // The cast assumes the context under this key has a DatePickerViewModelBase view
            // model; HideDatePicker is passed as the action that closes it.
            viewModel.Initialize(date, cultureInfo, title, callback, immediateCallback, this.HideDatePicker);
            this._navigationRoot.NavigateToContext(ScopeKeys.PickerScopeKey, pickerContextKey);
            // Recorded after navigation, so IsDatePickerShown turns true and the event fires only
            // once the context has been entered.
            this.UpdateDatePickerViewModel(viewModel);
        }

        /// <summary>
        ///      <see cref="IPickerService.ShowTimePicker"/>
        /// </summary>
        public void ShowTimePicker(DateTime? time, string title, bool isMeridiem, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback)
        {
            this.ShowTimePicker(time, title, isMeridiem, callback, immediateCallback, this._viewManager.TimePickerContext);
        }

        /// <summary>
        ///      <see cref="IPickerService.ShowWizardTimePicker"/>
        /// </summary>
        public void ShowWizardTimePicker(DateTime? time, bool isMeridiem, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback)
        {
            this.ShowTimePicker(time, string.Empty, isMeridiem, callback, immediateCallback, this._viewManager.TimePickerWizardContext);
        }

        private void ShowTimePicker(
            DateTime? time, string title, bool isMeridiem, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback,
            string pickerContextKey)
        {
            CheckUiThread();
            this.HideAnyPicker(false);

            var viewModel = (TimePickerViewModelBase)this._navigationRoot.GetContextViewModel(ScopeKeys.PickerScopeKey, pickerContextKey);
            // The time view model calls HideTimePicker, its leave action, after its result
            // callback returns true for a confirm or cancel.
            viewModel.Initialize(time, title, isMeridiem, callback, immediateCallback, this.HideTimePicker);
            this._navigationRoot.NavigateToContext(ScopeKeys.PickerScopeKey, pickerContextKey);
            this.UpdateTimePickerViewModel(viewModel);
        }

        /// <summary>
        ///      <see cref="IPickerService.IsAnyPickerShown"/>
        /// </summary>
        public bool IsAnyPickerShown
        {
            get
            {
                // Reading this property also requires the UI thread and throws otherwise.
                CheckUiThread();
                return
                    this.IsDatePickerShown ||
                    this.IsTimePickerShown;
            }
        }

        /// <summary>
        ///      <see cref="IPickerService.HideAnyPicker"/>
        /// </summary>
        public void HideAnyPicker(bool acceptInput)
        {
            CheckUiThread();

            // The date picker is hidden after its confirm or cancel call, whatever that call does.
            if (IsDatePickerShown)
            {
                if (acceptInput)
                {
                    // set the value after the input has been confirmed
                    this._datePickerViewModel.ConfirmDateInput();
                }
                else
                {
                    // reset the value to the value stored before the input was canceled
                    this._datePickerViewModel.CancelDateInput();
                }
                this.HideDatePicker();
            }

            if (IsTimePickerShown)
            {
                // Read into a local before the confirm or cancel call, since that call can end in
                // HideTimePicker clearing the field.
                var viewModel = this._timePickerViewModel;
                if (viewModel != null)
                {
                    if (acceptInput)
                    {
                        viewModel.ConfirmTimeInput();
                    }
                    else
                    {
                        viewModel.CancelTimeInput();
                    }
                }
                this.HideTimePicker();
            }

        }
        #endregion

        #region private
        private void UpdateDatePickerViewModel(DatePickerViewModelBase viewModel)
        {
            // Reference comparison: setting the same view model again, or null when already null,
            // raises no event.
            if (this._datePickerViewModel != viewModel)
            {
                this._datePickerViewModel = viewModel;
                if (this.IsDatePickerShownChanged != null)
                {
                    // Checked for null first, since invoking an event with no subscribers would
                    // throw NullReferenceException.
                    this.IsDatePickerShownChanged(this, new EventArgs());
                }
            }
        }

        private void UpdateTimePickerViewModel(TimePickerViewModelBase viewModel)
        {
            if (this._timePickerViewModel != viewModel)
            {
                this._timePickerViewModel = viewModel;
                if (this.IsTimePickerShownChanged != null)
                {
                    this.IsTimePickerShownChanged(this, new EventArgs());
                }
            }
        }

        internal void HideDatePicker()
        {
            // Leaves the whole picker scope rather than a specific context, then clears the field
            // so IsDatePickerShown reports false.
            this._navigationRoot.LeaveContext(ScopeKeys.PickerScopeKey);
            this.UpdateDatePickerViewModel(null);
        }

        internal void HideTimePicker()
        {
            this._navigationRoot.LeaveContext(ScopeKeys.PickerScopeKey);
            this.UpdateTimePickerViewModel(null);
        }

        private static void CheckUiThread()
        {
            // CheckAccess is false off the dispatcher thread; Initialize, the Show methods,
            // HideAnyPicker and IsAnyPickerShown call this first, so use from another thread fails
            // with InvalidOperationException.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Navigation framework must be used on UI thread.");
            }
        }
        #endregion
    }
}
