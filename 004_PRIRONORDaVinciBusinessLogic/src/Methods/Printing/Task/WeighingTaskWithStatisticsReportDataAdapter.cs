/*
 * Abstract base for task report adapters that print a block of statistics about weighed items.
 * GetWeighingTaskWithStatisticsBody formats every value from IStatisticsData up front, then builds
 * a nested Report tree with one sub-report per protocol part, each switched on by the section
 * configuration. The whole block is also gated by IsStatisticalEvaluationEnabled, which each
 * subclass supplies. Subclasses call the body builder from their own task-specific body and may
 * override FormatStatisticsWeightValue to change how the six weight values print.
 */
using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task
{
  /// <summary>
  /// Provides task statistics report data adapter.
  /// </summary>
  public abstract class WeighingTaskWithStatisticsReportDataAdapter : WeighingTaskReportDataAdapter
  {
    /// <summary>
    /// May be null; the body builder then returns EmptyReport.
    /// </summary>
    private readonly IStatisticsData _statisticsData;
    /// <summary>
    /// Required; only IsSumAvailable is read from it here.
    /// </summary>
    private readonly IStatisticsConfiguration _statisticsConfiguration;

    /// <summary>
    /// Initializes a new instance of the <see cref="WeighingTaskWithStatisticsReportDataAdapter"/> class.
    /// </summary>
    /// <param name="task">The task.</param>
    /// <param name="statisticsData">The statistics data.</param>
    /// <param name="statisticsConfiguration">The statistics configuration.</param>
    protected WeighingTaskWithStatisticsReportDataAdapter(
      IWeighingTaskWithResults task,
      IStatisticsData statisticsData,
      IStatisticsConfiguration statisticsConfiguration)
      : base(task)
    {
      _statisticsData = statisticsData;
      _statisticsConfiguration = ParameterHelper.ThrowIfNull(
        statisticsConfiguration,
        "statisticsConfiguration");
    }

    #region Protected methods

    /// <summary>
    /// Gets the weighing task with statistics body.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    protected IReportPart GetWeighingTaskWithStatisticsBody(
      IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
    {
      // Checked before any value is read, so a null statistics object never reaches the formatting
      // below; EmptyReport is returned rather than null.
      if (!IsStatisticalEvaluationEnabled || _statisticsData == null)
      {
        return EmptyReport;
      }

      // Count of items that went into the statistics, printed as a plain number.
      string numberOfItems = StringHelper.Format("{0}", _statisticsData.NumberOfItemsUsedForStatistics);
      // One abbreviation, possibly from a custom unit definition, is shared by sum, minimum,
      // maximum, range, average and standard deviation.
      string weightUnitAbbreviation = WeightUnitStringMapper.GetStringValue(
        _statisticsData.Unit, _statisticsData.CustomUnitDefinition);
      // Sum prints only when its part is selected and the configuration reports a sum as
      // available; the other parts depend on their selection alone.
      bool isSumAvailable = _statisticsConfiguration.IsSumAvailable;
      // Each weight value goes through the virtual formatter, so a subclass override changes all
      // six at once.
      string sum = FormatStatisticsWeightValue(
        _statisticsData.Sum, weightUnitAbbreviation);
      string minimum = FormatStatisticsWeightValue(
        _statisticsData.Minimum, weightUnitAbbreviation);
      string maximum = FormatStatisticsWeightValue(
        _statisticsData.Maximum, weightUnitAbbreviation);
      string range = FormatStatisticsWeightValue(
        _statisticsData.Range, weightUnitAbbreviation);
      string average = FormatStatisticsWeightValue(
        _statisticsData.Average, weightUnitAbbreviation);
      string standardDeviation = FormatStatisticsWeightValue(
        _statisticsData.StandardDeviation, weightUnitAbbreviation);
      // Relative standard deviation uses a translated percent unit instead of the weight unit and
      // bypasses the virtual formatter, so overrides do not affect it.
      string relativeStandardDeviation = _statisticsData.RelativeStandardDeviation.Format(
        ValueNotDefined, LocalizationHelper.Translate("{StripPrintoutTaskUnitPercent}"));
      // Both tolerance counts come from helpers that print ValueNotDefined when the matching
      // second-tolerance count has no value.
      string numberOfItemsBelowLowerTolerance = GetNumberOfItemsBelowLowerTolerance(_statisticsData);
      string numberOfItemsAboveUpperTolerance = GetNumberOfItemsAboveUpperTolerance(_statisticsData);

      // The block is active only when statistics are enabled and one of the eight parts in
      // IsAnyStatisticalEvaluationActive is selected. The two tolerance-count parts are not among
      // them, so with only those selected the whole block, their lines included, is built
      // inactive.
      var statisticalReport = new Report(IsAnyStatisticalEvaluationActive(configuration) &&
                                         IsStatisticalEvaluationEnabled)
      {
        ReportParts = new[]
        {
          new Report(configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsUsedForStatistics))
          {
            // Lines print in this fixed order: number of items, sum, average, minimum, maximum,
            // range, standard deviation, relative standard deviation, then the two tolerance
            // counts.
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationNumberOfItemsUsedForStatistics}", numberOfItems),
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.Sum) && isSumAvailable)
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationSum}", sum),
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.Average))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationAverage}", average),
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.Minimum))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationMinimum}", minimum)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.Maximum))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationMaximum}", maximum)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.Range))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationRange}", range)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.StandardDeviation))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationStandardDeviation}", standardDeviation)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.RelativeStandardDeviation))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationRelativeStandardDeviation}", relativeStandardDeviation)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsBelowLowerTolerance))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationNumberOfItemsBelowLowerTolerance}",
                numberOfItemsBelowLowerTolerance)
            }
          },
          new Report(configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsAboveUpperTolerance))
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body3,
                "{StripPrintoutTaskStatisticalEvaluationNumberOfItemsAboveUpperTolerance}",
                numberOfItemsAboveUpperTolerance)
            }
          }
        }
      };

      // All strings were formatted before the tree was built, so every value is computed whichever
      // parts end up active.
      return statisticalReport;
    }

    /// <summary>
    /// Determines whether [is any statistical evaluation active] [the specified configuration].
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <returns>
    ///   <c>true</c> if [is any statistical evaluation active] [the specified configuration]; otherwise, <c>false</c>.
    /// </returns>
    protected static bool IsAnyStatisticalEvaluationActive(
      IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
    {
      // Short-circuits on the first selected part; the two tolerance-count parts are left out of
      // this list.
      return configuration.IsPartActive(MethodProtocolPartTask.NumberOfItemsUsedForStatistics) ||
             configuration.IsPartActive(MethodProtocolPartTask.Sum) ||
             configuration.IsPartActive(MethodProtocolPartTask.Minimum) ||
             configuration.IsPartActive(MethodProtocolPartTask.Maximum) ||
             configuration.IsPartActive(MethodProtocolPartTask.Range) ||
             configuration.IsPartActive(MethodProtocolPartTask.Average) ||
             configuration.IsPartActive(MethodProtocolPartTask.StandardDeviation) ||
             configuration.IsPartActive(MethodProtocolPartTask.RelativeStandardDeviation);
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="WeighingTaskWithStatisticsReportDataAdapter"/> is statistics enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if statistics enabled; otherwise, <c>false</c>.
    /// </value>
    protected abstract bool IsStatisticalEvaluationEnabled { get; }

    #endregion

    #region Private methods

    /// <summary>
    /// Whether NumberOfItemsBelowSecondLowerTolerance has a value decides the outcome: no value
    /// gives ValueNotDefined, otherwise the summary count is printed as a plain number.
    /// </summary>
    private static string GetNumberOfItemsBelowLowerTolerance(IStatisticsData statisticsData)
    {
      if (!statisticsData.NumberOfItemsBelowSecondLowerTolerance.HasValue)
      {
        return ValueNotDefined;
      }
      string numberOfItemsBelowLowerToleranceSummary = StringHelper.Format("{0}", statisticsData.NumberOfItemsBelowLowerToleranceSummary);
      return numberOfItemsBelowLowerToleranceSummary;
    }

    /// <summary>
    /// Same pattern for the upper side: no NumberOfItemsAboveSecondUpperTolerance value gives
    /// ValueNotDefined, otherwise NumberOfItemsAboveUpperToleranceSummary is printed.
    /// </summary>
    private static string GetNumberOfItemsAboveUpperTolerance(IStatisticsData statisticsData)
    {
      if (!statisticsData.NumberOfItemsAboveSecondUpperTolerance.HasValue)
      {
        return ValueNotDefined;
      }
      string numberOfItemsAboveToleranceSummary = StringHelper.Format("{0}", statisticsData.NumberOfItemsAboveUpperToleranceSummary);
      return numberOfItemsAboveToleranceSummary;
    }

    #endregion

    /// <summary>
    /// Formats the statistics value.
    /// </summary>
    /// <param name="value">The statistics value.</param>
    /// <param name="unit">The unit.</param>
    /// <returns></returns>
    protected virtual string FormatStatisticsWeightValue(ValueWithPrecision value, string unit)
    {
      // ValueNotDefined and the unit abbreviation are handed to the value's own Format; derived
      // adapters can override this method to change how weights are formatted.
      string result = value.Format(ValueNotDefined, unit);

      return result;
    }
  }
}
