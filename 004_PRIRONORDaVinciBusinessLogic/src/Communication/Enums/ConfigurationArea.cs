namespace PRIRONOR.DaVinci.BusinessLogic.Communication.Enums
{
    /// <summary>
    /// Defines the various configurations that can be im-/exported.
    /// </summary>
    public enum ConfigurationArea
    {
        /// <summary>
        /// An import or export can cover any subset of these areas.
        /// </summary>
        BalanceSettings,
        UserManagementSettings,
        MethodSettings,
        TestSettings,
        TestWeights
    }
}
