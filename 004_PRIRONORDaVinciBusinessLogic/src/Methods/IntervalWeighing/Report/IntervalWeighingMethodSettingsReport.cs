/*
 * Turns an interval weighing method's settings into a printable report section. GetReportBody
 * pulls already formatted strings from IntervalWeighingMethodSettingsReportDataAdapter and places
 * them under a header line. The adapter holds the method and formats each value with the invariant
 * culture at the moment its property is read. The report therefore shows the values current when
 * GetReportBody runs.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.IntervalWeighing.Report
{
	public static class IntervalWeighingMethodSettingsReport
	{
		public static IReportPart GetReportBody(IntervalWeighingMethodSettingsReportDataAdapter adapter)
		{
			// Throws on a null adapter before any property is read; the lines then follow in the
			// order header, interval, count, duration.
			ParameterHelper.ThrowIfNull(adapter, "adapter");


			return new BusinessLogic.Printing.ReportEngine.Report
			{
				ReportParts = new IReportPart[]
				{
					new ReportLine(Outline.Header2, "{StripPrintoutMethodSettingsIntervalWeighingHeader}"),
					new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsApproximateIntervalBetweenWeights}", adapter.ApproximateIntervalBetweenWeights),
					new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsNumberOfMeasurements}", adapter.NumberOfMeasurements),
					new ReportLine(Outline.Body2, "{StripPrintoutMethodSettingsEffectiveDuration}", adapter.EffectiveDuration)
				}
			};
		}
	}

	public class IntervalWeighingMethodSettingsReportDataAdapter
	{
		private readonly IIntervalWeighingMethod _method;

		public IntervalWeighingMethodSettingsReportDataAdapter(IIntervalWeighingMethod method)
		{
			_method = method;
		}

		public string ApproximateIntervalBetweenWeights
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0} {1}", _method.ApproximateIntervalBetweenWeights, LocalizationHelper.Translate("{StripPrintoutMethodSettingsApproximateIntervalBetweenWeightsUnit}")); }
		}

		public string NumberOfMeasurements
		{
			get { return _method.NumberOfMeasurements.ToString(CultureInfo.InvariantCulture); }
		}

		public string EffectiveDuration
		{
			get
			{
				// The method's value is taken as seconds, so 90 becomes a TimeSpan of one minute
				// thirty seconds before ToDurationString formats it.
				var timespan = TimeSpan.FromSeconds(_method.EffectiveDuration);
				var timeString = timespan.ToDurationString(true);
				return timeString;
			}
		}
	}
}
