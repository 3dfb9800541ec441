namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines a validator for method configurations that use weight units;
    /// </summary>
    /// <typeparam name="TConfiguration">This type parameter defines the type of the configuration, that should be validated;</typeparam>
    public interface IMethodConfigurationWithUnitsValidator<TConfiguration>
    {
        /// <summary>
        /// Checks a configuration;
        /// </summary>
        /// <param name="configuration">Configuration, that should be checked;</param>
        /// <param name="allowedWeightUnits"> Weight units, that may be used in configuration;</param>
        void Validate(TConfiguration configuration, System.Collections.Generic.IEnumerable<Devices.MtRpc.Weighing.WeightUnit> allowedWeightUnits);
    }
}
