/*
 * Backs a label-printing settings screen. It holds the configuration returned by Clone() of the
 * one passed to Initialize and exposes its template choice, up to ten text fields, up to six
 * barcode fields, a barcode delimiter, the print count and the automatic-label switch as bindable
 * properties and commands. Initialize must run first; it builds translated lookup tables and
 * clears every change and edit flag. Edits follow a nested protocol: BeginEditSettings opens the
 * main edit, inside which one fields or barcode sub-edit may run at a time, each taking a snapshot
 * that EndEditFields or EndEditBarcode can restore. Selections go through the selection service,
 * and each change sets one of the flags that HasChanged combines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Generic over the field identifier type. TLabelFieldId must be a value type convertible to
    /// int, because Initialize sorts the available fields with Convert.ChangeType to int and
    /// TranslateFieldId builds its key from the type name and the value text.
    /// </summary>
    public class PrintLabelViewModel<TLabelFieldId> : NotifyPropertyChangedBase
        where TLabelFieldId : struct, IConvertible
    {
        /// <summary>
        /// Shows the pick lists. SelectValue is its only caller and forwards a choice only when the
        /// user accepts it.
        /// </summary>
        private readonly ISelectionService _selectionService;

        /// <summary>
        /// Invoked by ShowFieldsCommand and ShowBarcodeCommand. The view model only calls them and
        /// leaves opening the sub-views to the owner.
        /// </summary>
        private readonly Action _showFieldSettingsAction;
        private readonly Action _showBarcodeSettingsAction;

        /// <summary>
        /// Set once by Dispose(true) so that ReleaseResources runs a single time.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Edit flags guard the nested edit protocol: the settings flag must be set before a fields
        /// or barcode sub-edit begins, and at most one sub-edit flag is set at a time.
        /// </summary>
        private bool _isSettingsEditInProgress;
        private bool _isFieldsEditInProgress;
        private bool _isBarcodeEditInProgress;

        /// <summary>
        /// Change flags: _hasChanged covers main-screen settings. Each sub-view has an unconfirmed
        /// flag, set while editing, and a confirmed flag, set when its EndEdit applies the changes.
        /// HasChanged is true if any of the five is set.
        /// </summary>
        private bool _hasChanged;
        private bool _hasUnconfirmedFieldsChanges;
        private bool _hasConfirmedFieldsChanges;
        private bool _hasUnconfirmedBarcodeChanges;
        private bool _hasConfirmedBarcodeChanges;

        private string _labelTemplateName;
        private string _isAutomaticLabelEnabledCaption;
        /// <summary>
        /// Cached template counts. Their private setters raise visibility notifications only when
        /// the value differs.
        /// </summary>
        private int _labelCount;
        private int _barcodeDimensionCount;

        /// <summary>
        /// Clone of LabelConfiguration taken when a sub-edit begins. A cancelled sub-edit that has
        /// changes assigns it back as LabelConfiguration.
        /// </summary>
        private ILabelConfiguration<TLabelFieldId> _subViewStartConfiguration;

        /// <summary>
        /// Maps a display name to a template id; the entry with a null id stands for no template.
        /// Display names must be unique, because Add throws on a duplicate key.
        /// </summary>
        private Dictionary<string, LabelTemplateId?> _labelTemplates;
        /// <summary>
        /// Maps a translated delimiter name to its character. Only BeginEditBarcode builds this
        /// table, so the delimiter members that read it need a barcode edit to have begun.
        /// </summary>
        private Dictionary<string, char> _barcodeDelimiters;
        /// <summary>
        /// Maps a translated field name to a field id. Initialize fills it in ascending integer
        /// order of the id, and both the text-field and the barcode-field pick lists use it.
        /// </summary>
        private Dictionary<string, TLabelFieldId> _availableFields;

        /// <summary>
        /// Shared by all instances of one closed generic type. The static constructor fills it
        /// before any instance constructor passes it to the base.
        /// </summary>
        private static readonly ITypeDescriptor<PrintLabelViewModel<TLabelFieldId>> TypeDescriptor;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        static PrintLabelViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<PrintLabelViewModel<TLabelFieldId>>();

            // Maps each bindable property name to a getter. Only the four editable properties
            // further down also get a setter, so every other name is read-only through the
            // descriptor.
            TypeDescriptor.MapProperty("LabelConfiguration", vm => vm.LabelConfiguration);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty("IsAutomaticLabelSupported", vm => vm.IsAutomaticLabelSupported);
            TypeDescriptor.MapProperty("HasLabelTemplate", vm => vm.HasLabelTemplate);
            TypeDescriptor.MapProperty("HasBarcode", vm => vm.HasBarcode);
            TypeDescriptor.MapProperty("LabelTemplateName", vm => vm.LabelTemplateName);
            TypeDescriptor.MapProperty("LabelTemplateImage", vm => vm.LabelTemplateImage);
            TypeDescriptor.MapProperty("LabelField1Name", vm => vm.LabelField1Name);
            TypeDescriptor.MapProperty("LabelField2Name", vm => vm.LabelField2Name);
            TypeDescriptor.MapProperty("LabelField3Name", vm => vm.LabelField3Name);
            TypeDescriptor.MapProperty("LabelField4Name", vm => vm.LabelField4Name);
            TypeDescriptor.MapProperty("LabelField5Name", vm => vm.LabelField5Name);
            TypeDescriptor.MapProperty("LabelField6Name", vm => vm.LabelField6Name);
            TypeDescriptor.MapProperty("LabelField7Name", vm => vm.LabelField7Name);
            TypeDescriptor.MapProperty("LabelField8Name", vm => vm.LabelField8Name);
            TypeDescriptor.MapProperty("LabelField9Name", vm => vm.LabelField9Name);
            TypeDescriptor.MapProperty("LabelField10Name", vm => vm.LabelField10Name);
            TypeDescriptor.MapProperty("HasLabelField4", vm => vm.HasLabelField4);
            TypeDescriptor.MapProperty("HasLabelField5", vm => vm.HasLabelField5);
            TypeDescriptor.MapProperty("HasLabelField6", vm => vm.HasLabelField6);
            TypeDescriptor.MapProperty("HasLabelField7", vm => vm.HasLabelField7);
            TypeDescriptor.MapProperty("HasLabelField8", vm => vm.HasLabelField8);
            TypeDescriptor.MapProperty("HasLabelField9", vm => vm.HasLabelField9);
            TypeDescriptor.MapProperty("HasLabelField10", vm => vm.HasLabelField10);
            TypeDescriptor.MapProperty("HasBarcode2", vm => vm.HasBarcode2);
            TypeDescriptor.MapProperty("BarcodeDelimiterName", vm => vm.BarcodeDelimiterName);
            TypeDescriptor.MapProperty("IsBarcodeDelimiterUserDefined", vm => vm.IsBarcodeDelimiterUserDefined);
            TypeDescriptor.MapProperty("BarcodeField1Name", vm => vm.BarcodeField1Name);
            TypeDescriptor.MapProperty("BarcodeField2Name", vm => vm.BarcodeField2Name);
            TypeDescriptor.MapProperty("BarcodeField3Name", vm => vm.BarcodeField3Name);
            TypeDescriptor.MapProperty("BarcodeField4Name", vm => vm.BarcodeField4Name);
            TypeDescriptor.MapProperty("BarcodeField5Name", vm => vm.BarcodeField5Name);
            TypeDescriptor.MapProperty("BarcodeField6Name", vm => vm.BarcodeField6Name);
            // Writable mappings. Their setters call the property setters, so validation and change
            // flags still apply.
            TypeDescriptor.MapProperty(
                "IsAutomaticLabelEnabledCaption",
                vm => vm.IsAutomaticLabelEnabledCaption,
                (vm, value) => vm.IsAutomaticLabelEnabledCaption = value);
            TypeDescriptor.MapProperty(
                "IsAutomaticLabelEnabled",
                vm => vm.IsAutomaticLabelEnabled,
                (vm, value) => vm.IsAutomaticLabelEnabled = value);
            TypeDescriptor.MapProperty(
                "BarcodeDelimiterValue",
                vm => vm.BarcodeDelimiterValue,
                (vm, value) => vm.BarcodeDelimiterValue = value);
            TypeDescriptor.MapProperty(
                "LabelPrintCount",
                vm => vm.LabelPrintCount,
                (vm, value) => vm.LabelPrintCount = value);
            // Commands are mapped read-only. Their instances are created once in the constructor
            // and never replaced.
            TypeDescriptor.MapProperty("LabelTemplateCommand", vm => vm.LabelTemplateCommand);
            TypeDescriptor.MapProperty("ShowFieldsCommand", vm => vm.ShowFieldsCommand);
            TypeDescriptor.MapProperty("ShowBarcodeCommand", vm => vm.ShowBarcodeCommand);
            TypeDescriptor.MapProperty("LabelField1Command", vm => vm.LabelField1Command);
            TypeDescriptor.MapProperty("LabelField2Command", vm => vm.LabelField2Command);
            TypeDescriptor.MapProperty("LabelField3Command", vm => vm.LabelField3Command);
            TypeDescriptor.MapProperty("LabelField4Command", vm => vm.LabelField4Command);
            TypeDescriptor.MapProperty("LabelField5Command", vm => vm.LabelField5Command);
            TypeDescriptor.MapProperty("LabelField6Command", vm => vm.LabelField6Command);
            TypeDescriptor.MapProperty("LabelField7Command", vm => vm.LabelField7Command);
            TypeDescriptor.MapProperty("LabelField8Command", vm => vm.LabelField8Command);
            TypeDescriptor.MapProperty("LabelField9Command", vm => vm.LabelField9Command);
            TypeDescriptor.MapProperty("LabelField10Command", vm => vm.LabelField10Command);
            TypeDescriptor.MapProperty("BarcodeDelimiterCommand", vm => vm.BarcodeDelimiterCommand);
            TypeDescriptor.MapProperty("BarcodeField1Command", vm => vm.BarcodeField1Command);
            TypeDescriptor.MapProperty("BarcodeField2Command", vm => vm.BarcodeField2Command);
            TypeDescriptor.MapProperty("BarcodeField3Command", vm => vm.BarcodeField3Command);
            TypeDescriptor.MapProperty("BarcodeField4Command", vm => vm.BarcodeField4Command);
            TypeDescriptor.MapProperty("BarcodeField5Command", vm => vm.BarcodeField5Command);
            TypeDescriptor.MapProperty("BarcodeField6Command", vm => vm.BarcodeField6Command);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public PrintLabelViewModel(
            ISelectionService selectionService,
            Action showFieldSettingsAction,
            Action showBarcodeSettingsAction)
            : base(TypeDescriptor)
        {
            // Each dependency is required. ParameterHelper.ThrowIfNull returns the argument, so it
            // can be stored in one step.
            _selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");
            _showFieldSettingsAction = ParameterHelper.ThrowIfNull(showFieldSettingsAction, "showFieldSettingsAction");
            _showBarcodeSettingsAction = ParameterHelper.ThrowIfNull(
                showBarcodeSettingsAction, "showBarcodeSettingsAction");

            // An empty table lets the object exist before Initialize. LabelConfiguration stays
            // null until then, so most getters must not be read before Initialize.
            _labelTemplates = new Dictionary<string, LabelTemplateId?>();

            LabelTemplateCommand = new RelayCommand(HandleLabelTemplateCommand);
            ShowFieldsCommand = new RelayCommand(HandleShowFieldsCommand);
            ShowBarcodeCommand = new RelayCommand(HandleShowBarcodeCommand);
            // Each field command passes its fixed 1-based index and reads the field's current name
            // when it executes, not when it is created. The command parameter p is not used.
            LabelField1Command = new RelayCommand(p => HandleLabelFieldCommand(1, LabelField1Name));
            LabelField2Command = new RelayCommand(p => HandleLabelFieldCommand(2, LabelField2Name));
            LabelField3Command = new RelayCommand(p => HandleLabelFieldCommand(3, LabelField3Name));
            LabelField4Command = new RelayCommand(p => HandleLabelFieldCommand(4, LabelField4Name));
            LabelField5Command = new RelayCommand(p => HandleLabelFieldCommand(5, LabelField5Name));
            LabelField6Command = new RelayCommand(p => HandleLabelFieldCommand(6, LabelField6Name));
            LabelField7Command = new RelayCommand(p => HandleLabelFieldCommand(7, LabelField7Name));
            LabelField8Command = new RelayCommand(p => HandleLabelFieldCommand(8, LabelField8Name));
            LabelField9Command = new RelayCommand(p => HandleLabelFieldCommand(9, LabelField9Name));
            LabelField10Command = new RelayCommand(p => HandleLabelFieldCommand(10, LabelField10Name));
            BarcodeDelimiterCommand = new RelayCommand(HandleBarcodeDelimiterCommand);
            BarcodeField1Command = new RelayCommand(p => HandleBarcodeFieldCommand(1, BarcodeField1Name));
            BarcodeField2Command = new RelayCommand(p => HandleBarcodeFieldCommand(2, BarcodeField2Name));
            BarcodeField3Command = new RelayCommand(p => HandleBarcodeFieldCommand(3, BarcodeField3Name));
            BarcodeField4Command = new RelayCommand(p => HandleBarcodeFieldCommand(4, BarcodeField4Name));
            BarcodeField5Command = new RelayCommand(p => HandleBarcodeFieldCommand(5, BarcodeField5Name));
            BarcodeField6Command = new RelayCommand(p => HandleBarcodeFieldCommand(6, BarcodeField6Name));

            // Validators are keyed by text box name. The delimiter box accepts integers 33 to 126
            // and the print count box accepts 1 to 5, the same range the LabelPrintCount setter
            // checks.
            RegisterValidator(
                "BarcodeDelimiterUserDefinedTextBox",
                (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 33, 126, intermediate));
            RegisterValidator(
                "LabelPrintCountTextBox",
                (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, 1, 5, intermediate));
        }

        /// <summary>
        /// Set only by Initialize, by a cancelled sub-edit that restores its snapshot, and to null
        /// by ReleaseResources.
        /// </summary>
        public ILabelConfiguration<TLabelFieldId> LabelConfiguration { get; private set; }

        /// <summary>
        /// True after any main setting change or any fields or barcode change, whether confirmed or
        /// not. Initialize clears all five flags.
        /// </summary>
        public bool HasChanged
        {
            get
            {
                return
                    _hasChanged ||
                    _hasUnconfirmedFieldsChanges ||
                    _hasConfirmedFieldsChanges ||
                    _hasUnconfirmedBarcodeChanges ||
                    _hasConfirmedBarcodeChanges;
            }
        }

        public bool IsEnabled { get; set; }
        public bool IsLocked { get; set; }
        public bool IsAutomaticLabelSupported { get; set; }

        /// <summary>
        /// A caption change goes through OnSettingChanged and so also sets _hasChanged.
        /// </summary>
        public string IsAutomaticLabelEnabledCaption
        {
            get
            {
                return _isAutomaticLabelEnabledCaption;
            }

            set
            {
                if (_isAutomaticLabelEnabledCaption == value)
                {
                    return;
                }

                _isAutomaticLabelEnabledCaption = value;
                OnSettingChanged("IsAutomaticLabelEnabledCaption");
            }
        }

        /// <summary>
        /// Reads and writes the configuration directly. An unchanged value returns early, so
        /// neither the notification nor the change flag is raised.
        /// </summary>
        public bool IsAutomaticLabelEnabled
        {
            get
            {
                return LabelConfiguration.AutomaticLabel;
            }

            set
            {
                if (LabelConfiguration.AutomaticLabel == value)
                {
                    return;
                }

                LabelConfiguration.AutomaticLabel = value;
                OnSettingChanged("IsAutomaticLabelEnabled");
            }
        }

        /// <summary>
        /// Has no notification of its own. LabelTemplateName's setter raises it, and
        /// HandleLabelTemplateCommand sets TemplateId just before that setter runs.
        /// </summary>
        public bool HasLabelTemplate
        {
            get { return LabelConfiguration.TemplateId.HasValue; }
        }

        /// <summary>
        /// Set-only. The value feeds HasBarcode (non-zero) and HasBarcode2 (exactly 2). For
        /// example, going from 1 to 2 keeps HasBarcode true and turns HasBarcode2 true; the
        /// delimiter properties are notified as well.
        /// </summary>
        private int BarcodeDimensionCount
        {
            set
            {
                if (_barcodeDimensionCount == value)
                {
                    return;
                }

                _barcodeDimensionCount = value;

                OnPropertyChanged("HasBarcode");
                OnPropertyChanged("HasBarcode2");
                OnPropertyChanged("BarcodeDelimiterName");
                OnPropertyChanged("IsBarcodeDelimiterUserDefined");
            }
        }

        public bool HasBarcode
        {
            get { return _barcodeDimensionCount != 0; }
        }

        /// <summary>
        /// Has a private setter, so the name is chosen only through Initialize or the template pick
        /// list.
        /// </summary>
        public string LabelTemplateName
        {
            get
            {
                return _labelTemplateName;
            }

            private set
            {
                if (_labelTemplateName == value)
                {
                    return;
                }

                _labelTemplateName = value;

                OnSettingChanged("LabelTemplateName");
                OnPropertyChanged("LabelTemplateImage");
                OnPropertyChanged("HasLabelTemplate");
            }
        }

        /// <summary>
        /// A null template id gives an empty string. Otherwise the id's text, with each occurrence
        /// of "Type" replaced by "label_template_", is resolved through PathProvider.GetVisualPath.
        /// </summary>
        public string LabelTemplateImage
        {
            get
            {
                return
                    LabelConfiguration.TemplateId == null
                    ? string.Empty
                    : PathProvider.GetVisualPath(
                        LabelConfiguration.TemplateId.Value.ToString().Replace("Type", "label_template_"));
            }
        }

        public ICommand LabelTemplateCommand { get; private set; }
        public ICommand ShowFieldsCommand { get; private set; }
        public ICommand ShowBarcodeCommand { get; private set; }

        /// <summary>
        /// Reflects only unconfirmed field changes, so it turns false again when EndEditFields
        /// either applies or discards them.
        /// </summary>
        public bool HasFieldsChanged
        {
            get { return _hasUnconfirmedFieldsChanges; }
        }

        /// <summary>
        /// Number of text fields on the template. Fields 1 to 3 have no visibility flag.
        /// HasLabelField4 to HasLabelField10 are each true once the count reaches their number, so
        /// a count of 6 shows fields 1 to 6.
        /// </summary>
        private int LabelCount
        {
            set
            {
                if (_labelCount == value)
                {
                    return;
                }

                _labelCount = value;

                OnPropertyChanged("HasLabelField4");
                OnPropertyChanged("HasLabelField5");
                OnPropertyChanged("HasLabelField6");
                OnPropertyChanged("HasLabelField7");
                OnPropertyChanged("HasLabelField8");
                OnPropertyChanged("HasLabelField9");
                OnPropertyChanged("HasLabelField10");
            }
        }

        /// <summary>
        /// String view of the integer print count, for a text box binding.
        /// </summary>
        public string LabelPrintCount
        {
            get
            {
                return NumberHelper.ToString(LabelConfiguration.LabelPrintCount);
            }

            set
            {
                // Comparing against the current text skips a rewrite when the same number is
                // entered again.
                if (LabelPrintCount == value)
                {
                    return;
                }

                // A non-empty result means the text failed the mandatory integer check for the
                // range 1 to 5.
                string resultText = ValidationHelper.ValidateMandatoryIntegerValue(value, 1, 5);

                if (!string.IsNullOrEmpty(resultText))
                {
                    // Rejected input leaves the configuration untouched. LabelPrintCount is raised
                    // again later through the dispatcher, after the current set has returned, so
                    // the binding can re-read the stored value. For example, with a stored count
                    // of 2, typing 7 keeps 2 and the later notification reports 2 again. The
                    // IsDisposed check skips the notification if the object was disposed in
                    // between.
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                if (!IsDisposed)
                                {
                                    OnPropertyChanged("LabelPrintCount");
                                }
                            }));
                    return;
                }

                // ParseInt returns null for text it cannot parse; only a parsed value is written
                // to the configuration.
                int? labelPrintCount = NumberHelper.ParseInt(value);

                if (labelPrintCount != null)
                {
                    LabelConfiguration.LabelPrintCount = labelPrintCount.Value;
                }

                OnSettingChanged("LabelPrintCount");
            }
        }

        /// <summary>
        /// Field names are looked up on each read, so they follow the configuration currently held,
        /// including one restored by a cancelled sub-edit.
        /// </summary>
        public string LabelField1Name
        {
            get { return GetLabelFieldName(1); }
        }

        public string LabelField2Name
        {
            get { return GetLabelFieldName(2); }
        }

        public string LabelField3Name
        {
            get { return GetLabelFieldName(3); }
        }

        /// <summary>
        /// The visibility flags for fields 4 to 10 compare the template's text field count with the
        /// field's number.
        /// </summary>
        public bool HasLabelField4
        {
            get { return _labelCount >= 4; }
        }

        public string LabelField4Name
        {
            get { return GetLabelFieldName(4); }
        }

        public bool HasLabelField5
        {
            get { return _labelCount >= 5; }
        }

        public string LabelField5Name
        {
            get { return GetLabelFieldName(5); }
        }

        public bool HasLabelField6
        {
            get { return _labelCount >= 6; }
        }

        public string LabelField6Name
        {
            get { return GetLabelFieldName(6); }
        }

        public bool HasLabelField7
        {
            get { return _labelCount >= 7; }
        }

        public string LabelField7Name
        {
            get { return GetLabelFieldName(7); }
        }

        public bool HasLabelField8
        {
            get { return _labelCount >= 8; }
        }

        public string LabelField8Name
        {
            get { return GetLabelFieldName(8); }
        }

        public bool HasLabelField9
        {
            get { return _labelCount >= 9; }
        }

        public string LabelField9Name
        {
            get { return GetLabelFieldName(9); }
        }

        public bool HasLabelField10
        {
            get { return _labelCount >= 10; }
        }

        public string LabelField10Name
        {
            get { return GetLabelFieldName(10); }
        }

        /// <summary>
        /// Created once in the constructor; HandleLabelFieldCommand defines what a selection does.
        /// </summary>
        public ICommand LabelField1Command { get; private set; }
        public ICommand LabelField2Command { get; private set; }
        public ICommand LabelField3Command { get; private set; }
        public ICommand LabelField4Command { get; private set; }
        public ICommand LabelField5Command { get; private set; }
        public ICommand LabelField6Command { get; private set; }
        public ICommand LabelField7Command { get; private set; }
        public ICommand LabelField8Command { get; private set; }
        public ICommand LabelField9Command { get; private set; }
        public ICommand LabelField10Command { get; private set; }

        /// <summary>
        /// Like HasFieldsChanged, reports only unconfirmed barcode changes.
        /// </summary>
        public bool HasBarcodeChanged
        {
            get { return _hasUnconfirmedBarcodeChanges; }
        }

        public bool HasBarcode2
        {
            get { return _barcodeDimensionCount == 2; }
        }

        /// <summary>
        /// Uses the same PrintLabelTranslator call that builds the keys of _barcodeDelimiters, so a
        /// delimiter from that table maps back to its key.
        /// </summary>
        public string BarcodeDelimiterName
        {
            get { return PrintLabelTranslator.TranslateBarcodeDelimiter(LabelConfiguration.BarcodeDelimiter, false); }
        }

        /// <summary>
        /// Gives the delimiter as its decimal character code, for example "9" for a tab. No
        /// delimiter gives an empty string.
        /// </summary>
        public string BarcodeDelimiterValue
        {
            get
            {
                return LabelConfiguration.BarcodeDelimiter == null
                       ? string.Empty
                       : ((int)LabelConfiguration.BarcodeDelimiter.Value).ToString(CultureInfo.InvariantCulture);
            }

            set
            {
                // Text that does not parse leaves the delimiter unchanged. The property is raised
                // again later through the dispatcher, and because that goes through
                // OnBarcodeSettingChanged it also sets the unconfirmed barcode flag.
                var value2 = NumberHelper.ParseInt(value);

                if (value2 == null)
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(
                            () =>
                            {
                                if (!IsDisposed)
                                {
                                    OnBarcodeSettingChanged("BarcodeDelimiterValue");
                                }
                            }));
                    return;
                }

                // The checked cast throws OverflowException for numbers outside the char range,
                // such as -1 or 70000. A number within the range, for example 59, becomes the char
                // with that code.
                var charValue = checked((char)value2.Value);

                // Comparing first avoids marking a barcode change when the same code is entered
                // again.
                if (LabelConfiguration.BarcodeDelimiter == charValue)
                {
                    return;
                }

                LabelConfiguration.BarcodeDelimiter = charValue;
                OnBarcodeSettingChanged("BarcodeDelimiterValue");
            }
        }

        /// <summary>
        /// True when the current delimiter's translated name equals the last key of
        /// _barcodeDelimiters. It reads that table, so it needs BeginEditBarcode to have run.
        /// </summary>
        public bool IsBarcodeDelimiterUserDefined
        {
            get
            {
                return BarcodeDelimiterName == _barcodeDelimiters.Last().Key;
            }
        }

        /// <summary>
        /// Barcode field names work like the text field names, with the 1-based indexes 1 to 6
        /// mapped to 0-based configuration slots.
        /// </summary>
        public string BarcodeField1Name
        {
            get { return GetBarcodeFieldName(1); }
        }

        public string BarcodeField2Name
        {
            get { return GetBarcodeFieldName(2); }
        }

        public string BarcodeField3Name
        {
            get { return GetBarcodeFieldName(3); }
        }

        public string BarcodeField4Name
        {
            get { return GetBarcodeFieldName(4); }
        }

        public string BarcodeField5Name
        {
            get { return GetBarcodeFieldName(5); }
        }

        public string BarcodeField6Name
        {
            get { return GetBarcodeFieldName(6); }
        }

        public ICommand BarcodeDelimiterCommand { get; private set; }
        public ICommand BarcodeField1Command { get; private set; }
        public ICommand BarcodeField2Command { get; private set; }
        public ICommand BarcodeField3Command { get; private set; }
        public ICommand BarcodeField4Command { get; private set; }
        public ICommand BarcodeField5Command { get; private set; }
        public ICommand BarcodeField6Command { get; private set; }

        /// <summary>
        /// Add throws ArgumentException if two templates translate to the same display name.
        /// </summary>
        private void AddTemplateItem(string displayName, LabelTemplateId? templateId)
        {
            _labelTemplates.Add(displayName, templateId);
        }

        /// <summary>
        /// Must run before any other member that reads LabelConfiguration. It stores a Clone() of
        /// the argument, so later edits act on that result, and callers read them back through
        /// LabelConfiguration. Calling it again rebuilds both lookup tables and clears every change
        /// and edit flag.
        /// </summary>
        public void Initialize(ILabelConfiguration<TLabelFieldId> labelConfiguration, bool isLegalForTrade)
        {
            ParameterHelper.ThrowIfNull(labelConfiguration, "labelConfiguration");

            LabelConfiguration = labelConfiguration.Clone();

            _availableFields = new Dictionary<string, TLabelFieldId>();
            _labelTemplates = new Dictionary<string, LabelTemplateId?>();

            // Sorting by each id's integer value fixes the order of the field pick list; for
            // example, ids with values 3, 1 and 2 are added as 1, 2, 3. Two ids that translate to
            // the same text make Add throw.
            foreach (
                TLabelFieldId fieldId in
                    LabelConfiguration.AvailableFields.OrderBy(
                        p => (int)Convert.ChangeType(p, typeof(int), CultureInfo.InvariantCulture)))
            {
                _availableFields.Add(TranslateFieldId(fieldId), fieldId);
            }

            {
                // The first entry pairs a null id with its translation and stands for no template.
                LabelTemplateId? labelTemplateId = null;
                AddTemplateItem(PrintLabelTranslator.Translate(labelTemplateId), labelTemplateId);

                // Legal-for-trade use offers three templates after the no-template entry;
                // otherwise ten are offered, in the order the pick list shows them.
                if (isLegalForTrade)
                {
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals1), LabelTemplateId.Equals1);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Qualitative6), LabelTemplateId.Qualitative6);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals3), LabelTemplateId.Equals3);
                }
                else
                {
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals1), LabelTemplateId.Equals1);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Qualitative3), LabelTemplateId.Qualitative3);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.ImmunAss6), LabelTemplateId.ImmunAss6);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Qualitative6), LabelTemplateId.Qualitative6);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.IndirectIse9), LabelTemplateId.IndirectIse9);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals6), LabelTemplateId.Equals6);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals3), LabelTemplateId.Equals3);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.IndirectIse3), LabelTemplateId.IndirectIse3);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.IndirectIse6), LabelTemplateId.IndirectIse6);
                    AddTemplateItem(PrintLabelTranslator.Translate(LabelTemplateId.Equals9), LabelTemplateId.Equals9);
                }

                // Finds the display name whose id equals the configured one; Nullable.Equals also
                // matches two null ids. If nothing matches, FirstOrDefault yields a pair with a
                // null key, and the name becomes null.
                LabelTemplateName = _labelTemplates.FirstOrDefault(
                    p => p.Value.Equals(LabelConfiguration.TemplateId)).Key;
            }

            // Brings the visibility counts in line with the configured template before the flags
            // are cleared.
            UpdateFieldsAndBarcodeEnabling();

            // Must follow the assignments above, because setting LabelTemplateName sets
            // _hasChanged through OnSettingChanged. This order makes a fresh Initialize report no
            // changes.
            ResetHasChanged();
            ResetEditInProgressFlags();
        }

        /// <summary>
        /// Also hides any validation message left over from input that did not pass.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// Requires Initialize and BeginEditSettings first; otherwise it throws
        /// InvalidOperationException before the base edit starts.
        /// </summary>
        public override void OnBeginEdit()
        {
            EnsureInitializedAndEditIsInProgress(_isSettingsEditInProgress, "Settings");
            base.OnBeginEdit();
        }

        /// <summary>
        /// Opens the main edit. BeginEditFields, BeginEditBarcode and OnBeginEdit all require this
        /// flag.
        /// </summary>
        public void BeginEditSettings()
        {
            _isSettingsEditInProgress = true;
        }

        /// <summary>
        /// Clears only the settings flag; a sub-edit flag that is still set stays set.
        /// </summary>
        public void EndEditSettings()
        {
            _isSettingsEditInProgress = false;
        }

        /// <summary>
        /// Throws unless the settings edit is open and no sub-edit is running. The clone taken here
        /// is the state a cancel returns to.
        /// </summary>
        public void BeginEditFields()
        {
            EnsureInitializedAndEditIsInProgress(_isSettingsEditInProgress, "Settings");
            EnsureNoSubViewEditIsInProgress();

            _isFieldsEditInProgress = true;
            _subViewStartConfiguration = LabelConfiguration.Clone();
        }

        /// <summary>
        /// Closes the fields sub-edit; with no unconfirmed changes nothing else happens. Applying
        /// moves the change from unconfirmed to confirmed, so HasChanged stays true. Discarding
        /// puts the snapshot back as LabelConfiguration and raises a change for every property,
        /// since any field name may differ.
        /// </summary>
        public void EndEditFields(bool applyChanges)
        {
            EnsureInitializedAndEditIsInProgress(_isFieldsEditInProgress, "Fields");

            _isFieldsEditInProgress = false;

            if (!_hasUnconfirmedFieldsChanges)
            {
                return;
            }

            if (applyChanges)
            {
                _hasUnconfirmedFieldsChanges = false;
                _hasConfirmedFieldsChanges = true;
            }
            else
            {
                LabelConfiguration = _subViewStartConfiguration;
                _hasUnconfirmedFieldsChanges = false;
                // A null property name notifies all bound properties at once.
                OnPropertyChanged((string)null);
            }
        }

        /// <summary>
        /// Has the same preconditions as BeginEditFields. The delimiter table is rebuilt on every
        /// barcode edit, so its keys follow the current translations.
        /// </summary>
        public void BeginEditBarcode()
        {
            EnsureInitializedAndEditIsInProgress(_isSettingsEditInProgress, "Settings");
            EnsureNoSubViewEditIsInProgress();

            _isBarcodeEditInProgress = true;

            _barcodeDelimiters = new Dictionary<string, char>
            {
                { PrintLabelTranslator.TranslateBarcodeDelimiter('\t', false), '\t' },
                { PrintLabelTranslator.TranslateBarcodeDelimiter('\f', false), '\f' },
                { PrintLabelTranslator.TranslateBarcodeDelimiter('\r', false), '\r' },
                { PrintLabelTranslator.TranslateBarcodeDelimiter(' ', false), ' ' },
                { PrintLabelTranslator.TranslateBarcodeDelimiter('!', false), '!' }
            };

            _subViewStartConfiguration = LabelConfiguration.Clone();

            // When the template allows more than one barcode field and no delimiter is set, the
            // table's first entry, built for '\t', becomes the default. The snapshot above is
            // taken before this, so a cancel that restores it also restores the missing delimiter.
            // Setting the default itself does not set a change flag.
            if (LabelConfiguration.MaxBarcodeFields > 1)
            {
                if (LabelConfiguration.BarcodeDelimiter == null)
                {
                    LabelConfiguration.BarcodeDelimiter = _barcodeDelimiters.First().Value;
                }
            }
        }

        /// <summary>
        /// Mirrors EndEditFields for the barcode sub-edit and its two flags.
        /// </summary>
        public void EndEditBarcode(bool applyChanges)
        {
            EnsureInitializedAndEditIsInProgress(_isBarcodeEditInProgress, "Barcode");

            _isBarcodeEditInProgress = false;

            if (!_hasUnconfirmedBarcodeChanges)
            {
                return;
            }

            if (applyChanges)
            {
                _hasUnconfirmedBarcodeChanges = false;
                _hasConfirmedBarcodeChanges = true;
            }
            else
            {
                LabelConfiguration = _subViewStartConfiguration;
                _hasUnconfirmedBarcodeChanges = false;
                OnPropertyChanged((string)null);
            }
        }

        private void ResetEditInProgressFlags()
        {
            _isSettingsEditInProgress = false;
            _isFieldsEditInProgress = false;
            _isBarcodeEditInProgress = false;
        }

        /// <summary>
        /// Checks initialization before the flag, so an uninitialized object reports that
        /// Initialize is missing. The info argument names the edit in the message.
        /// </summary>
        private void EnsureInitializedAndEditIsInProgress(bool editFlag, string info)
        {
            EnsureInitialized();

            if (!editFlag)
            {
                throw new InvalidOperationException("The edit of '{0}' is not in progress.".FormatInvariant(info));
            }
        }

        /// <summary>
        /// Reports the fields edit when both flags are set, because that flag is checked first.
        /// </summary>
        private void EnsureNoSubViewEditIsInProgress()
        {
            if (_isFieldsEditInProgress || _isBarcodeEditInProgress)
            {
                string info = _isFieldsEditInProgress ? "Fields" : "Barcode";
                throw new InvalidOperationException("The edit of '{0}' is already in progress.".FormatInvariant(info));
            }
        }

        private void EnsureInitialized()
        {
            if (LabelConfiguration == null)
            {
                throw new InvalidOperationException("Call Initialize() first.");
            }
        }

        /// <summary>
        /// Clears all five change flags; the edit flags are reset separately.
        /// </summary>
        private void ResetHasChanged()
        {
            _hasChanged = false;
            _hasUnconfirmedFieldsChanges = false;
            _hasConfirmedFieldsChanges = false;
            _hasUnconfirmedBarcodeChanges = false;
            _hasConfirmedBarcodeChanges = false;
        }

        /// <summary>
        /// Routing both counts through their setters raises visibility notifications only for
        /// values that changed.
        /// </summary>
        private void UpdateFieldsAndBarcodeEnabling()
        {
            LabelCount = LabelConfiguration.TemplateTextFieldsCount;
            BarcodeDimensionCount = LabelConfiguration.TemplateBarcodeDimensionCount;
        }

        /// <summary>
        /// Converts the 1-based display index to the configuration's 0-based slot; for example,
        /// LabelField1Name reads slot 0.
        /// </summary>
        private string GetLabelFieldName(int index)
        {
            return TranslateFieldId(LabelConfiguration.GetTextFieldId(checked(index - 1)));
        }

        private string GetBarcodeFieldName(int index)
        {
            return TranslateFieldId(LabelConfiguration.GetBarcodeFieldId(checked(index - 1)));
        }

        /// <summary>
        /// Builds a localization key of the form {TypeNameValue}: an id whose type is named T with
        /// value V gives "{TV}". Initialize uses the same text as the key of _availableFields, so a
        /// translated name maps back to its id.
        /// </summary>
        private static string TranslateFieldId(TLabelFieldId fieldId)
        {
            string key = "{{{0}{1}}}".FormatInvariant(fieldId.GetType().Name, fieldId.ToString());
            return LocalizationHelper.Translate(key);
        }

        /// <summary>
        /// Wraps the selection service so that callers only see accepted choices; a cancelled
        /// dialog invokes nothing.
        /// </summary>
        private void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            _selectionService.ShowSelection(
                title,
                values,
                current,
                (selection, isInputAccepted) =>
                {
                    if (isInputAccepted)
                    {
                        callback(selection);
                    }
                });
        }

        /// <summary>
        /// Ignores an empty or unchanged choice and any name missing from the table. A new choice
        /// first sets the template id, then the name (which marks a main setting change and
        /// refreshes the image), and then the field and barcode counts for the new template.
        /// </summary>
        private void HandleLabelTemplateCommand()
        {
            SelectValue(
                LocalizationHelper.Translate("{PrintLabelViewLabelTemplate}"),
                _labelTemplates.Keys,
                LabelTemplateName,
                selected =>
                {
                    if (string.IsNullOrEmpty(selected) || (LabelTemplateName == selected))
                    {
                        return;
                    }

                    LabelTemplateId? templateId;

                    if (!_labelTemplates.TryGetValue(selected, out templateId))
                    {
                        return;
                    }

                    LabelConfiguration.TemplateId = templateId;

                    LabelTemplateName = selected;

                    UpdateFieldsAndBarcodeEnabling();
                });
        }

        private void HandleShowFieldsCommand()
        {
            _showFieldSettingsAction();
        }

        /// <summary>
        /// labelFieldName is the name read when the command ran, so the callback compares against
        /// the name shown when the list opened. The title key includes the index; for example,
        /// field 3 uses {PrintLabelFieldsSettingsViewField3}.
        /// </summary>
        private void HandleLabelFieldCommand(int index, string labelFieldName)
        {
            string title = "{PrintLabelFieldsSettingsViewField" + index + "}";

            SelectValue(
                LocalizationHelper.Translate(title),
                _availableFields.Keys,
                labelFieldName, selected =>
                {
                    if (string.IsNullOrEmpty(selected) || (labelFieldName == selected))
                    {
                        return;
                    }

                    TLabelFieldId textFieldId;

                    if (!_availableFields.TryGetValue(selected, out textFieldId))
                    {
                        return;
                    }

                    // Writes the 0-based slot and raises the matching name property while marking
                    // an unconfirmed fields change; for example, index 3 raises LabelField3Name.
                    LabelConfiguration.SetTextFieldId(checked(index - 1), textFieldId);

                    OnFieldsSettingChanged(StringHelper.Format("LabelField{0}Name", index));
                });
        }

        /// <summary>
        /// Follows the same flow as HandleLabelFieldCommand, but writes barcode slots and marks an
        /// unconfirmed barcode change.
        /// </summary>
        private void HandleBarcodeFieldCommand(int index, string barcodeFieldName)
        {
            string title = "{PrintLabelBarcodeSettingsViewField" + index + "}";

            SelectValue(
                LocalizationHelper.Translate(title),
                _availableFields.Keys,
                barcodeFieldName,
                selected =>
                {
                    if (string.IsNullOrEmpty(selected) || (barcodeFieldName == selected))
                    {
                        return;
                    }

                    TLabelFieldId barcodeFieldId;

                    if (!_availableFields.TryGetValue(selected, out barcodeFieldId))
                    {
                        return;
                    }

                    LabelConfiguration.SetBarcodeFieldId(checked(index - 1), barcodeFieldId);

                    OnBarcodeSettingChanged(StringHelper.Format("BarcodeField{0}Name", index));
                });
        }

        private void HandleShowBarcodeCommand()
        {
            _showBarcodeSettingsAction();
        }

        /// <summary>
        /// Offers the names in _barcodeDelimiters, so it needs a barcode edit to have begun.
        /// </summary>
        private void HandleBarcodeDelimiterCommand()
        {
            SelectValue(
                LocalizationHelper.Translate("{PrintLabelBarcodeSettingsViewDelimiterSelection}"),
                _barcodeDelimiters.Keys,
                BarcodeDelimiterName,
                selected =>
                {
                    if (string.IsNullOrEmpty(selected) || (BarcodeDelimiterName == selected))
                    {
                        return;
                    }

                    char delimiter;

                    if (!_barcodeDelimiters.TryGetValue(selected, out delimiter))
                    {
                        return;
                    }

                    // After the character is written, notifies the name and the two properties
                    // derived from the same delimiter. Only the name notification goes through the
                    // flag-setting helper, which is enough because one flag covers the whole
                    // barcode change.
                    LabelConfiguration.BarcodeDelimiter = delimiter;
                    OnBarcodeSettingChanged("BarcodeDelimiterName");
                    OnPropertyChanged("IsBarcodeDelimiterUserDefined");
                    OnPropertyChanged("BarcodeDelimiterValue");
                });
        }

        /// <summary>
        /// The three helpers differ only in which change flag they set before notifying: main
        /// settings, the fields sub-view or the barcode sub-view.
        /// </summary>
        private void OnSettingChanged(string settingName)
        {
            _hasChanged = true;
            OnPropertyChanged(settingName);
        }

        private void OnFieldsSettingChanged(string settingName)
        {
            _hasUnconfirmedFieldsChanges = true;
            OnPropertyChanged(settingName);
        }

        private void OnBarcodeSettingChanged(string settingName)
        {
            _hasUnconfirmedBarcodeChanges = true;
            OnPropertyChanged(settingName);
        }

        /// <summary>
        /// Releases state once, on an explicit dispose, but calls the base on every call. Pending
        /// dispatcher callbacks check IsDisposed, so they do not notify afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                ReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Drops the configuration, the snapshot and the template table. After this, any getter
        /// that reads LabelConfiguration would read null.
        /// </summary>
        private void ReleaseResources()
        {
            LabelConfiguration = null;
            _subViewStartConfiguration = null;
            _labelTemplates = null;
        }
    }
}
