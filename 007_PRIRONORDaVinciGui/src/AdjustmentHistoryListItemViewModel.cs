namespace PRIRONOR.DaVinci.Gui
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// History list item view model for adjustments.
    /// </summary>
    public class AdjustmentHistoryListItemViewModel : HistoryListItemViewModelBase<AdjustmentData>
    {
        /// <summary>
        /// The type descriptor.
        /// </summary>
        private static readonly ITypeDescriptor<AdjustmentHistoryListItemViewModel> TypeDescriptor;

        /// <summary>
        /// Initializes static members of the <see cref="AdjustmentHistoryListItemViewModel"/> class.
        /// </summary>
        static AdjustmentHistoryListItemViewModel()
        {
            // The descriptor must exist before MapProperties uses it, and before any constructor
            // passes it to the base class.
            TypeDescriptor = GetTypeDescriptor<AdjustmentHistoryListItemViewModel>();
            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentHistoryListItemViewModel"/> class.
        /// </summary>
        /// <param name="dataObject">Set the adjustment data.</param>
        /// <param name="pressedCallbackAction">Pressed callback action.</param>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AdjustmentHistoryListItemViewModel(AdjustmentData dataObject, System.Action<HistoryListItemViewModelBase<AdjustmentData>> pressedCallbackAction)
            : base(TypeDescriptor, dataObject, pressedCallbackAction)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdjustmentHistoryListItemViewModel"/> class.
        /// </summary>
        /// <param name="historyListItemType">History list item type.</param>
        /// <param name="pressedCallbackAction">Pressed callback action.</param>
        public AdjustmentHistoryListItemViewModel(HistoryListItemType historyListItemType, System.Action<HistoryListItemViewModelBase<AdjustmentData>> pressedCallbackAction)
            : base(TypeDescriptor, historyListItemType, pressedCallbackAction)
        {
        }

        /// <summary>
        /// Gets the timestamp of the run.
        /// </summary>
        public override string Timestamp
        {
            get 
            {
                // Items built from a HistoryListItemType have no data object, so every getter here
                // falls back to an empty string instead of throwing.
                if (this.DataObject != null)
                {
                    // StartDate is formatted with ToDateTimeString, so the list shows the start of
                    // the run, not its end.
                    return this.DataObject.StartDate.ToDateTimeString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the relative path of the icon file that should be shown when the element is in regular state.
        /// </summary>
        public override string RegularIconPath
        {
            get
            {
                if (this.DataObject == null)
                {
                    return string.Empty;
                }

                // Each outcome needs a case here and in PressedIconPath; an outcome added to
                // AdjustmentOutcome without a case reaches the default and throws when the item is
                // bound, so both switches must be kept in step.
                switch (this.DataObject.Result)
                {
                    case AdjustmentOutcome.Passed:
                        return PathProvider.GetIconPath("status_ok_passed_contentbtn_re");
                    case AdjustmentOutcome.PassedWithWarning:
                        return PathProvider.GetIconPath("status_warning_contentbtn_re");
                    case AdjustmentOutcome.Aborted:
                    case AdjustmentOutcome.Canceled:
                    case AdjustmentOutcome.Unknown:
                    case AdjustmentOutcome.AdjustmentPreparationFailed:
                        // Runs that ended without an evaluated result, including a failed startup,
                        // share the cancelled icon rather than the error icon.
                        return PathProvider.GetIconPath("status_cancelled_contentbtn_re");
                    case AdjustmentOutcome.Failed:
                    case AdjustmentOutcome.FailedOutOfTolerance:
                        // Undefined and NotYetEvaluated both became Unknown (003's name), which
                        // is listed with the cancelled runs above.
                        return PathProvider.GetIconPath("status_error_failed_contentbtn_re");
                    default:
                        throw new System.InvalidOperationException("Unknown adjustment result: " + this.DataObject.Result);
                }
            }
        }

        /// <summary>
        /// Gets the relative path of the icon file that should be shown when the element is in pressed state.
        /// </summary>
        public override string PressedIconPath
        {
            get
            {
                if (this.DataObject == null)
                {
                    return string.Empty;
                }

                // The mapping mirrors RegularIconPath outcome for outcome; only the "_pr" suffix
                // of the icon name differs from the regular "_re" one.
                switch (this.DataObject.Result)
                {
                    case AdjustmentOutcome.Passed:
                        return PathProvider.GetIconPath("status_ok_passed_contentbtn_pr");
                    case AdjustmentOutcome.PassedWithWarning:
                        return PathProvider.GetIconPath("status_warning_contentbtn_pr");
                    case AdjustmentOutcome.Aborted:
                    case AdjustmentOutcome.Canceled:
                    case AdjustmentOutcome.Unknown:
                    case AdjustmentOutcome.AdjustmentPreparationFailed:
                        return PathProvider.GetIconPath("status_cancelled_contentbtn_pr");
                    case AdjustmentOutcome.Failed:
                    case AdjustmentOutcome.FailedOutOfTolerance:
                        return PathProvider.GetIconPath("status_error_failed_contentbtn_pr");
                    default:
                        throw new System.InvalidOperationException("Unknown adjustment result: " + this.DataObject.Result);
                }
            }
        }

        /// <summary>
        /// Gets the title of the run.
        /// </summary>
        public override string Title
        {
            get 
            {
                if (this.DataObject == null)
                {
                    return string.Empty;
                }
                
                // A new AdjustmentType value needs a localization key here as well; otherwise the
                // default throws when the title is read.
                switch (this.DataObject.AdjustmentType)
                {
                    case AdjustmentType.Internal:
                        // The keys are passed in braces, which is the form
                        // LocalizationHelper.Translate is given throughout this class.
                        return LocalizationHelper.Translate("{AdjustmentTypeNameInternal}");
                    case AdjustmentType.External:
                        return LocalizationHelper.Translate("{AdjustmentTypeNameExternal}");
                    case AdjustmentType.Service:
                        return LocalizationHelper.Translate("{AdjustmentTypeNameService}");
                    default:
                        throw new System.InvalidOperationException("Unknown adjustment type: " + this.DataObject.AdjustmentType);
                }
            }
        }

        /// <summary>
        /// Gets the user id associated to the run.
        /// </summary>
        public override string UserId
        {
            get
            {
                if (this.DataObject != null)
                {
                    // The user name goes through the translator as well, so a name stored as a
                    // localization key shows in the current language.
                    return LocalizationHelper.Translate(this.DataObject.UserName);
                }

                return string.Empty;
            }
        }
    }
}
