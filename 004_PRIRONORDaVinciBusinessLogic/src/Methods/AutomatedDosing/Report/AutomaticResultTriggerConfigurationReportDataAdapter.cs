using System;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing.Report
{
  /// <summary>
  /// Adapter for automatic result trigger settings for enhanced protocol report.
  /// </summary>
  public class AutomaticResultTriggerConfigurationReportDataAdapter : ReportDataAdapter
  {
    #region Fields

    /// <summary>
    /// Not null-checked; a null provider fails only when AutomaticResult is read.
    /// </summary>
    private readonly IAutomaticResultTriggerConfigurationProvider _configuration;

    #endregion

    #region Constructor
    
    /// <summary>
    /// Initializes a new instance of the <see cref="AutomaticResultTriggerConfigurationReportDataAdapter"/> class.
    /// </summary>
    /// <param name="configuration">Target configuration for adapter.</param>
    public AutomaticResultTriggerConfigurationReportDataAdapter(IAutomaticResultTriggerConfigurationProvider configuration)
    {
      _configuration = configuration;
    }

    #endregion
    #region Properties

    /// <summary>
    /// Gets the status of automatic result trigger.
    /// </summary>
    public string AutomaticResult
    {
      get
      {
        // Any of the three trigger modes prints as simply "active"; the report does not say which
        // mode is used.
        switch (_configuration.AutomaticResultTriggerConfiguration.AutomaticResultTrigger)
        {
          case AutomaticResultTrigger.None:
            return LocalizationHelper.Translate("{StripPrintoutTaskAutomaticResultInactive}");
          case AutomaticResultTrigger.WithoutSampleTareExceedThreshold:
          case AutomaticResultTrigger.WithoutSampleTareBelowThreshold:
          case AutomaticResultTrigger.WithSampleTare:
            return LocalizationHelper.Translate("{StripPrintoutTaskAutomaticResultActive}");
          // A trigger value added to the enum without a case here makes report generation throw,
          // which keeps a new mode from printing as active or inactive by mistake.
          default:
            throw new InvalidOperationException("Unknown automatic result trigger: " +
                                                        _configuration.AutomaticResultTriggerConfiguration.AutomaticResultTrigger);
        }
      }
    }
    #endregion
  }
}
