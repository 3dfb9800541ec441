namespace PRIRONOR.DaVinci.BusinessLogic.Reset
{
    using System;
    using System.Globalization;

    using log4net;

    using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.BaseFramework;

    using ServiceLocator = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator;

    /// <summary>
    /// Handles the reset of the application or device.
    /// </summary>
    public class ResetService : IResetService, IDisposable
    {
        #region Static Fields

        /// <summary>
        /// Describes the event log (see log4net).
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ResetService));

        #endregion

        #region Fields

        /// <summary>
        /// A delegate to the method that executes the reboot.
        /// </summary>
        private readonly Action _rebootAction;

        /// <summary>
        /// Whether this instance has been disposed.
        /// </summary>
        private bool _disposed;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResetService"/> class.
        /// </summary>
        /// <param name="rebootAction">A delegate to a method that executes the reboot.</param>
        public ResetService(Action rebootAction)
        {
            // A null delegate is rejected here, so Reboot never invokes null.
            ParameterHelper.ThrowIfNull(rebootAction, "rebootAction");

            this._rebootAction = rebootAction;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Performs an application reset.<br/>
        /// <b>REQUIRES SERVICE AUTHORIZATION BY THE CALLER!</b>
        /// </summary>
        /// <param name="formatOptions">
        /// The storage formatting options.
        /// </param>
        public void PerformApplicationReset(ApplicationStorageFormatOptions formatOptions)
        {
            this.PerformApplicationReset("{ApplicationResetAuditTrailAction}", formatOptions, false);
        }

        /// <summary>
        /// Performs a factory reset (format all partitions, reset everything even if not exposed in GUI).<br/>
        /// <b>REQUIRES SERVICE AUTHORIZATION BY THE CALLER!</b>
        /// </summary>
        /// <remarks>
        /// The communication module, which belongs to the factory firmware, does not suffer from the reset and its settings are kept (such as serial number).
        /// </remarks>
        public void PerformFactoryReset()
        {
            // Clean history database
            ServiceLocator.Default.GetInstance<DaVinciDatabase>().SettingDal.PurgeHistoryExceptServiceAndSoftwareHistory();

            // The history purge runs first, so this audit entry is written after it. The entry is
            // forced, so the factory reset is logged even when the audit trail is disabled.
            this.PerformApplicationReset("{FactoryResetAuditTrailAction}", ApplicationStorageFormatOptions.All, true);
        }

        /// <summary>
        /// Performs a resetting of the analyzer type data. 
        /// <b>REQUIRES SERVICE AUTHORIZATION BY THE CALLER!</b>
        /// </summary>
        public void PerformTypeDataReset()
        {
            // Unlike the factory reset, this entry is not forced.
            CreateAuditTrailEntry("{TypeDataResetAuditTrailAction}", false);

            // This flag is read at the next start, so it must be set before the reboot below.
            DatabaseFlags.IsTypeDataResetRequested = true;

            this.Reboot();
        }

        /// <summary>
        /// Reboots the device (not exposed in GUI but for internal use).
        /// </summary>
        public void Reboot()
        {
            this._rebootAction.Invoke();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// If set to <c>true</c> release both managed and unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
            }

            // No resources are held, so Dispose only marks the instance. Calling it again has no
            // effect.
            this._disposed = true;
        }

        /// <summary>
        /// Performs an application reset.<br/>
        /// <b>REQUIRES SERVICE AUTHORIZATION BY THE CALLER!</b>
        /// </summary>
        /// <param name="auditTrailAction">The audit trail action to log (see labx.xml for possible values).</param>
        /// <param name="formatOptions">
        /// The storage formatting options (reset all partitions for a factory reset).
        /// </param>
        /// <param name="forceAuditTrailEntry">
        /// If set to true the audit trail entry is added no matter if audit trail is enabled or not.
        /// </param>
        private void PerformApplicationReset(string auditTrailAction, ApplicationStorageFormatOptions formatOptions, bool forceAuditTrailEntry)
        {
            // None is rejected because it would reboot without setting any flag, leaving the
            // device unchanged.
            if (formatOptions == ApplicationStorageFormatOptions.None)
            {
                throw new ArgumentException("At least one option must be specified.", "formatOptions");
            }

            Log.WarnFormat(CultureInfo.InvariantCulture, "PerformApplicationReset with options {0}.", formatOptions);

            // The audit entry is written before any flag is set. If writing it throws, no flag is
            // set and no reboot happens.
            CreateAuditTrailEntry(auditTrailAction, forceAuditTrailEntry);

            // The options are bit flags and both bits may be set. For example, All sets both the
            // database flag and the partition format flag before the reboot.
            if ((formatOptions & ApplicationStorageFormatOptions.Application) > 0)
            {
                DatabaseFlags.IsApplicationResetRequested = true;
            }

            if ((formatOptions & ApplicationStorageFormatOptions.Partitions) > 0)
            {
                FirmwareUpdateFlags.IsFormatApplicationStoragePartitionsRequested = true;
            }

            // The reboot must come last, because the flags set above only take effect when the
            // next start reads them.
            this.Reboot();
        }

        /// <summary>
        /// Creates the audit trail entry.
        /// </summary>
        /// <param name="auditTrailAction">The audit trail action.</param>
        /// <param name="forceAuditTrailEntry">
        /// If set to true the audit trail entry is added no matter if audit trail is enabled or not.
        /// </param>
        private static void CreateAuditTrailEntry(string auditTrailAction, bool forceAuditTrailEntry)
        {
            // The entry carries no parameters. The action string alone identifies the reset.
            var entry = new AuditTrailEntry(auditTrailAction, ActionType.ApplicationInstrumentSettingsChange, new AuditTrailParameter[0]);

            IAuditTrailService service = ServiceLocator.Default.GetInstance<IAuditTrailService>();
            // Only the factory reset passes true here. The other resets use the normal path.
            if (forceAuditTrailEntry)
            {
                service.AddEntryIgnoreEnabledFlag(entry);
            }
            else
            {
                service.AddEntry(entry);
            }
        }

        #endregion
    }
}
