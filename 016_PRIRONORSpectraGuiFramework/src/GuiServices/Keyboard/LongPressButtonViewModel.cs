using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Controller;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard
{
    /// <summary>
    /// A view model for a button of the long press popup.
    /// </summary>
    public class LongPressButtonViewModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The type descriptor initializer.
        /// </summary>
        private static readonly ITypeDescriptor<LongPressButtonViewModel> TypeDescriptor = GetTypeDescriptor<LongPressButtonViewModel>();

        /// <summary>
        /// Property backing field.
        /// </summary>
        private readonly bool _isShifted;

        /// <summary>
        /// Property backing field.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="LongPressButtonViewModel"/> class.
        /// </summary>
        /// <param name="isShifted">if set to <c>true</c> [is shifted].</param>
        /// <param name="viewModel">The view model.</param>
        public LongPressButtonViewModel(bool isShifted, KeyboardViewModelBase viewModel)
            : base(TypeDescriptor)
        {
            // Fixed at construction; Content does not follow later shift changes, so a new
            // instance is needed for the other case.
            _isShifted = isShifted;

            // Without a view model no command is created, so LongPressButtonCommand stays null and
            // the button cannot insert anything.
            if (viewModel != null)
            {
                LongPressButtonCommand = new RelayCommand(
                () =>
                {
                    // The key is read when the command runs, not when it is created, so assigning
                    // Key later still takes effect. The value is inserted before the popup is
                    // hidden.
                    viewModel.InsertValue(Key);
                    KeyboardController.Instance.HideLongPressPopup();
                });
            }
        }

        #region Properties

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content
        {
            get
            {
                // Key must be set before Content is read, otherwise this throws.
                return _isShifted ? Key.ShiftedValue : Key.Content;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Notification is raised only on an actual change, so repeated assignments do not
                // re-render the button.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public Key Key
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the KeyPress command.
        /// </summary>
        /// <value>
        /// The KeyPress command.
        /// </value>
        public ICommand LongPressButtonCommand
        {
            get;
            private set;
        }
        #endregion
    }
}
