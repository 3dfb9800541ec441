namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines various kinds checks as required by the UI Job queue
    /// </summary>
    public interface IUiJobDisplayConditions
    {
        /// <summary>
        /// Determines whether the weigher is currently blocked
        /// </summary>
        /// <returns>True if the if the weigher is blocked, otherwise false</returns>
        bool IsBlocked();

        /// <summary>
        /// Determines whether the user is currently logged out
        /// </summary>
        /// <returns>True if the user is logged out, otherwise false</returns>
        bool IsLoggedOut();

        /// <summary>
        /// Determines whether the user is currently logged out and the weigher is not blocked
        /// </summary>
        /// <returns>True if the the weigher is not blocked and the user is logged out, otherwise false</returns>
        bool IsLoggedOutAndNotBlocked();

        /// <summary>
        /// Determines whether a routine test is currently being executed
        /// </summary>
        /// <returns>True if a routine test is currently being executed, otherwise false</returns>
        bool IsRoutineTestExecuting();

        /// <summary>
        /// Determines whether the routine test settings are shown
        /// </summary>
        /// <returns>True if the routine test settings are shown, otherwise false</returns>
        bool IsRoutineTestSettingsShown();

        /// <summary>
        /// Determines whether an adjustment is currently being executed
        /// </summary>
        /// <returns>True if an adjustment is currently being executed, otherwise false</returns>
        bool IsAdjustmentExecuting();

        /// <summary>
        /// Determines whether the adjustment settings are shown
        /// </summary>
        /// <returns>True if the adjustment settings are shown, otherwise false</returns>
        bool IsAdjustmentSettingsShown();

        /// <summary>
        /// Determines whether the leveling aid is shown
        /// </summary>
        /// <returns>True if the leveling aid is shown, otherwise false</returns>
        bool IsLevelingAidShown();

        /// <summary>
        /// Determines whether the method settings are shown
        /// </summary>
        /// <returns>True if the method settings are shown, otherwise false</returns>
        bool IsMethodSettingsShown();

        /// <summary>
        /// Determines whether the system settings are shown
        /// </summary>
        /// <returns>True if the system settings are shown, otherwise false</returns>
        bool IsSystemSettingsShown();

        /// <summary>
        /// Determines whether the user management settings are shown
        /// </summary>
        /// <returns>True if the user management settings are shown, otherwise false</returns>
        bool IsUserManagementShown();

        /// <summary>
        /// Determines whether a system message is currently shown
        /// </summary>
        /// <returns>True if a system message is currently shown, otherwise false</returns>
        bool IsAnySystemMessageShown();

        /// <summary>
        /// Determines whether a dialog is currently shown
        /// </summary>
        /// <returns>True if a dialog is currently shown, otherwise false</returns>
        bool IsDialogShown();

        /// <summary>
        /// Determines whether the import/export wizard is currently shown
        /// </summary>
        /// <returns>True if the import/export wizard is currently shown, otherwise false</returns>
        bool IsImportExportWizardShown();

        /// <summary>
        /// Determines whether the hardware is currently in an error state
        /// </summary>
        /// <returns>True, if the hardware is in an error state, otherwise false</returns>
        bool IsHardwareInErrorState();

        /// <summary>
        /// Determines whether the instrument is currently set to standy mode
        /// </summary>
        /// <returns>True if the instrument is currently set to standby mode, otherwise false</returns>
        bool IsInStandbyMode();

        /// <summary>
        /// Determines whether the busy indicator is currently shown
        /// </summary>
        /// <returns>True, if the busy indicator is currently shown, otherwise false.</returns>
        bool IsBusyIndicatorShown();

        /// <summary>
        /// Determines whether there is any active operation running: Method editing, Adjustment editing,
        /// Test editing, sample changer running, adjustment execution, auto test execution
        /// </summary>
        bool IsAnyOperationRunning();

        /// <summary>
        /// Determines whether there is an active editor shown
        /// </summary>
        bool IsAnyEditorShown();

        /// <summary>
        /// Determines wether the left flyin is shown and there is no other flyin higher priority opened
        /// </summary>
        bool IsLeftFlyInOpen();

        /// <summary>
        /// Determines wether the top flyin is shown
        /// </summary>
        bool IsTopFlyInOpen();
        
        /// <summary>
        /// Determines wether the right flyin in high detail is shown and there is no other flyin higher priority opened
        /// </summary>
        bool IsRightFlyInHighDetailOpen();
    }
}
