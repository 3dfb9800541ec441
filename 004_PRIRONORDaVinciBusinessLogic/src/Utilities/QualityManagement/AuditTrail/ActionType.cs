namespace PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail
{
    /// <summary>
    /// Kind of action an audit trail entry records; stored as int with the entry. A stored value
    /// that is no member reads back as Unknown. Changed is the name the user audit trail reads for
    /// the Updated entries that DatabaseObject writes.
    /// </summary>
    public enum ActionType
    {
        Unknown = 0,
        Action,
        Add,
        Added,
        ApplicationInstrumentSettingsChange,
        BalancePropertyChanged,
        Change,
        ChangeSettings,
        ChangeSystemSettings,
        ConfigurationExport,
        Configure,
        ConfigureSettings,
        Create,
        Created,
        Delete,
        DeleteMark,
        Deleted,
        DosingHeadConfiguration,
        Edited,
        Execute,
        Export,
        Import,
        Information,
        Insert,
        Modification,
        Modified,
        Modify,
        None,
        Other,
        Parameter,
        ProcessExecution,
        SecurityBlock,
        StartModify,
        StartNewAdd,
        Update,
        Updated,
        Changed = Updated
    }
}
