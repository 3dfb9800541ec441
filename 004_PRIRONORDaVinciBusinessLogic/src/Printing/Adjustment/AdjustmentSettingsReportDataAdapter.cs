/*
 * Turns one adjustment configuration into the strings and flags that an adjustment-settings strip
 * printout reads. Settings that only internal adjustments have are read through
 * DataAsInternalAdjustment, an `as` cast that yields null for other configuration kinds, so those
 * members go through WhenNotNull instead of throwing. Limits, start times and weekday flags are
 * turned into localized text, with ValueNotDefined given as the alternative when a value is
 * absent. The constructor also builds a child adapter over the configuration's protocol sections,
 * for the protocol part of the printout.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment
{
	public class AdjustmentSettingsReportDataAdapter : ReportDataAdapter
	{
		private readonly BaseAdjustmentConfiguration _data;

		public AdjustmentSettingsReportDataAdapter(BaseAdjustmentConfiguration adjustment)
		{
			// The configuration is required; every other member reads _data without further null
			// checks.
			_data = adjustment.ThrowIfNull ("adjustment");

			// Only configurations that provide adjustment protocol sections get a section list;
			// OfType then keeps only entries of the matching generic section and part type.
			var protocolSectionSource = _data as IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>;
			var protocolSectionConfigurations = protocolSectionSource != null ? protocolSectionSource.ProtocolSectionConfigurations.OfType<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>().ToList() : null;
			// The child adapter is always created, and receives null when the configuration has no
			// protocol sections.
			ProtocolConfigurationReportDataAdapter = new AdjustmentProtocolConfigurationReportDataAdapter(protocolSectionConfigurations);
		}

		public AdjustmentProtocolConfigurationReportDataAdapter ProtocolConfigurationReportDataAdapter { get; private set; }

		public string BodyTitle
		{
			// The doubled braces in the format string produce literal braces, so Internal becomes
			// the localization key {AdjustmentTypeNameInternal}.
			get { return LocalizationHelper.Translate(StringHelper.Format("{{AdjustmentTypeName{0}}}", _data.AdjustmentType)); }
		}

		public string AdjustmentType
		{
			get
			{
				return _data == null ? LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsStrategyNone}") : ValueTranslator.TranslateStripPrintoutEnum(_data.AdjustmentType);
			}
		}

		public string AutomaticPrint
		{
			get { return ValueTranslator.TranslateYesNo(_data.ShouldPrintToStrip); }
		}

		public bool IsInternalAdjustment
		{
			get { return _data.WhenNotNull(x => x.AdjustmentType == Base.AdjustmentType.Internal); }
		}

		public bool IsLimitSectionAvailable
		{
			// The limit section is shown when either as-found or as-left checking is switched on;
			// non-internal configurations give false.
			get { return DataAsInternalAdjustment.WhenNotNull(x => x.AsLeftActive || x.AsFoundActive); }
		}

		public string WarnLimit
		{
			get
			{
				// ValueNotDefined is supplied as the alternative both for a non-internal
				// configuration and for a missing warn limit.
				return DataAsInternalAdjustment.WhenNotNull(x => x.WarnLimit.WhenNotNull(v => FormatLimitValue(v.Value, DataAsInternalAdjustment.WarnLimitUnit), ValueNotDefined), ValueNotDefined);
			}
		}

		public string ErrorLimit
		{
			get
			{
				return DataAsInternalAdjustment.WhenNotNull(x => x.ErrorLimit.WhenNotNull(v => FormatLimitValue(v, DataAsInternalAdjustment.ErrorLimitUnit), ValueNotDefined), ValueNotDefined);
			}
		}

		public string AsFoundActive
		{
			get { return ValueTranslator.TranslateYesNo(DataAsInternalAdjustment.WhenNotNull(x => x.AsFoundActive)); }
		}

		public string AsLeftActive
		{
			get { return ValueTranslator.TranslateYesNo(DataAsInternalAdjustment.WhenNotNull(x => x.AsLeftActive)); }
		}

		public string BlockOnError
		{
			get { return ValueTranslator.TranslateYesNo(_data.BlockOnError); }
		}

		public string StartAfterLeveling
		{
			get { return ValueTranslator.TranslateYesNo(DataAsInternalAdjustment.WhenNotNull(x => x.StartAfterLeveling)); }
		}

		public string StartAfterTemperatureChange
		{
			get { return ValueTranslator.TranslateYesNo(DataAsInternalAdjustment.WhenNotNull(x => x.StartAfterTemperatureChange)); }
		}

		public bool HasScheduleTimes
		{
			get { return GetScheduleTimesCount() > 0; }
		}

		public string ScheduleTimesInfo
		{
			get
			{
				int count = GetScheduleTimesCount();

				if(count == 0)
				{
					return LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsScheduleInactive}");
				}

				return count == 1 ? LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsScheduleOneTime}") : LocalizationHelper.Translate("{StripPrintoutAdjustmentSettingsScheduleMultipleTimes}", count);
			}
		}

		public bool HasStartTime1
		{
			get { return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime1.HasValue); }
		}

		public bool HasStartTime2
		{
			get { return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime2.HasValue); }
		}

		public bool HasStartTime3
		{
			get { return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime3.HasValue); }
		}

		public string StartTime1
		{
			get
			{
				// Adding the stored offset to DateTime.MinValue turns it into a DateTime so it can
				// be printed as a clock time; an offset of 7.5 hours prints as the time 07:30 in
				// the current format.
				return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime1.WhenNotNull(t => (DateTime.MinValue + t.Value).ToTimeString(), ValueNotDefined), ValueNotDefined);
			}
		}

		public string StartTime2
		{
			get
			{
				return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime2.WhenNotNull(t => (DateTime.MinValue + t.Value).ToTimeString(), ValueNotDefined), ValueNotDefined);
			}
		}

		public string StartTime3
		{
			get
			{
				return DataAsInternalAdjustment.WhenNotNull(x => x.StartTime3.WhenNotNull(t => (DateTime.MinValue + t.Value).ToTimeString(), ValueNotDefined), ValueNotDefined);
			}
		}

		public string IsMondayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Monday); }
		}

		public string IsTuesdayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Tuesday); }
		}

		public string IsWednesdayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Wednesday); }
		}

		public string IsThursdayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Thursday); }
		}

		public string IsFridayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Friday); }
		}

		public string IsSaturdayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Saturday); }
		}

		public string IsSundayPreferred
		{
			get { return IsWeekdayPreferred(SchedulingWeekdays.Sunday); }
		}

		public bool IsProtocolPrintingAvailable
		{
			// Matches the type check in the constructor, so protocol printing is offered exactly
			// when a section list was extracted.
			get { return _data is IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>; }
		}

		private InternalAdjustmentConfiguration DataAsInternalAdjustment
		{
			get { return _data as InternalAdjustmentConfiguration; }
		}

		private string IsWeekdayPreferred(SchedulingWeekdays weekday)
		{
			// Weekdays is tested as a bit set: with Monday and Friday set, asking for Tuesday
			// gives 0 and prints No, asking for Friday gives a nonzero value and prints Yes.
			return ValueTranslator.TranslateYesNo(DataAsInternalAdjustment.WhenNotNull(x => (x.Weekdays & weekday) > 0));
		}

		private static string FormatLimitValue(decimal limitValue, Devices.MtRpc.Weighing.WeightUnit unit)
		{
			// The number of decimals comes from the correction precision for this value; a null
			// formatted result is printed as an empty string.
			string value = WeightHelper.GetFormattedWeight(limitValue, BaseAdjustment.GetAdjustmentCorrectionPrecision(limitValue));
			return StringHelper.Format("±{0} {1}", value ?? string.Empty, WeightUnitStringMapper.GetStringValue(unit));
		}

		private int GetScheduleTimesCount()
		{
			// Counts how many of the three optional start times are set, so the result runs from 0
			// to 3; for example, StartTime1 and StartTime3 set gives 2, which ScheduleTimesInfo
			// reports with the multiple-times text and the count 2.
			return DataAsInternalAdjustment.WhenNotNull(x => new[] { x.StartTime1, x.StartTime2, x.StartTime3 }.Count(v => v.HasValue));
		}
	}
}
