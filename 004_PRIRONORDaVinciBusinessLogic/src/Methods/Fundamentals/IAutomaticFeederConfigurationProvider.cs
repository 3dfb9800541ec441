namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Configuration of providing automatic feeder settings.
    /// </summary> 
    public interface IAutomaticFeederConfigurationProvider : IAutomaticFeederConfigurationDefaultsProvider
    {
        /// <summary>
        /// Current automatic feeder settings of the method; defaults come from the base interface.
        /// </summary>
        AutomaticFeederConfiguration AutomaticFeederConfiguration { get; set; }
    }
}
