namespace PRIRONOR.DaVinci.BusinessLogic.UserManagement
{
    /// <summary>
    /// Every business function/operation which is suspected to gain permissions will be implemented here. The permissions needed for a certain operation are configured in the user management groups.
    /// </summary>
    public enum Operation
    {
        /// <summary>
        /// Member order defines the numbers; append new operations at the end if the values are
        /// persisted.
        /// </summary>
        ExecuteRoutineTests,
        ConfigureRoutineTests,
        ExecuteExternalAdjustments,
        ViewAuditTrail,
        ConfigureUserManagement,
        ConfigureMethods,
        BlockUnblockBalance,
        ConfigureSystem,
        ExecuteService,
        CancelTask,
        ExcludeOverwriteResult,
        ConfigureDosingHead,
        ResetBatchStatistics,
        ResetBalance,
        BalanceToleranceProfileConfiguration,
        CanConfigureToleranceProfile,
        ConfigureAdjustment,
        CreateBackup,
        EditToleranceProfile,
        ListTask,
        UnblockAssistant,
        Weighing,
        AddEditTestWeights,
        AddUsedTestWeight,
        ChangeSettings,
        ConfigureZeroFunction,
        ConnectPeripheral,
        CustomizeToleranceProfile,
        ExecuteManualAdjustment,
        ExportLogs,
        FormatRfidTag,
        G02_ReferenceEditor,
        GuiLogin,
        HardwareSettings,
        L1_ChangeSystemSettings,
        LabXAdministratorModifyBalance,
        LockedMethodChangeDefinition,
        ManageDevices,
        ModifyUserSettings,
        Operate,
        QualityManagement,
        RestoreBackup,
        StartAdjustment,
        TestingSimple,
        UserManagementModifyUserRoleAssignments,
        Writer,
        // the rights that the first screens ask for under other names: the group page grants
        // them as the operations above (in this order Mono names each of those by its own name, as
        // the group printout's texts need)
        BlockingRelease = BlockUnblockBalance,
        SystemSettings_SystemSettings = ConfigureSystem,
        SystemSettings = ConfigureSystem,
        ReadHistory = ViewAuditTrail,
        EditHeads = ConfigureDosingHead,
        SystemsettingsModifyUsermanagement = ConfigureUserManagement,
        EditMethods = ConfigureMethods,
        ModifySystemSettings = ConfigureSystem,
        ModifyUserManagement = ConfigureUserManagement,
        MethodEdit = ConfigureMethods,
        ChangeRoutineTestConfiguration = ConfigureRoutineTests,
    }
}
