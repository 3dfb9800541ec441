namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    /// <summary>
    /// This is a convinience class consider it as value-type
    /// The ViewModel is responsible to show proposals and let the user select them
    /// </summary>
    public class KeyboardProposalViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The type descriptor for the <see cref="KeyboardProposalViewModel"/>.
        /// </summary>
        private static readonly XamlBridge.Framework.Base.ITypeDescriptor<KeyboardProposalViewModel> TypeDescriptor = XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase.GetTypeDescriptor<KeyboardProposalViewModel>();

        /// <summary>
        /// the reference to owner viewModel
        /// this is necessary to ouput the proper information if selected
        /// </summary>
        private readonly KeyboardAlphanumericViewModel _viewModel;

        /// <summary>
        /// show the propositions
        /// </summary>
        private string _label;

        /// <summary>
        /// Is currently selected
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Initializes a new instance of the KeyboardProposalViewModel class.
        /// </summary>
        /// <param name="viewModel">This is the current view model instance</param>
        public KeyboardProposalViewModel(KeyboardAlphanumericViewModel viewModel)
            : base(TypeDescriptor)
        {
            // The owner is stored without a null check. Setting IsChecked to true later
            // dereferences it.
            _viewModel = viewModel;
            // Starts as an empty string rather than null, so bindings show nothing and string
            // comparisons behave.
            _label = string.Empty;
        }

        /// <summary>
        /// Gets or sets the label, the proposal is shown as
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }

            set
            {
                // The comparison is ordinal and case-sensitive. An equal value raises no change
                // notification.
                if (!string.Equals(_label, value))
                {
                    _label = value;
                    this.OnPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this proposal is currently selected
        /// </summary>
        /// <remarks> This is NOT a two-way-binding
        /// You have to bind IsChecked and set TwoWayBindinde = false
        /// </remarks>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }

            set
            {
                // Setting the same value does nothing, so the owner is not told again and no
                // notification is raised.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    // Only checking updates the owner. Unchecking leaves the owner's
                    // SelectedProposal pointing at this instance.
                    if (_isChecked)
                    {
                        // set it also in owner viewModel
                        // the owner needs to know the initiative taking viewModel
                        // for current text output
                        _viewModel.SelectedProposal = this;
                    }

                    // Raised after the owner has been updated, so listeners already see the new
                    // SelectedProposal.
                    this.OnPropertyChanged("IsChecked");
                }
            }
        }
    }
}
