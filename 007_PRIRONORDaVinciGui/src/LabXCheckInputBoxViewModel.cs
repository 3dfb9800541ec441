/*
 * Presents a checkbox-style input box whose checked state is exposed by name through a type
 * descriptor built once for the type. State arrives through InternalUpdate from a
 * LabXCheckInputBox request and leaves through NotifyInput, which runs whenever IsChecked actually
 * changes, whether the view or an update set it.
 */
#region

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

#endregion

namespace PRIRONOR.DaVinci.Gui
{
    public class LabXCheckInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Construction and Initialization

        private static readonly ITypeDescriptor<LabXCheckInputBoxViewModel> TypeDescriptor;

        static LabXCheckInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXCheckInputBoxViewModel>();
            RegisterCheckInputBoxPropertyMapping(TypeDescriptor);
        }

        /// <summary>
        /// Lets a derived view model's own descriptor carry both the base input-box mappings and
        /// the IsChecked mapping.
        /// </summary>
        protected static void RegisterCheckInputBoxPropertyMapping<TViewModel>(ITypeDescriptor<TViewModel> descriptor) where TViewModel : LabXCheckInputBoxViewModel
        {
            RegisterInputBoxPropertyMapping(descriptor);
            descriptor.MapProperty<bool>("IsChecked", model => model.IsChecked, (model, b) => model.IsChecked = b);
        }

        public LabXCheckInputBoxViewModel(int index)
            : base(TypeDescriptor, index, false)
        {
        }

        protected LabXCheckInputBoxViewModel(ITypeDescriptor typeDescriptor, int index)
            : base(typeDescriptor, index, false)
        {
        }

        #endregion

        #region Public Properties

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Skipping equal values keeps a repeated update from raising PropertyChanged or
                // sending the input again.
                if (value != _isChecked)
                {
                    _isChecked = value;
                    OnPropertyChanged("IsChecked");
                    HandlePressedCommand();
                }
            }
        }

        #endregion

        #region Protected Methods

        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            base.InternalUpdate(request, width);

            // Throws InvalidCastException for any other button type. The assignment below goes
            // through the setter, so a changed value from the request is also reported through
            // NotifyInput.
            var checkInputBox = (LabXCheckInputBox)request;
            IsChecked = checkInputBox.IsChecked;
        }

        protected override void HandlePressedCommand()
        {
            NotifyInput(DaVinciStringHelper.ToString(_isChecked), false, false);
        }

        #endregion

        #region Fields

        private bool _isChecked;

        #endregion
    }
}
