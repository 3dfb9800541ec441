namespace PRIRONOR.Spectra.BaseFramework
{
  using System;
  using log4net.Core;

  /// <summary>
  /// Remembers whether a logger is enabled for a level, so hot paths can skip building log messages;
  /// the answer is looked up again after the logging configuration changes.
  /// </summary>
  public sealed class LogLevelCache
  {
    private readonly ILogger _logger;
    private readonly Level _level;
    private volatile bool _isActive;

    public LogLevelCache(ILoggerWrapper logger, Level level)
    {
      _logger = ParameterHelper.ThrowIfNull(logger, "logger").Logger;
      _level = ParameterHelper.ThrowIfNull(level, "level");
      _logger.Repository.ConfigurationChanged += (sender, e) => Refresh();
      Refresh();
    }

    /// <summary>
    /// Gets a value indicating whether the logger logs at the level.
    /// </summary>
    public bool IsActive
    {
      get { return _isActive; }
    }

    private void Refresh()
    {
      _isActive = _logger.IsEnabledFor(_level);
    }
  }
}
