namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Configuration of providing antistatic settings.
    /// </summary> 
    public interface IAntistaticConfigurationProvider : IAntistaticConfigurationDefaultsProvider
    {
        /// <summary>
        /// Current antistatic settings of the method; defaults come from the base interface.
        /// </summary>
        AntistaticConfiguration AntistaticConfiguration { get; set; }
    }
}
