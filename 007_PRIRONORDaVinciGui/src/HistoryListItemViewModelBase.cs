namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using Spectra.XamlBridge.Framework.Base;
    using Spectra.XamlBridge.Framework.Input;
    using Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// 	Base class for all history list item view models.
    /// </summary>
    /// <typeparam name = "TDataObject">Particular data object (type of the history record).</typeparam>
    public abstract class HistoryListItemViewModelBase<TDataObject> : NotifyPropertyChangedBase where TDataObject : class
    {
        private bool _disposed;
        private bool _isPressed;
        private readonly Action<HistoryListItemViewModelBase<TDataObject>> _pressedCallbackAction;

        /// <summary>
        /// 	Initializes a new instance of the <see cref = "HistoryListItemViewModelBase&lt;TDataObject&gt;" /> class.
        /// </summary>
        /// <param name = "dataObject">The data object.</param>
        /// <param name = "pressedCallbackAction">The pressed callback action.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        protected HistoryListItemViewModelBase(ITypeDescriptor typeDescriptor, TDataObject dataObject, Action<HistoryListItemViewModelBase<TDataObject>> pressedCallbackAction)
            : this(typeDescriptor, HistoryListItemType.DataItem, dataObject, pressedCallbackAction)
        {
        }

        /// <summary>
        /// 	Initializes a new instance of the <see cref = "HistoryListItemViewModelBase&lt;TDataObject&gt;" /> class.
        /// </summary>
        /// <param name = "historyListItemType">Type of the history list item.</param>
        /// <param name = "pressedCallbackAction">The pressed callback action.</param>
        protected HistoryListItemViewModelBase(ITypeDescriptor typeDescriptor, HistoryListItemType historyListItemType, Action<HistoryListItemViewModelBase<TDataObject>> pressedCallbackAction)
            : this(typeDescriptor, historyListItemType, default(TDataObject), pressedCallbackAction)
        {
            // Data items need a record, so this constructor rejects DataItem and leaves DataObject
            // null; the check runs only after the private constructor has already set every field.
            if (historyListItemType == HistoryListItemType.DataItem)
            {
                throw new InvalidOperationException("Use other constructor to define data items");
            }
        }
        /// <summary>
        /// All public construction funnels through here, so ItemType, DataObject, the command and
        /// the callback are always set in one place and in the same order.
        /// </summary>
        private HistoryListItemViewModelBase(ITypeDescriptor typeDescriptor, HistoryListItemType historyListItemType, TDataObject dataObject, Action<HistoryListItemViewModelBase<TDataObject>> pressedCallbackAction) : base(typeDescriptor)
        {
            // ItemType is stored as the enum name string, so any comparison against it must use
            // HistoryListItemType.X.ToString() rather than the enum value.
            ItemType = historyListItemType.ToString();
            DataObject = dataObject;
            // The command is created once per item and never replaced, so bindings made to it stay
            // valid for the item's lifetime.
            PressedCommand = new RelayCommand(HandlePressedCommand);
            _pressedCallbackAction = pressedCallbackAction;
        }

        # region -- Properties --
        /// <summary>
        /// 	Gets the type of the history item.
        /// </summary>
        /// <value>The type of the record.</value>
        public string ItemType { get; private set; }
        /// <summary>
        /// 	Gets the timestamp (formatted to local time).
        /// </summary>
        /// <value>The timestamp.</value>
        public abstract string Timestamp { get; }
        /// <summary>
        /// 	Gets the path to regular icon.
        /// </summary>
        /// <value>The path to regular icon.</value>
        public abstract string RegularIconPath { get; }
        /// <summary>
        /// 	Gets the path to pressed icon.
        /// </summary>
        /// <value>The path to pressed icon.</value>
        public abstract string PressedIconPath { get; }
        /// <summary>
        /// 	Gets the record title.
        /// </summary>
        /// <value>The record title.</value>
        public abstract string Title { get; }
        /// <summary>
        /// 	Gets the associated user Id.
        /// </summary>
        /// <value>The user id.</value>
        public abstract string UserId { get; }
        /// <summary>
        /// 	Gets the data object.
        /// </summary>
        /// <value>The data object.</value>
        public TDataObject DataObject { get; private set; }
        /// <summary>
        /// 	Gets or sets a value indicating whether this instance is pressed.
        /// </summary>
        /// <value><c>true</c> if this instance is pressed; otherwise, <c>false</c>.</value>
        public bool IsPressed
        {
            get { return _isPressed; }
            set
            {
                // Setting the same value returns early, so no IsPressed change notification is
                // raised and bound views do not refresh needlessly.
                if (_isPressed == value)
                    return;

                _isPressed = value;
                OnPropertyChanged("IsPressed");
            }
        }
        # endregion

        # region -- Press command --
        /// <summary>
        /// 	Gets the pressed command.
        /// </summary>
        /// <value>The pressed command.</value>
        public RelayCommand PressedCommand { get; private set; }
        /// <summary>
        /// A null callback is allowed; pressing then does nothing, which suits items that only
        /// display data.
        /// </summary>
        private void HandlePressedCommand()
        {
            if (_pressedCallbackAction != null)
                _pressedCallbackAction.Invoke(this);
        } 
        # endregion

        # region -- Disposing --

        /// <summary>
        /// Only the managed path clears the record, and the flag makes repeated Dispose calls
        /// harmless; base.Dispose still runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // After disposal DataObject is null, so derived getters such as Timestamp and
                // Title fall back to their empty-record branches.
                DataObject = default(TDataObject);
                _disposed = true;
            }

            base.Dispose(disposing);
        }
        # endregion


        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor to map properties.</param>
        /// <remarks>
        /// Typically there is no need for explicit mapping of properties to property path strings. This method
        /// explicitly demonstrates how this could be done if required.
        /// </remarks>
        protected static void MapProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : HistoryListItemViewModelBase<TDataObject>
        {
            // The binding name "HistoryListItemType" differs from the member name ItemType; views
            // must use the mapped string.
            typeDescriptor.MapProperty("HistoryListItemType", vm => vm.ItemType);
            typeDescriptor.MapProperty("Timestamp", vm => vm.Timestamp);
            typeDescriptor.MapProperty("RegularIconPath", vm => vm.RegularIconPath);
            typeDescriptor.MapProperty("PressedIconPath", vm => vm.PressedIconPath);
            typeDescriptor.MapProperty("Title", vm => vm.Title);
            typeDescriptor.MapProperty("UserId", vm => vm.UserId);

            // IsPressed is the only mapping given a setter, so it is the only property a view can
            // write back.
            typeDescriptor.MapProperty("IsPressed", vm => vm.IsPressed, (vm, value) => vm.IsPressed = value);
            typeDescriptor.MapProperty("PressedCommand", (vm) => vm.PressedCommand);
        }
    }
}
