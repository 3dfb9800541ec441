using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Represents a configurator for the SMARTRAC configuration;
    /// </summary>
    public interface ISmartTracConfigurator
    {
        /// <summary>
        /// Sets a flag value indicating whether SMARTRAC usage is enabled;
        /// </summary>
        /// <param name="isEnabled">
        /// <c>True</c> if SMARTRAC usage is enabled;
        /// <c>False</c> if SMARTRAC usage is disabled; 
        /// </param>
        void SetIsSmartTracEnabled(bool isEnabled);
    }
}
