/*
 * Prepares the database files before the main DaVinciDatabase opens them. Initialize runs four
 * steps in order: a downgrade check that can raise reset flags, the resets those flags request,
 * the service-repair restore actions, and finally database check and migration. The order matters
 * because EnsureResetOnDowngrade sets IsApplicationResetRequested, and CheckReset consumes that
 * flag during the same call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.DaVinci.Base.FileSystem;

namespace PRIRONOR.DaVinci.MainApplication.Startup
{
	internal class DatabaseInitializer
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DatabaseInitializer));
		private readonly BusinessLogic.Communication.FileService.IFileService _fileService;
		private readonly IFileSystem _fileSystem;

		public DatabaseInitializer(BusinessLogic.Communication.FileService.IFileService fileService, IFileSystem fileSystem)
		{
			_fileService = fileService;
			_fileSystem = fileSystem;
		}

		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		public void Initialize(ITransactionService transactionService)
		{
			EnsureResetOnDowngrade();
			CheckReset();
			new ServiceRepairBackupAndRestore(_fileService, _fileSystem).ExecuteServiceRepairRestoreActionsOnStartup();
			
			DaVinciDatabase.CheckAndMigrateDatabase(transactionService, _fileSystem.Catalog.DaVinciDatabaseFilePath, _fileSystem.Catalog.HistoryDatabaseFilePath, _fileSystem.Catalog.TypeDatabaseFilePath, _fileSystem);
		}

		/// <summary>
		/// For the last installation and at the first start of the new version we want to reset the database,
		/// if the new version is detected as downgrade version
		/// </summary>
		private static void EnsureResetOnDowngrade()
		{
			// Acts only during an automatic or manual installation, and only on the first run of
			// that installation or rollback.
			if (!FirmwareUpdateFlagsCommon.IsAutomaticInstallation && !FirmwareUpdateFlagsCommon.IsManualInstallation)
			{
				return;
			}

			if (!FirmwareUpdateFlagsCommon.IsFirstRunDuringInstallationOrRollback)
			{
				return;
			}

			var productSoftwareFinder = new ProductSoftwareFinder();
			ProductSoftwarePackage currentPackage = productSoftwareFinder.FindCurrentPackage();
			if (currentPackage == null)
			{
				return;
			}
			ProductSoftwarePackage newPackage = productSoftwareFinder.FindNewPackage();
			if (newPackage == null)
			{
				return;
			}

			// new Version throws on a malformed version string, and the exception propagates out
			// of Initialize.
			var currentAppVersion = new Version(currentPackage.Info.Version);
			var newVersion = new Version(newPackage.Info.Version);
			int compareResult = VersionComparer.Compare(newVersion, currentAppVersion);
			// Only a result of -1 counts as a downgrade. For example, current 2.1 and new 2.0
			// request both an application reset and partition formatting; an equal or higher
			// version leaves the flags unchanged.
			if (compareResult == -1)
			{
				DatabaseFlags.IsApplicationResetRequested = true;
				FirmwareUpdateFlags.IsFormatApplicationStoragePartitionsRequested = true;
			}
		}

		private void CheckReset()
		{
			// Each flag is cleared only after its directory has been emptied. If emptying throws,
			// the flag stays set for the next start.
			if (DatabaseFlags.IsApplicationResetRequested)
			{
				DirectoryHelper.CreateEmptyDirectory(_fileSystem.Catalog.CurrentPersistenceDirectory);
				DatabaseFlags.IsApplicationResetRequested = false;
			}

			if (DatabaseFlags.IsTypeDataResetRequested)
			{
				DirectoryHelper.CreateEmptyDirectory(_fileSystem.Catalog.TypeDataDirectory);
				DatabaseFlags.IsTypeDataResetRequested = false;
			}

			if (DatabaseFlags.IsLogResetRequested)
			{
				const int maxRetries = 10;
				// If the log directory still fails after all retries, the failure is logged at
				// debug level and the flag is cleared anyway.
				var ioException = PerformIoOperationWithRetries(maxRetries, () => DirectoryHelper.CreateEmptyDirectory(_fileSystem.Catalog.LogDirectory));
				if (ioException != null)
				{
					Log.DebugFormat(CultureInfo.InvariantCulture, "CheckReset(): Could not empty directory '{0}'. {1}", _fileSystem.Catalog.LogDirectory, ioException.Message);
				}
				DatabaseFlags.IsLogResetRequested = false;
			}
		}
		
		/// <summary>
		/// Returns null on success, or the last IOException. The counter increments before each
		/// attempt, so maxRetries 10 allows 11 attempts with 10 sleeps of 100 ms between them.
		/// Exceptions other than IOException propagate at once.
		/// </summary>
		private static IOException PerformIoOperationWithRetries(int maxRetries, Action action)
		{
			int retryCount = 0;
			while (true)
			{
				try
				{
					++retryCount;
					action.Invoke();
					return null;
				}
				catch (IOException ex)
				{
					if (retryCount > maxRetries)
					{
						return ex;
					}
					Thread.Sleep(100);
				}
			}
		}
	}
}
