namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;

    /// <summary>
    /// Test History list item view model.
    /// </summary>
    public class TestHistoryListItemViewModel : HistoryListItemViewModelBase<BusinessLogic.QualityManagement.RoutineTest.IRoutineTestData>
    {
        private static readonly ITypeDescriptor<TestHistoryListItemViewModel> TypeDescriptor;

        /// <summary>
        /// Base-class property mappings are registered once per type, against this type's
        /// descriptor.
        /// </summary>
        static TestHistoryListItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<TestHistoryListItemViewModel>();
            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestHistoryListItemViewModel"/> class.
        /// </summary>
        /// <param name="dataObject">The routine test data object.</param>
        /// <param name="pressedCallbackAction">The pressed callback action.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public TestHistoryListItemViewModel(BusinessLogic.QualityManagement.RoutineTest.IRoutineTestData dataObject, Action<HistoryListItemViewModelBase<BusinessLogic.QualityManagement.RoutineTest.IRoutineTestData>> pressedCallbackAction) :
            base(TypeDescriptor, dataObject, pressedCallbackAction)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TestHistoryListItemViewModel"/> class.
        /// </summary>
        /// <param name="historyListItemType">Value indicating the type of the list item.</param>
        /// <param name="pressedCallbackAction">The pressed callback action.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public TestHistoryListItemViewModel(HistoryListItemType historyListItemType, Action<HistoryListItemViewModelBase<BusinessLogic.QualityManagement.RoutineTest.IRoutineTestData>> pressedCallbackAction) :
            base(TypeDescriptor, historyListItemType, pressedCallbackAction)
        {
        }

        /// <summary>
        /// Gets the formatted date and time of the routine test represented by the list item.
        /// </summary>
        public override string Timestamp
        {
            get
            {
                // Entries and their data are read under the shared service lock, the same lock
                // that guards the routine test data elsewhere.
                using (new LockScope(ServiceLock.Instance))
                {
                    // Placeholder items built from a HistoryListItemType have no data object and
                    // show empty text.
                    return DataObject == null ? string.Empty : DataObject.EndDate.ToDateTimeString();
                }
            }
        }

        /// <summary>
        /// Gets the path to the regular icon for this instance
        /// </summary>
        public override string RegularIconPath
        {
            get
            {
                // Checked outside the lock; items without data show no icon.
                if (DataObject == null)
                {
                    return string.Empty;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Each result maps to the regular variant of its icon, marked by the "_re"
                    // suffix; PressedIconPath uses the matching "_pr" variant.
                    switch (DataObject.Result)
                    {
                        case RoutineTestResult.Passed:
                            return PathProvider.GetIconPath("status_ok_passed_contentbtn_re");
                        case RoutineTestResult.Warning:
                            return PathProvider.GetIconPath("status_warning_contentbtn_re");
                        case RoutineTestResult.Failed:
                            return PathProvider.GetIconPath("status_error_failed_contentbtn_re");
                        case RoutineTestResult.Cancelled:
                            return PathProvider.GetIconPath("status_cancelled_contentbtn_re");
                        default:
                            // A result added to RoutineTestResult without an icon here makes this
                            // getter throw, so every new result needs a case in both icon
                            // properties.
                            throw new InvalidOperationException("Unknown routine test result: " + DataObject.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the path to the pressed icon for this instance.
        /// </summary>
        public override string PressedIconPath
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                using (new LockScope(ServiceLock.Instance))
                {
                    // Must list the same results as RegularIconPath, so both icon states exist for
                    // every outcome.
                    switch (DataObject.Result)
                    {
                        case RoutineTestResult.Passed:
                            return PathProvider.GetIconPath("status_ok_passed_contentbtn_pr");
                        case RoutineTestResult.Warning:
                            return PathProvider.GetIconPath("status_warning_contentbtn_pr");
                        case RoutineTestResult.Failed:
                            return PathProvider.GetIconPath("status_error_failed_contentbtn_pr");
                        case RoutineTestResult.Cancelled:
                            return PathProvider.GetIconPath("status_cancelled_contentbtn_pr");
                        default:
                            throw new InvalidOperationException("Unknown routine test result: " + DataObject.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the title of this instance.
        /// </summary>
        public override string Title
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    return DataObject == null ? string.Empty : DataObject.Name;
                }
            }
        }

        /// <summary>
        /// Gets the user id displayed under this instance.
        /// </summary>
        public override string UserId
        {
            get
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    // The stored user name is passed through Translate before display.
                    return DataObject == null ? string.Empty : DataObject.UserName.Translate();
                }
            }
        }
    }
}
