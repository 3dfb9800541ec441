using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration.Report;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
    using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// This class is the standard data adapter for reports for method settings shown on printouts and exports.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class MethodSettingsReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Localization translator.
        /// </summary>
        private readonly ILocalization _localization;

        /// <summary>
        /// Method which is adapted in this data adapter.
        /// </summary>
        private readonly IWeighingMethod _method;

        /// <summary>
        /// If method is a general weighing method, this will hold an instance of IGeneralWeighingMethod.
        /// </summary>
        private readonly IGeneralWeighingMethod _generalWeighingMethod;

        /// <summary>
        /// If method implements the ITaskStatisticsConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly ITaskStatisticsConfigurationProvider _taskStatisticsConfigurationProvider;

        /// <summary>
        /// If method implements the IBatchStatisticsConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IBatchStatisticsConfigurationProvider _batchStatisticsConfigurationProvider;

        /// <summary>
        /// If method implements the IAutomaticResultTriggerConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAutomaticResultTriggerConfigurationProvider _automaticResultTriggerConfigurationProvider;

        /// <summary>
        /// If method implements the IAutomaticZeroTareConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAutomaticZeroTareConfigurationProvider _automaticZeroTareConfigurationProvider;
        
        /// <summary>
        /// If method implements the IAutomaticTareAfterResultConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAutomaticTareAfterResultConfigurationProvider _automaticTareAfterResultConfigurationProvider;

        /// <summary>
        /// If method implements the IAutomaticTaskCompletionConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAutomaticTaskCompletionConfigurationProvider _automaticTaskCompletionConfigurationProvider;

        /// <summary>
        /// If method implements the ISampleSeriesConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly ISampleSeriesConfigurationProvider _sampleSeriesConfigurationProvider;

        /// <summary>
        /// If method implements the IAutomaticFeederConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAutomaticFeederConfigurationProvider _automaticFeederConfigurationProvider;

        /// <summary>
        /// If method implements the ICaptureModeConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly ICaptureModeConfigurationProvider _captureModeConfigurationProvider;

        /// <summary>
        /// If method implements the IAntistaticConfigurationProvider interface, this member will hold the interface instance.
        /// </summary>
        private readonly IAntistaticConfigurationProvider _antistaticConfigurationProvider;

        /// <summary>
        /// If method implements the ISmartTracConfigurator interface, this member will hold the interface instance.
        /// </summary>
        private readonly ISmartTracConfigurator _smartTracConfigurator;

        /// <summary>
        /// If method implements the IDosingToleranceProfileConfigurationProvider interface this member will hold a reference.
        /// </summary>
        private readonly IDosingToleranceProfileConfigurationProvider _dosingToleranceProfileConfigurationProvider;

        /// <summary>
        /// Map of the translated tare modes to their internal counterparts.
        /// </summary>
        private readonly Dictionary<string, TareMode> _tareModes;

        /// <summary>
        /// Initializes a new instance of the <see cref="MethodSettingsReportDataAdapter"/> class.
        /// </summary>
        /// <param name="method">
        /// Method which is adapted in this data adapter.
        /// </param>
        /// <param name="localization">
        /// The localization translator.
        /// </param>
        public MethodSettingsReportDataAdapter(IWeighingMethod method, ILocalization localization)
        {
            // Both arguments are checked first, so every later cast and property access can treat
            // _method and _localization as non-null.
            _method = method.ThrowIfNull("method");
            _localization = localization.ThrowIfNull("localization");

            // Each "as" cast leaves its field null when the method lacks that capability, and the
            // properties below treat null as "not definable" or "not defined".
            _generalWeighingMethod = _method as IGeneralWeighingMethod;
            _taskStatisticsConfigurationProvider = _method as ITaskStatisticsConfigurationProvider;
            _batchStatisticsConfigurationProvider = _method as IBatchStatisticsConfigurationProvider;
            _antistaticConfigurationProvider = _method as IAntistaticConfigurationProvider;
            _automaticResultTriggerConfigurationProvider = _method as IAutomaticResultTriggerConfigurationProvider;
            _automaticZeroTareConfigurationProvider = method as IAutomaticZeroTareConfigurationProvider;
            _automaticTareAfterResultConfigurationProvider = method as IAutomaticTareAfterResultConfigurationProvider;
            _automaticTaskCompletionConfigurationProvider = method as IAutomaticTaskCompletionConfigurationProvider;
            _automaticFeederConfigurationProvider = method as IAutomaticFeederConfigurationProvider;
            _sampleSeriesConfigurationProvider = method as ISampleSeriesConfigurationProvider;
            _captureModeConfigurationProvider = _method as ICaptureModeConfigurationProvider;
            _smartTracConfigurator = _method as ISmartTracConfigurator;
            _dosingToleranceProfileConfigurationProvider = method as IDosingToleranceProfileConfigurationProvider;

            // The method-specific adapters must exist before anything reads
            // MethodSpecificSettingsReportDataAdapter, because MethodTypeName falls back to it for
            // method types that have no case of their own.
            CreateMethodSpecificAdapter();
            // This throws InvalidOperationException for any method type not listed in its switch,
            // so an adapter is never built for such a method.
            UpdateMethodTypeSpecificParts();

            IProtocolSectionConfigurationProvider<MethodProtocolSection> provider = _method as IProtocolSectionConfigurationProvider<MethodProtocolSection>;
            IEnumerable<IProtocolSectionConfiguration<MethodProtocolSection>> configurations = provider == null ? null : provider.ProtocolSectionConfigurations;
            ProtocolConfigurationReportDataAdapter = new ProtocolConfigurationReportDataAdapter(configurations);

            // The keys are translated display texts and the values are the tare modes.
            // TareModeName looks up a key by its value, so every TareMode the configuration can
            // hold needs an entry here.
            _tareModes = new Dictionary<string, TareMode>
                {
                    { MethodsValueTranslator.Translate(TareMode.NoTare), TareMode.NoTare },
                    { MethodsValueTranslator.Translate(TareMode.AutomaticTare), TareMode.AutomaticTare },
                    { MethodsValueTranslator.Translate(TareMode.PreTare), TareMode.PreTare }
                };

            // label reports
            IItemLabelProvider itemLabelProvider = _method as IItemLabelProvider;

            // The item label adapter is created only for methods that provide an item label and
            // stays null otherwise.
            if (itemLabelProvider != null)
            {
                ItemLabelReportDataAdapter = new PrintLabelSettingsReportDataAdapter<LabelFieldId>(itemLabelProvider.ItemLabel, TranslateFieldId);
            }

            ITaskLabelProvider taskLabelProvider = _method as ITaskLabelProvider;

            // The task label adapter is created only for methods that provide a task label and
            // stays null otherwise.
            if (taskLabelProvider != null)
            {
                TaskLabelReportDataAdapter = new PrintLabelSettingsReportDataAdapter<LabelFieldId>(taskLabelProvider.TaskLabel, TranslateFieldId);
            }
        }

        /// <summary>
        /// Translates a label field id.
        /// </summary>
        /// <param name="fieldId">The label field id.</param>
        /// <returns>The translated field name.</returns>
        private string TranslateFieldId(LabelFieldId fieldId)
        {
            // The localization key is built from the enum member's name. For a field id named
            // Weight, the key is "{MethodSettingsLabelViewLabelFieldIdWeight}", so renaming an
            // enum member changes the key it is looked up under.
            string key = "{MethodSettingsLabelViewLabelFieldId" + fieldId + "}";
            return _localization.Translate(key);
        }

        /// <summary>
        /// Creates the report data adapters which are specific for the type of the method.
        /// </summary>
        private void CreateMethodSpecificAdapter()
        {
            // Each check below is independent, so a method that implements several of these
            // interfaces gets every matching adapter.
            if (_method is BusinessLogic.Methods.SimpleFormulation.ISimpleFormulationMethod)
            {
                SimpleFormulationMethodSettingsReportDataAdapter = new BusinessLogic.Methods.SimpleFormulation.Report.SimpleFormulationMethodSettingsReportDataAdapter((BusinessLogic.Methods.SimpleFormulation.ISimpleFormulationMethod)_method, _localization);
            }

            if (_method is BusinessLogic.Methods.IntervalWeighing.IIntervalWeighingMethod)
            {
                IntervalWeighingMethodSettingsReportDataAdapter = new IntervalWeighingMethodSettingsReportDataAdapter((BusinessLogic.Methods.IntervalWeighing.IIntervalWeighingMethod)_method);
            }

            if (_method is BusinessLogic.Methods.Titration.ITitrationMethod)
            {
                TitrationMethodSettingsReportDataAdapter = new TitrationMethodSettingsReportDataAdapter((BusinessLogic.Methods.Titration.ITitrationMethod)_method);
            }

            if (_method is IAutomatedDosingMethod)
            {
                AutomatedDosingMethodSettingsReportDataAdapter = new AutomatedDosingMethodSettingsReportDataAdapter((IAutomatedDosingMethod)_method);
            }

            // The density and SQC checks both write the same property, so if one method matched
            // both, the later SQC assignment would be the one kept.
            if (_method is BusinessLogic.Methods.DensityDetermination.IDensityDeterminationMethod)
            {
                MethodSpecificSettingsReportDataAdapter = new BusinessLogic.Methods.DensityDetermination.Report.DensityDeterminationMethodSettingsReportDataAdapter((BusinessLogic.Methods.DensityDetermination.IDensityDeterminationMethod)_method);
            }

            if (_method is ISqcWeighingMethod)
            {
                MethodSpecificSettingsReportDataAdapter = new SqcWeighingMethodSettingsReportDataAdapter((ISqcWeighingMethod)_method, _localization);
            }

            if (_method is BusinessLogic.Methods.Solution.ISolutionMethod)
            {
                SolutionMethodSettingsReportDataAdapter = new BusinessLogic.Methods.Solution.Report.SolutionMethodSettingsReportDataAdapter((BusinessLogic.Methods.Solution.ISolutionMethod)_method, _localization);
            }

            // When a method-specific adapter exists, the item templates come from that adapter
            // instead of from the method's own templates.
            if (MethodSpecificSettingsReportDataAdapter != null)
            {
                WeighingItemTemplateReportDataAdapters = MethodSpecificSettingsReportDataAdapter.WeighingItemTemplateReportDataAdapters;
                return;
            }

            // ToList builds the adapters once here, so each later enumeration reuses the same
            // instances.
            WeighingItemTemplateReportDataAdapters = _method.ItemTemplates.Select(item => new WeighingItemTemplateReportDataAdapter(item)).ToList();
        }

        /// <summary>
        /// Gets the list of report data adapters for adaption the weighing item templates.
        /// </summary>
        public IEnumerable<WeighingItemTemplateReportDataAdapter> WeighingItemTemplateReportDataAdapters { get; private set; }

        /// <summary>
        /// Gets the report adapter for the inherent schema "SimpleFormulationMethodSettings"
        /// </summary>
        public BusinessLogic.Methods.SimpleFormulation.Report.SimpleFormulationMethodSettingsReportDataAdapter SimpleFormulationMethodSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the report adapter for the inherent schema "IntervalWeighingMethodSettings"
        /// </summary>
        public IntervalWeighingMethodSettingsReportDataAdapter IntervalWeighingMethodSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the report adapter for the inherent schema "TitrationMethodSettings"
        /// </summary>
        public TitrationMethodSettingsReportDataAdapter TitrationMethodSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the report adapter for the inherent schema "AutomatedDosingMethodSettings"
        /// </summary>
        public AutomatedDosingMethodSettingsReportDataAdapter AutomatedDosingMethodSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// This stays null unless the method implements ISolutionMethod. ResultIdDefault1 to
        /// ResultIdDefault3 read it for Solution methods whose result id comes from an RFID tag.
        /// </summary>
        public BusinessLogic.Methods.Solution.Report.SolutionMethodSettingsReportDataAdapter SolutionMethodSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the report specific method settings data adapter. Null for methods without method specific settings.
        /// </summary>
        public IMethodSettingsReportDataAdapter MethodSpecificSettingsReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the protocol configuration report data adapter.
        /// </summary>
        public ProtocolConfigurationReportDataAdapter ProtocolConfigurationReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the item label report data adapter.
        /// </summary>
        public PrintLabelSettingsReportDataAdapter<LabelFieldId> ItemLabelReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the task label report data adapter.
        /// </summary>
        public PrintLabelSettingsReportDataAdapter<LabelFieldId> TaskLabelReportDataAdapter { get; private set; }

        /// <summary>
        /// Gets the type of the method.
        /// </summary>
        public string MethodTypeName
        {
            get
            {
                // convert mt.dav.methods to our own selecteable methods type
                SelectableMethodType method;

                // Several method types map to two selectable types, depending on whether items are
                // predefined.
                switch (_method.MethodType)
                {
                    case MethodType.GeneralWeighing:
                        // A general weighing method is shown as order control when its items are
                        // predefined and as audit control when they are not.
                        method = _method.PredefinedItems ? SelectableMethodType.GeneralWeighingWithTemplates : SelectableMethodType.GeneralWeighing;
                        break;

                    case MethodType.SimpleFormulation:
                        method = _method.PredefinedItems ? SelectableMethodType.SimpleFormulationWithTemplates : SelectableMethodType.SimpleFormulation;
                        break;

                    case MethodType.PieceCounting:
                        method = SelectableMethodType.PieceCounting;
                        break;

                    case MethodType.IntervalWeighing:
                        method = SelectableMethodType.IntervalWeighing;
                        break;

                    case MethodType.Titration:
                        method = SelectableMethodType.Titration;
                        break;

                    case MethodType.AutomatedDosing:
                        method = _method.PredefinedItems ? SelectableMethodType.AutomatedDosingWithTemplates : SelectableMethodType.AutomatedDosing;
                        break;

                    case MethodType.Sqc:
                        method = SelectableMethodType.Sqc;
                        break;

                    case MethodType.Solution:
                        method = _method.PredefinedItems ? SelectableMethodType.SolutionWithTemplates : SelectableMethodType.Solution;
                        break;

                    // Types without their own case, for example density determination, take their
                    // selectable type from the method-specific adapter. Without that adapter this
                    // getter throws.
                    default:
                        if (MethodSpecificSettingsReportDataAdapter != null)
                        {
                            method = MethodSpecificSettingsReportDataAdapter.SelectableMethodType;
                        }
                        else
                        {
                            throw new InvalidOperationException("Unknown method type: " + _method.MethodType);
                        }
                        break;
                }

                return MethodsValueTranslator.Translate(method);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this method enables to select items that must be prepared before.
        /// Only simple formulation and automated dosing methods enable this feature.
        /// </summary>
        public bool HasPredefinedItems
        {
            get
            {
                return _method.PredefinedItems;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a simple formulation method.
        /// </summary>
        public bool IsSimpleFormulation
        {
            get
            {
                return _method.MethodType == MethodType.SimpleFormulation;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a interval weighing method.
        /// </summary>
        public bool IsIntervalWeighing
        {
            get
            {
                return _method.MethodType == MethodType.IntervalWeighing;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a titration method.
        /// </summary>
        public bool IsTitration
        {
            get
            {
                return _method.MethodType == MethodType.Titration;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a automated dosing method.
        /// </summary>
        public bool IsAutomatedDosing
        {
            get
            {
                return _method.MethodType == MethodType.AutomatedDosing;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a SQC method.
        /// </summary>
        public bool IsSqc
        {
            get
            {
                return _method is ISqcWeighingMethod;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the method is a Solution method.
        /// </summary>
        public bool IsSolution
        {
            get
            {
                return _method.MethodType == MethodType.Solution;
            }
        }

        /// <summary>
        /// Gets the name of the method.
        /// </summary>
        public string MethodName
        {
            get
            {
                return _method.MethodName;
            }
        }

        /// <summary>
        /// Gets the comment.
        /// </summary>
        public string Comment
        {
            get
            {
                // Null or missing comments go through GetNotAvailableCheckedString, so the report
                // shows its fallback text instead of an empty field.
                return _method.Comment.GetNotAvailableCheckedString();
            }
        }

        /// <summary>
        /// Gets the locked (Yes/No).
        /// </summary>
        public string Locked
        {
            get
            {
                return _method.Locked.TranslateYesNo();
            }
        }

        #region Task and Result ID's

        public string TaskIdCount
        {
            // The invariant culture keeps the printed count free of culture-specific digit
            // formatting.
            get { return _method.TaskIdCount.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Each HasTaskIdN is true when the configured count reaches N. A count of 2, for example,
        /// shows ids 1 and 2 but not 3.
        /// </summary>
        public bool HasTaskId1
        {
            get { return _method.TaskIdCount >= 1; }
        }

        public bool HasTaskId2
        {
            get { return _method.TaskIdCount >= 2; }
        }

        public bool HasTaskId3
        {
            get { return _method.TaskIdCount >= 3; }
        }

        public string TaskIdMode1
        {
            get { return MethodsValueTranslator.Translate(_method.TaskIdMode1); }
        }

        public string TaskIdMode2
        {
            get { return MethodsValueTranslator.Translate(_method.TaskIdMode2); }
        }

        public string TaskIdMode3
        {
            get { return MethodsValueTranslator.Translate(_method.TaskIdMode3); }
        }

        public string TaskIdName1
        {
            // The stored name may itself be a localization key, so it is passed through the
            // translator before it is printed.
            get { return LocalizationHelper.Translate(_method.TaskIdName1); }
        }

        public string TaskIdName2
        {
            get { return LocalizationHelper.Translate(_method.TaskIdName2); }
        }

        public string TaskIdName3
        {
            get { return LocalizationHelper.Translate(_method.TaskIdName3); }
        }

        public string TaskIdDefaultLabel1
        {
            // For task ids, any mode other than None counts as automatic. Result ids separate out
            // the RFID tag mode instead.
            get { return _method.TaskIdMode1 == IdentifierSuffix.None ? IdDefaultLabelManual : IdDefaultLabelAutomatic; }
        }

        public string TaskIdDefaultLabel2
        {
            get { return _method.TaskIdMode2 == IdentifierSuffix.None ? IdDefaultLabelManual : IdDefaultLabelAutomatic; }
        }

        public string TaskIdDefaultLabel3
        {
            get { return _method.TaskIdMode3 == IdentifierSuffix.None ? IdDefaultLabelManual : IdDefaultLabelAutomatic; }
        }

        public string TaskIdDefault1
        {
            // The default value is translated and then checked for availability, so a missing
            // default prints the not-available text.
            get { return LocalizationHelper.Translate(_method.TaskIdDefault1).GetNotAvailableCheckedString(); }
        }

        public string TaskIdDefault2
        {
            get { return LocalizationHelper.Translate(_method.TaskIdDefault2).GetNotAvailableCheckedString(); }
        }

        public string TaskIdDefault3
        {
            get { return LocalizationHelper.Translate(_method.TaskIdDefault3).GetNotAvailableCheckedString(); }
        }

        public string ResultIdCount
        {
            // The result id count uses the invariant culture for the same reason as the task id
            // count.
            get { return _method.ResultIdCount.ToString(CultureInfo.InvariantCulture); }
        }

        public bool AreResultIdsDefinable
        {
            get
            {
                // Result ids can only be defined when the method allows at least one. A maximum of
                // 0 hides the whole result id section.
                return _method.MaxResultIdCount > 0;
            }
        }

        /// <summary>
        /// These flags follow the same threshold rule as the task id flags, using ResultIdCount.
        /// </summary>
        public bool HasResultId1
        {
            get { return _method.ResultIdCount >= 1; }
        }

        public bool HasResultId2
        {
            get { return _method.ResultIdCount >= 2; }
        }

        public bool HasResultId3
        {
            get { return _method.ResultIdCount >= 3; }
        }

        public string ResultIdMode1
        {
            get { return MethodsValueTranslator.Translate(_method.ResultIdMode1); }
        }

        public string ResultIdMode2
        {
            get { return MethodsValueTranslator.Translate(_method.ResultIdMode2); }
        }

        public string ResultIdMode3
        {
            get { return MethodsValueTranslator.Translate(_method.ResultIdMode3); }
        }

        public string ResultIdName1
        {
            // Unlike the task id names, result id names also fall back to the not-available text
            // when empty.
            get { return LocalizationHelper.Translate(_method.ResultIdName1).GetNotAvailableCheckedString(); }
        }

        public string ResultIdName2
        {
            get { return LocalizationHelper.Translate(_method.ResultIdName2).GetNotAvailableCheckedString(); }
        }

        public string ResultIdName3
        {
            get { return LocalizationHelper.Translate(_method.ResultIdName3).GetNotAvailableCheckedString(); }
        }

        public string ResultIdDefaultLabel1
        {
            get
            {
                // Timestamp and Counter both print as automatic, FromRfidTag has its own label,
                // and any other value, including suffixes added later, prints as manual.
                switch (_method.ResultIdMode1)
                {
                    case IdentifierSuffix.None:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.Timestamp:
                    case IdentifierSuffix.Counter:
                        return IdDefaultLabelAutomatic;
                    case IdentifierSuffix.FromRfidTag:
                        return IdDefaultLabelFromRfidTag;
                    default:
                        return IdDefaultLabelManual;
                }
            }
        }

        public string ResultIdDefaultLabel2
        {
            get
            {
                // This uses the same mapping as ResultIdDefaultLabel1, applied to the second
                // result id.
                switch (_method.ResultIdMode2)
                {
                    case IdentifierSuffix.None:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.Timestamp:
                    case IdentifierSuffix.Counter:
                        return IdDefaultLabelAutomatic;
                    case IdentifierSuffix.FromRfidTag:
                        return IdDefaultLabelFromRfidTag;
                    default:
                        return IdDefaultLabelManual;
                }
            }
        }
        public string ResultIdDefaultLabel3
        {
            get
            {
                // This uses the same mapping as ResultIdDefaultLabel1, applied to the third result
                // id.
                switch (_method.ResultIdMode3)
                {
                    case IdentifierSuffix.None:
                        return IdDefaultLabelManual;
                    case IdentifierSuffix.Timestamp:
                    case IdentifierSuffix.Counter:
                        return IdDefaultLabelAutomatic;
                    case IdentifierSuffix.FromRfidTag:
                        return IdDefaultLabelFromRfidTag;
                    default:
                        return IdDefaultLabelManual;
                }
            }
        }

        private static string IdDefaultLabelManual
        {
            // The key is translated on every read, so the text follows the current language rather
            // than the language active when the adapter was built.
            get { return "{StripPrintoutMethodSettingsIdDefaultLabelManual}".Translate(); }
        }

        private static string IdDefaultLabelAutomatic
        {
            get { return "{StripPrintoutMethodSettingsIdDefaultLabelAutomatic}".Translate(); }
        }

        private static string IdDefaultLabelFromRfidTag
        {
            get { return "{StripPrintoutMethodSettingsIdDefaultLabelFromRfidTag}".Translate(); }
        }

        public string ResultIdDefault1
        {
            get
            {
                // Only RFID mode replaces the stored default with the RFID tag field of the
                // matching method-specific adapter.
                if (IsResultIdMode1FromRfidTag == false)
                {
                    return LocalizationHelper.Translate(_method.ResultIdDefault1).GetNotAvailableCheckedString();
                }
                else if (IsAutomatedDosing)
                {
                    return AutomatedDosingMethodSettingsReportDataAdapter.ResultId1RfidTagField;
                }
                else if (IsSolution)
                {
                    return SolutionMethodSettingsReportDataAdapter.ResultId1RfidTagField;
                }
                else
                {
                    // An RFID result id on a method other than automated dosing or solution
                    // throws, because no adapter supplies the tag field for it.
                    throw new InvalidOperationException("The result id value from rfid tag is unknown for method " + _method);
                }
            }
        }

        public string ResultIdDefault2
        {
            get
            {
                // This follows the same rule as ResultIdDefault1, applied to the second result id.
                if (IsResultIdMode2FromRfidTag == false)
                {
                    return LocalizationHelper.Translate(_method.ResultIdDefault2).GetNotAvailableCheckedString();
                }
                else if (IsAutomatedDosing)
                {
                    return AutomatedDosingMethodSettingsReportDataAdapter.ResultId2RfidTagField;
                }
                else if (IsSolution)
                {
                    return SolutionMethodSettingsReportDataAdapter.ResultId2RfidTagField;
                }
                else
                {
                    throw new InvalidOperationException("The result id value from rfid tag is unknown for method " + _method);
                }
            }
        }

        public string ResultIdDefault3
        {
            get
            {
                // This follows the same rule as ResultIdDefault1, applied to the third result id.
                if (IsResultIdMode3FromRfidTag == false)
                {
                    return LocalizationHelper.Translate(_method.ResultIdDefault3).GetNotAvailableCheckedString();
                }
                else if (IsAutomatedDosing)
                {
                    return AutomatedDosingMethodSettingsReportDataAdapter.ResultId3RfidTagField;
                }
                else if (IsSolution)
                {
                    return SolutionMethodSettingsReportDataAdapter.ResultId3RfidTagField;
                }
                else
                {
                    throw new InvalidOperationException("The result id value from rfid tag is unknown for method " + _method);
                }
            }
        }

        public bool IsResultIdMode1FromRfidTag
        {
            get { return _method.ResultIdMode1 == IdentifierSuffix.FromRfidTag; }
        }

        public bool IsResultIdMode2FromRfidTag
        {
            get { return _method.ResultIdMode2 == IdentifierSuffix.FromRfidTag; }
        }

        public bool IsResultIdMode3FromRfidTag
        {
            get { return _method.ResultIdMode3 == IdentifierSuffix.FromRfidTag; }
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether SmartTrac is definable.
        /// </summary>
        public bool IsSmartTracDefinable
        {
            get
            {
                // SmartTrac counts as definable only when the method implements
                // ISmartTracConfigurator. SmartTracEnabled still reads the flag from the method
                // itself.
                return _smartTracConfigurator != null;
            }
        }

        /// <summary>
        /// Gets the SmartTrac status string (Yes/No).
        /// </summary>
        public string SmartTracEnabled
        {
            get
            {
                bool isSmartTracEnabled = _method.IsSmartTracEnabled;
                return isSmartTracEnabled.TranslateYesNo();
            }
        }

        #region Additionally available weight units

        /// <summary>
        /// Gets a value indicating whether weight unit info can be switched between several units.
        /// </summary>
        public bool IsInfoUnitDefinable
        {
            // Info unit switching is offered when the method lists at least one available info
            // unit. An empty list hides it.
            get { return _method.AvailableInfoUnits.Any(); }
        }

        /// <summary>
        /// Gets the weight unit switching status string (Yes/No).
        /// </summary>
        public string InfoUnitEnabled
        {
            get { return IsInfoUnitEnabled.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets a value indicating whether info unit switching is enabled.
        /// </summary>
        public bool IsInfoUnitEnabled
        {
            // Switching counts as enabled exactly when an info unit is selected, that is, when the
            // nullable unit has a value.
            get { return _method.InfoUnit.HasValue; }
        }

        /// <summary>
        /// Gets unit selected to show the info weight.
        /// </summary>
        public string InfoUnit
        {
            // The custom unit definition is passed along so a selected custom unit can be shown by
            // its own name.
            get { return PRIRONOR.DaVinci.Devices.Utilities.WeightUnitStringMapper.GetStringValue(_method.InfoUnit, _method.CurrentCustomUnitDefinition).GetNotAvailableCheckedString(); }
        }

        #endregion

        #region Custom unit

        /// <summary>
        /// Gets a value indicating whether a custom unit can be defined.
        /// </summary>
        public bool IsCustomUnitDefinable
        {
            get
            {
                // Only general weighing methods can define a custom unit. Others return false
                // without consulting the load cell.
                if (_generalWeighingMethod == null)
                {
                    return false;
                }
                // The load cell settings are fetched from the service locator on every read, so
                // this reflects the current device configuration.
                var loadcellProperties = ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings>();

                return loadcellProperties.IsCustomDisplayUnitAvailable;
            }
        }

        /// <summary>
        /// Gets a string value (Yes/No) indicating whether custom unit display is enabled.
        /// </summary>
        public string CustomUnitEnabled
        {
            get { return IsCustomUnitEnabled.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets a value indicating whether custom unit display is enabled.
        /// </summary>
        public bool IsCustomUnitEnabled
        {
            // A custom unit counts as enabled only when it is definable and its formula is set. An
            // Undefined formula means no custom unit is in use.
            get { return IsCustomUnitDefinable && _method.CurrentCustomUnitDefinition.Formula != PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnitFormula.UnitDeactivated; }
        }

        /// <summary>
        /// Gets the custom unit name.
        /// </summary>
        public string CustomUnitName
        {
            get
            {
                // Every custom unit detail prints the not-defined text unless the custom unit is
                // enabled, so an old definition is not shown after it has been switched off.
                if (!IsCustomUnitEnabled)
                {
                    return ValueNotDefined;
                }

                return _method.CurrentCustomUnitDefinition.Name;
            }
        }

        /// <summary>
        /// Gets the custom unit formula name.
        /// </summary>
        public string CustomUnitFormulaName
        {
            get
            {
                if (!IsCustomUnitEnabled)
                {
                    return ValueNotDefined;
                }

                return _method.CurrentCustomUnitDefinition.Formula.Translate();
            }
        }

        /// <summary>
        /// Gets the custom unit factor.
        /// </summary>
        public string CustomUnitFactor
        {
            get
            {
                if (!IsCustomUnitEnabled)
                {
                    return ValueNotDefined;
                }

                return _method.CurrentCustomUnitDefinition.Factor;
            }
        }

        /// <summary>
        /// Gets the custom unit readability factor.
        /// </summary>
        public string CustomUnitReadability
        {
            get
            {
                if (!IsCustomUnitEnabled)
                {
                    return ValueNotDefined;
                }

                return _method.CurrentCustomUnitDefinition.Step;
            }
        }

        #endregion

        #region Tolerance profile

        /// <summary>
        /// Gets the name of the tolerance profile.
        /// </summary>
        public string ToleranceProfileName
        {
            get
            {
                var toleranceProfileName = LocalizationHelper.Translate(_method.ToleranceProfile.Name);
                // The default profile gets a translated suffix after a space. A profile named P1
                // that is the default prints as "P1" followed by the suffix text.
                return !_method.ToleranceProfile.IsDefault ? toleranceProfileName : StringHelper.Format("{0} {1}", toleranceProfileName, "{SystemSettingsToleranceProfilesViewDefaultSuffix}".Translate());
            }
        }

        /// <summary>
        /// Gets a value indicating whether the liquid dosing tolerance profile is configurable.
        /// </summary>
        public bool IsLiquidDosingToleranceProfileConfigurable
        {
            get { return _dosingToleranceProfileConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets the name of the liquid dosing tolerance profile.
        /// </summary>
        public string LiquidDosingToleranceProfileName
        {
            get
            {
                // Despite its name, this variable holds the liquid dosing profile itself. It is
                // null when the method has no dosing tolerance provider.
                IToleranceProfile toleranceProfileName = _dosingToleranceProfileConfigurationProvider == null ? null :
                                                        _dosingToleranceProfileConfigurationProvider.LiquidDosingToleranceProfileConfiguration.ToleranceProfile;

                // A provider without a liquid dosing profile also prints the not-defined text.
                if (toleranceProfileName == null)
                {
                    return ValueNotDefined;
                }

                string translatedToleranceProfileName = LocalizationHelper.Translate(toleranceProfileName.Name);
                // This uses the same default-suffix rule as ToleranceProfileName.
                return !toleranceProfileName.IsDefault ? translatedToleranceProfileName : StringHelper.Format("{0} {1}", translatedToleranceProfileName, "{SystemSettingsToleranceProfilesViewDefaultSuffix}".Translate());
            }
        }

        #endregion

        #region Capture Mode

        /// <summary>
        /// Gets a value indicating whether a weighing capture mode is definable.
        /// </summary>
        public bool IsWeighingCaptureModeDefinable
        {
            get { return _captureModeConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets the capture mode name.
        /// </summary>
        public string CaptureModeName
        {
            get
            {
                // A provider can exist with no capture configuration, so both must be present
                // before the mode is translated.
                if (_captureModeConfigurationProvider != null && _captureModeConfigurationProvider.CaptureModeConfiguration != null)
                {
                    return MethodsValueTranslator.Translate(_captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode);
                }

                return ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets the capture delay.
        /// </summary>
        public string CaptureDelay
        {
            get
            {
                if (_captureModeConfigurationProvider == null || _captureModeConfigurationProvider.CaptureModeConfiguration == null)
                {
                    return ValueNotDefined;
                }

                // The number is formatted by NumberHelper, and the unit "s" follows after a space,
                // giving for example "2 s".
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", NumberHelper.ToString(_captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDelay), "s");
            }
        }

        /// <summary>
        /// Gets a value indicating whether capture delay has to be defined.
        /// </summary>
        public bool IsCaptureDelayMandatory
        {
            // A delay is required for every capture mode except StableWeight.
            get { return _captureModeConfigurationProvider != null && _captureModeConfigurationProvider.CaptureModeConfiguration != null && _captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode != WeighingCaptureMode.StableWeight; }
        }

        /// <summary>
        /// Gets the capture duration.
        /// </summary>
        public string CaptureDuration
        {
            get
            {
                if (_captureModeConfigurationProvider == null || _captureModeConfigurationProvider.CaptureModeConfiguration == null)
                {
                    return ValueNotDefined;
                }

                // The duration is formatted the same way as the delay, with the seconds unit
                // appended.
                return string.Format(CultureInfo.InvariantCulture, "{0} {1}", NumberHelper.ToString(_captureModeConfigurationProvider.CaptureModeConfiguration.CaptureDuration), "s");
            }
        }

        /// <summary>
        /// Gets a value indicating whether capture duration has to be defined.
        /// </summary>
        public bool IsCaptureDurationMandatory
        {
            // A duration is required only in TimeInterval mode, so that mode needs both a delay
            // and a duration.
            get { return _captureModeConfigurationProvider != null && _captureModeConfigurationProvider.CaptureModeConfiguration != null && _captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode == WeighingCaptureMode.TimeInterval; }
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Gets a value indicating whether task statistics is available for this method.
        /// </summary>
        public bool IsTaskStatisticsAvailable
        {
            get { return _taskStatisticsConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets a value indicating whether batch statistics is available for this method.
        /// </summary>
        public bool IsBatchStatisticsAvailable
        {
            get { return _batchStatisticsConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets a string (yes/no) indicating whether task statistics is enabled.
        /// </summary>
        public string IsTaskStatisticEnabled
        {
            get
            {
                // Methods without task statistics print "No" rather than the not-defined text.
                var isTaskStatisticEnabled = _taskStatisticsConfigurationProvider != null && _taskStatisticsConfigurationProvider.TaskStatisticsConfiguration.IsTaskStatisticEnabled;
                return isTaskStatisticEnabled.TranslateYesNo();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the batch 1 statistic is enabled.
        /// </summary>
        public bool IsBatch1StatisticEnabled
        {
            get
            {
                // Methods without batch statistics report the batch statistic as disabled.
                var isBatch1StatisticEnabled = _batchStatisticsConfigurationProvider != null && _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.IsBatch1StatisticEnabled;
                return isBatch1StatisticEnabled;
            }
        }

        public string IsBatch1StatisticEnabledStringValue
        {
            get { return IsBatch1StatisticEnabled.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets a string value representing the name of the batch 1 statistic.
        /// </summary>
        public string Batch1StatisticName
        {
            get
            {
                // The null-coalescing fallback also covers a provider whose configuration has no
                // name set.
                var statisticName = _batchStatisticsConfigurationProvider != null ? _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.Batch1StatisticName : ValueNotDefined;
                return statisticName ?? ValueNotDefined;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the batch 2 statistic is enabled.
        /// </summary>
        public bool IsBatch2StatisticEnabled
        {
            get
            {
                var isBatch2StatisticEnabled = _batchStatisticsConfigurationProvider != null && _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.IsBatch2StatisticEnabled;
                return isBatch2StatisticEnabled;
            }
        }

        public string IsBatch2StatisticEnabledStringValue
        {
            get { return IsBatch2StatisticEnabled.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets a string value representing the name of the batch 2 statistic.
        /// </summary>
        public string Batch2StatisticName
        {
            get
            {
                // This follows the same fallback rule as Batch1StatisticName, applied to batch
                // statistic 2.
                var statisticName = _batchStatisticsConfigurationProvider != null ? _batchStatisticsConfigurationProvider.BatchStatisticsConfiguration.Batch2StatisticName : ValueNotDefined;
                return statisticName ?? ValueNotDefined;
            }
        }

        #endregion

        /// <summary>
        /// Gets the name of the barcode scanner data destination.
        /// </summary>
        public string BarcodeScannerDataDestinationName
        {
            get { return MethodsValueTranslator.Translate(_method.BarcodeScannerDataDestination); }
        }

        #region Automatic feeder

        /// <summary>
        /// Gets a value indicating whether an automatic feeder configuration is definable.
        /// </summary>
        public bool IsAutomaticFeederDefinable
        {
            get
            {
                // A feeder is never definable on an XSR terminal, even when the method's
                // configuration allows one.
                return _automaticFeederConfigurationProvider != null && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederIsDefinable && !TypeDataSettings.IsXsrTerminal;
            }
        }

        /// <summary>
        /// Gets the automatic feeder support string (Yes/No).
        /// </summary>
        public string AutomaticFeederSupport
        {
            // Methods without a feeder provider print "No" rather than the not-defined text.
            get { return (_automaticFeederConfigurationProvider != null && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport).TranslateYesNo(); }
        }

        /// <summary>
        /// Gets a value indicating whether automatic feeder support configured or not.
        /// </summary>
        public bool IsAutomaticFeederSupport
        {
            get { return _automaticFeederConfigurationProvider != null && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederSupport; }
        }

        /// <summary>
        /// Gets the automatic feeder number of items to feed.
        /// </summary>
        public string AutomaticFeederNumberOfItemsToFeed
        {
            get
            {
                if (_automaticFeederConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // The number of items is printed with the invariant culture.
                return _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederNumberOfItemsToFeed.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets a value indicating whether an automatic feeder plausibility is definable.
        /// </summary>
        public bool AutomaticFeederIsPlausibilityDefinable
        {
            get
            {
                if (_automaticFeederConfigurationProvider == null)
                {
                    return false;
                }

                return _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederIsPlausibilityDefinable;
            }
        }

        /// <summary>
        /// Gets the automatic feeder plausibility.
        /// </summary>
        public string AutomaticFeederPlausibilityLimits
        {
            get
            {
                if (_automaticFeederConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // The limit is converted to decimal and always printed in grams, regardless of the
                // method's display unit.
                return FormatNotMeasuredWeight((decimal)_automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederPlausibilityLimits, WeightUnit.Gram);
            }
        }
        
        /// <summary>
        /// Gets automatic feeder discharge string (Yes/No).
        /// </summary>
        public string AutomaticFeederDischarge
        {
            get { return (_automaticFeederConfigurationProvider != null && _automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederDischarge).TranslateYesNo(); }
        }

        /// <summary>
        /// Gets the automatic feeder feed rate.
        /// </summary>
        public string AutomaticFeederFeedRate
        {
            get
            {
                // A missing provider leaves the value null, so GetNotAvailableCheckedString prints
                // the not-available text.
                var automaticFeederFeedRate = _automaticFeederConfigurationProvider == null ? null : MethodsValueTranslator.Translate(_automaticFeederConfigurationProvider.AutomaticFeederConfiguration.AutomaticFeederFeedRate);
                return automaticFeederFeedRate.GetNotAvailableCheckedString();
            }
        }

        #endregion

        #region Sample series configuration

        /// <summary>
        /// Gets a value indicating whether sample series instead of random parts are weighed
        /// </summary>
        public bool IsSampleSeriesConfigurable
        {
            get
            {
                if (_sampleSeriesConfigurationProvider == null)
                {
                    return false;
                }

                // Having the provider is not enough. The provider itself decides whether sample
                // series can be configured.
                return _sampleSeriesConfigurationProvider.IsSampleSeriesConfigurable;
            }
        }

        /// <summary>
        /// Gets a string value representing the number of sample series items to be fed manually.
        /// </summary>
        public string NumberOfItemsToFeedManually
        {
            get
            {
                if (_sampleSeriesConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                int? numberOfItemsToFeedManually = _sampleSeriesConfigurationProvider.SampleSeriesConfiguration.NumberOfItemsToFeedManually;

                // A null count prints the not-defined text rather than 0.
                if (!numberOfItemsToFeedManually.HasValue)
                {
                    return ValueNotDefined;
                }

                return numberOfItemsToFeedManually.Value.ToString(CultureInfo.InvariantCulture);
            }
        }

        #endregion
        
        /// <summary>
        /// Gets a value indicating whether weighing automation is definable.
        /// </summary>
        public bool IsWeighingAutomationDefinable
        {
            // The automation section is shown when any one of its four parts can be configured.
            get { return IsAutomaticResultDefinable || IsAutomaticZeroDefinable || IsTareDefinable || IsAutomaticTaskCompletionConfigurable; }
        }

        /// <summary>
        /// Gets a value indicating whether result triggering is definable.
        /// </summary>
        public bool IsAutomaticResultDefinable
        {
            get { return _automaticResultTriggerConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets the name of the automatic result trigger.
        /// </summary>
        public string AutomaticResultTriggerName
        {
            get
            {
                if (_automaticResultTriggerConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                string name;
                // None and WithSampleTare print their own translations. Every other trigger prints
                // one shared "without sample tare" text, and WeightTriggerName supplies the
                // threshold direction.
                if (_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.None || _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithSampleTare)
                {
                    name = MethodsValueTranslator.Translate(_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger);
                }
                else
                {
                    name = "{GlobalMethodAutomaticResultTriggerWithoutSampleTare}".Translate();
                }

                return name;

            }
        }
        
        /// <summary>
        /// Gets a value indicating whether an automatic result trigger is enabled.
        /// </summary>
        public bool IsAutomaticResultEnabled
        {
            get
            {
                if (_automaticResultTriggerConfigurationProvider == null)
                {
                    return false;
                }

                // Any trigger other than None counts as automatic result being enabled.
                return _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger != AutomaticResultTrigger.None;
            }
        }

        /// <summary>
        /// Gets the intelligent result threshold.
        /// </summary>
        public string AutomaticResultThreshold
        {
            get
            {
                if (_automaticResultTriggerConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // An unset threshold prints the not-defined text.
                return _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultThreshold.Format(ValueNotDefined);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the weight trigger has to be defined.
        /// </summary>
        public bool IsWeightTriggerMandatory
        {
            get
            {
                if (_automaticResultTriggerConfigurationProvider == null)
                {
                    return false;
                }

                // A weight trigger is needed only for the two threshold-based triggers without
                // sample tare.
                return _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithoutSampleTareBelowThreshold || _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithoutSampleTareExceedThreshold;
            }
        }

        /// <summary>
        /// Gets the name of the weight trigger.
        /// </summary>
        public string WeightTriggerName
        {
            get
            {
                if (_automaticResultTriggerConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // Triggers without a threshold yield an empty string here, not the not-defined
                // text.
                string weightTriggerMode = string.Empty;

                if (_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithoutSampleTareExceedThreshold || _automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger == AutomaticResultTrigger.WithoutSampleTareBelowThreshold)
                {
                    weightTriggerMode = MethodsValueTranslator.Translate(_automaticResultTriggerConfigurationProvider.AutomaticResultTriggerConfiguration.AutomaticResultTrigger);
                }

                return weightTriggerMode;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the balance is legal for trade.
        /// </summary>
        public static bool IsLegalForTrade
        {
            get
            {
                // This is static and resolves the load cell settings on every read. It is true for
                // a legal-for-trade balance.
                PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings loadcellProperties = ServiceLocator.Default.GetInstance<PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings>();
                return loadcellProperties.IsLegalForTrade;
            }
        }

        /// <summary>
        /// Gets a AutomaticZero status string (Yes/No).
        /// </summary>
        public string AutomaticZero
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZero.TranslateYesNo();
            }
        }

        /// <summary>
        /// Gets a value indicating whether AutomaticZero is enabled.
        /// </summary>
        public bool IsAutomaticZero
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return false;
                }

                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZero;
            }
        }

        /// <summary>
        /// Gets a value indicating whether AutomaticZero is definable.
        /// </summary>
        public bool IsAutomaticZeroDefinable
        {
            // Automatic zero cannot be defined on a legal-for-trade balance, even when the method
            // supports it.
            get { return !IsLegalForTrade && _method is IAutomaticZeroTareConfigurationProvider; }
        }

        /// <summary>
        /// Gets the threshold for automatic zero correction.
        /// </summary>
        public string AutomaticZeroThreshold
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticZeroThreshold.Format(ValueNotDefined);
            }
        }

        /// <summary>
        /// Gets the name of the tare mode selected.
        /// </summary>
        public string TareModeName
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // The reverse lookup uses First, which throws if the current mode has no entry in
                // _tareModes.
                TareMode currentMode = _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode;
                var mode = _tareModes.First(mode1 => mode1.Value == currentMode);

                // The map key is already a translated text. It is passed through
                // LocalizationHelper once more before it is printed.
                return LocalizationHelper.Translate(mode.Key);
            }
        }

        /// <summary>
        /// Gets a value indicating whether automatic tare is enabled.
        /// </summary>
        public bool IsAutomaticTare
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return false;
                }
                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.AutomaticTare;
            }
        }

        /// <summary>
        /// Gets a value indicating whether tare is definable.
        /// </summary>
        public bool IsTareDefinable
        {
            // Tare can be defined whenever the provider interface exists, with no legal-for-trade
            // restriction, unlike automatic zero.
            get { return _method is IAutomaticZeroTareConfigurationProvider; }
        }

        /// <summary>
        /// Gets the threshold for automatic tare.
        /// </summary>
        public string AutomaticTareThreshold
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold.Format(ValueNotDefined);
            }
        }

        /// <summary>
        /// Gets a value indicating whether pre tare is enabled.
        /// </summary>
        public bool IsPreTare
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return false;
                }
                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.PreTare;
            }
        }

        /// <summary>
        /// Gets the weight of the tare container.
        /// </summary>
        public string PreTareWeight
        {
            get
            {
                if (_automaticZeroTareConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                // An unset pre-tare weight prints the not-defined text.
                return _automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.PreTareWeight.Format(ValueNotDefined);
            }
        }

        /// <summary>
        /// Gets a value indicating whether automatic task completion type is configurable for this method.
        /// </summary>
        public bool IsAutomaticTaskCompletionConfigurable
        {
            // The provider's configuration decides configurability, so a provider that is present
            // may still hide this option.
            get { return _automaticTaskCompletionConfigurationProvider != null && _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionConfigurable; }
        }

        /// <summary>
        /// Gets a string value (yes/no) indicating whether automatic task completion is enabled.
        /// </summary>
        public string AutomaticTaskCompletionEnabled
        {
            get
            {
                bool isAutomaticTaskCompletionEnabled = _automaticTaskCompletionConfigurationProvider != null && _automaticTaskCompletionConfigurationProvider.AutomaticTaskCompletionConfiguration.IsAutomaticTaskCompletionEnabled;
                return isAutomaticTaskCompletionEnabled.TranslateYesNo();
            }
        }

        /// <summary>
        /// Gets a value indicating whether protocol printing is available for this method.
        /// </summary>
        public bool IsProtocolPrintingAvailable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether protocol export is available for this method.
        /// </summary>
        public bool IsProtocolExportAvailable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether weight transfer is available for this method.
        /// </summary>
        public bool IsWeightTransferAvailable { get; private set; }

        /// <summary>
        /// Gets a value indicating whether Label cutting is available for this method.
        /// </summary>
        public bool IsLabelCuttingAvailable { get; private set; }

        /// <summary>
        /// Updates the strip printout view for the current method type.
        /// </summary>
        private void UpdateMethodTypeSpecificParts()
        {
            // Protocol printing depends only on the protocol section interface, not on the method
            // type.
            bool isProtocolConfigurationProvider = _method is IProtocolSectionConfigurationProvider<MethodProtocolSection>;
            // Export stays available for every method type, and the two features below start out
            // available and are switched off per type.
            bool isProtocolExportAvailable = true;
            bool isWeightTransferAvailable = true;
            bool isLabelCuttingAvailable = true;

            switch (_method.MethodType)
            {
                case MethodType.GeneralWeighing:
                case MethodType.SimpleFormulation:
                case MethodType.PieceCounting:
                case MethodType.Titration:
                case MethodType.AutomatedDosing:
                case MethodType.Solution:
                case MethodType.Sqc:
                    break;
                // Interval weighing and density determination offer neither weight transfer nor
                // label cutting.
                case MethodType.IntervalWeighing:
                    isWeightTransferAvailable = false;
                    isLabelCuttingAvailable = false;
                    break;
                case MethodType.DensityDetermination:
                    isWeightTransferAvailable = false;
                    isLabelCuttingAvailable = false;
                    break;
                // Any method type not listed here throws, so adding a method type requires a case
                // here or construction fails.
                default:
                    throw new InvalidOperationException("Unknown method type: " + _method.MethodType);
            }


            IsProtocolPrintingAvailable = isProtocolConfigurationProvider;
            IsProtocolExportAvailable = isProtocolExportAvailable;
            IsWeightTransferAvailable = isWeightTransferAvailable;
            IsLabelCuttingAvailable = isLabelCuttingAvailable;
        }

        /// <summary>
        /// Gets the automatic strip protocol string (Yes/No).
        /// </summary>
        public string AutomaticStripProtocol
        {
            get { return _method.AutomaticStripProtocol.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets the automatic data export (Yes/No).
        /// </summary>
        public string AutomaticExport
        {
            get { return _method.AutomaticExport.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets the automatic weight transfer (Yes/No).
        /// </summary>
        public string AutomaticWeightTransfer
        {
            get { return _method.AutomaticWeightTransfer.TranslateYesNo(); }
        }

        /// <summary>
        /// Gets the label cutting string.
        /// </summary>
        public string LabelCutting
        {
            get { return MethodsValueTranslator.Translate(_method.LabelCuttingMode); }
        }

        /// <summary>
        /// Gets a value indicating whether the method has an antistatic configuration.
        /// </summary>
        public bool HasAntistaticConfiguration
        {
            get { return _antistaticConfigurationProvider != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the ionizer is enabled.
        /// </summary>
        public bool IsAntistaticConfigurationIonizerStateEnabled
        {
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null && _antistaticConfigurationProvider.AntistaticConfiguration.IsIonizerEnabled; }
        }

        /// <summary>
        /// Gets the ionizer state string.
        /// </summary>
        public string AntistaticConfigurationIonizerState
        {
            // Without a configuration, the report shows the translation of false.
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null ? _antistaticConfigurationProvider.AntistaticConfiguration.IsIonizerEnabled.Translate() : false.Translate(); }
        }

        /// <summary>
        /// Gets a value indicating whether StaticDetect is supported by the balance.
        /// </summary>
        public bool IsAntistaticConfigurationStaticDetectAvailable
        {
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null && _antistaticConfigurationProvider.AntistaticConfiguration.IsStaticDetectSupportedByBalance; }
        }

        /// <summary>
        /// Gets a value indicating whether the StaticDetect mode is enabled.
        /// </summary>
        public bool IsAntistaticConfigurationStaticDetectModeEnabled
        {
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode == BusinessLogic.Methods.Fundamentals.StaticDetectMode.Enabled; }
        }

        /// <summary>
        /// Gets the StaticDetect mode string.
        /// </summary>
        public string AntistaticConfigurationStaticDetectMode
        {
            // No configuration or no StaticDetect mode yields an empty string.
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode != null ? MethodsValueTranslator.Translate(_antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectMode.Value) : string.Empty; }
        }

        /// <summary>
        /// Gets the external ionizer duration.
        /// </summary>
        public string AntistaticConfigurationIonizerDuration
        {
            // The duration uses ToString without a culture, so its format follows the current
            // culture.
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null ? _antistaticConfigurationProvider.AntistaticConfiguration.ExternalIonizerDuration.ToString() : string.Empty; }
        }

        /// <summary>
        /// Gets the StaticDetect detection threshold.
        /// </summary>
        public string AntistaticConfigurationStaticDetectDetectionThreshold
        {
            get
            {
                // The threshold appears only when it is set, in invariant culture. Otherwise the
                // text is empty.
                return _antistaticConfigurationProvider != null &&
                       _antistaticConfigurationProvider.AntistaticConfiguration != null &&
                       _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDetectionThreshold != null
                           ? _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDetectionThreshold.Value.ToString(CultureInfo.InvariantCulture)
                           : string.Empty;
            }
        }

        /// <summary>
        /// Gets the StaticDetect approximate weighing error display string (Yes/No).
        /// </summary>
        public string AntistaticConfigurationStaticDetectDisplayApproximateWeighingError
        {
            // A missing setting prints the translation of false, while a set value prints Yes or
            // No.
            get { return _antistaticConfigurationProvider != null && _antistaticConfigurationProvider.AntistaticConfiguration != null && _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDisplayApproximateWeighingError != null ? _antistaticConfigurationProvider.AntistaticConfiguration.StaticDetectDisplayApproximateWeighingError.Value.TranslateYesNo() : false.Translate(); }
        }

        /// <summary>
        /// Gets a value indicating whether automatic tare after result is definable.
        /// </summary>
        public bool IsAutomaticTareAfterResultDefinable
        {
            get { return _method is IAutomaticTareAfterResultConfigurationProvider; }
        }

        /// <summary>
        /// Gets AutomaticTareAfterResult status string (Yes/No).
        /// </summary>
        public string AutomaticTareAfterResult
        {
            get
            {
                // This getter uses the cached provider field, while the Definable flag above tests
                // the method directly. Both refer to the same object.
                if (_automaticTareAfterResultConfigurationProvider == null)
                {
                    return ValueNotDefined;
                }

                return _automaticTareAfterResultConfigurationProvider.AutomaticTareAfterResultConfiguration.IsAutomaticTareAfterResultEnabled.TranslateYesNo();
            }
        }
    }
}
