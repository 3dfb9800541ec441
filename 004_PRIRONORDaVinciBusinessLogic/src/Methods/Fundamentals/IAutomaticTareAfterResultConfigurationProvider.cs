namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Configuration of providing taring after final result settings.
    /// </summary> 
    public interface IAutomaticTareAfterResultConfigurationProvider : IAutomaticTareAfterResultConfigurationDefaultsProvider
    {
        /// <summary>
        /// When false, the automatic tare setting is not meant to be changed.
        /// </summary>
        bool IsAutomaticTareAfterResultConfigurable { get; }

        AutomaticTareAfterResultConfiguration AutomaticTareAfterResultConfiguration { get; set; }
    }
}
