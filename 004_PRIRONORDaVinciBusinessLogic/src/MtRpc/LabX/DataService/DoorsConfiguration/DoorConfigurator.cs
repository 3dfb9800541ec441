namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.BusinessLogic.Door;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Base class for creating automatic door settings from remote requests.
    /// </summary>
    public abstract class DoorConfigurator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DoorConfigurator"/> class.
        /// </summary>
        /// <param name="configuration">
        /// The doorAutomationConfiguration.
        /// </param>
        protected DoorConfigurator(ILabXDoorAutomationConfiguration configuration)
        {
            // Every method reads the active and default settings through this configuration, so it
            // must never be null after construction.
            this.DoorConfiguration = ParameterHelper.ThrowIfNull(configuration, "configuration");
        }

        /// <summary>
        /// Gets or sets the type of the settings.
        /// </summary>
        /// <value>
        /// The type of the settings.
        /// </value>
        public AutomaticDoorSettingsType SettingsType { get; set; }

        /// <summary>
        /// Gets the configuration for door automation.
        /// </summary>
        /// <value>
        /// The configuration for door automation.
        /// </value>
        protected ILabXDoorAutomationConfiguration DoorConfiguration { get; private set; }

        /// <summary>
        /// Creates settings with the door mode.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The automatic door settings.
        /// </returns>
        public IAutomaticDoorSettings CreateSettingsWithDoorMode(SetAutomaticDoorModeRequest parameters)
        {
            // Each request starts from the active settings of this SettingsType, so values the
            // request does not touch are carried over unchanged.
            var settings = this.GetActiveSettings();

            // A mode not listed below falls through and returns the active settings as read,
            // without cloning.
            switch (parameters.Mode)
            {
                // Reset restores only TareZeroResultAction and DoorMode to the defaults of this
                // SettingsType; apertures, key and sensor actions stay as they are active.
                case PRIRONOR.DaVinci.LabXContracts.Midl.AutomaticDoorMode.AutomationOnRestart:
                    // GetDefaultSettings is called once for each entry, so both values come from
                    // separate reads of the defaults.
                    var info = new System.Collections.Generic.Dictionary<string, object>()
                    {
                        { "TareZeroResultAction", this.DoorConfiguration.GetDefaultSettings(this.SettingsType).TareZeroResultAction },
                        { "DoorMode", this.DoorConfiguration.GetDefaultSettings(this.SettingsType).DoorMode }
                    };

                    settings = DoorSettingsHelper.CloneAndSubstitute(settings, info);
                    break;

                case PRIRONOR.DaVinci.LabXContracts.Midl.AutomaticDoorMode.AutomaticAction:
                    // Whether an automatic action turns automation on is left to the subclass,
                    // since it depends on the kind of door being configured.
                    if (this.IsAutomationActiveForDoor(parameters))
                    {
                        settings = this.EnableAutomationSettings(parameters, settings);
                    }
                    else
                    {
                        // An automatic action that does not apply to this door is treated like a
                        // manual action and switches automation off.
                        settings = this.DisableAutomationSettings(settings);
                    }

                    break;

                case PRIRONOR.DaVinci.LabXContracts.Midl.AutomaticDoorMode.ManualAction:
                    // Manual action turns off automation in the same way as an automatic action
                    // the door does not support.
                    settings = this.DisableAutomationSettings(settings);
                    break;
            }

            return settings;
        }

        /// <summary>
        /// Creates settings with the automatic door action.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="currentTareZeroResultAction">
        /// The currentTareZeroResultAction.
        /// </param>
        /// <returns>
        /// The automatic door settings.
        /// </returns>
        public IAutomaticDoorSettings CreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction)
        {
            // Subclasses decide how the configuration request maps to settings; the caller
            // supplies the current TareZeroResultAction to keep or replace.
            return this.DoCreateAutomaticDoorSettings(parameters, currentTareZeroResultAction);
        }

        /// <summary>
        /// Creates settings with the automatic door action.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="currentTareZeroResultAction">
        /// The currentTareZeroResultAction.
        /// </param>
        /// <returns>
        /// The automatic door settings.
        /// </returns>
        protected abstract IAutomaticDoorSettings DoCreateAutomaticDoorSettings(SetAutomaticDoorConfigurationRequest parameters, DoorAutomationAction currentTareZeroResultAction);

        /// <summary>
        /// Determines whether [is automation active for door] [the specified parameters].
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// <c>true</c> if [is automation active for door] [the specified parameters]; otherwise, <c>false</c>.
        /// </returns>
        protected abstract bool IsAutomationActiveForDoor(SetAutomaticDoorModeRequest parameters);

        /// <summary>
        /// Gets the settings for the SettingsType of the current SelectedDoor from the DoorAutomationConfiguration.
        /// </summary>
        /// <returns>
        /// Doors automation settings for the SettingsType of the current SelectedDoor.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected IAutomaticDoorSettings GetActiveSettings()
        {
            // The result depends on SettingsType at call time, so SettingsType has to be set
            // before any settings are created.
            return this.DoorConfiguration.GetActiveSettings(this.SettingsType);
        }

        /// <summary>
        /// Enables the automation settings.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <param name="settings">
        /// The settings.
        /// </param>
        /// <returns>
        /// A door automation settings.
        /// </returns>
        protected virtual IAutomaticDoorSettings EnableAutomationSettings(SetAutomaticDoorModeRequest parameters, IAutomaticDoorSettings settings)
        {
            // Enabling sets the tare and zero result action to Toggle and the door mode to
            // Automated; subclasses can override this to set other values.
            var info = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "TareZeroResultAction", DoorAutomationAction.Toggle },
                    { "DoorMode", PRIRONOR.DaVinci.BusinessLogic.Door.AutomaticDoorMode.Automated }
                };

            settings = DoorSettingsHelper.CloneAndSubstitute(settings, info);
            return settings;
        }

        /// <summary>
        /// Disabling sets the tare and zero result action to NoAction and the door mode back to the
        /// default mode of this SettingsType.
        /// </summary>
        private IAutomaticDoorSettings DisableAutomationSettings(IAutomaticDoorSettings settings)
        {
            var info = new System.Collections.Generic.Dictionary<string, object>()
                {
                    { "TareZeroResultAction", DoorAutomationAction.NoAction },
                    { "DoorMode", this.DoorConfiguration.GetDefaultSettings(this.SettingsType).DoorMode }
                };

            settings = DoorSettingsHelper.CloneAndSubstitute(settings, info);
            return settings;
        }
    }
}
