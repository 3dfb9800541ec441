namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a validator for method configurations;
    /// </summary>
    /// <typeparam name="TConfiguration">This type parameter defines the type of the configuration object, that should be validated;</typeparam>
    public interface IMethodConfigurationValidator<TConfiguration>
    {
        /// <summary>
        /// Checks a configuration;
        /// </summary>
        /// <param name="configuration">Configuration, that should be checked;</param>
        void Validate(TConfiguration configuration);
    }
}
