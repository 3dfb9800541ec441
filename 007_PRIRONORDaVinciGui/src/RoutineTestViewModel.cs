/*
 * View model for one routine test entry in a fly-in list. It shows the test's name, a type icon, a
 * status icon, the last execution date and result, a due-date text, and a flag telling the view
 * whether the user may execute or configure the test. The static constructor maps these properties
 * on a shared type descriptor and takes ServiceLock as the lock around every read of the model.
 * The constructor subscribes to the test's PropertyChanged and sets the type icon; the public
 * RefreshStatusProperties recomputes everything else and also runs when the model reports an
 * IsEnabled or DueDate change. Model events from other threads are re-posted to the dispatcher,
 * and after Dispose notifications and refreshes are ignored.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestViewModel : TopFlyInListEntryViewModel
    {
        private static readonly ITypeDescriptor<RoutineTestViewModel> TypeDescriptor;
        /// <summary>
        /// Reentrant: RefreshStatusProperties holds it while the private Is* helpers and the event
        /// handler take it again on the same thread.
        /// </summary>
        private static readonly ReentrantLock Lock;

        [NotNull]
        [ItemNotNull]
        private Dispatcher _dispatcher;

        /// <summary>
        /// Set once by Dispose; it stops late model events and queued dispatcher callbacks from
        /// touching the cleared RoutineTest and _dispatcher.
        /// </summary>
        private bool _disposed;
        private bool _cannotExecuteOrConfigureRoutineTest;

        [CanBeNull]
        [ItemNotNull]
        private string _lastExecutionDateTimeAndState;

        [CanBeNull]
        private string _dueDate;
        private IRoutineTestService _routineTestService;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static RoutineTestViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<RoutineTestViewModel>();
            // The inherited mapping runs first, then this class adds its four properties to the
            // same descriptor.
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("Name", vm => vm.Name);
            TypeDescriptor.MapProperty("LastExecutionDateTimeAndState", vm => vm.LastExecutionDateTimeAndState);
            TypeDescriptor.MapProperty("DueDate", vm => vm.DueDate);
            TypeDescriptor.MapProperty("CannotExecuteOrConfigureRoutineTest", vm => vm.CannotExecuteOrConfigureRoutineTest);
            Lock = ServiceLock.Instance;
        }

        // Optimization hint: This must be lock free to be accessible from the UI thread.
        // Any property must ensure to call OnPropertyChanged when the state is completely updated.
        // Beware: all exposed getters must deliver a full correct state when called from within the OnPropertyChanged(string) method.
        public bool CannotExecuteOrConfigureRoutineTest
        {
            get
            {
                return _cannotExecuteOrConfigureRoutineTest;
            }

            private set
            {
                if (_cannotExecuteOrConfigureRoutineTest != value)
                {
                    _cannotExecuteOrConfigureRoutineTest = value;
                    OnPropertyChanged("CannotExecuteOrConfigureRoutineTest");
                }
            }
        }

        public RoutineTestViewModel(
            [NotNull] BaseRoutineTest routineTest,
            [NotNull] Dispatcher dispatcher)
            : base(TypeDescriptor)
        {
            // Checked before any state is set, so AttachToModel never subscribes to a null model.
            ParameterHelper.ThrowIfNull(routineTest, "routineTest");
            ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");

            RoutineTest = routineTest;
            _dispatcher = dispatcher;

            // The status texts and icons are not computed here; they stay unset until
            // RefreshStatusProperties is called.
            AttachToModel();
            DefineTypeIcon();
        }

        [NotNull]
        public BaseRoutineTest RoutineTest
        {
            get;
            private set;
        }

        [NotNull]
        [UsedImplicitly]
        public string Name
        {
            get
            {
                // Read from the model under the lock on every call rather than cached; a Name
                // change on the model is forwarded by OnRoutineTestPropertyChanged so the view
                // reads it again.
                return Lock.DoSafe(() => RoutineTest.Name);
            }
        }

        // Optimization hint: This must be lock free to be accessible from the UI thread.
        // Any property must ensure to call OnPropertyChanged when the state is completely updated.
        // Beware: all exposed getters must deliver a full correct state when called from within the OnPropertyChanged(string) method.
        [CanBeNull]
        public string LastExecutionDateTimeAndState
        {
            get
            {
                return _lastExecutionDateTimeAndState;
            }

            private set
            {
                if (_lastExecutionDateTimeAndState == value)
                {
                    return;
                }

                _lastExecutionDateTimeAndState = value;
                OnPropertyChanged("LastExecutionDateTimeAndState");
            }
        }

        // Optimization hint: This must be lock free to be accessible from the UI thread.
        // Any property must ensure to call OnPropertyChanged when the state is completely updated.
        // Beware: all exposed getters must deliver a full correct state when called from within the OnPropertyChanged(string) method.
        [CanBeNull]
        public string DueDate
        {
            get
            {
                return _dueDate;
            }

            private set
            {
                if (_dueDate == value)
                {
                    return;
                }

                _dueDate = value;
                OnPropertyChanged("DueDate");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose skips the detach and clearing but still reaches base.Dispose.
            if (disposing && !_disposed)
            {
                DetachFromModel();

                // After this point only the _disposed checks keep queued callbacks from using
                // these fields.
                _dispatcher = null;
                RoutineTest = null;

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public void OnPropertyChanged([CanBeNull] string propertyName)
        {
            if (_disposed)
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        public void RefreshStatusProperties()
        {
            if (_disposed)
            {
                return;
            }

            using (new LockScope(Lock))
            {
                var permissionService = ServiceLocator.Default.GetInstance<IPermissionService>();
                // True when either permission is missing or the test is GWP-locked. Example: both
                // permitted and not locked gives false; lacking only ExecuteRoutineTests gives
                // true.
                CannotExecuteOrConfigureRoutineTest = !permissionService.IsPermitted(Operation.ChangeRoutineTestConfiguration) || !permissionService.IsPermitted(Operation.ExecuteRoutineTests) || RoutineTest.IsGwpLocked;

                // Checked in priority order: executing, overdue, pending, scheduled, otherwise a
                // transparent icon. A test that is both executing and overdue shows the running
                // icon. A disabled test is neither overdue nor scheduled, so it is transparent
                // unless it is executing or pending.
                if (IsExecuting)
                {
                    RegularStatusIconPath = PathProvider.GetIconPath("running_modifier_contentbtn_re");
                    PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("running_modifier_contentbtn_pr");
                }
                else if (IsOverdue)
                {
                    RegularStatusIconPath = PathProvider.GetIconPath("warning_modifier_contentbtn_re");
                    PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("warning_modifier_contentbtn_pr");
                }
                else if (IsPending)
                {
                    RegularStatusIconPath = PathProvider.GetIconPath("message_information_contentpanel_re");
                    PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("message_information_negative_re");
                }
                else if (IsScheduled)
                {
                    RegularStatusIconPath = PathProvider.GetIconPath("time_modifier_contentbtn_re");
                    PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("time_modifier_contentbtn_pr");
                }
                else
                {
                    RegularStatusIconPath = PathProvider.GetIconPath("transparent_contentbtn");
                    PressedOrCheckedStatusIconPath = PathProvider.GetIconPath("transparent_contentbtn");
                }

                // No execution yet gives the translated "never" text instead of a date.
                if (RoutineTest.LastExecuted == null)
                {
                    LastExecutionDateTimeAndState = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionNever}");
                }
                else
                {
                    string testState;
                    // Ok and OkWithWarning both show as passed, Failed as failed, and any other
                    // value falls to the cancelled text.
                    switch (RoutineTest.LastResult)
                    {
                        case RoutineTestResult.Ok:
                        case RoutineTestResult.OkWithWarning:
                            testState = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionPassed}");
                            break;
                        case RoutineTestResult.Failed:
                            testState = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionFailed}");
                            break;
                        default:
                            testState = LocalizationHelper.Translate("{GlobalRoutineTestLastExecutionCancelled}");
                            break;
                    }

                    string date = RoutineTest.LastExecuted.Value.ToDateString();
                    // Combines the two parts as "date / state".
                    LastExecutionDateTimeAndState = StringHelper.Format("{0} / {1}", date, testState);
                }

                // Disabled is checked first, and IsManual already requires an enabled test. The
                // final branch is reached only by an enabled, non-manual test and reads
                // DueDate.Value, so such a test is expected to have a due date.
                if (IsDisabled)
                {
                    DueDate = LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueDisabled}");
                }
                else if (IsManual)
                {
                    DueDate = LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueManual}");
                }
                else
                {
                    var dueDateHelper = new DueDateHelper(RoutineTest.DueDate.Value, DateTime.Now);
                    if (dueDateHelper.IsOverdue)
                    {
                        DueDate = LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueOverdue}");
                    }
                    else if (dueDateHelper.IsToday)
                    {
                        DueDate = LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueToday}");
                    }
                    else if (dueDateHelper.IsTomorrow)
                    {
                        DueDate = LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueTomorrow}");
                    }
                    else
                    {
                        // The translated pattern receives the number of calendar days until the
                        // due date.
                        DueDate = StringHelper.Format(LocalizationHelper.Translate("{RoutineTestsListEntryDueDateValueDays}"), dueDateHelper.DueDateDifferenceInCalendarDays);
                    }
                }
            }
        }

        private void AttachToModel()
        {
            // Resolved once per view model and used only by IsExecuting.
            _routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();

            RoutineTest.PropertyChanged += OnRoutineTestPropertyChanged;
        }

        private void DetachFromModel()
        {
            RoutineTest.PropertyChanged -= OnRoutineTestPropertyChanged;

            _routineTestService = null;
        }

        private void OnRoutineTestPropertyChanged([CanBeNull] object sender, [NotNull] PropertyChangedEventArgs e)
        {
            if (_disposed)
            {
                return;
            }

            // An event from another thread is posted back through BeginInvoke and re-enters here
            // on the dispatcher thread; the view model may have been disposed by then, which the
            // check above handles.
            if (_dispatcher.CheckAccess())
            {
                switch (e.PropertyName)
                {
                    // An IsEnabled change refreshes only when the test's frequency is Manual, and
                    // a DueDate change always refreshes. The lock is held around the frequency
                    // check, and the nested refresh takes it again.
                    case "IsEnabled":
                        using (new LockScope(Lock))
                        {
                            if (RoutineTest.Frequency == SchedulingFrequency.Manual)
                            {
                                RefreshStatusProperties();
                            }
                        }

                        break;
                    case "DueDate":
                        RefreshStatusProperties();
                        break;
                }

                // Every model property name is forwarded, whether or not it caused a refresh, so
                // views bound to the same name re-read it.
                OnPropertyChanged(e.PropertyName);
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnRoutineTestPropertyChanged(sender, e));
            }
        }

        private void DefineTypeIcon()
        {
            // TestType is read once under the lock. SpecificEvent and Reporting get their own
            // icons, and any other type gets the EC icon. The type icon is set only from the
            // constructor, so the event handler does not update it.
            switch (Lock.DoSafe(() => RoutineTest.TestType))
            {
                case RoutineTestType.SpecificEvent:
                    RegularTypeIconPath = PathProvider.GetIconPath("test_SE_contentbtn_re");
                    PressedOrCheckedTypeIconPath = PathProvider.GetIconPath("test_SE_contentbtn_pr");
                    break;
                case RoutineTestType.Reporting:
                    RegularTypeIconPath = PathProvider.GetIconPath("test_RP_contentbtn_re");
                    PressedOrCheckedTypeIconPath = PathProvider.GetIconPath("test_RP_contentbtn_pr");
                    break;
                default:
                    RegularTypeIconPath = PathProvider.GetIconPath("test_EC_contentbtn_re");
                    PressedOrCheckedTypeIconPath = PathProvider.GetIconPath("test_EC_contentbtn_pr");
                    break;
            }
        }

        private bool IsExecuting
        {
            get
            {
                // Compares by reference: the test counts as executing only when the service's
                // current test is this exact model instance.
                return Lock.DoSafe(() => ReferenceEquals(RoutineTest, _routineTestService.ExecutingTest));
            }
        }

        private bool IsDisabled
        {
            get
            {
                return Lock.DoSafe(() => !RoutineTest.IsEnabled);
            }
        }

        private bool IsManual
        {
            get
            {
                // Manual and scheduled are both false for a disabled test, so the two never hold
                // at the same time.
                return Lock.DoSafe(() => RoutineTest.Frequency == SchedulingFrequency.Manual && RoutineTest.IsEnabled);
            }
        }

        private bool IsScheduled
        {
            get
            {
                return Lock.DoSafe(() => RoutineTest.Frequency != SchedulingFrequency.Manual && RoutineTest.IsEnabled);
            }
        }

        private bool IsPending
        {
            get
            {
                return Lock.DoSafe(() => RoutineTest.IsPending);
            }
        }

        /// <summary>
        /// False for manual or disabled tests; otherwise DueDateHelper compares the due date with
        /// the current local time, which needs DueDate to have a value.
        /// </summary>
        private bool IsOverdue
        {
            get
            {
                using (new LockScope(Lock))
                {
                    if (RoutineTest.Frequency == SchedulingFrequency.Manual || !RoutineTest.IsEnabled)
                    {
                        return false;
                    }

                    var dueDateHelper = new DueDateHelper(RoutineTest.DueDate.Value, DateTime.Now);
                    return dueDateHelper.IsOverdue;
                }
            }
        }
    }
}
