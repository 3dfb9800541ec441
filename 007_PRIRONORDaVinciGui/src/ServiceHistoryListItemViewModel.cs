/*
 * Turns one service history entry into the display strings for a history list row. A row gets
 * either a data entry or just a list item type, and each display property returns an empty string
 * when no entry is set. The static constructor builds the type descriptor once and maps its
 * properties before any instance can pass that descriptor to the base class.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class ServiceHistoryListItemViewModel : HistoryListItemViewModelBase<ServiceHistoryEntry>
    {
        private static readonly PRIRONOR.Spectra.XamlBridge.Framework.Base.ITypeDescriptor<ServiceHistoryListItemViewModel> TypeDescriptor;

        /// <summary>
        /// Assigns the shared descriptor and then calls MapProperties with it, before any
        /// constructor runs and forwards it to the base.
        /// </summary>
        static ServiceHistoryListItemViewModel()
        {
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<ServiceHistoryListItemViewModel>();

            MapProperties(TypeDescriptor);
        }

        /// <summary>
        /// Initialize <see cref="ServiceHistoryListItemViewModel"/>
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public ServiceHistoryListItemViewModel([NotNull] ServiceHistoryEntry dataObject, System.Action<HistoryListItemViewModelBase<ServiceHistoryEntry>> pressedCallbackAction)
            : base(TypeDescriptor, dataObject, pressedCallbackAction)
        {

        }

        /// <summary>
        /// Builds a row from a list item type alone, with no entry; the getters below then fall
        /// back to empty strings wherever their null checks find no DataObject.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public ServiceHistoryListItemViewModel(HistoryListItemType historyListItemType, System.Action<HistoryListItemViewModelBase<ServiceHistoryEntry>> pressedCallbackAction)
            : base(TypeDescriptor, historyListItemType, pressedCallbackAction)
        {

        }

        /// <summary>
        /// Timestamp of the record as a date string
        /// </summary>
        public override string Timestamp
        {
            get
            {
                // Returns an empty string when there is no entry or the entry has no last service
                // date; otherwise returns that date formatted by ToDateString.
                return DataObject != null ? DataObject.LastServiceDate != null
                    ? (DataObject.LastServiceDate.Value).ToDateString()
                    : string.Empty : string.Empty;
            }
        }

        /// <summary>
        /// Path of the regular icon.
        /// </summary>
        public override string RegularIconPath
        {
            // Service rows show no icon, so both icon paths stay empty.
            get { return string.Empty; }
        }

        /// <summary>
        /// Path of the pressed icon.
        /// </summary>
        public override string PressedIconPath
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Title for the record
        /// </summary>
        public override string Title
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }
                // Every service entry gets the same translated label, whatever its contents.
                return LocalizationHelper.Translate("{ServiceHistoryServiceLabel}");
            }
        }

        /// <summary>
        /// Holds the name of next date
        /// </summary>
        public string NextServiceTimestamp
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }
                // A next service date is inserted as the argument of the translated prefix text;
                // without one the whole string is empty, so no prefix appears with nothing after
                // it.
                return DataObject.NextServiceDate != null
                    ? LocalizationHelper.Translate("{ServiceHistoryNextServiceDatePrefix}", new object[] { (DataObject.NextServiceDate.Value).ToDateString() })
                    : string.Empty;
            }
        }

        /// <summary>
        /// Holds the name of user who performed the service
        /// </summary>
        public override string UserId
        {
            get
            {
                if (DataObject == null)
                {
                    return string.Empty;
                }

                // The stored user name is used as the input to Translate, and the result is shown.
                return LocalizationHelper.Translate(DataObject.UserName);
            }
        }
    }
}
