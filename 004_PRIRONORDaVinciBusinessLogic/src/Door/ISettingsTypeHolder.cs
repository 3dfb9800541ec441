using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    /// <summary>
    /// Delayed Initialization pattern
    /// First via SetSettingsType, then via the two Build methods.
    /// This ensures, that always all required parameters are given.
    /// If you <c>Add</c> a new required parameter, you need to cast the interface
    /// <see cref="ITransientAutomaticDoorSettingsBuilder"/> to the concrete type
    /// and call the newly added <c>With</c>-method of the concrete type.
    /// </summary>
    public interface ISettingsTypeHolder
    {
        /// <summary>
        /// With specifies the type of the settings that should be build.
        /// </summary>
        /// <param name="settingsType">Type of the settings.</param>
        /// <returns>the settings type holder</returns>
        /// <value>PRIRONOR.DaVinci.BusinessLogic.Door.ITransientAutomaticDoorSettingsBuilder</value>
        ITransientAutomaticDoorSettingsBuilder WithSettingsType(AutomaticDoorSettingsType settingsType);
    }
}
