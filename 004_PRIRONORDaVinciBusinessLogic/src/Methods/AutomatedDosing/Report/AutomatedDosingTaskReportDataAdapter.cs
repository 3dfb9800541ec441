/*
 * Builds the printed report data for an automated dosing task on top of the shared
 * weighing-statistics adapter. GetTaskSpecificBody puts the base class's statistics block under a
 * header and adds an average dosing time line. The base class reads
 * IsStatisticalEvaluationEnabled, which here comes from the task statistics configuration. Result
 * items are exposed only when they hold a result, each wrapped in an item adapter that shares this
 * adapter's localization, and the liquid tolerance profile name is read from the method.
 */
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Printing.Task;
using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
  /// <summary>
  /// Automated dosing task report adapter
  /// </summary>
  public class AutomatedDosingTaskReportDataAdapter : WeighingTaskWithStatisticsReportDataAdapter
  {
    #region Fields

    /// <summary>
    /// Passed to every item adapter created in WeighingResultItemReportDataAdapters.
    /// </summary>
    private readonly ILocalization _localization;
    /// <summary>
    /// Kept here as well because the base class field is private; may be null, which
    /// GetAverageDosingTime handles.
    /// </summary>
    private readonly IStatisticsData _statisticsData;
    /// <summary>
    /// Typed as TaskStatisticsConfiguration so IsStatisticalEvaluationEnabled can read
    /// IsTaskStatisticEnabled.
    /// </summary>
    private readonly TaskStatisticsConfiguration _statisticsConfiguration;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="AutomatedDosingTaskReportDataAdapter"/> class.
    /// </summary>
    /// <param name="task">The task.</param>
    /// <param name="statisticsData">The statistics data.</param>
    /// <param name="statisticsConfiguration">The statistics configuration.</param>
    /// <param name="localization">The localization.</param>
    public AutomatedDosingTaskReportDataAdapter(
      IAutomatedDosingTask task, IStatisticsData statisticsData,
      TaskStatisticsConfiguration statisticsConfiguration, ILocalization localization)
      : base(ParameterHelper.ThrowIfNull(task, "task"),
      statisticsData, statisticsConfiguration)
    {
      _localization = ParameterHelper.ThrowIfNull(localization, "localization");
      _statisticsConfiguration = ParameterHelper.ThrowIfNull(statisticsConfiguration, "statisticsConfiguration");

      // Not null-checked: a missing statistics object is allowed and leads to an empty statistics
      // block and an undefined dosing time.
      _statisticsData = statisticsData;
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Gets the task specific body.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <returns></returns>
    public override IReportPart GetTaskSpecificBody(IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
    {
      // The outer report is active only if statistics are enabled and at least one part is
      // selected. For example, with statistics enabled and only AverageDosingTime selected, the
      // base check is false but the dosing check is true, so the header and the dosing time line
      // print while the base block is built inactive.
      bool reportActive = IsStatisticalEvaluationEnabled &&
        (IsAnyStatisticalEvaluationActive(configuration) ||
          IsAnyStatisticalEvaluationForDosingActive(configuration));

      return new global::PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(reportActive)
      {
        ReportParts = new[]
        {
          new global::PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report
          {
            ReportParts = new[]
            {
              new ReportLine(Outline.Body1,
                "{StripPrintoutTaskStatisticalEvaluationHeader}"),
              GetWeighingTaskWithStatisticsBody(configuration),
              new global::PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine.Report(configuration.IsPartActive(MethodProtocolPartTask.AverageDosingTime) &&
                         IsStatisticalEvaluationEnabled)
              {
                // GetAverageDosingTime is evaluated while the tree is built, even when this
                // sub-report ends up inactive.
                ReportParts = new[]
                {
                  new ReportLine(Outline.Body3, "{StripPrintoutTaskStatisticalEvaluationAverageDosingTime}",
                    GetAverageDosingTime(_statisticsData))
                }
              }
            }
          }
        }
      };
    }

    /// <summary>
    /// Gets a value indicating whether this
    /// <see cref="AutomatedDosingTaskReportDataAdapter"/> is statistics enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if statistics enabled; otherwise, <c>false</c>.
    /// </value>
    protected override bool IsStatisticalEvaluationEnabled
    {
      get { return _statisticsConfiguration.IsTaskStatisticEnabled; }
    }

    /// <summary>
    /// Kept apart from the base check, whose eight parts do not include AverageDosingTime.
    /// </summary>
    private static bool IsAnyStatisticalEvaluationForDosingActive(
      IProtocolSectionConfiguration<MethodProtocolSection, MethodProtocolPartTask> configuration)
    {
      bool result = configuration.IsPartActive(MethodProtocolPartTask.AverageDosingTime);

      return result;
    }

    /// <summary>
    /// Gets the weighing result item report data adapters.
    /// </summary>
    /// <value>
    /// The weighing result item report data adapters.
    /// </value>
    public override System.Collections.Generic.IEnumerable<WeighingResultItemReportDataAdapter>
      WeighingResultItemReportDataAdapters
    {
      get
      {
        // The Cast throws InvalidCastException if any task item is not an IAutomatedDosingItem,
        // and items without a result are skipped. The query is deferred, so it runs again and sees
        // the task's current items each time it is enumerated.
        var dataAdapters =
          Task.Items.Cast<IAutomatedDosingItem>().Where(item => ((IWeighingResultItem)item).HasResult).Select(
            item => new AutomatedDosingItemReportDataAdapter(item, _localization)).Cast<WeighingResultItemReportDataAdapter>();
        
        return dataAdapters;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the name of the liquid tolerance profile.
    /// </summary>
    /// <value>
    /// The name of the liquid tolerance profile.
    /// </value>
    public string LiquidToleranceProfileName
    {
      get
      {
        // Casting through object compiles for any Method type but throws at run time if Method
        // does not implement the provider interface; a missing profile prints as ValueNotDefined.
        var profile = ((IDosingToleranceProfileConfigurationProvider)(object)Method).LiquidDosingToleranceProfileConfiguration.ToleranceProfile;

        return profile == null ? ValueNotDefined : LocalizationHelper.Translate(profile.Name);
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns ValueNotDefined when there is no statistics object, otherwise the average dosing
    /// time formatted with a translated seconds unit.
    /// </summary>
    private static string GetAverageDosingTime(IStatisticsData statisticsData)
    {
      if (statisticsData == null)
      {
        return ValueNotDefined;
      }

      string result = statisticsData.AverageDosingTime.Format(ValueNotDefined,
        LocalizationHelper.Translate("{StripPrintoutTaskItemUnitSecond}"));

      return result;
    }

    #endregion
  }
}
