namespace PRIRONOR.DaVinci.Gui
{
    #region Directives

    using System;
    using System.Globalization;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
    using PRIRONOR.DaVinci.BusinessLogic.Time;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    #endregion

    /// <summary>
    /// Defines an implementation of the <see cref="LabXInputBoxViewModel" /> type that represents a
    /// Date InputBox (counterpart of <see cref="LabXTimeInputBoxViewModel"/>).
    /// </summary>
    public class LabXDateInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Constants and Fields

        private static readonly ITypeDescriptor<LabXDateInputBoxViewModel> TypeDescriptor;

        /// <summary>
        /// Holds only the date; SetDate removes the time part.
        /// </summary>
        private DateTime? _date;
        private string _editValue;

        #endregion

        #region Constructors and Destructors

        static LabXDateInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXDateInputBoxViewModel>();

            RegisterInputBoxPropertyMapping(TypeDescriptor);

            TypeDescriptor.MapProperty("EditValue", model => model.EditValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXDateInputBoxViewModel"/> class.
        /// </summary>
        /// <param name="index">The index of the view model in the input field.</param>
        public LabXDateInputBoxViewModel(int index)
            : base(TypeDescriptor, index, true)
        {
            this._editValue = string.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the display value.
        /// </summary>
        public string EditValue
        {
            get
            {
                return _editValue;
            }

            private set
            {
                if (_editValue != value)
                {
                    _editValue = value;
                    this.OnPropertyChanged("EditValue");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the date picker unless a picker is already shown.
        /// </summary>
        public override void ShowEditor()
        {
            base.ShowEditor();

            IPickerService pickerService = ServiceLocator.Default.GetInstance<IPickerService>();

            if (!pickerService.IsAnyPickerShown)
            {
                // Needs to be called before the picker is shown so that the barcode reader in
                // emulation mode is ready for sending scanned barcodes.
                RegisterBarcodeProcessingIfSupported();

                CultureInfo culture = ServiceLocator.Default.GetInstance<ILocalization>().Culture;
                if (UseWizardStyle)
                {
                    pickerService.ShowWizardDatePicker(_date, culture, OnDatePicked, date => { });
                }
                else
                {
                    pickerService.ShowDatePicker(_date, culture, Label, OnDatePicked, date => { });
                }
            }
        }

        /// <summary>
        /// Hides the entry specific editor / entry method on demand.
        /// </summary>
        public override void HideEditor(bool acceptInput)
        {
            base.HideEditor(acceptInput);
            ServiceLocator.Default.GetInstance<IPickerService>().HideAnyPicker(acceptInput);
        }

        /// <summary>
        /// Implementation of button update for the date input box.
        /// </summary>
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            base.InternalUpdate(request, width);

            LabXDateInputBox request2 = request as LabXDateInputBox;

            // A missing date in the request clears both the stored date and the display value.
            this.SetDate(request2.Date.ToNullableDateTime());

            Coachmark = (request.State == ButtonState.Red) ? request2.CoachmarkText : null;
        }

        /// <summary>
        /// Handles pressed commands.
        /// </summary>
        protected override void HandlePressedCommand()
        {
            this.ShowEditor();
        }

        private void SetDate(DateTime? newValue)
        {
            this._date = newValue.HasValue ? newValue.Value.Date : (DateTime?)null;
            this.EditValue = this._date.HasValue ? this._date.Value.ToDateString() : string.Empty;
        }

        /// <summary>
        /// Handles the result of the date picker; the date is reported in invariant format
        /// "yyyy-MM-dd".
        /// </summary>
        private bool OnDatePicked(DateTime? editValue, bool isInputAccepted)
        {
            try
            {
                if (IsBarcodeProcessingActive)
                {
                    return true;
                }

                if (isInputAccepted && editValue.HasValue)
                {
                    SetDate(editValue);
                }

                NotifyInput(string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}", this._date), false, isInputAccepted);

                return true;
            }
            finally
            {
                OnEndEdit();
            }
        }

        #endregion
    }
}
