namespace PRIRONOR.Newton.Updater
{
    /// <summary>
    /// The steps of an update or rollback; Idle is the state before the first step.
    /// </summary>
    internal enum UpdateState
    {
        Idle,
        ValidatingPackage,
        UpdatingTerminalOperatingSystem,
        UpdatingTerminalBootloader,
        UpdatingTerminalBootloaderConfiguration,
        RebootingDevice,
        RestoringSystem,
        UninstallingOptionalComponents,
        InstallingOptionalComponents,
        RemovingApplication,
        ExtractingApplication,
        BackupApplication,
        RemovingDeviceSoftwareFiles,
        ExtractingDeviceSoftwareFiles,
        UpdatingLogo,
        CreatingPersistencyRollback,
        LoadingNewPersistency,
        LoadingPersistencyRollbackVersion,
        LoadingPackageRollbackVersion,
        Finishing,
        CleaningUp
    }
}
