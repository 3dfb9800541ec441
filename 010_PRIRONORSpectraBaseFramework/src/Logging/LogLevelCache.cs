using System;
using log4net;
using log4net.Core;
using log4net.Repository;

namespace PRIRONOR.Spectra.BaseFramework.Logging
{
    /// <summary>
    /// Remembers whether a logger is enabled for one level, so hot paths can test a field instead
    /// of asking log4net each time. The value is read again whenever the logger's repository is
    /// reconfigured.
    /// </summary>
    public class LogLevelCache
    {
        private readonly ILogger _logger;
        private readonly Level _level;
        private volatile bool _isActive;

        public LogLevelCache(ILog log, Level level)
        {
            if (log == null) { throw new ArgumentNullException("log"); }
            if (level == null) { throw new ArgumentNullException("level"); }

            _logger = log.Logger;
            _level = level;
            ILoggerRepository repository = _logger.Repository;
            if (repository != null)
            {
                repository.ConfigurationChanged += (sender, e) => Refresh();
                repository.ConfigurationReset += (sender, e) => Refresh();
            }
            Refresh();
        }

        /// <summary>
        /// Whether the logger currently logs messages of the cached level.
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
