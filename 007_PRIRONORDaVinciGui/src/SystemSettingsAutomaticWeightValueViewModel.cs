/*
 * Lets a settings screen edit how automatic weight values are sent. The settings cover the output
 * mode, the continuous update rate and format, the result transfer target, and the custom USB HID
 * and Sics field layouts. BeginEditSettings loads a settings object or the last confirmed snapshot
 * into backing fields through UpdateSettings. Each edit, made through a selection-dialog command
 * or a range-checked field-length setter, writes both the backing field and
 * _lastConfirmedSettings, then sets the unconfirmed flag in OnSettingsChanged. EndEditSettings
 * turns unconfirmed edits into confirmed ones. When there are unconfirmed edits,
 * CancelEditSettings points the snapshot back at _originalSettings. ApplyChanges compares every
 * value with SystemSettings.Communication, writes the differences, records them in up to two audit
 * entries and clears both flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Gui.Screens.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Edits live in two layers. The backing fields drive what the view shows, and
    /// _lastConfirmedSettings receives every accepted edit at the same moment. The two change flags
    /// say whether those edits are still in an open session or were confirmed by EndEditSettings.
    /// Enum-valued settings are stored twice: as the enum in a field and as translated display text
    /// in a string property. The selection handlers map the chosen text back to the enum.
    /// </summary>
    public class SystemSettingsAutomaticWeightValueViewModel : NestedSettingsViewModelBase
    {
        /// <summary>
        /// Inclusive ranges for the field-length text boxes. The same pairs feed both the
        /// registered text-box validators and the property setters. HID and Sics use identical
        /// limits: weight 1 to 20, net indicator 1 to 2, unit 1 to 6. For example, "25" for a
        /// weight length is rejected, while "2" for a net indicator length is accepted.
        /// </summary>
        private const int MinWeightFieldLength = 1;
        private const int MaxWeightFieldLength = 20;
        private const int MinNetIndicatorFieldLength = 1;
        private const int MaxNetIndicatorFieldLength = 2;
        private const int MinUnitFieldLength = 1;
        private const int MaxUnitFieldLength = 6;

        // The rate is the loadcell's host weight update rate, which streams 1 to 10 times a second.
        private readonly List<string> _allowedUpdatesPerSecond = new List<string> { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

        /// <summary>
        /// Built once in the static constructor and passed to the base class by every instance. It
        /// holds the name-to-accessor table that the view resolves bindings through.
        /// </summary>
        private static readonly ITypeDescriptor<SystemSettingsAutomaticWeightValueViewModel> TypeDescriptor;

        /// <summary>
        /// Enum backing values for the three top-level choices. The matching public string
        /// properties (OutputMode, ContinuousModeFormat, Target) hold only translated text for
        /// display, so all logic and comparisons use these fields instead.
        /// </summary>
        private AutomaticWeightValueOutputMode _outputMode;
        /// <summary>
        /// Kept as text, because the selection list offers strings "1" to "10". ApplyChanges parses
        /// it with the invariant culture before comparing it with the stored integer.
        /// </summary>
        private string _continuousModeUpdatesPerSecond;
        private ContinuousModeOutputFormat _continuousModeFormat;
        private ResultTransferTarget _target;
        /// <summary>
        /// Field lengths are kept as the text typed by the user. The setters store a value only
        /// after it passes the range check, and ApplyChanges calls int.Parse on it.
        /// </summary>
        private string _hidWeightFieldLength;
        /// <summary>
        /// The sign, sign position, net indicator, unit, result id, date and time settings are
        /// stored as the translated text picked in a selection dialog. ApplyChanges turns each back
        /// into a bool by comparing it with translator output.
        /// </summary>
        private string _hidSign;
        private string _hidSignPosition;
        /// <summary>
        /// One HidSpecialCharacter enum serves the decimal delimiter, field delimiter and
        /// end-of-line roles. Each selection handler offers only its own subset of values.
        /// </summary>
        private HidSpecialCharacter _hidDecimalDelimiter;
        private string _hidNetIndicator;
        private string _hidNetIndicatorFieldLength;
        private string _hidUnit;
        private string _hidUnitFieldLength;
        private string _hidResultId1;
        private string _hidResultId2;
        private string _hidDate;
        private string _hidTime;
        private HidSpecialCharacter _hidFieldDelimiter;
        private HidSpecialCharacter _hidEndOfLineCharacter;
        /// <summary>
        /// Sics counterparts of the HID layout fields, handled the same way but written to the Sics
        /// members of SystemSettings.Communication.
        /// </summary>
        private string _sicsWeightFieldLength;
        private string _sicsSign;
        private string _sicsSignPosition;
        private HidSpecialCharacter _sicsDecimalDelimiter;
        private string _sicsNetIndicator;
        private string _sicsNetIndicatorFieldLength;
        private string _sicsUnit;
        private string _sicsUnitFieldLength;
        /// <summary>
        /// Set by OnSettingsChanged on every accepted edit. It is cleared when EndEditSettings
        /// confirms the edits, when CancelEditSettings drops them, when ApplyChanges writes them,
        /// or by ResetHasChanges.
        /// </summary>
        private bool _hasUnconfirmedChanges;
        /// <summary>
        /// True once a session with edits has ended through EndEditSettings and the edits have not
        /// yet been applied. While true, BeginEditSettings reopens from _lastConfirmedSettings and
        /// ignores the object it is given.
        /// </summary>
        private bool _hasConfirmedChanges;
        /// <summary>
        /// The state CancelEditSettings falls back to. It is either the settings object passed to
        /// the first BeginEditSettings or a Clone() of the confirmed snapshot taken when a later
        /// session opens.
        /// </summary>
        private ISettingsDataObject _originalSettings;
        /// <summary>
        /// Receives every edit as it is made, through the chained assignments in the setters and
        /// handlers. Those lines dereference it, so BeginEditSettings must have run with an
        /// AutomaticWeightValueSettings before any edit. Otherwise the as-cast in BeginEditSettings
        /// leaves this field null.
        /// </summary>
        private AutomaticWeightValueSettings _lastConfirmedSettings;

        /// <summary>
        /// Registers every property and command the view binds to, once per type. The view resolves
        /// bindings by the string name, so each name must equal the property it reads.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        static SystemSettingsAutomaticWeightValueViewModel()
        {
            // Obtains the descriptor instance for this type. The MapProperty calls below then fill
            // it with accessors.
            TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<SystemSettingsAutomaticWeightValueViewModel>();

            // These mappings pass only a getter, so the view can read these values but cannot
            // write them through the descriptor. Their values change only inside this class,
            // through commands or UpdateSettings.
            TypeDescriptor.MapProperty(
                "CannotConfigureSystem",
                (vm) => vm.CannotConfigureSystem
            );

            TypeDescriptor.MapProperty(
                "IsContinuousSettingsVisible",
                (vm) => vm.IsContinuousSettingsVisible
            );

            TypeDescriptor.MapProperty(
                "IsHidVisible",
                (vm) => vm.IsHidVisible
            );

            TypeDescriptor.MapProperty(
                "IsHidTitleVisible",
                (vm) => vm.IsHidTitleVisible
            );

            TypeDescriptor.MapProperty(
                "IsMtSicsCustomVisible",
                (vm) => vm.IsMtSicsCustomVisible
            );

            TypeDescriptor.MapProperty(
                "OutputMode",
                (vm) => vm.OutputMode
            );

            TypeDescriptor.MapProperty(
                "ContinuousModeUpdatesPerSecond",
                (vm) => vm.ContinuousModeUpdatesPerSecond
            );

            TypeDescriptor.MapProperty(
                "ContinuousModeFormat",
                (vm) => vm.ContinuousModeFormat
            );

            TypeDescriptor.MapProperty(
                "Target",
                (vm) => vm.Target
            );

            TypeDescriptor.MapProperty(
                "HidSign",
                (vm) => vm.HidSign
            );

            TypeDescriptor.MapProperty(
                "HidSignPosition",
                (vm) => vm.HidSignPosition
            );

            TypeDescriptor.MapProperty(
                "HidDecimalDelimiter",
                (vm) => vm.HidDecimalDelimiter
            );

            TypeDescriptor.MapProperty(
                "HidNetIndicator",
                (vm) => vm.HidNetIndicator
            );

            TypeDescriptor.MapProperty(
                "HidResultId1",
                (vm) => vm.HidResultId1
            );

            TypeDescriptor.MapProperty(
                "HidResultId2",
                (vm) => vm.HidResultId2
            );

            TypeDescriptor.MapProperty(
                "HidDate",
                (vm) => vm.HidDate
            );

            TypeDescriptor.MapProperty(
                "HidTime",
                (vm) => vm.HidTime
            );

            TypeDescriptor.MapProperty(
                "HidFieldDelimiter",
                (vm) => vm.HidFieldDelimiter
            );

            TypeDescriptor.MapProperty(
                "HidEndOfLineCharacter",
                (vm) => vm.HidEndOfLineCharacter
            );

            TypeDescriptor.MapProperty(
                "SicsSign",
                (vm) => vm.SicsSign
            );

            TypeDescriptor.MapProperty(
                "SicsSignPosition",
                (vm) => vm.SicsSignPosition
            );

            TypeDescriptor.MapProperty(
                "SicsDecimalDelimiter",
                (vm) => vm.SicsDecimalDelimiter
            );

            TypeDescriptor.MapProperty(
                "SicsNetIndicator",
                (vm) => vm.SicsNetIndicator
            );

            // The six field-length properties are the only ones mapped with a setter lambda, so
            // they are the only values the view writes back directly. The written text runs
            // through the range check in the property setter before it is stored.
            TypeDescriptor.MapProperty(
                "HidWeightFieldLength",
                (vm) => vm.HidWeightFieldLength,
                (vm, s) => { vm.HidWeightFieldLength = s; }
            );

            TypeDescriptor.MapProperty(
                "HidNetIndicatorFieldLength",
                (vm) => vm.HidNetIndicatorFieldLength,
                (vm, s) => { vm.HidNetIndicatorFieldLength = s; }
            );

            TypeDescriptor.MapProperty(
                "HidUnitFieldLength",
                (vm) => vm.HidUnitFieldLength,
                (vm, s) => { vm.HidUnitFieldLength = s; }
            );

            TypeDescriptor.MapProperty(
                "SicsWeightFieldLength",
                (vm) => vm.SicsWeightFieldLength,
                (vm, s) => { vm.SicsWeightFieldLength = s; }
            );

            TypeDescriptor.MapProperty(
                "SicsNetIndicatorFieldLength",
                (vm) => vm.SicsNetIndicatorFieldLength,
                (vm, s) => { vm.SicsNetIndicatorFieldLength = s; }
            );

            TypeDescriptor.MapProperty(
                "SicsUnitFieldLength",
                (vm) => vm.SicsUnitFieldLength,
                (vm, s) => { vm.SicsUnitFieldLength = s; }
            );

            // The mapped name must match what the view binds to. These names are the exact strings
            // used for lookup.
            TypeDescriptor.MapProperty(
                "OutputModeCommand",
                (vm) => vm.OutputModeCommand
            );

            TypeDescriptor.MapProperty(
                "ContinuousModeUpdatesPerSecondCommand",
                (vm) => vm.ContinuousModeUpdatesPerSecondCommand
            );

            TypeDescriptor.MapProperty(
                "ContinuousModeFormatCommand",
                (vm) => vm.ContinuousModeFormatCommand
            );

            TypeDescriptor.MapProperty(
                "TargetCommand",
                (vm) => vm.TargetCommand
            );

            TypeDescriptor.MapProperty(
                "HidSignCommand",
                (vm) => vm.HidSignCommand
            );

            TypeDescriptor.MapProperty(
                "HidSignPositionCommand",
                (vm) => vm.HidSignPositionCommand
            );

            TypeDescriptor.MapProperty(
                "HidDecimalDelimiterCommand",
                (vm) => vm.HidDecimalDelimiterCommand
            );

            TypeDescriptor.MapProperty(
                "HidNetIndicatorCommand",
                (vm) => vm.HidNetIndicatorCommand
            );

            TypeDescriptor.MapProperty(
                "HidUnitCommand",
                (vm) => vm.HidUnitCommand
            );

            TypeDescriptor.MapProperty(
                "HidResultId1Command",
                (vm) => vm.HidResultId1Command
            );

            TypeDescriptor.MapProperty(
                "HidResultId2Command",
                (vm) => vm.HidResultId2Command
            );

            TypeDescriptor.MapProperty(
                "HidDateCommand",
                (vm) => vm.HidDateCommand
            );

            TypeDescriptor.MapProperty(
                "HidTimeCommand",
                (vm) => vm.HidTimeCommand
            );

            TypeDescriptor.MapProperty(
                "HidFieldDelimiterCommand",
                (vm) => vm.HidFieldDelimiterCommand
            );

            TypeDescriptor.MapProperty(
                "HidEndOfLineCharacterCommand",
                (vm) => vm.HidEndOfLineCharacterCommand
            );

            TypeDescriptor.MapProperty(
                "SicsSignCommand",
                (vm) => vm.SicsSignCommand
            );

            TypeDescriptor.MapProperty(
                "SicsSignPositionCommand",
                (vm) => vm.SicsSignPositionCommand
            );

            TypeDescriptor.MapProperty(
                "SicsDecimalDelimiterCommand",
                (vm) => vm.SicsDecimalDelimiterCommand
            );

            TypeDescriptor.MapProperty(
                "SicsNetIndicatorCommand",
                (vm) => vm.SicsNetIndicatorCommand
            );

            TypeDescriptor.MapProperty(
                "SicsUnitCommand",
                (vm) => vm.SicsUnitCommand
            );
        }

        /// <summary>
        /// Hands the shared descriptor and the navigation root to the base class. It then creates
        /// every command and registers the text-box validators, so all of them exist before the
        /// view binds.
        /// </summary>
        public SystemSettingsAutomaticWeightValueViewModel(INavigationRoot navigationRoot)
            : base(TypeDescriptor, navigationRoot)
        {
            // Each RelayCommand wraps a handler that opens a selection dialog. The handler changes
            // state only from inside the dialog callback.
            OutputModeCommand = new RelayCommand(HandleOutputModeCommand);
            ContinuousModeUpdatesPerSecondCommand = new RelayCommand(HandleContinuousModeFrequencyCommand);
            ContinuousModeFormatCommand = new RelayCommand(HandleContinuousModeFormatCommand);
            TargetCommand = new RelayCommand(HandleTargetCommand);
            HidSignCommand = new RelayCommand(HandleHidSignCommand);
            HidSignPositionCommand = new RelayCommand(HandleHidSignPositionCommand);
            HidDecimalDelimiterCommand = new RelayCommand(HandleHidDecimalDelimiterCommand);
            HidNetIndicatorCommand = new RelayCommand(HandleHidNetIndicatorCommand);
            HidUnitCommand = new RelayCommand(HandleHidUnitCommand);
            HidResultId1Command = new RelayCommand(HandleHidResultId1Command);
            HidResultId2Command = new RelayCommand(HandleHidResultId2Command);
            HidDateCommand = new RelayCommand(HandleHidDateCommand);
            HidTimeCommand = new RelayCommand(HandleHidTimeCommand);
            HidFieldDelimiterCommand = new RelayCommand(HandleHidFieldDelimiterCommand);
            HidEndOfLineCharacterCommand = new RelayCommand(HandleHidEndOfLineCharacterCommand);

            // Validators are keyed by text box name and call GuiValidationHelper with the same
            // min/max constants the setters use. Unlike the setter check, they also receive the
            // intermediate flag from the caller.
            RegisterValidator("HidWeightFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinWeightFieldLength, MaxWeightFieldLength, intermediate));
            RegisterValidator("HidNetIndicatorFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinNetIndicatorFieldLength, MaxNetIndicatorFieldLength, intermediate));
            RegisterValidator("HidUnitFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinUnitFieldLength, MaxUnitFieldLength, intermediate));

            // Sics commands are built the same way as the HID ones above.
            SicsSignCommand = new RelayCommand(HandleSicsSignCommand);
            SicsSignPositionCommand = new RelayCommand(HandleSicsSignPositionCommand);
            SicsDecimalDelimiterCommand = new RelayCommand(HandleSicsDecimalDelimiterCommand);
            SicsNetIndicatorCommand = new RelayCommand(HandleSicsNetIndicatorCommand);
            SicsUnitCommand = new RelayCommand(HandleSicsUnitCommand);

            // Sics text boxes use the same ranges as their HID counterparts: weight 1 to 20, net
            // indicator 1 to 2, unit 1 to 6.
            RegisterValidator("SicsWeightFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinWeightFieldLength, MaxWeightFieldLength, intermediate));
            RegisterValidator("SicsNetIndicatorFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinNetIndicatorFieldLength, MaxNetIndicatorFieldLength, intermediate));
            RegisterValidator("SicsUnitFieldLengthTextBox", (text, intermediate) => GuiValidationHelper.ValidateMandatoryIntegerValue(text, MinUnitFieldLength, MaxUnitFieldLength, intermediate));
        }

        /// <summary>
        /// Opens an edit session. It decides which state the view shows and which state a later
        /// cancel returns to. A pending confirmed edit set takes priority over the settings object
        /// supplied by the caller.
        /// </summary>
        internal override void BeginEditSettings(ISettingsDataObject settings)
        {
            // Runs the base-class session setup before this class replaces its own state.
            base.BeginEditSettings(settings);

            // Read on each session, so a permission change takes effect the next time the screen
            // opens. The auto-property raises no notification of its own; the
            // OnPropertyChanged(null) at the end of UpdateSettings, called in both branches below,
            // publishes it.
            CannotConfigureSystem = !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.HardwareSettings);

            // With confirmed but unapplied edits, the screen must keep showing them rather than
            // the caller's settings, which would still hold the pre-edit values.
            if (_hasConfirmedChanges)
            {
                // Reloads the fields from the confirmed snapshot and refreshes the view.
                UpdateSettings(_lastConfirmedSettings);

                // Cancel must return to the confirmed state, not to the state before the first
                // session. For example, if one session confirmed a weight length of 12 and the
                // next typed 15 and cancelled, cancel returns to the Clone() holding 12.
                _originalSettings = _lastConfirmedSettings.Clone();
            }
            else
            {
                // First session, or first after an apply or reset: the caller's object becomes the
                // fallback as it is.
                _originalSettings = settings;
                // Edits then write into the result of Clone() rather than into settings itself. If
                // that result is not an AutomaticWeightValueSettings, the cast yields null and the
                // first edit fails on dereference.
                _lastConfirmedSettings = _originalSettings.Clone() as AutomaticWeightValueSettings;

                // Shows the caller's values.
                UpdateSettings(_originalSettings);
            }
        }

        /// <summary>
        /// Closes the session by accepting its edits. The edits are already in
        /// _lastConfirmedSettings, so only the flags move. Nothing is written to SystemSettings
        /// here; that happens in ApplyChanges.
        /// </summary>
        internal override void EndEditSettings()
        {
            base.EndEditSettings();

            // A session without edits leaves _hasConfirmedChanges as it was. An earlier confirmed
            // set therefore stays pending.
            if (!_hasUnconfirmedChanges)
            {
                return;
            }

            // Moves the edits from unconfirmed to confirmed. HasChanges stays true, and the next
            // BeginEditSettings reopens from the snapshot.
            _hasUnconfirmedChanges = false;
            _hasConfirmedChanges = true;
        }

        /// <summary>
        /// Drops the edits of the current session. The backing fields are not reloaded here; they
        /// are refreshed from the snapshot by the next BeginEditSettings or by ApplyChanges.
        /// </summary>
        internal override void CancelEditSettings()
        {
            base.CancelEditSettings();

            if (!_hasUnconfirmedChanges)
            {
                return;
            }

            // Points the snapshot at the same object as _originalSettings. From then on, edits
            // made through the setters write into that object.
            _lastConfirmedSettings = _originalSettings as AutomaticWeightValueSettings;
            // _hasConfirmedChanges is left unchanged, so edits confirmed in an earlier session
            // still count in HasChanges.
            _hasUnconfirmedChanges = false;
        }

        /// <summary>
        /// Copies every value from a settings object into the backing fields without going through
        /// the setters. Loading therefore never sets a change flag or writes into
        /// _lastConfirmedSettings.
        /// </summary>
        private void UpdateSettings(ISettingsDataObject settings)
        {
            var automaticSettings = settings as AutomaticWeightValueSettings;
            // Any other settings type leaves all fields as they were, but the view is still
            // notified below.
            if (automaticSettings != null)
            {
                _outputMode = automaticSettings.OutputMode;
                // Each enum value is also turned into the translated text that the read-only
                // display property shows.
                OutputMode = ValueTranslator.Translate(automaticSettings.OutputMode);

                // The rate is stored as text, exactly as held in the settings object.
                _continuousModeUpdatesPerSecond = automaticSettings.ContinuousModeUpdatesPerSecond;
                _continuousModeFormat = automaticSettings.ContinuousModeFormat;
                ContinuousModeFormat = ValueTranslator.Translate(automaticSettings.ContinuousModeFormat);

                _target = automaticSettings.Target;
                Target = ValueTranslator.Translate(automaticSettings.Target);

                // The text fields take the stored strings as they are. HidDecimalDelimiter,
                // HidFieldDelimiter and HidEndOfLineCharacter also get their display text from the
                // enum.
                _hidWeightFieldLength = automaticSettings.HidWeightFieldLength;
                _hidSign = automaticSettings.HidSign;
                _hidSignPosition = automaticSettings.HidSignPosition;
                _hidDecimalDelimiter = automaticSettings.HidDecimalDelimiter;
                HidDecimalDelimiter = ValueTranslator.Translate(_hidDecimalDelimiter);
                _hidNetIndicator = automaticSettings.HidNetIndicator;
                _hidNetIndicatorFieldLength = automaticSettings.HidNetIndicatorFieldLength;
                _hidUnit = automaticSettings.HidUnit;
                _hidUnitFieldLength = automaticSettings.HidUnitFieldLength;
                _hidResultId1 = automaticSettings.HidResultId1;
                _hidResultId2 = automaticSettings.HidResultId2;
                _hidDate = automaticSettings.HidDate;
                _hidTime = automaticSettings.HidTime;
                _hidFieldDelimiter = automaticSettings.HidFieldDelimiter;
                HidFieldDelimiter = ValueTranslator.Translate(_hidFieldDelimiter);
                _hidEndOfLineCharacter = automaticSettings.HidEndOfLineCharacter;
                HidEndOfLineCharacter = ValueTranslator.Translate(_hidEndOfLineCharacter);

                // The Sics block mirrors the HID block, with only the decimal delimiter needing a
                // translated display value.
                _sicsWeightFieldLength = automaticSettings.SicsWeightFieldLength;
                _sicsSign = automaticSettings.SicsSign;
                _sicsSignPosition = automaticSettings.SicsSignPosition;
                _sicsDecimalDelimiter = automaticSettings.SicsDecimalDelimiter;
                SicsDecimalDelimiter = ValueTranslator.Translate(_sicsDecimalDelimiter);
                _sicsNetIndicator = automaticSettings.SicsNetIndicator;
                _sicsNetIndicatorFieldLength = automaticSettings.SicsNetIndicatorFieldLength;
                _sicsUnit = automaticSettings.SicsUnit;
                _sicsUnitFieldLength = automaticSettings.SicsUnitFieldLength;
            }

            // A null property name, by the usual property-changed convention, tells the view that
            // every property may have changed. This also covers the computed visibility flags and
            // CannotConfigureSystem, which raise nothing themselves.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// True from the first edit of a session until ApplyChanges or ResetHasChanges, including
        /// after EndEditSettings has confirmed the edits.
        /// </summary>
        public override bool HasChanges
        {
            get { return _hasConfirmedChanges || _hasUnconfirmedChanges; }
        }

        /// <summary>
        /// Returns the unconfirmed flag, so it reflects any edit routed through OnSettingsChanged
        /// in the open session, not only HID edits. It turns false again at EndEditSettings.
        /// </summary>
        public bool HasUsbHidChanged
        {
            get { return _hasUnconfirmedChanges; }
        }

        /// <summary>
        /// Set in BeginEditSettings from the HardwareSettings permission. It is true when the
        /// current user lacks that permission.
        /// </summary>
        public bool CannotConfigureSystem { get; set; }

        /// <summary>
        /// Clears both flags without writing anything or touching the snapshot. The next
        /// BeginEditSettings then takes the caller's settings again.
        /// </summary>
        internal void ResetHasChanges()
        {
            _hasUnconfirmedChanges = false;
            _hasConfirmedChanges = false;
        }

        /// <summary>
        /// The HID layout panel shows only for custom output to one of the two HID targets. For
        /// example, Custom with UsbHidPlusFakeKeyboard gives true here and in IsHidTitleVisible.
        /// Custom with Hid shows the panel without the title. Custom with ComPort, or any
        /// Continuous setting, gives false.
        /// </summary>
        public bool IsHidVisible
        {
            get { return _outputMode == AutomaticWeightValueOutputMode.Custom && (_target == ResultTransferTarget.Hid || _target == ResultTransferTarget.UsbHidPlusFakeKeyboard); }
        }

        /// <summary>
        /// Narrower than IsHidVisible: only the UsbHidPlusFakeKeyboard target shows the title.
        /// </summary>
        public bool IsHidTitleVisible
        {
            get { return _outputMode == AutomaticWeightValueOutputMode.Custom && _target == ResultTransferTarget.UsbHidPlusFakeKeyboard; }
        }

        /// <summary>
        /// The Sics layout panel shows only for custom output to the MtSics target. It never shows
        /// together with the HID panel.
        /// </summary>
        public bool IsMtSicsCustomVisible
        {
            get { return _outputMode == AutomaticWeightValueOutputMode.Custom && _target == ResultTransferTarget.MtSics; }
        }

        /// <summary>
        /// Depends only on the output mode; the target plays no part.
        /// </summary>
        public bool IsContinuousSettingsVisible
        {
            get { return _outputMode == AutomaticWeightValueOutputMode.Continuous; }
        }

        /// <summary>
        /// The getter uses no instance state. It joins two translated strings as "first - second".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string Title
        {
            get
            {
                return StringHelper.Format(
                    "{0} - {1}",
                    LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"),
                    LocalizationHelper.Translate("{SystemSettingsQualityUsbHidViewTitle}"));
            }
        }

        /// <summary>
        /// Translated text for _outputMode. It is set by UpdateSettings and by the output mode
        /// handler, which always update the field and this text together.
        /// </summary>
        public string OutputMode { get; private set; }

        /// <summary>
        /// Set only from the SelectValue callback, with one of the strings "1" to "10". The setter
        /// performs no range check of its own.
        /// </summary>
        public string ContinuousModeUpdatesPerSecond
        {
            get
            {
                return this._continuousModeUpdatesPerSecond;
            }

            set
            {
                if (_continuousModeUpdatesPerSecond == value)
                {
                    return;
                }

                // The chained assignment updates the backing field and the confirmed snapshot in
                // one step. This keeps the snapshot equal to what the view shows, which
                // EndEditSettings and ApplyChanges rely on.
                _lastConfirmedSettings.ContinuousModeUpdatesPerSecond = _continuousModeUpdatesPerSecond = value;

                OnSettingsChanged("ContinuousModeUpdatesPerSecond");
            }
        }

        /// <summary>
        /// Translated text for _continuousModeFormat. It is also the current value handed to the
        /// format selection dialog.
        /// </summary>
        public string ContinuousModeFormat { get; private set; }

        /// <summary>
        /// Translated text for _target.
        /// </summary>
        public string Target { get; private set; }

        /// <summary>
        /// Writable from the view through the descriptor. Text outside 1 to 20 never reaches the
        /// field or the snapshot.
        /// </summary>
        public string HidWeightFieldLength
        {
            get
            {
                return this._hidWeightFieldLength;
            }

            set
            {
                // A non-empty message from the validator means the text is rejected. For example,
                // "0", "21" or an empty string are refused, while "12" continues to the equality
                // check.
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinWeightFieldLength, MaxWeightFieldLength)))
                {
                    // After a rejection, a change notification is queued on the dispatcher rather
                    // than raised inside the setter. It arrives once the current update has
                    // finished, so the view reads back the value still held in the field.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            // The view model may be disposed before the queued callback runs, in
                            // which case no notification is sent.
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("HidWeightFieldLength");
                            }
                        });

                    return;
                }

                // Writing the same text again sets no change flag.
                if (_hidWeightFieldLength == value)
                {
                    return;
                }

                // Both the field and the confirmed snapshot take the accepted text before the
                // change is reported.
                _lastConfirmedSettings.HidWeightFieldLength = _hidWeightFieldLength = value;

                OnSettingsChanged("HidWeightFieldLength");
            }
        }

        /// <summary>
        /// Holds the translated text picked in HandleHidSignCommand. In ApplyChanges,
        /// IsHidPlusSignEnabled turns it into a bool by comparing it with TranslateHidSign(true).
        /// </summary>
        public string HidSign
        {
            get
            {
                return this._hidSign;
            }

            private set
            {
                if (_hidSign == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidSign = _hidSign = value;

                OnSettingsChanged("HidSign");
            }
        }

        /// <summary>
        /// Converted to a bool in ApplyChanges by comparing it with TranslateHidSignPosition(true).
        /// </summary>
        public string HidSignPosition
        {
            get
            {
                return _hidSignPosition;
            }

            private set
            {
                if (_hidSignPosition == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidSignPosition = _hidSignPosition = value;

                OnSettingsChanged("HidSignPosition");
            }
        }

        /// <summary>
        /// Display text for _hidDecimalDelimiter. Only UpdateSettings and the decimal delimiter
        /// handler set it.
        /// </summary>
        public string HidDecimalDelimiter { get; private set; }

        /// <summary>
        /// Holds active/inactive display text. The net-indicator length box depends on it for its
        /// visibility.
        /// </summary>
        public string HidNetIndicator
        {
            get
            {
                return this._hidNetIndicator;
            }

            private set
            {
                if (_hidNetIndicator == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidNetIndicator = _hidNetIndicator = value;

                // Announces the dependent visibility flag before the change itself is reported.
                OnPropertyChanged("IsHidNetIndicatorFieldLengthVisible");
                OnSettingsChanged("HidNetIndicator");
            }
        }

        /// <summary>
        /// Turns the stored display text into a bool with the string overload of
        /// TranslateActiveInactive. The selection list offers exactly the two texts that the bool
        /// overload produces.
        /// </summary>
        public bool IsHidNetIndicatorFieldLengthVisible
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(HidNetIndicator);
            }
        }

        /// <summary>
        /// Accepts only 1 or 2. For example, "3" is rejected and the view is made to re-read the
        /// kept value.
        /// </summary>
        public string HidNetIndicatorFieldLength
        {
            get
            {
                return this._hidNetIndicatorFieldLength;
            }

            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinNetIndicatorFieldLength, MaxNetIndicatorFieldLength)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("HidNetIndicatorFieldLength");
                            }
                        });

                    return;
                }

                if (_hidNetIndicatorFieldLength == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidNetIndicatorFieldLength = _hidNetIndicatorFieldLength = value;

                OnSettingsChanged("HidNetIndicatorFieldLength");
            }
        }

        /// <summary>
        /// Public setter, but the value normally arrives from HandleHidUnitCommand. The unit length
        /// box's visibility depends on it.
        /// </summary>
        public string HidUnit
        {
            get
            {
                return this._hidUnit;
            }

            set
            {
                if (_hidUnit == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidUnit = _hidUnit = value;

                OnSettingsChanged("HidUnit");
                // Here the visibility notification follows the change report, the reverse of the
                // order used for HidNetIndicator.
                OnPropertyChanged("IsHidUnitFieldLengthVisible");
            }
        }

        /// <summary>
        /// Active/inactive text converted to a bool, as for the net indicator.
        /// </summary>
        public bool IsHidUnitFieldLengthVisible
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(HidUnit);
            }
        }

        /// <summary>
        /// Accepts 1 to 6. Rejected text is left out of both the field and the snapshot.
        /// </summary>
        public string HidUnitFieldLength
        {
            get
            {
                return this._hidUnitFieldLength;
            }

            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinUnitFieldLength, MaxUnitFieldLength)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("HidUnitFieldLength");
                            }
                        });

                    return;
                }

                if (_hidUnitFieldLength == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidUnitFieldLength = _hidUnitFieldLength = value;

                OnSettingsChanged("HidUnitFieldLength");
            }
        }

        /// <summary>
        /// Active/inactive display text. ApplyChanges converts it to UsbHidIsResultId1Enabled.
        /// HidResultId2, HidDate and HidTime below follow the same pattern.
        /// </summary>
        public string HidResultId1
        {
            get
            {
                return this._hidResultId1;
            }

            private set
            {
                if (_hidResultId1 == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidResultId1 = _hidResultId1 = value;

                OnSettingsChanged("HidResultId1");
            }
        }

        public string HidResultId2
        {
            get
            {
                return this._hidResultId2;
            }

            private set
            {
                if (_hidResultId2 == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidResultId2 = _hidResultId2 = value;

                OnSettingsChanged("HidResultId2");
            }
        }

        /// <summary>
        /// Active/inactive text, written as UsbHidIsDateEnabled in ApplyChanges.
        /// </summary>
        public string HidDate
        {
            get
            {
                return this._hidDate;
            }

            private set
            {
                if (_hidDate == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidDate = _hidDate = value;

                OnSettingsChanged("HidDate");
            }
        }

        public string HidTime
        {
            get
            {
                return this._hidTime;
            }

            private set
            {
                if (_hidTime == value)
                {
                    return;
                }

                _lastConfirmedSettings.HidTime = _hidTime = value;

                OnSettingsChanged("HidTime");
            }
        }

        /// <summary>
        /// Display text for the two delimiter enums. Each is paired with its field in
        /// UpdateSettings and in its handler.
        /// </summary>
        public string HidFieldDelimiter { get; private set; }

        public string HidEndOfLineCharacter { get; private set; }

        /// <summary>
        /// Same 1 to 20 range and deferred re-read as HidWeightFieldLength, but stored in the Sics
        /// members.
        /// </summary>
        public string SicsWeightFieldLength
        {
            get
            {
                return this._sicsWeightFieldLength;
            }

            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinWeightFieldLength, MaxWeightFieldLength)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("SicsWeightFieldLength");
                            }
                        });

                    return;
                }

                if (_sicsWeightFieldLength == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsWeightFieldLength = _sicsWeightFieldLength = value;

                OnSettingsChanged("SicsWeightFieldLength");
            }
        }

        /// <summary>
        /// Converted in ApplyChanges by comparing it with TranslateSicsSign(true).
        /// </summary>
        public string SicsSign
        {
            get
            {
                return this._sicsSign;
            }

            private set
            {
                if (_sicsSign == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsSign = _sicsSign = value;

                OnSettingsChanged("SicsSign");
            }
        }

        public string SicsSignPosition
        {
            get
            {
                return _sicsSignPosition;
            }

            private set
            {
                if (_sicsSignPosition == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsSignPosition = _sicsSignPosition = value;

                OnSettingsChanged("SicsSignPosition");
            }
        }

        /// <summary>
        /// Display text for _sicsDecimalDelimiter.
        /// </summary>
        public string SicsDecimalDelimiter { get; private set; }

        /// <summary>
        /// Mirrors HidNetIndicator for the custom PRIRONOR-SICS section.
        /// </summary>
        public string SicsNetIndicator
        {
            get
            {
                return this._sicsNetIndicator;
            }

            private set
            {
                if (_sicsNetIndicator == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsNetIndicator = _sicsNetIndicator = value;

                // As in the HID version, the dependent visibility flag is announced before the
                // change report.
                OnPropertyChanged("IsSicsNetIndicatorFieldLengthVisible");
                OnSettingsChanged("SicsNetIndicator");
            }
        }

        /// <summary>
        /// Uses the same string-to-bool translation as the HID net indicator.
        /// </summary>
        public bool IsSicsNetIndicatorFieldLengthVisible
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(SicsNetIndicator);
            }
        }

        /// <summary>
        /// Accepts 1 or 2. Rejected text triggers the deferred re-read.
        /// </summary>
        public string SicsNetIndicatorFieldLength
        {
            get
            {
                return this._sicsNetIndicatorFieldLength;
            }

            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinNetIndicatorFieldLength, MaxNetIndicatorFieldLength)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("SicsNetIndicatorFieldLength");
                            }
                        });

                    return;
                }

                if (_sicsNetIndicatorFieldLength == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsNetIndicatorFieldLength = _sicsNetIndicatorFieldLength = value;

                OnSettingsChanged("SicsNetIndicatorFieldLength");
            }
        }

        /// <summary>
        /// Public setter, normally fed by HandleSicsUnitCommand. It refreshes the visibility of the
        /// Sics unit length box after reporting the change.
        /// </summary>
        public string SicsUnit
        {
            get
            {
                return this._sicsUnit;
            }

            set
            {
                if (_sicsUnit == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsUnit = _sicsUnit = value;

                OnSettingsChanged("SicsUnit");
                OnPropertyChanged("IsSicsUnitFieldLengthVisible");
            }
        }

        public bool IsSicsUnitFieldLengthVisible
        {
            get
            {
                return ValueTranslator.TranslateActiveInactive(SicsUnit);
            }
        }

        /// <summary>
        /// Accepts 1 to 6, like the HID unit length.
        /// </summary>
        public string SicsUnitFieldLength
        {
            get
            {
                return this._sicsUnitFieldLength;
            }

            set
            {
                if (!string.IsNullOrEmpty(ValidationHelper.ValidateMandatoryIntegerValue(value, MinUnitFieldLength, MaxUnitFieldLength)))
                {
                    Application.Current.Dispatcher.BeginInvoke(() =>
                        {
                            if (!IsDisposed)
                            {
                                OnPropertyChanged("SicsUnitFieldLength");
                            }
                        });

                    return;
                }

                if (_sicsUnitFieldLength == value)
                {
                    return;
                }

                _lastConfirmedSettings.SicsUnitFieldLength = _sicsUnitFieldLength = value;

                OnSettingsChanged("SicsUnitFieldLength");
            }
        }

        /// <summary>
        /// Single path for every accepted edit. The flag is set before the base notification, so
        /// anything reacting to that notification already sees HasChanges as true. Loading through
        /// UpdateSettings never comes here.
        /// </summary>
        private void OnSettingsChanged(string propertyName)
        {
            _hasUnconfirmedChanges = true;

            OnSettingChanged(propertyName);
        }

        /// <summary>
        /// Created once in the constructor and exposed read-only. Each is bound by name through the
        /// descriptor mapping in the static constructor.
        /// </summary>
        public RelayCommand OutputModeCommand { get; private set; }
        public RelayCommand ContinuousModeUpdatesPerSecondCommand { get; private set; }
        public RelayCommand ContinuousModeFormatCommand { get; private set; }
        public RelayCommand TargetCommand { get; private set; }
        public RelayCommand HidSignCommand { get; private set; }
        public RelayCommand HidSignPositionCommand { get; private set; }
        public RelayCommand HidDecimalDelimiterCommand { get; private set; }
        public RelayCommand HidNetIndicatorCommand { get; private set; }
        public RelayCommand HidUnitCommand { get; private set; }
        public RelayCommand HidResultId1Command { get; private set; }
        public RelayCommand HidResultId2Command { get; private set; }
        public RelayCommand HidDateCommand { get; private set; }
        public RelayCommand HidTimeCommand { get; private set; }
        public RelayCommand HidFieldDelimiterCommand { get; private set; }
        public RelayCommand HidEndOfLineCharacterCommand { get; private set; }
        public RelayCommand SicsSignCommand { get; private set; }
        public RelayCommand SicsSignPositionCommand { get; private set; }
        public RelayCommand SicsDecimalDelimiterCommand { get; private set; }
        public RelayCommand SicsNetIndicatorCommand { get; private set; }
        public RelayCommand SicsUnitCommand { get; private set; }

        /// <summary>
        /// Writes the edited values into SystemSettings.Communication and records the differences.
        /// Each setting is compared with the stored value and written only if it differs. The old
        /// and new values go into one of two audit lists, and the change flags are cleared at the
        /// end.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected override void ApplyChanges()
        {
            // Reloads the fields from the snapshot before anything is written. After a cancel, the
            // fields still hold the dropped edits while the snapshot points at _originalSettings.
            // This reload makes the written values come from the snapshot. It also refreshes the
            // view.
            UpdateSettings(_lastConfirmedSettings ?? _originalSettings);

            // The HID list also collects the output mode, continuous rate, format and target
            // changes. The Sics list holds only Sics layout changes.
            var hidAuditTrailParameters = new List<AuditTrailParameter>();
            var customMtSicsAuditTrailParameters = new List<AuditTrailParameter>();

            // The values below are read from and written to this object in place.
            var settime = SystemSettings.Communication;
            // Each step follows the same pattern: compare, record the old and new value, then
            // assign. Recording before assigning keeps the old value in the audit parameter.
            if (settime.AutomaticWeightValueOutputMode != _outputMode)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("AutomaticWeightValueOutputMode", settime.AutomaticWeightValueOutputMode, _outputMode));
                settime.AutomaticWeightValueOutputMode = _outputMode;
            }

            // Parsed with the invariant culture. For example, "4" becomes 4, and no audit
            // parameter is added if the stored rate is already 4. int.Parse throws on text that is
            // not an integer.
            var updatesPerSecond = int.Parse(ContinuousModeUpdatesPerSecond, CultureInfo.InvariantCulture);
            if (settime.ContinuousModeUpdatesPerSecond != updatesPerSecond)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("ContinuousModeUpdatesPerSecond", settime.ContinuousModeUpdatesPerSecond, updatesPerSecond));
                settime.ContinuousModeUpdatesPerSecond = updatesPerSecond;
            }

            if (settime.ContinuousModeOutputFormat != _continuousModeFormat)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("ContinuousModeOutputFormat", settime.ContinuousModeOutputFormat, _continuousModeFormat));
                settime.ContinuousModeOutputFormat = _continuousModeFormat;
            }

            if (settime.ResultTransferTarget != _target)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("ResultTransferTarget", settime.ResultTransferTarget, _target));
                settime.ResultTransferTarget = _target;
            }

            // Only text that passed the 1 to 20 check reaches this field through the setter. For
            // example, "12" parses to 12 and is compared with UsbHidWeightValueFieldLength.
            var weightFieldLength = int.Parse(HidWeightFieldLength, CultureInfo.InvariantCulture);
            if (settime.UsbHidWeightValueFieldLength != weightFieldLength)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidWeightValueFieldLength", settime.UsbHidWeightValueFieldLength, weightFieldLength));
                settime.UsbHidWeightValueFieldLength = weightFieldLength;
            }

            // The sign and sign position texts are turned into bools by comparing them with
            // translator output. Any other text, including null, gives false.
            var isPlusSignEnabled = IsHidPlusSignEnabled(HidSign);
            if (settime.UsbHidIsPlusSignEnabled != isPlusSignEnabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsPlusSignEnabled", settime.UsbHidIsPlusSignEnabled, isPlusSignEnabled));
                settime.UsbHidIsPlusSignEnabled = isPlusSignEnabled;
            }

            var isSignPositionDetached = IsHidSignPositionDetached(HidSignPosition);
            if (settime.UsbHidIsSignPositionDetached != isSignPositionDetached)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsSignPositionDetached", settime.UsbHidIsSignPositionDetached, isSignPositionDetached));
                settime.UsbHidIsSignPositionDetached = isSignPositionDetached;
            }

            if (settime.UsbHidDecimalDelimiter != _hidDecimalDelimiter)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidDecimalDelimiter", settime.UsbHidDecimalDelimiter, _hidDecimalDelimiter));
                settime.UsbHidDecimalDelimiter = _hidDecimalDelimiter;
            }

            // The active/inactive texts become bools through the string overload of
            // TranslateActiveInactive.
            var isNetIndicatorEnabled = ValueTranslator.TranslateActiveInactive(HidNetIndicator);
            if (settime.UsbHidIsNetIndicatorEnabled != isNetIndicatorEnabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsNetIndicatorEnabled", settime.UsbHidIsNetIndicatorEnabled, isNetIndicatorEnabled));
                settime.UsbHidIsNetIndicatorEnabled = isNetIndicatorEnabled;
            }

            var netIndicatorFieldLength = int.Parse(HidNetIndicatorFieldLength, CultureInfo.InvariantCulture);
            if (settime.UsbHidNetIndicatorFieldLength != netIndicatorFieldLength)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidNetIndicatorFieldLength", settime.UsbHidNetIndicatorFieldLength, netIndicatorFieldLength));
                settime.UsbHidNetIndicatorFieldLength = netIndicatorFieldLength;
            }

            var isUnitFieldEnabled = ValueTranslator.TranslateActiveInactive(HidUnit);
            if (settime.UsbHidIsUnitFieldEnabled != isUnitFieldEnabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsUnitFieldEnabled", settime.UsbHidIsUnitFieldEnabled, isUnitFieldEnabled));
                settime.UsbHidIsUnitFieldEnabled = isUnitFieldEnabled;
            }

            var unitFieldLength = int.Parse(HidUnitFieldLength, CultureInfo.InvariantCulture);
            if (settime.UsbHidUnitFieldLength != unitFieldLength)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidUnitFieldLength", settime.UsbHidUnitFieldLength, unitFieldLength));
                settime.UsbHidUnitFieldLength = unitFieldLength;
            }

            var isResultId1Enabled = ValueTranslator.TranslateActiveInactive(HidResultId1);
            if (settime.UsbHidIsResultId1Enabled != isResultId1Enabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsResultId1Enabled", settime.UsbHidIsResultId1Enabled, isResultId1Enabled));
                settime.UsbHidIsResultId1Enabled = isResultId1Enabled;
            }

            var isResultId2Enabled = ValueTranslator.TranslateActiveInactive(HidResultId2);
            if (settime.UsbHidIsResultId2Enabled != isResultId2Enabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsResultId2Enabled", settime.UsbHidIsResultId2Enabled, isResultId2Enabled));
                settime.UsbHidIsResultId2Enabled = isResultId2Enabled;
            }

            var isDateEnabled = ValueTranslator.TranslateActiveInactive(HidDate);
            if (settime.UsbHidIsDateEnabled != isDateEnabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsDateEnabled", settime.UsbHidIsDateEnabled, isDateEnabled));
                settime.UsbHidIsDateEnabled = isDateEnabled;
            }

            var isTimeEnabled = ValueTranslator.TranslateActiveInactive(HidTime);
            if (settime.UsbHidIsTimeEnabled != isTimeEnabled)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidIsTimeEnabled", settime.UsbHidIsTimeEnabled, isTimeEnabled));
                settime.UsbHidIsTimeEnabled = isTimeEnabled;
            }

            if (settime.UsbHidFieldDelimiter != _hidFieldDelimiter)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidFieldDelimiter", settime.UsbHidFieldDelimiter, _hidFieldDelimiter));
                settime.UsbHidFieldDelimiter = _hidFieldDelimiter;
            }

            if (settime.UsbHidEndOfLineCharacter != _hidEndOfLineCharacter)
            {
                hidAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("UsbHidEndOfLineCharacter", settime.UsbHidEndOfLineCharacter, _hidEndOfLineCharacter));
                settime.UsbHidEndOfLineCharacter = _hidEndOfLineCharacter;
            }

            // The locals from the HID half are reassigned before each Sics comparison, so no HID
            // value carries over.
            weightFieldLength = int.Parse(SicsWeightFieldLength, CultureInfo.InvariantCulture);
            if (settime.SicsWeightFieldLength != weightFieldLength)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsWeightFieldLength", settime.SicsWeightFieldLength, weightFieldLength));
                settime.SicsWeightFieldLength = weightFieldLength;
            }

            // Sics sign and position use their own translator methods, not the HID ones.
            isPlusSignEnabled = IsSicsPlusSignEnabled(SicsSign);
            if (settime.SicsIsPlusSignEnabled != isPlusSignEnabled)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsIsPlusSignEnabled", settime.SicsIsPlusSignEnabled, isPlusSignEnabled));
                settime.SicsIsPlusSignEnabled = isPlusSignEnabled;
            }

            isSignPositionDetached = IsSicsSignPositionDetached(SicsSignPosition);
            if (settime.SicsIsSignPositionDetached != isSignPositionDetached)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsIsSignPositionDetached", settime.SicsIsSignPositionDetached, isSignPositionDetached));
                settime.SicsIsSignPositionDetached = isSignPositionDetached;
            }

            if (settime.SicsDecimalDelimiter != _sicsDecimalDelimiter)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsDecimalDelimiter", settime.SicsDecimalDelimiter, _sicsDecimalDelimiter));
                settime.SicsDecimalDelimiter = _sicsDecimalDelimiter;
            }

            isNetIndicatorEnabled = ValueTranslator.TranslateActiveInactive(SicsNetIndicator);
            if (settime.SicsIsNetIndicatorEnabled != isNetIndicatorEnabled)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsIsNetIndicatorEnabled", settime.SicsIsNetIndicatorEnabled, isNetIndicatorEnabled));
                settime.SicsIsNetIndicatorEnabled = isNetIndicatorEnabled;
            }

            netIndicatorFieldLength = int.Parse(SicsNetIndicatorFieldLength, CultureInfo.InvariantCulture);
            if (settime.SicsNetIndicatorFieldLength != netIndicatorFieldLength)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsNetIndicatorFieldLength", settime.SicsNetIndicatorFieldLength, netIndicatorFieldLength));
                settime.SicsNetIndicatorFieldLength = netIndicatorFieldLength;
            }

            isUnitFieldEnabled = ValueTranslator.TranslateActiveInactive(SicsUnit);
            if (settime.SicsIsUnitFieldEnabled != isUnitFieldEnabled)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsIsUnitFieldEnabled", settime.SicsIsUnitFieldEnabled, isUnitFieldEnabled));
                settime.SicsIsUnitFieldEnabled = isUnitFieldEnabled;
            }

            unitFieldLength = int.Parse(SicsUnitFieldLength, CultureInfo.InvariantCulture);
            if (settime.SicsUnitFieldLength != unitFieldLength)
            {
                customMtSicsAuditTrailParameters.Add(AuditTrailParameterHelper.GenerateAuditTrailParameter("SicsUnitFieldLength", settime.SicsUnitFieldLength, unitFieldLength));
                settime.SicsUnitFieldLength = unitFieldLength;
            }

            // HID and custom PRIRONOR-SICS changes go into two separate audit entries. An entry is
            // added only when its list holds at least one change, so saving with nothing changed
            // writes no audit entry at all.
            if (hidAuditTrailParameters.Count > 0)
            {
                var auditTrailParameters = new AuditTrailEntry("{SystemSettingsAuditTrailActionUsbHidExport}", ActionType.Update, hidAuditTrailParameters);
                AuditTrail.AddEntry(auditTrailParameters);
            }

            if (customMtSicsAuditTrailParameters.Count > 0)
            {
                var auditTrailParameters = new AuditTrailEntry("{SystemSettingsAuditTrailActionMtSicsCustomExport}", ActionType.Update, customMtSicsAuditTrailParameters);
                AuditTrail.AddEntry(auditTrailParameters);
            }

            // Once written, nothing is pending. HasChanges turns false, and the next
            // BeginEditSettings takes the caller's settings again.
            _hasUnconfirmedChanges = false;
            _hasConfirmedChanges = false;
        }

        /// <summary>
        /// Does nothing. State is reloaded through BeginEditSettings and UpdateSettings instead.
        /// </summary>
        protected override void Reload()
        {
        }

        /// <summary>
        /// True only when the text equals TranslateHidSign(true) exactly. Any other text, including
        /// null or an empty string, gives false.
        /// </summary>
        private static bool IsHidPlusSignEnabled(string text)
        {
            return text == ValueTranslator.TranslateHidSign(true);
        }

        /// <summary>
        /// Same exact-match rule against TranslateHidSignPosition(true).
        /// </summary>
        private static bool IsHidSignPositionDetached(string text)
        {
            return text == ValueTranslator.TranslateHidSignPosition(true);
        }

        /// <summary>
        /// Same exact-match rule using the Sics sign translation.
        /// </summary>
        private static bool IsSicsPlusSignEnabled(string text)
        {
            return text == ValueTranslator.TranslateSicsSign(true);
        }

        private static bool IsSicsSignPositionDetached(string text)
        {
            return text == ValueTranslator.TranslateSicsSignPosition(true);
        }

        /// <summary>
        /// Offers Custom and Continuous as translated text. The dictionary maps the chosen text
        /// back to the enum, so the translations must differ: a Dictionary collection initializer
        /// throws on a duplicate key.
        /// </summary>
        private void HandleOutputModeCommand()
        {
            // The callback relies on the selected text being one of these keys. The indexer throws
            // for any other text.
            var selections = new Dictionary<string, AutomaticWeightValueOutputMode>
            {
                { ValueTranslator.Translate(AutomaticWeightValueOutputMode.Custom), AutomaticWeightValueOutputMode.Custom },
                { ValueTranslator.Translate(AutomaticWeightValueOutputMode.Continuous), AutomaticWeightValueOutputMode.Continuous }
            };

            // The current choice is passed as translated text, so the dialog can mark it among the
            // keys.
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsAutomaticWeightValueOutputModeLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_outputMode),
                (selected, isInputAccepted) =>
                {
                    // Picking the current mode again returns early, so no change is flagged.
                    if (_outputMode == selections[selected])
                    {
                        return;
                    }

                    _outputMode = selections[selected];

                    // The snapshot is updated in the same step as the field, which keeps
                    // EndEditSettings and ApplyChanges consistent with the view.
                    _lastConfirmedSettings.OutputMode = _outputMode;

                    OutputMode = selected;

                    OnSettingsChanged("OutputMode");

                    // The computed visibility flags raise nothing themselves, so every flag the
                    // view may re-evaluate is announced after the mode changes.
                    OnPropertyChanged("IsHidVisible");
                    OnPropertyChanged("IsHidTitleVisible");
                    OnPropertyChanged("IsMtSicsCustomVisible");
                    OnPropertyChanged("IsContinuousSettingsVisible");
                    OnPropertyChanged("IsHidNetIndicatorFieldLengthVisible");
                    OnPropertyChanged("IsHidUnitFieldLengthVisible");
                    OnPropertyChanged("IsSicsNetIndicatorFieldLengthVisible");
                    OnPropertyChanged("IsSicsUnitFieldLengthVisible");
                });
        }

        /// <summary>
        /// Uses SelectValue, which calls back only when input was accepted. The property setter
        /// then ignores a choice equal to the current rate.
        /// </summary>
        private void HandleContinuousModeFrequencyCommand()
        {
            SelectValue(
                LocalizationHelper.Translate("{SystemSettingsContinuousModeUpdatesPerSecondLabel}"),
                _allowedUpdatesPerSecond,
                ContinuousModeUpdatesPerSecond,
                frequency => { ContinuousModeUpdatesPerSecond = frequency; });
        }

        /// <summary>
        /// Offers Simple, Extended and Custom, mapped back to the enum through the dictionary keys.
        /// </summary>
        private void HandleContinuousModeFormatCommand()
        {
            var selections = new Dictionary<string, ContinuousModeOutputFormat>
            {
                { ValueTranslator.Translate(ContinuousModeOutputFormat.Simple), ContinuousModeOutputFormat.Simple },
                { ValueTranslator.Translate(ContinuousModeOutputFormat.Extended), ContinuousModeOutputFormat.Extended },
                { ValueTranslator.Translate(ContinuousModeOutputFormat.Custom), ContinuousModeOutputFormat.Custom }
            };

            // The current translated format text marks the selected entry.
            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsContinuousWeightOutputFormatLabel}"),
                selections.Keys,
                ContinuousModeFormat,
                (selected, isInputAccepted) =>
                {
                    if (_continuousModeFormat == selections[selected])
                    {
                        return;
                    }

                    _continuousModeFormat = selections[selected];

                    _lastConfirmedSettings.ContinuousModeFormat = _continuousModeFormat;

                    ContinuousModeFormat = selected;

                    OnSettingsChanged("ContinuousModeFormat");
                });
        }

        /// <summary>
        /// Offers all four targets. The choice decides which custom panel shows: Hid and
        /// UsbHidPlusFakeKeyboard show the HID panel, MtSics shows the Sics panel, and ComPort
        /// shows neither.
        /// </summary>
        private void HandleTargetCommand()
        {
            var selections = new Dictionary<string, ResultTransferTarget>
            {
                { ValueTranslator.Translate(ResultTransferTarget.Hid), ResultTransferTarget.Hid },
                { ValueTranslator.Translate(ResultTransferTarget.UsbHidPlusFakeKeyboard), ResultTransferTarget.UsbHidPlusFakeKeyboard },
                { ValueTranslator.Translate(ResultTransferTarget.ComPort), ResultTransferTarget.ComPort },
                { ValueTranslator.Translate(ResultTransferTarget.MtSics), ResultTransferTarget.MtSics }
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsResultTransferTargetLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_target),
                (selected, isInputAccepted) =>
                {
                    if (_target == selections[selected])
                    {
                        return;
                    }

                    _target = selections[selected];

                    _lastConfirmedSettings.Target = _target;

                    Target = selected;

                    OnSettingsChanged("Target");

                    // The panel flags depend on _target, so they are raised after it changes.
                    OnPropertyChanged("IsHidVisible");
                    OnPropertyChanged("IsHidTitleVisible");
                    OnPropertyChanged("IsMtSicsCustomVisible");
                    OnPropertyChanged("IsHidUnitFieldLengthVisible");
                    OnPropertyChanged("IsHidNetIndicatorFieldLengthVisible");
                    OnPropertyChanged("IsSicsNetIndicatorFieldLengthVisible");
                    OnPropertyChanged("IsSicsUnitFieldLengthVisible");
                });
        }

        /// <summary>
        /// Offers two localized sign options and passes the chosen text to the private setter. The
        /// stored text later becomes a bool through IsHidPlusSignEnabled.
        /// </summary>
        private void HandleHidSignCommand()
        {
            var selections = new List<string>
            {
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignOptionForAllValues}"),
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignOptionForNegativeValues}")
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignLabel}"),
                selections,
                HidSign,
                (selected, isInputAccepted) =>
                {
                    // An empty or null selection, or the value already set, ends the callback
                    // without marking a change.
                    if (string.IsNullOrEmpty(selected) || HidSign == selected)
                    {
                        return;
                    }

                    // The private setter writes the field and the snapshot and reports the change.
                    HidSign = selected;
                });
        }

        /// <summary>
        /// Same flow as the sign handler, using the two sign position texts.
        /// </summary>
        private void HandleHidSignPositionCommand()
        {
            var selections = new List<string>
            {
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignPositionOptionLeftOfWeightField}"),
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignPositionOptionLeftOfWeightDigits}")
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidSignPositionLabel}"),
                selections,
                HidSignPosition,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidSignPosition == selected)
                    {
                        return;
                    }

                    HidSignPosition = selected;
                });
        }

        /// <summary>
        /// Offers only Colon and Period as decimal delimiters. Unlike the list-based handlers, this
        /// one has no empty-text check and relies on the dictionary lookup.
        /// </summary>
        private void HandleHidDecimalDelimiterCommand()
        {
            var selections = new Dictionary<string, HidSpecialCharacter>
            {
                { ValueTranslator.Translate(HidSpecialCharacter.Colon), HidSpecialCharacter.Colon },
                { ValueTranslator.Translate(HidSpecialCharacter.Period), HidSpecialCharacter.Period }
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidDecimalDelimiterLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_hidDecimalDelimiter),
                (selected, isInputAccepted) =>
                {
                    // The change is applied only when the chosen enum differs from the current
                    // one.
                    if (_hidDecimalDelimiter != selections[selected])
                    {
                        _hidDecimalDelimiter = selections[selected];

                        _lastConfirmedSettings.HidDecimalDelimiter = _hidDecimalDelimiter;

                        HidDecimalDelimiter = selected;
                        OnSettingsChanged("HidDecimalDelimiter");
                    }
                });
        }

        /// <summary>
        /// Offers the two active/inactive texts from the bool overload of TranslateActiveInactive.
        /// The same strings are later turned back into bools in ApplyChanges.
        /// </summary>
        private void HandleHidNetIndicatorCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidNetIndicatorLabel}"),
                selections,
                HidNetIndicator,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidNetIndicator == selected)
                    {
                        return;
                    }

                    HidNetIndicator = selected;
                });
        }

        /// <summary>
        /// Same active/inactive flow. The HidUnit setter also refreshes the visibility of the unit
        /// length box.
        /// </summary>
        private void HandleHidUnitCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidUnitLabel}"),
                selections,
                HidUnit,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidUnit == selected)
                    {
                        return;
                    }

                    HidUnit = selected;
                });
        }

        /// <summary>
        /// Same active/inactive flow for HidResultId1. HidResultId2, HidDate and HidTime follow it
        /// below.
        /// </summary>
        private void HandleHidResultId1Command()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsHidResultId1Label}"),
                selections,
                HidResultId1,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidResultId1 == selected)
                    {
                        return;
                    }

                    HidResultId1 = selected;
                });
        }

        private void HandleHidResultId2Command()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsHidResultId2Label}"),
                selections,
                HidResultId2,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidResultId2 == selected)
                    {
                        return;
                    }

                    HidResultId2 = selected;
                });
        }

        /// <summary>
        /// Active/inactive choice for HidDate.
        /// </summary>
        private void HandleHidDateCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsHidDateLabel}"),
                selections,
                HidDate,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidDate == selected)
                    {
                        return;
                    }

                    HidDate = selected;
                });
        }

        private void HandleHidTimeCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsHidTimeLabel}"),
                selections,
                HidTime,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || HidTime == selected)
                    {
                        return;
                    }

                    HidTime = selected;
                });
        }

        /// <summary>
        /// Offers five characters as the field delimiter, including NoCharacter. The dialog starts
        /// on the translation of the current enum value.
        /// </summary>
        private void HandleHidFieldDelimiterCommand()
        {
            var selections = new Dictionary<string, HidSpecialCharacter>
            {
                { ValueTranslator.Translate(HidSpecialCharacter.NoCharacter), HidSpecialCharacter.NoCharacter },
                { ValueTranslator.Translate(HidSpecialCharacter.XPlusx), HidSpecialCharacter.XPlusx },
                { ValueTranslator.Translate(HidSpecialCharacter.Tabulator), HidSpecialCharacter.Tabulator },
                { ValueTranslator.Translate(HidSpecialCharacter.Colon), HidSpecialCharacter.Colon },
                { ValueTranslator.Translate(HidSpecialCharacter.Semicolon), HidSpecialCharacter.Semicolon }
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidFieldDelimiterLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_hidFieldDelimiter),
                (selected, isInputAccepted) =>
                {
                    if (_hidFieldDelimiter != selections[selected])
                    {
                        _hidFieldDelimiter = selections[selected];

                        _lastConfirmedSettings.HidFieldDelimiter = _hidFieldDelimiter;

                        HidFieldDelimiter = selected;
                        OnSettingsChanged("HidFieldDelimiter");
                    }
                });
        }

        /// <summary>
        /// Offers six end-of-line choices, including NoCharacter and Space. Like the other
        /// delimiter handlers, it writes the field, the snapshot and the display text together.
        /// </summary>
        private void HandleHidEndOfLineCharacterCommand()
        {
            var selections = new Dictionary<string, HidSpecialCharacter>
            {
                { ValueTranslator.Translate(HidSpecialCharacter.CarriageReturnLineFeed), HidSpecialCharacter.CarriageReturnLineFeed },
                { ValueTranslator.Translate(HidSpecialCharacter.CarriageReturn), HidSpecialCharacter.CarriageReturn },
                { ValueTranslator.Translate(HidSpecialCharacter.LineFeed), HidSpecialCharacter.LineFeed },
                { ValueTranslator.Translate(HidSpecialCharacter.Tabulator), HidSpecialCharacter.Tabulator },
                { ValueTranslator.Translate(HidSpecialCharacter.NoCharacter), HidSpecialCharacter.NoCharacter },
                { ValueTranslator.Translate(HidSpecialCharacter.Space), HidSpecialCharacter.Space }
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsUsbHidEndOfLineCharacterLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_hidEndOfLineCharacter),
                (selected, isInputAccepted) =>
                {
                    if (_hidEndOfLineCharacter != selections[selected])
                    {
                        _hidEndOfLineCharacter = selections[selected];

                        _lastConfirmedSettings.HidEndOfLineCharacter = _hidEndOfLineCharacter;

                        HidEndOfLineCharacter = selected;
                        OnSettingsChanged("HidEndOfLineCharacter");
                    }
                });
        }

        /// <summary>
        /// Mirrors the HID sign selection for the custom PRIRONOR-SICS section. Only the first
        /// option maps to true in IsSicsPlusSignEnabled.
        /// </summary>
        private void HandleSicsSignCommand()
        {
            var selections = new List<string>
            {
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignOptionForAllValues}"),
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignOptionForNegativeValues}")
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignLabel}"),
                selections,
                SicsSign,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || SicsSign == selected)
                    {
                        return;
                    }

                    SicsSign = selected;
                });
        }

        /// <summary>
        /// Sics twin of the HID sign position handler, with its own localized texts.
        /// </summary>
        private void HandleSicsSignPositionCommand()
        {
            var selections = new List<string>
            {
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightField}"),
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignPositionOptionLeftOfWeightDigits}")
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsSignPositionLabel}"),
                selections,
                SicsSignPosition,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || SicsSignPosition == selected)
                    {
                        return;
                    }

                    SicsSignPosition = selected;
                });
        }

        /// <summary>
        /// Sics twin of the HID decimal delimiter handler, also limited to Colon and Period.
        /// </summary>
        private void HandleSicsDecimalDelimiterCommand()
        {
            var selections = new Dictionary<string, HidSpecialCharacter>
            {
                { ValueTranslator.Translate(HidSpecialCharacter.Colon), HidSpecialCharacter.Colon },
                { ValueTranslator.Translate(HidSpecialCharacter.Period), HidSpecialCharacter.Period }
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsDecimalDelimiterLabel}"),
                selections.Keys,
                ValueTranslator.Translate(_sicsDecimalDelimiter),
                (selected, isInputAccepted) =>
                {
                    if (_sicsDecimalDelimiter != selections[selected])
                    {
                        _sicsDecimalDelimiter = selections[selected];

                        _lastConfirmedSettings.SicsDecimalDelimiter = _sicsDecimalDelimiter;

                        SicsDecimalDelimiter = selected;
                        OnSettingsChanged("SicsDecimalDelimiter");
                    }
                });
        }

        /// <summary>
        /// Active/inactive choice. The SicsNetIndicator setter also raises the visibility of the
        /// Sics net-indicator length box.
        /// </summary>
        private void HandleSicsNetIndicatorCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsNetIndicatorLabel}"),
                selections,
                SicsNetIndicator,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || SicsNetIndicator == selected)
                    {
                        return;
                    }

                    SicsNetIndicator = selected;
                });
        }

        /// <summary>
        /// Active/inactive choice. The SicsUnit setter also raises the visibility of the Sics unit
        /// length box.
        /// </summary>
        private void HandleSicsUnitCommand()
        {
            var selections = new List<string>
            {
                ValueTranslator.TranslateActiveInactive(true),
                ValueTranslator.TranslateActiveInactive(false)
            };

            ServiceLocator.Default.GetInstance<ISelectionService>().ShowSelection(
                LocalizationHelper.Translate("{SystemSettingsCustomMtSicsUnitLabel}"),
                selections,
                SicsUnit,
                (selected, isInputAccepted) =>
                {
                    if (string.IsNullOrEmpty(selected) || SicsUnit == selected)
                    {
                        return;
                    }

                    SicsUnit = selected;
                });
        }

        /// <summary>
        /// Shared helper for plain string lists. It shows the dialog with the current value and
        /// passes the selection on only when input was accepted. A rejected dialog leaves the value
        /// untouched.
        /// </summary>
        private static void SelectValue(string title, IEnumerable<string> values, string current, Action<string> callback)
        {
            var service = ServiceLocator.Default.GetInstance<ISelectionService>();

            service.ShowSelection(
                title,
                values,
                current,
                (selection, isInputAccepted) =>
                {
                    // The isInputAccepted flag is the only filter here. Equality with the current
                    // value is left to the callback's setter.
                    if (isInputAccepted)
                    {
                        callback(selection);
                    }
                });
        }

        /// <summary>
        /// After the base cancel handling, any validation message still shown, such as one from a
        /// rejected field length, is hidden.
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            GuiValidationHelper.HideValidationMessageIfShown();
        }
    }
}
