/*
 * View model for one row of a paged alibi memory history list: either a data row wrapping an
 * AlibiRecord, or a navigation or invalid-data row with no record. The base class keeps the item
 * type as its enum name, holds the record and forwards presses to the callback, while the
 * overrides here turn that state into display text. Icon paths and user id are always empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using Base.Helpers;
    using Base.Localization;
    using BusinessLogic.Time;
    using Devices.AlibiMemory;
    using Spectra.BaseFramework;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// 	View model for one data record inside list of alibi memory records.
    /// </summary>
    public class AlibiMemoryHistoryListItemViewModel : HistoryListItemViewModelBase<AlibiRecord>
    {
        /// <summary>
        /// Used only by Title, to put the page size into the next and previous button labels.
        /// </summary>
        private readonly int _maxPageSize;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AlibiMemoryHistoryListItemViewModel(int maxPageSize, AlibiRecord dataObject, Action<HistoryListItemViewModelBase<AlibiRecord>> pressedCallbackAction)
            : base(TypeDescriptor, dataObject, pressedCallbackAction)
        {
            _maxPageSize = maxPageSize;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public AlibiMemoryHistoryListItemViewModel(int maxPageSize, HistoryListItemType historyListItemType, Action<HistoryListItemViewModelBase<AlibiRecord>> pressedCallbackAction)
            : base(TypeDescriptor, historyListItemType, pressedCallbackAction)
        {
            _maxPageSize = maxPageSize;
        }

        public override string Timestamp
        {
            get
            {
                // DataObject is null for navigation and invalid-data rows, so those rows show an
                // empty timestamp.
                if (DataObject != null)
                {
                    return DataObject.GenerationTimestamp.ToDateTimeString(true);
                }

                return (string.Empty);
            }
        }

        public override string RegularIconPath
        {
            get { return string.Empty; }
        }

        public override string PressedIconPath
        {
            get { return string.Empty; }
        }

        public override string Title
        {
            get
            {
                // ItemType is stored as the enum name, so it is compared against ToString(); these
                // checks come before the DataObject check, so a row marked next, previous or
                // invalid never shows a record title.
                if (ItemType == HistoryListItemType.NextButtonItem.ToString())
                    return LocalizationHelper.Translate("{AlibiMemoryHistoryListWorkActionNext}", NumberHelper.ToString(_maxPageSize));

                if (ItemType == HistoryListItemType.PreviousButtonItem.ToString())
                    return LocalizationHelper.Translate("{AlibiMemoryHistoryListWorkActionPrevious}", NumberHelper.ToString(_maxPageSize));

                if (ItemType == HistoryListItemType.InvalidDataItem.ToString())
                    return StringHelper.Format("{0} ({1})", LocalizationHelper.Translate("{AlibiMemoryDataTitlePrefix}"), LocalizationHelper.Translate("{AlibiMemoryDataVerificationInvalid}"));

                if (DataObject != null)
                {
                    return StringHelper.Format("{0} {1}", LocalizationHelper.Translate("{AlibiMemoryDataTitlePrefix}"), DataObject.Id);
                }

                return (string.Empty);
            }
        }

        public override string UserId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Being static, this is set before any constructor passes it to the base.
        /// </summary>
        private static readonly ITypeDescriptor<AlibiMemoryHistoryListItemViewModel> TypeDescriptor = GetTypeDescriptor<AlibiMemoryHistoryListItemViewModel>();
    }
}
