/*
 * Serves as the base for report-engine data sources, holding shared printout values and helpers
 * that turn nullable weights, dates and states into printable strings, with "---" for missing
 * data. Balance and terminal identity values are cached in static fields that LoadFields fills
 * lazily from the service locator and settings. Every constructor call resets those caches to
 * null, so each new adapter causes them to be reloaded on first use. The current date and time are
 * captured once per adapter, while the user name and not-available text are looked up on every
 * read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    public abstract class ReportDataAdapter
    {
        #region " --- Constants ---"

        /// <summary>
        /// The value used to indicate that the value does not exist (yet) or is 
        /// not available on the current hardware/software configuration.
        /// </summary>
        public const string ValueNotDefined = "---";

        /// <summary>
        /// Prefix indicates that the value is a tolenrace and is formatted for example  "\xB1 0.5 mg"
        /// </summary>
        public const string PlusMinusPrefix = "\xB1";

        #endregion

        #region  " --- Private Constants And Types ---"

        private static string _balanceModelDesignation;
        private static string _balanceId;
        private static string _terminalSerialNumber;
        private static string _bridgeSerialNumber;
        private static IProductSoftwareInfo _productSoftwareInfo;

        #endregion

        #region " --- Constructor ---"

        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        protected ReportDataAdapter()
        {
            DateTime now = DateTime.Now;
            // The timestamp is fixed when the adapter is created, so every read of DateTimeNow on
            // one adapter prints the same time unless it is set.
            DateTimeNow = StringHelper.Format("{0} {1}", now.Date.ToDateString(), now.ToTimeStringWithoutWhiteSpace());
            // Clearing the static caches here makes their values be read again on next access; the
            // caches are shared by all instances, so this also affects adapters that already
            // exist.
            _balanceModelDesignation = null;
            _bridgeSerialNumber = null;
            _balanceId = null;
            _terminalSerialNumber = null;
            _productSoftwareInfo = null;
        }

        #endregion

        protected static IReport EmptyReport
        {
            get
            {
                // A new report with an empty part array is built on every access.
                return new Report(false) { ReportParts = new IReportPart[0] };
            }
        }

        public static string ValueNotAvailable
        {
            // Translated on each read rather than cached.
            get { return LocalizationHelper.Translate("{StripPrintoutNotAvailable}"); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string CurrentUser
        {
            get
            {
                // When GuiUser is null, the translated word "System" is inserted into the header
                // text in place of a user name.
                IUser user = ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser;
                return LocalizationHelper.Translate("{StripPrintoutHeaderCurrentUserName}",
                                                    user == null
                                                        ? LocalizationHelper.Translate("System")
                                                        : LocalizationHelper.Translate(user.Name));
            }
        }

        public static string BalanceModelDesignation
        {
            get
            {
                // A null cache triggers LoadFields, which fills all five cached values at once; if
                // the loaded value is itself null, the next read loads again.
                if (_balanceModelDesignation == null)
                {
                    LoadFields();
                }

                return GlobalStrings.GetNotAvailableCheckedString(_balanceModelDesignation);
            }
        }

        public static string BalanceId
        {
            get
            {
                if (_balanceId == null)
                {
                    LoadFields();
                }

                return GlobalStrings.GetNotAvailableCheckedString(_balanceId);
            }
        }

        public static string TerminalSerialNumber
        {
            get
            {
                if (_terminalSerialNumber == null)
                {
                    LoadFields();
                }

                return GlobalStrings.GetNotAvailableCheckedString(_terminalSerialNumber);
            }
        }

        public string DateTimeNow { get; set; }

        public static string BridgeSerialNumber
        {
            get 
            {
                if (_bridgeSerialNumber == null)
                {
                    LoadFields();    
                }

                return GlobalStrings.GetNotAvailableCheckedString(_bridgeSerialNumber);
            }
        }

        public static string BalanceSoftwareVersion
        {
            get
            {
                // LoadFields throws when no IProductSoftwareInfo is registered, so Version is only
                // read after one was resolved.
                if (_productSoftwareInfo == null)
                {
                    LoadFields();
                }
                return GlobalStrings.GetNotAvailableCheckedString(_productSoftwareInfo.Version);
            }
        }

        public virtual string PrintoutSubtitle { get; set; }

        #region " --- Application Supported Formatting Methods ---"

        protected static string FormatString(string source)
        {
            // Null and empty strings both become ValueNotDefined; any other text, whitespace
            // included, is returned as is.
            if (!string.IsNullOrEmpty(source))
            {
                return source;
            }

            return ValueNotDefined;
        }

        protected static string FormatMeasuredWeight(string weight, WeightUnit? unit)
        {
            return WeightHelper.FormatMeasuredWeight(weight, unit, ValueNotDefined);
        }

        protected static string FormatMeasuredWeight(decimal? weight, WeightUnit? unit)
        {
            return WeightHelper.FormatMeasuredWeight(weight, unit, ValueNotDefined);
        }

        protected static string FormatNotMeasuredWeight(decimal? weight, WeightUnit? unit)
        {
            return WeightHelper.FormatNotMeasuredWeight(weight, unit, ValueNotDefined);
        }

        protected static string FormatNotMeasuredWeight(decimal? weight, int? precision, WeightUnit? unit)
        {
            // GetFormattedWeight first renders the weight with the given precision, and the result
            // is then formatted without a custom unit definition.
            return WeightHelper.FormatNotMeasuredWeight(WeightHelper.GetFormattedWeight(weight, precision), unit, ValueNotDefined, (CustomUnitDefinition)null);
        }

        protected static string FormatWeight(string weight, WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            // Both a non-empty weight and a unit are needed; if either is missing the result is
            // "---" rather than a bare number or unit.
            if (!string.IsNullOrEmpty(weight) &&
                unit.HasValue)
            {
                return StringHelper.Format("{0} {1}",
                                       weight,
                                       WeightUnitStringMapper.GetStringValue(unit, customUnitData));
            }

            return ValueNotDefined;
        }

        protected static string FormatMeasuredWeight(string weight, WeightUnit? unit, CustomUnitDefinition customUnitData,
            bool? stableWeight, bool calculated)
        {
            string prefix = string.Empty;

            // The stability prefix is only added to a real weight, so a missing weight prints as
            // plain "---" with no "D" in front.
            if (!string.IsNullOrEmpty(weight))
            {
                prefix = GetWeightPrefix(stableWeight, calculated);
            }

            return prefix + WeightHelper.FormatMeasuredWeight(weight, unit, ValueNotDefined, customUnitData);
        }

        protected static string GetWeightPrefix(bool? stableWeight, bool calculated)
        {
            string result = string.Empty;
            
            // A null or false stability flag counts as unstable. Traced cases: unstable and
            // calculated gives "D* ", unstable only gives "D ", stable and calculated gives "* ",
            // and stable and measured gives an empty prefix.
            if (!stableWeight.GetValueOrDefault() || !stableWeight.HasValue)
            {
                result = calculated ? "D* " : "D ";
            }
            else
            {
                if (calculated)
                    result = "* ";
            }

            return result;
        }

        protected static string FormatWeight(decimal? weight, WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            if (weight != null && (unit != null))
            {
                return StringHelper.Format("{0} {1}", weight,
                                       WeightUnitStringMapper.GetStringValue(unit, customUnitData));
            }

            return ValueNotDefined;
        }

        protected static string FormatToleranceWeight(decimal? weight, WeightUnit? unit, bool addExtraTrailingZeroForGramUnit)
        {
            string valueString = WeightHelper.FormatControlAndWarningWeight(weight, unit, ValueNotDefined, true, addExtraTrailingZeroForGramUnit);
            // Comparing against ValueNotDefined keeps the ± prefix off the "---" placeholder.
            if (valueString != ValueNotDefined)
            {
                return StringHelper.Format("{0}{1}", PlusMinusPrefix, valueString);
            }
            else
            {
                return ValueNotDefined;
            }
        }

        protected static string FormatToleranceWeight(decimal? weight, WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            string valueString = FormatWeight(weight, unit, customUnitData);
            // The ± prefix is added only to a real value: for example, 0.5 with unit text "mg"
            // becomes "0.5 mg" and then "±0.5 mg", while a missing weight or unit stays "---".
            if (valueString != ValueNotDefined)
            {
                return StringHelper.Format("{0}{1}", PlusMinusPrefix, valueString);
            }
            else
            {
                return ValueNotDefined;
            }
        }

        protected static string FormatDate(DateTime? dateTime)
        {
            // The nullable overloads map null to "---" and pass real values to the non-nullable
            // overloads below.
            if (dateTime != null)
            {
                return FormatDate(dateTime.Value);
            }

            return ValueNotDefined;
        }

        protected static string FormatDate(DateTime dateTime)
        {
            return dateTime.ToDateString();
        }

        protected static string FormatDateTime(DateTime? dateTime)
        {
            if (dateTime != null)
            {
                return FormatDateTime(dateTime.Value);
            }

            return ValueNotDefined;
        }

        protected static string FormatDateTime(DateTime dateTime)
        {
            // Uses the same date and time layout as DateTimeNow in the constructor, so printed
            // timestamps match.
            return StringHelper.Format("{0} {1}", dateTime.ToDateString(), dateTime.ToTimeStringWithoutWhiteSpace());
        }

        #endregion

        #region " --- Service Local Formatting Methods ---"

        protected static string TranslateLevelState(bool? inLevel)
        {
            // Three outcomes: null gives the not-available text, false the out-of-level text and
            // true the in-level text.
            if (inLevel != null)
            {
                if (inLevel == false)
                {
                    return LocalizationHelper.Translate("{StripPrintoutLevelingStateOutOfLevel}");
                }
                else
                {
                    return LocalizationHelper.Translate("{StripPrintoutLevelingStateInLevel}");
                }
            }

            return LocalizationHelper.Translate("{StripPrintoutNotAvailable}");
        }

        #endregion

        private static void LoadFields()
        {
            ILoadcellSettings loadcellSettings;
            // Load cell settings must be registered; without them no cached value can be filled,
            // and the call throws InvalidOperationException.
            if (!ServiceLocator.Default.TryGetInstance(out loadcellSettings))
            {
                throw new InvalidOperationException("Loadcell settings is not registered in IOC.");
            }

            _balanceModelDesignation = loadcellSettings.BalanceModelDesignation;
            _bridgeSerialNumber = loadcellSettings.BridgeSerialNumber;
            // The balance ID and terminal serial number come from static settings rather than the
            // service locator.
            _balanceId =  Settings.SystemSettings.Balance.BalanceId;
            _terminalSerialNumber = TypeDataSettings.TerminalSerialNumber;

            // The software info is resolved last, so if this lookup throws, the four string caches
            // above are already filled.
            if (!ServiceLocator.Default.TryGetInstance(out _productSoftwareInfo))
            {
                throw new InvalidOperationException("ProductSoftwareInfo is not registered in IOC.");
            }
        }
    }
}
