using PRIRONOR.Spectra.XamlBridge.Framework.Base;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Mvvm
{
    /// <summary>
    /// Wraps any item in the grid selector with an enabled flag, raising change notifications only
    /// when a value actually changes.
    /// </summary>
    public class GridSelectorItemViewModel : NotifyPropertyChangedBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the GridSelectorItemViewModel class.
        /// </summary>
        public GridSelectorItemViewModel() : base(TypeDescriptor)
        {
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Getter/Setter for the object model of the item in gridselector.
        /// could be a viewmodel, a model, a business object, .
        /// </summary>
        public object ItemContent
        {
            get
            {
                return _itemContent;
            }

            set
            {
                // Reference comparison for objects: assigning an equal but distinct instance still
                // raises a notification.
                if (_itemContent != value)
                {
                    _itemContent = value;
                    OnPropertyChanged("ItemContent");
                }
            }
        }

        /// <summary>
        /// Getter/Setter for the enabled state for the item of ugridselector widget.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                // Skipping unchanged values avoids redundant notifications and rebinding loops.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        #endregion

        #region private members

        private object _itemContent;
        private bool _isEnabled;

        /// <summary>
        /// Built once per type and shared by all instances, so the constructor passes it to the
        /// base without repeating the lookup.
        /// </summary>
        private static readonly ITypeDescriptor<GridSelectorItemViewModel> TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<GridSelectorItemViewModel>();

        #endregion
    }
}
