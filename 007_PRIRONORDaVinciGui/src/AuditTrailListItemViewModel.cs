/*
 * Wraps one audit trail entry as a history list row for binding. The static constructor maps the
 * base properties and this class's property names to getters in one shared type descriptor. Each
 * display getter copes with a null DataObject: timestamp, icons and user give an empty string,
 * while object name, key and action give "---". Text values are translated first and then given
 * the not-available check. Changed parameters are built only on demand. LoadParameters fills them,
 * ReleaseParameters drops them, and the setter raises change notices for both Parameters and
 * HasParameters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui
{
    public class AuditTrailListItemViewModel : HistoryListItemViewModelBase<AuditTrailEntry>
    {
        // ReSharper disable once StaticFieldInGenericType
        private static readonly ITypeDescriptor<AuditTrailListItemViewModel> TypeDescriptor;
        /// <summary>
        /// Null until LoadParameters runs, and null again after ReleaseParameters; HasParameters
        /// treats null the same as an empty list.
        /// </summary>
        private ObservableCollection<AuditTrailParameterViewModel> _parameters;

        /// <summary>
        /// Runs once for the type. The names mapped here match the ones raised through
        /// OnPropertyChanged in the Parameters setter.
        /// </summary>
        static AuditTrailListItemViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<AuditTrailListItemViewModel>();
            MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("Action", vm => vm.Action);
            TypeDescriptor.MapProperty("ObjectName", vm => vm.ObjectName);
            TypeDescriptor.MapProperty("UserIdWithDefault", vm => vm.UserIdWithDefault);
            TypeDescriptor.MapProperty("ObjectKey", vm => vm.ObjectKey);
            TypeDescriptor.MapProperty("Parameters", vm => vm.Parameters);
            TypeDescriptor.MapProperty("HasParameters", vm => vm.HasParameters);
        }

        /// <summary>
        /// Builds a row for a stored entry; the entry and the pressed callback both go to the base
        /// class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AuditTrailListItemViewModel(AuditTrailEntry dataObject, Action<HistoryListItemViewModelBase<AuditTrailEntry>> pressedCallbackAction)
            : base(TypeDescriptor, dataObject, pressedCallbackAction)
        {
        }

        /// <summary>
        /// Builds a row from a list item type alone, with no entry passed in; the null-DataObject
        /// branches in the getters cover such rows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AuditTrailListItemViewModel(HistoryListItemType historyListItemType, Action<HistoryListItemViewModelBase<AuditTrailEntry>> pressedCallbackAction)
            : base(TypeDescriptor, historyListItemType, pressedCallbackAction)
        {
        }

        public override string Timestamp
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                return DataObject.Timestamp.ToDateTimeString(true);
            }
        }

        public override string RegularIconPath
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                // Each action type maps to an icon name ending in _re, and PressedIconPath uses
                // the same names ending in _pr. An action type not listed throws instead of
                // returning an empty path, so a new ActionType value needs a case here and in
                // PressedIconPath.
                switch (DataObject.ActionType)
                {
                    case ActionType.Create:
                        return PathProvider.GetIconPath("audittrail_action_add_contentbtn_re");
                    case ActionType.Configure:
                        return PathProvider.GetIconPath("audittrail_action_configure_contentbtn_re");
                    case ActionType.Delete:
                        return PathProvider.GetIconPath("audittrail_action_delete_contentbtn_re");
                    case ActionType.Import:
                        return PathProvider.GetIconPath("audittrail_action_import_contentbtn_re");
                    case ActionType.Export:
                        return PathProvider.GetIconPath("audittrail_action_export_contentbtn_re");
                    default:
                        throw new InvalidOperationException("Unknown action type: " + DataObject.ActionType);
                }
            }
        }

        public override string PressedIconPath
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                switch (DataObject.ActionType)
                {
                    case ActionType.Create:
                        return PathProvider.GetIconPath("audittrail_action_add_contentbtn_pr");
                    case ActionType.Configure:
                        return PathProvider.GetIconPath("audittrail_action_configure_contentbtn_pr");
                    case ActionType.Delete:
                        return PathProvider.GetIconPath("audittrail_action_delete_contentbtn_pr");
                    case ActionType.Import:
                        return PathProvider.GetIconPath("audittrail_action_import_contentbtn_pr");
                    case ActionType.Export:
                        return PathProvider.GetIconPath("audittrail_action_export_contentbtn_pr");
                    default:
                        throw new InvalidOperationException("Unknown action type: " + DataObject.ActionType);
                }
            }
        }

        public override string Title
        {
            get
            {
                // The title is the translated action, so it reads "---" when there is no entry.
                return Action;
            }
        }

        public override string UserId
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                return LocalizationHelper.Translate(DataObject.UserId);
            }
        }

        public string UserIdWithDefault
        {
            get
            {
                // UserId gives an empty string when there is no entry, and that value goes through
                // the same not-available check.
                return GlobalStrings.GetNotAvailableCheckedString(UserId);
            }
        }

        public string ObjectName
        {
            get
            {
                if (DataObject == null)
                {
                    return "---";
                }

                // Translation comes first, and the not-available check is applied to the
                // translated result; ObjectKey and Action follow the same order.
                return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(DataObject.ObjectName));
            }
        }
        public string ObjectKey
        {
            get
            {
                if (DataObject == null)
                {
                    return "---";
                }

                return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(DataObject.ObjectKey));
            }
        }
        public string Action
        {
            get
            {
                if (DataObject == null)
                {
                    return "---";
                }

                return GlobalStrings.GetNotAvailableCheckedString(LocalizationHelper.Translate(DataObject.Action));
            }
        }

        public ObservableCollection<AuditTrailParameterViewModel> Parameters
        {
            get
            {
                return _parameters;
            }
            // Only LoadParameters and ReleaseParameters assign this. Assigning the same instance
            // does nothing. Otherwise the old collection is cleared before it is replaced, so
            // anything still holding it sees it emptied. HasParameters is raised too because it is
            // computed from this field.
            private set
            {
                if (_parameters == value)
                {
                    return;
                }

                if (_parameters != null)
                {
                    _parameters.Clear();
                }

                _parameters = value;
                OnPropertyChanged("Parameters");
                OnPropertyChanged("HasParameters");
            }
        }

        public bool HasParameters
        {
            get
            {
                return _parameters != null && _parameters.Count > 0;
            }
        }

        /// <summary>
        /// Builds a new collection on every call, translating each changed parameter's name, old
        /// value and new value. DataObject must not be null here, unlike in the display getters.
        /// The collection is filled before it is assigned, so one notice covers every row. Example:
        /// an entry with two changed parameters gives Parameters.Count 2 and HasParameters true.
        /// </summary>
        public void LoadParameters()
        {
            var parameters = new ObservableCollection<AuditTrailParameterViewModel>();
            foreach (var parameter in DataObject.ChangedParameters)
            {
                parameters.Add(new AuditTrailParameterViewModel(LocalizationHelper.Translate(parameter.Name), LocalizationHelper.Translate(parameter.OldValue), LocalizationHelper.Translate(parameter.NewValue)));
            }

            Parameters = parameters;
        }
        
        /// <summary>
        /// Passing null through the setter clears the old collection and makes HasParameters false.
        /// </summary>
        public void ReleaseParameters()
        {
            Parameters = null;
        }
    }
}
