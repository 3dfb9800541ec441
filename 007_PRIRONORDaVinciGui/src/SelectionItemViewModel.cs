namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// ViewModel for <see cref="DaVinci.Gui.SelectionItem"/>
    /// </summary>
    public class SelectionItemViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Type descriptor for the <see cref="SelectionItemViewModel"/>
        /// </summary>
        private static readonly ITypeDescriptor<SelectionItemViewModel> TypeDescriptor = GetTypeDescriptor<SelectionItemViewModel>();

        /// <summary>
        /// The label
        /// </summary>
        private string _label;
        private bool _isSelected;
        private bool _isLocked;

        /// <summary>
        /// Initializes the <see cref="SelectionItemViewModel"/> class.
        /// </summary>
        static SelectionItemViewModel()
        {
            // Mappings declare which members the view can bind. IsSelected is the only two-way
            // one; Label and IsLocked are read-only through the descriptor.
            TypeDescriptor = GetTypeDescriptor<SelectionItemViewModel>();
            TypeDescriptor.MapProperty<string>("Label", model => model.Label);
            TypeDescriptor.MapProperty<bool>("IsSelected", model => model.IsSelected, (model, value) => model.IsSelected = value);
            TypeDescriptor.MapProperty<bool>("IsLocked", model => model.IsLocked);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionItemViewModel"/> class.
        /// </summary>
        /// <param name="item">The selection item.</param>
        public SelectionItemViewModel(SelectionItem item)
            : base(TypeDescriptor)
        {
            ParameterHelper.ThrowIfNull(item, "item");
            SelectionItem = item;

            // The label is translated once, at construction; a later change of language does not
            // update it. Without DoLocalize the raw label is shown.
            _label = item.DoLocalize ? LocalizationHelper.Translate(item.Label) : item.Label;
            _isSelected = item.IsSelected;
            _isLocked = item.IsLocked;

            SelectCommand = new RelayCommand(HandleSelectCommand);
        }

        /// <summary>
        /// Handles the select command.
        /// </summary>
        private void HandleSelectCommand()
        {
            // Raises the notification without changing the value, so the view re-reads IsSelected.
            OnPropertyChanged("IsSelected");
        }

        /// <summary>
        /// Gets the selection item.
        /// </summary>
        /// <value>
        /// The selection item.
        /// </value>
        public SelectionItem SelectionItem { get; private set; }

        /// <summary>
        /// Gets the select command.
        /// </summary>
        /// <value>
        /// The select command.
        /// </value>
        public ICommand SelectCommand { get; private set; }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        public string Label
        {
            get { return _label; }

            set
            {
                // Only a changed label is stored and announced.
                if (_label != value)
                {
                    _label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    // The choice is mirrored into the underlying SelectionItem, so the caller sees
                    // it without reading the view model.
                    SelectionItem.IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is on lock.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is on lock; otherwise, <c>false</c>.
        /// </value>
        public bool IsLocked
        {
            get { return _isLocked; }

            set
            {
                if (_isLocked != value)
                {
                    // Unlike IsSelected, a lock change stays in the view model and is not written
                    // back to the SelectionItem.
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }
    }
}
