/*
 * Presents one individual test weight as an editable row and converts between the weight's typed
 * values and the strings the view shows and accepts. Each setter validates its input first.
 * Rejected text is answered by re-raising the property's change notification so the view reads
 * back the stored value. Accepted values are written to the underlying weight, and that weight's
 * own PropertyChanged events are forwarded to the view. Name and weight-class checks and the list
 * of combined weights come from delegates supplied by the owner, so this item never sees the other
 * rows. Initialize runs once from the constructor, and Dispose detaches the forwarding handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The base class receives the shared descriptor and the QualityManagement operation. The
    /// IIndividualTestWeight passed in is the single object every property reads and writes.
    /// </summary>
    public class TestWeightEditorItemViewModel : EditableBaseViewModel, ITestWeightVm
    {
        /// <summary>
        /// Upper bound on characters for WeightId, CertificateId and WeightSetId. Both the setters
        /// and the registered text box validators use it, so a 23-character id is refused in both
        /// places.
        /// </summary>
        private const int MaxTextLength = 22;

        /// <summary>
        /// One descriptor is shared by all instances. It is filled once by the static constructor
        /// and handed to the base class.
        /// </summary>
        private static readonly ITypeDescriptor<TestWeightEditorItemViewModel> TypeDescriptor =
            GetTypeDescriptor<TestWeightEditorItemViewModel>();


        /// <summary>
        /// Holds the translated active/inactive text rather than a bool, so UpdateCertificateMode
        /// and IsCertificateEnabled work by comparing and translating strings.
        /// </summary>
        private string _certificateMode;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly ILocalization _localization;
        private readonly IList<WeightClass> _availableWeightClasses;
        private readonly Func<IEnumerable<ICombinedTestWeight>> _getAvailableCombinedWeights;
        /// <summary>
        /// Arguments are the candidate name, the weight being edited and the intermediate flag. It
        /// returns false to refuse the name.
        /// </summary>
        private readonly Func<string, IIndividualTestWeight, bool, bool> _checkIsNameValid;
        /// <summary>
        /// Gives the owner a veto over a weight class picked from the list before it is stored.
        /// </summary>
        private readonly Func<WeightClass, IIndividualTestWeight, bool> _checkIsWeightClassValid;


        /// <summary>
        /// Registers each bindable member by name. Those mapped with only a getter, such as
        /// WeightClass and the dates, can change only through commands or pickers. Those mapped
        /// with a setter can be written through the descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static TestWeightEditorItemViewModel()
        {
            TypeDescriptor.MapProperty(@"IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty(@"CanDelete", vm => vm.CanDelete);
            TypeDescriptor.MapProperty(@"WeightClass", vm => vm.WeightClass);
            TypeDescriptor.MapProperty(@"NextCalibrationDate", vm => vm.NextCalibrationDate);
            TypeDescriptor.MapProperty(@"CertificateDate", vm => vm.CertificateDate);
            TypeDescriptor.MapProperty(@"CertificateMode", vm => vm.CertificateMode);
            TypeDescriptor.MapProperty(@"GroupName", vm => vm.GroupName);
            TypeDescriptor.MapProperty(@"IsSelected", vm => vm.IsSelected, (vm, value) => vm.IsSelected = value);
            TypeDescriptor.MapProperty(@"Name", vm => vm.Name, (vm, value) => vm.Name = value);
            TypeDescriptor.MapProperty(@"WeightId", vm => vm.WeightId, (vm, value) => vm.WeightId = value);
            TypeDescriptor.MapProperty(@"NominalWeight", vm => vm.NominalWeight, (vm, value) => vm.NominalWeight = value);
            TypeDescriptor.MapProperty(@"NominalWeightUnit", vm => vm.NominalWeightUnit, (vm, value) => vm.NominalWeightUnit = value);
            TypeDescriptor.MapProperty(@"ActualWeight", vm => vm.ActualWeight, (vm, value) => vm.ActualWeight = value);
            TypeDescriptor.MapProperty(@"ActualWeightUnit", vm => vm.ActualWeightUnit, (vm, value) => vm.ActualWeightUnit = value);
            TypeDescriptor.MapProperty(@"CertificateId", vm => vm.CertificateId, (vm, value) => vm.CertificateId = value);
            TypeDescriptor.MapProperty(@"WeightSetId", vm => vm.WeightSetId, (vm, value) => vm.WeightSetId = value);

            TypeDescriptor.MapProperty(@"DeleteCommand", vm => vm.DeleteCommand);
            TypeDescriptor.MapProperty(@"WeightClassCommand", vm => vm.WeightClassCommand);
            TypeDescriptor.MapProperty(@"NextCalibrationDateCommand", vm => vm.NextCalibrationDateCommand);
            TypeDescriptor.MapProperty(@"CertificateDateCommand", vm => vm.CertificateDateCommand);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Needed to decouple from master view model.")]
        public TestWeightEditorItemViewModel
                (
                    // global dependencies
                    IPermissionService permissionService,
                    ISelectionService selectionService,
                    IMessageBoxGuiService messageBoxGuiService,
                    ILocalization localization,

                    // view-specific dependencies
                    IIndividualTestWeight testWeight,
                    IList<WeightClass> availableWeightClasses,
                    Func<IEnumerable<ICombinedTestWeight>> getAvailableCombinedTestWeights,
                    Func<string, IIndividualTestWeight, bool, bool> checkIsNameValid,
                    Func<WeightClass, IIndividualTestWeight, bool> checkIsWeightClassValid
                )
            : base(permissionService, selectionService, TypeDescriptor, Operation.QualityManagement)
        {
            // All delegates and services must be stored before Initialize runs. That method
            // assigns NominalWeight through its setter, which may call
            // _getAvailableCombinedWeights and _messageBoxGuiService, and it registers validators
            // that capture _checkIsNameValid.
            _messageBoxGuiService = messageBoxGuiService;
            _localization = localization;
            _getAvailableCombinedWeights = getAvailableCombinedTestWeights;
            _availableWeightClasses = availableWeightClasses;
            _checkIsNameValid = checkIsNameValid;
            _checkIsWeightClassValid = checkIsWeightClassValid;

            Initialize(testWeight);
        }

        /// <summary>
        /// Created in Initialize. Execution is allowed only while CanDelete is true.
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get;
            private set;
        }

        public RelayCommand WeightClassCommand
        {
            get;
            private set;
        }

        public RelayCommand NextCalibrationDateCommand
        {
            get;
            private set;
        }

        public RelayCommand CertificateDateCommand
        {
            get;
            private set;
        }

        public RelayCommand CertificateModeCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Supplied from outside after construction. Both unit index properties search it, so it
        /// has to be set before the view reads them.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public ObservableCollection<GridSelectorItemViewModel> AvailableWeightUnits
        {
            get;
            set;
        }

        /// <summary>
        /// The test weight represented by the view model
        /// </summary>
        public ITestWeight TestWeight
        {
            // Set once in Initialize and cleared in Dispose. Every other property dereferences it,
            // so none of them may be used after disposal.
            get;
            private set;
        }

        public string Name
        {
            get { return TestWeight.Name; }
            set
            {
                // Passes false as the intermediate flag, so the check runs as for finished input.
                // A refused name leaves the weight unchanged, and the re-raised notification makes
                // the view show the old name again.
                if (!_checkIsNameValid(value, InternalTestWeight, false))
                {
                    DispatchOnPropertyChanged("Name");
                    return;
                }

                InternalTestWeight.Name = value;
                OnPropertyChanged("Name");
            }
        }

        public string WeightId
        {
            get { return TestWeight.WeightId; }
            set
            {
                // ValidateTextLength returns a message and not a bool. Any non-empty result means
                // the text is too long, and the value is discarded.
                if (!String.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, MaxTextLength)))
                {
                    DispatchOnPropertyChanged("WeightId");
                    return;
                }

                InternalTestWeight.WeightId = value;
                OnPropertyChanged("WeightId");
            }
        }

        public string NominalWeight
        {
            get
            {
                // A nominal weight of zero is shown as an empty box instead of a formatted zero.
                return TestWeight.NominalWeight == 0 ? string.Empty : WeightHelper.GetFormattedWeight(TestWeight.NominalWeight);
            }

            set
            {
                // Passes true as the intermediate flag. Invalid text skips the update but still
                // reaches the notification at the end, so the box falls back to the stored weight.
                if (ValidateNominalWeight(value, true))
                {
                    decimal? nominalWeight = WeightHelper.GetWeightValue(value);
                    // Writes only when the parsed value differs from the stored one. Text that
                    // parses to the same number therefore never triggers the combined-weight
                    // warning.
                    if (nominalWeight != null && !NumberHelper.IsSame(TestWeight.NominalWeight, nominalWeight.Value))
                    {
                        // The write is passed along as the yes action, so the weight changes only
                        // when that action runs, either directly or after the user confirms the
                        // warning.
                        CheckNominalWeightChangeNeedsUserAgreement(InternalTestWeight,
                                                                   () => { InternalTestWeight.NominalWeight = nominalWeight.Value; });
                    }
                }

                // Raised in every case, so the view always re-reads the formatted stored value,
                // whether the text was accepted, rejected or unchanged.
                DispatchOnPropertyChanged("NominalWeight");
            }
        }

        private void CheckNominalWeightChangeNeedsUserAgreement(IIndividualTestWeight testWeight, Action yesAction)
        {
            // Combined weights are fetched fresh from the owner on each change, so the list
            // reflects the current state of the editor.
            IEnumerable<ICombinedTestWeight> availableCombinedWeights = _getAvailableCombinedWeights();

            List<ICombinedTestWeight> combinedWeights =
                    availableCombinedWeights.Where(cw => cw.Contains(testWeight)).ToList();
            // The warning lists each combined weight containing this one as a line of the form "-
            // name / nominal" and passes the count. For example, two matches give a count of 2 and
            // two lines. With no matches, the action runs immediately.
            if (combinedWeights.Any())
            {
                string combinedWeightString = String.Join(Environment.NewLine
                                                          , combinedWeights.Select(w => "- " + w.Name + " / " + w.NominalWeight
                                                                    )
                                                                    .ToArray());

                _messageBoxGuiService.ShowDestructiveWarningQuestion(
                    _localization.Translate("{TestWeightEditorCombinedNominalWeightChangesMessageBoxTitle}")
                    , yesAction
                    , _localization.Translate("{TestWeightEditorCombinedNominalWeightChangesMessageBoxMessage1}")
                    , _localization.Translate("{TestWeightEditorCombinedNominalWeightChangesMessageBoxMessage2}",
                                             combinedWeights.Count, combinedWeightString)
                    );
            }
            else
            {
                yesAction();
            }
        }

        public string NominalWeightUnit
        {
            get
            {
                return WeightUnitStringMapper.GetStringValue(TestWeight.NominalWeightUnit);
            }

            set
            {
                // Raises no notification of its own. The view learns of the change only if the
                // weight raises PropertyChanged, which OnTestWeightPropertyChanged forwards.
                InternalTestWeight.NominalWeightUnit = WeightUnitStringMapper.GetWeightUnit(value);
            }
        }

        public int NominalWeightUnitIndex
        {
            get
            {
                // Finds the entry whose content equals the current unit text. FirstOrDefault
                // yields null when no entry matches, and that null is then looked up in the
                // collection.
                return
                    AvailableWeightUnits.IndexOf(
                        AvailableWeightUnits.FirstOrDefault(e => e.ItemContent.Equals(NominalWeightUnit)));
            }

            set
            {
                // The index comes straight from the view. ElementAt throws if it lies outside
                // AvailableWeightUnits.
                NominalWeightUnit = AvailableWeightUnits.ElementAt(value).ItemContent as string;
                OnPropertyChanged("NominalWeightUnitIndex");
            }
        }

        public string WeightClass
        {
            // Read-only here. The class changes only through WeightClassCommand and the owner's
            // validity check.
            get { return WeightClassStringMapper.GetTranslation(TestWeight.WeightClass); }
        }

        public string ActualWeight
        {
            get
            {
                return WeightHelper.GetFormattedWeight(TestWeight.ActualWeight);
            }

            set
            {
                if (ValidateActualWeight(value, true))
                {
                    decimal? actualWeight = WeightHelper.GetWeightValue(value);
                    // The actual weight is optional, so a null from parsing is compared and may be
                    // stored. Unlike the nominal weight, no combined-weight confirmation is asked
                    // for.
                    if (!NumberHelper.IsSame(TestWeight.ActualWeight, actualWeight))
                    {
                        InternalTestWeight.ActualWeight = actualWeight;
                    }
                }

                DispatchOnPropertyChanged("ActualWeight");
            }
        }

        public string ActualWeightUnit
        {
            get
            {
                // A weight without an actual unit shows null rather than mapping a missing value.
                return TestWeight.ActualWeightUnit == null 
                    ? null
                    : WeightUnitStringMapper.GetStringValue(TestWeight.ActualWeightUnit.Value);
            }

            set
            {
                // A null from the view is turned into an empty string before mapping, so the
                // mapper never receives null.
                InternalTestWeight.ActualWeightUnit = WeightUnitStringMapper.GetWeightUnit(value ?? string.Empty);
            }
        }

        public int ActualWeightUnitIndex
        {
            get
            {
                return
                    AvailableWeightUnits.IndexOf(
                        AvailableWeightUnits.FirstOrDefault(e => e.ItemContent.Equals(ActualWeightUnit)));
            }

            set
            {
                ActualWeightUnit = AvailableWeightUnits.ElementAt(value).ItemContent as string;
                OnPropertyChanged("ActualWeightUnitIndex");
            }
        }

        public string CertificateMode
        {
            // The setter is private. The mode changes only in Initialize and through the
            // certificate mode selection.
            get { return _certificateMode; }
            private set
            {
                // Skipping an equal value matters because UpdateCertificateMode clears certificate
                // data whenever the mode is inactive.
                if (_certificateMode == value)
                {
                    return;
                }

                _certificateMode = value;
                // On the first call from Initialize the field is still null, so the guard always
                // passes once. For an inactive weight, the date is already null and the id is
                // already empty, so the clearing leaves them effectively as they were.
                UpdateCertificateMode(_certificateMode);

                OnPropertyChanged("CertificateMode");
                // IsCertificateEnabled is derived from this mode and has no setter, so its
                // notification has to be raised here.
                OnPropertyChanged("IsCertificateEnabled");
            }
        }

        public bool IsCertificateEnabled
        {
            get
            {
                // Compares the stored mode text with the translated active text, so the result
                // depends on both strings coming from the same localization.
                return String.Equals(CertificateMode, _localization.Translate("{GlobalSettingActive}"));
            }
        }

        public string NextCalibrationDate
        {
            // Shows an empty string when no date is set. The date is changed only by the picker
            // callback.
            get { return InternalTestWeight.NextCalibrationDate == null ? string.Empty : InternalTestWeight.NextCalibrationDate.Value.ToDateString(); }
        }

        public string CertificateId
        {
            get { return InternalTestWeight.CertificateId; }
            set
            {
                if (!String.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, MaxTextLength)))
                {
                    DispatchOnPropertyChanged("CertificateId");
                    return;
                }

                // Unlike WeightId, an accepted value raises no notification here. It depends on
                // the weight's forwarded event.
                InternalTestWeight.CertificateId = value;
            }
        }

        public string CertificateDate
        {
            get { return InternalTestWeight.CertificateDate == null ? string.Empty : InternalTestWeight.CertificateDate.Value.ToDateString(); }
        }

        public string WeightSetId
        {
            get { return InternalTestWeight.WeightSetId; }
            set
            {
                if (!String.IsNullOrEmpty(ValidationHelper.ValidateTextLength(value, MaxTextLength)))
                {
                    DispatchOnPropertyChanged("WeightSetId");
                    return;
                }

                InternalTestWeight.WeightSetId = value;
                OnPropertyChanged("WeightSetId");
            }
        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!IsDisposed)
                {
                    // The handler is detached before the reference is dropped, so the weight no
                    // longer calls back into a disposed item.
                    TestWeight.PropertyChanged -= OnTestWeightPropertyChanged;
                    TestWeight = null;
                    // A list this item opened (e.g. the weight class, whose Select does nothing while
                    // the class offered selected is kept) goes with the editor that is left.
                    ServiceLocator.Default.GetInstance<ISelectionService>().HideSelection();
                }
            }
            // Runs on every call, including repeated ones, so the base class can apply its own
            // disposal rules.
            base.Dispose(disposing);
        }

        #endregion

        private void HandleDeleteCommand(object obj)
        {
            // CanDelete is checked again because the command can be executed without its
            // can-execute check being consulted.
            if (CanDelete)
            {
                OnDeleteRequested();
            }
        }

        private void HandleWeightClassCommand()
        {
            // Offers only the classes the owner supplied and marks the current translated class as
            // selected.
            IEnumerable<string> items = WeightClassStringMapper.GenerateTranslatedStringsFromWeightClasses(
                _availableWeightClasses);

            SelectValue(_localization.Translate("{TestWeightEditorWeightClass}"), items, WeightClass, selection =>
            {
                WeightClass weightClass = WeightClassStringMapper.GetWeightClass(selection);
                // The picked text is mapped back to a class, and the owner's delegate can refuse
                // it. A refusal leaves the stored class as it was.
                if (!_checkIsWeightClassValid(weightClass, InternalTestWeight))
                {
                    return;
                }

                InternalTestWeight.WeightClass = weightClass;
            });
        }

        private void HandleNextCalibrationDateCommand()
        {
            // Opens with the current date, or none, formatted in the current localization culture.
            // The result arrives in OnCalibrationDatePicked.
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(
                InternalTestWeight.NextCalibrationDate,
                ServiceLocator.Default.GetInstance<ILocalization>().Culture,
                _localization.Translate("{TestWeightEditorNextCalibrationDate}"),
                OnCalibrationDatePicked);
        }

        private bool OnCalibrationDatePicked(DateTime? date, bool isInputAccepted)
        {
            // Only accepted input is stored. An accepted null clears the date, and a cancelled
            // picker leaves it unchanged. The callback returns true in every case.
            if (isInputAccepted)
            {
                InternalTestWeight.NextCalibrationDate = date;
            }
            return true;
        }

        private void HandleCertificateDateCommand()
        {
            // Works like the calibration date picker but reads and writes the certificate date.
            ServiceLocator.Default.GetInstance<IPickerService>().ShowDatePicker(InternalTestWeight.CertificateDate,
                ServiceLocator.Default.GetInstance<ILocalization>().Culture,
                _localization.Translate("{TestWeightEditorCertificateDate}"),
                OnCertificateDatePicked);
        }

        private bool OnCertificateDatePicked(DateTime? date, bool isInputAccepted)
        {
            if (isInputAccepted)
            {
                InternalTestWeight.CertificateDate = date;
            }
            return true;
        }

        private void HandleCertificateModeCommand()
        {
            // Both options are translated the same way as in Initialize, so the selected text can
            // be compared with CertificateMode.
            var certificateModes = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            SelectValue(_localization.Translate("{TestWeightEditorCertificate}"), certificateModes, CertificateMode,
                selectedItem =>
                {
                    // An empty selection or the current mode is ignored, so picking the same entry
                    // never clears certificate data.
                    if (String.IsNullOrEmpty(selectedItem) || CertificateMode == selectedItem)
                    {
                        return;
                    }

                    CertificateMode = selectedItem;
                });
        }

        private void OnTestWeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A named change is forwarded under the same name, which works because this item's
            // properties use the weight's property names.
            if (!String.IsNullOrEmpty(e.PropertyName))
            {
                OnPropertyChanged(e.PropertyName);
                return;
            }

            // An empty or null name means every property may have changed, so a notification is
            // raised for each public property found by reflection, commands included.
            foreach (var property in GetType().GetProperties())
            {
                OnPropertyChanged(property.Name);
            }
        }

        private IIndividualTestWeight InternalTestWeight
        {
            get
            {
                // Uses a soft cast. Initialize always stores an IIndividualTestWeight, so this
                // yields the same object while TestWeight is set.
                return TestWeight as IIndividualTestWeight;
            }
        }

        private bool IsCertificateModeActive
        {
            get
            {
                // Treated as active when either a certificate date or a non-empty certificate id
                // exists. A null date with an empty id counts as inactive.
                return InternalTestWeight.CertificateDate != null || !String.IsNullOrEmpty(InternalTestWeight.CertificateId);
            }
        }

        private void Initialize(IIndividualTestWeight testWeight)
        {
            TestWeight = testWeight;
            // Subscribes before the following assignments, so changes they make to the weight are
            // forwarded to the view.
            TestWeight.PropertyChanged += OnTestWeightPropertyChanged;
            CertificateMode = ValueTranslator.TranslateActiveInactive(IsCertificateModeActive);
            // Goes through the setter with the weight's own formatted value. Because the parsed
            // value equals the stored one, normally nothing is written and only a notification is
            // raised.
            NominalWeight = WeightHelper.GetFormattedWeight(TestWeight.NominalWeight);
            // A weight without an actual unit is given its nominal unit, which changes the weight
            // as soon as the row is created.
            if (TestWeight.ActualWeightUnit == null)
            {
                InternalTestWeight.ActualWeightUnit = TestWeight.NominalWeightUnit;
            }

            // register commands
            DeleteCommand = new RelayCommand(HandleDeleteCommand, o => CanDelete);
            // Only the delete command has a can-execute condition. The other commands are always
            // enabled.
            WeightClassCommand = new RelayCommand(HandleWeightClassCommand);
            NextCalibrationDateCommand = new RelayCommand(HandleNextCalibrationDateCommand);
            CertificateDateCommand = new RelayCommand(HandleCertificateDateCommand);
            CertificateModeCommand = new RelayCommand(HandleCertificateModeCommand);

            // register text validators
            RegisterValidator(@"TestWeightNameTextBox", (text, intermediate) => _checkIsNameValid(text, InternalTestWeight, intermediate));
            // Validators are keyed by text box name and receive the text plus the intermediate
            // flag. The name validator passes that flag on to the owner's delegate, whereas the
            // Name setter always passes false.
            RegisterValidator(@"TestWeightIdTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, MaxTextLength, intermediate));
            RegisterValidator(@"NominalWeightTextBox", ValidateNominalWeight);
            RegisterValidator(@"ActualWeightTextBox", ValidateActualWeight);
            RegisterValidator(@"CertificateIdTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, MaxTextLength, intermediate));
            RegisterValidator(@"WeightSetIdTextBox", (text, intermediate) => GuiValidationHelper.ValidateTextLength(text, MaxTextLength, intermediate));
        }

        private bool ValidateNominalWeight(string text, bool intermediate)
        {
            // The nominal weight is mandatory and must be positive.
            return GuiValidationHelper.ValidateMandatoryPositiveWeightValue(text, intermediate);
        }

        private bool ValidateActualWeight(string text, bool intermediate)
        {
            // The actual weight is optional, so an empty box is acceptable, but a value that is
            // entered must be positive.
            return GuiValidationHelper.ValidateOptionalPositiveWeightValue(text, intermediate);
        }

        private void UpdateCertificateMode(string certificateMode)
        {
            // Turns the mode text back into a bool. Switching to inactive clears the date and the
            // id, while switching to active leaves the existing values in place.
            if (!ValueTranslator.TranslateActiveInactive(certificateMode))
            {
                InternalTestWeight.CertificateDate = null;
                InternalTestWeight.CertificateId = string.Empty;
            }
        }
    }
}
