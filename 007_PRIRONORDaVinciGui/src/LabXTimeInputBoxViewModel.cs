namespace PRIRONOR.DaVinci.Gui
{
    #region Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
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
    /// Time InputBox.
    /// </summary>
    public class LabXTimeInputBoxViewModel : LabXInputBoxViewModel
    {
        #region Constants and Fields

        private static readonly ITypeDescriptor<LabXTimeInputBoxViewModel> TypeDescriptor;

        /// <summary>
        /// Holds only the time of day; SetTime removes the date part.
        /// </summary>
        private DateTime? _time;
        private string _editValue;
        
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="LabXTimeInputBoxViewModel"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Difficult to break apart.", Scope = "member")]
        static LabXTimeInputBoxViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<LabXTimeInputBoxViewModel>();

            // Register minimal custom mappings that are required for this infrastructure step.
            RegisterInputBoxPropertyMapping(TypeDescriptor);

            TypeDescriptor.MapProperty("EditValue", model => model.EditValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXTimeInputBoxViewModel"/> class.
        /// </summary>
        /// <param name="index">The index of the <see cref="LabXTimeInputBoxViewModel"/> in the input field.</param>
        public LabXTimeInputBoxViewModel(int index)
            : base(TypeDescriptor, index, true)
        {
            // Starts empty so the view shows no time until the first update.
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

        /// <summary>
        /// Sets the time of day and updates the display value.
        /// </summary>
        /// <param name="newValue">
        /// The new value.
        /// </param>
        private void SetTime(DateTime? newValue)
        {
            // Throw away the date information
            if (newValue.HasValue)
            {
                // Keeps only the time-of-day ticks, so the value lands on the first day of the
                // DateTime range. Two values with the same clock time then compare equal.
                newValue = new DateTime(newValue.Value.TimeOfDay.Ticks);
            }
            
            this._time = newValue;
            // A null time shows as an empty string.
            this.EditValue = this._time.HasValue ? this._time.Value.ToTimeString() : string.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Implementation of button update for the <see cref="LabXTimeInputBoxViewModel"/> button type.
        /// </summary>
        /// <param name="request">The <see cref="LabXButtonBase"/> request.</param>
        /// <param name="width">The width of the button.</param>
        protected override void InternalUpdate(LabXButtonBase request, int? width)
        {
            // Call base implementation.
            base.InternalUpdate(request, width);

            LabXTimeInputBox request2 = request as LabXTimeInputBox;

            // A missing time in the request clears both the stored time and the display value.
            this.SetTime(request2.Time.ToNullableDateTime());

            // Coachmarks
            Coachmark = (request.State == ButtonState.Red) ? request2.CoachmarkText : null;
        }

        /// <summary>
        /// Shows the entry specific editor / entry method.
        /// </summary>
        public override void ShowEditor()
        {
            base.ShowEditor();

            IPickerService pickerService = ServiceLocator.Default.GetInstance<IPickerService>();

            // Opens no second picker while one is already shown.
            if (!pickerService.IsAnyPickerShown)
            {
                // Needs to be called before calling ShowTimePicker so that barcode reader in emulation mode is ready for sending scanned barcodes.
                RegisterBarcodeProcessingIfSupported();

                pickerService.ShowTimePicker(
                    _time,
                    Label,
                    SystemSettings.Balance.IsTimeFormatMeridiem,
                    OnTimePicked,
                    time => { });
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
        /// Handles pressed commands.
        /// </summary>
        protected override void HandlePressedCommand()
        {
            this.ShowEditor();
        }

        /// <summary>
        /// Handles the result of the time picker.
        /// </summary>
        /// <param name="editValue">New time value.</param>
        /// <param name="isInputAccepted">Whether the changes should be committed.</param>
        /// <returns>True if the input was succesfully applied.</returns>
        private bool OnTimePicked(DateTime? editValue, bool isInputAccepted)
        {
            // The finally block ends the edit on every path, including the early barcode return.
            try
            {
                // Note: No date related time input exists, hence no date picked here.
                if (IsBarcodeProcessingActive)
                {
                    return true;
                }

                // A cancel or an empty pick keeps the previous time, and that time is still
                // reported.
                if (isInputAccepted && editValue.HasValue)
                {
                    SetTime(editValue);
                }

                // Always reported in invariant 24-hour format, for example "14:05:09", whatever
                // meridiem setting the picker used. A null time formats as an empty string.
                NotifyInput(string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss}", this._time), false, isInputAccepted);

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
