/*
 * Checks storage usage once as soon as Activate is called and then every four hours. Each timer
 * tick queues the check on the worker resolved under the name "BusinessWorker". The check reads
 * usage for the internal SD card and the flash disk, logs both, and sorts only the SD card's used
 * percentage into Normal, High or Critical. It then raises UsageNotify with that state and
 * percentage. Disposing the observer stops the timer.
 */
using System;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
  /// <summary>
  /// Class informing subscribers about disk space shortage.
  /// </summary>
  public class SystemStorageObserver : IDisposable
  {
    /// <summary>
    /// Time between checks after the first one; Activate turns it into a TimeSpan with
    /// TimeSpan.FromHours.
    /// </summary>
    private const int TimerIntervalInHours = 4;
    /// <summary>
    /// Lower bounds are inclusive, so 79% gives Normal, 80% and 89% give High, and 90% or more
    /// gives Critical.
    /// </summary>
    private const int HighUsageThreshold = 80;
    private const int CriticalUsageThreshold = 90;
    private static readonly ILog Log = LogManager.GetLogger(typeof (SystemStorageObserver));
    private Timer _timer;
    private bool _disposed;

    #region Properties

    /// <summary>
    /// Resolved from the service locator on every access, so each check uses whatever IFileSystem
    /// is registered at that moment.
    /// </summary>
    private static IFileSystem FileSystem
    {
      get { return ServiceLocator.Default.GetInstance<IFileSystem>(); }
    }

    private static string InternalSdCardRootDirectory
    {
      get { return FileSystem.Catalog.InternalSdCardRoot; }
    }

    private static string InternalFlashDiskRootDirectory
    {
      get { return FileSystem.Catalog.FlashDiskRoot; }
    }

    #endregion

    private static SystemStorageInfo GetStorageUsage()
    {
      return new SystemStorageInfo(
        new StorageLocation(InternalSdCardRootDirectory).Info,
        new StorageLocation(InternalFlashDiskRootDirectory).Info);
    }

    #region Public API

    /// <summary>
    /// This function activates the observer and starts its notification-generating task
    /// </summary>
    public void Activate()
    {
      // Initially check storage usage on startup, then every 4 hours.
      _timer = new Timer(OnTimerTickEvent, null, TimeSpan.FromSeconds(0), TimeSpan.FromHours(TimerIntervalInHours));
    }

    public event EventHandler<StorageUsageEventArgs> UsageNotify;

    #endregion

    /// <summary>
    /// Timer callback. It does not measure storage itself; it hands CheckStorageUsage to the worker
    /// to run.
    /// </summary>
    private void OnTimerTickEvent(object state)
    {
      ServiceLocator.Default.GetInstance<IWorker>("BusinessWorker").DoTask(CheckStorageUsage);
    }

    private void CheckStorageUsage()
    {
      OnUsageNotify(GetStorageUsageEventArgs());
    }

    private static StorageUsageEventArgs GetStorageUsageEventArgs()
    {
      var sysStorageInfo = GetStorageUsage();
      var sdCardInfo = sysStorageInfo.SdCard;
      var usageInPercent = sdCardInfo.UsedSpaceInPercent;

      StorageUsageState storeState;
      // Only the SD card's percentage decides the state; the flash disk's usage has no effect on
      // it.
      if (usageInPercent < HighUsageThreshold)
      {
        storeState = StorageUsageState.Normal;
      }
      else if (usageInPercent < CriticalUsageThreshold)
      {
        storeState = StorageUsageState.High;
      }
      else
      {
        storeState = StorageUsageState.Critical;
      }

      var msg = (
        "SD-Card storage usage: {0}% ({1}) " +
        "Used={2}, Total={3}").FormatInvariant(
          usageInPercent,
          storeState,
          StorageInfo.CapacityToString(sdCardInfo.UsedSpaceInBytes),
          StorageInfo.CapacityToString(sdCardInfo.CapacityInBytes));
      Log.Info(msg);

      //and for flash disk
      var flashDiskInfo = sysStorageInfo.FlashDisk;
      // Flash disk figures are only logged and are not included in the event arguments.
      msg = (
        "FlashDisk storage usage: {0}% " +
        "Used={1}, Total={2}").FormatInvariant(
          flashDiskInfo.UsedSpaceInPercent,
          StorageInfo.CapacityToString(flashDiskInfo.UsedSpaceInBytes),
          StorageInfo.CapacityToString(flashDiskInfo.CapacityInBytes));
      Log.Info(msg);

      return new StorageUsageEventArgs(storeState, usageInPercent);
    }


    private void OnUsageNotify(StorageUsageEventArgs args)
    {
      // Copies the delegate to a local first, so a handler removed between the null check and the
      // call cannot cause a NullReferenceException.
      EventHandler<StorageUsageEventArgs> tmp = UsageNotify;

      if (tmp != null)
      {
        tmp(this, args);
      }
    }

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // The _disposed flag makes repeated calls do nothing. _timer is still null if Activate was
      // never called.
      if (disposing && !_disposed)
      {
        _disposed = true;
        if (_timer != null)
        {
          _timer.Dispose();
        }
      }
    }

    #endregion
  }
}
