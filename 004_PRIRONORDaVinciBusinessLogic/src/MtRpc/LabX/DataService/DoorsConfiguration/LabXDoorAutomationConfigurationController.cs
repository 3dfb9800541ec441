/*
 * Reads and changes automatic door settings for LabX requests, with the injected
 * ILabXDoorAutomationConfiguration holding all state. The constructor defines one DoorConfigurator
 * per available settings type. Each Set method first moves a top-only request onto a side door
 * when no Top configurator exists, then lets every configurator build a settings object that is
 * written back through ApplyMethodSettings. User settings travel as a compressed, serialized
 * LabXUserSettings: SerializedSettings produces it from the active settings, and ApplyUserSettings
 * reverses it or resets to factory defaults when none is given. LinearDoorSettings and
 * RadialDoorSettings wrap active settings in one DoorSettingsAdapter per door identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.WebServiceContracts.LabXServer;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration
{
    public class LabXDoorAutomationConfigurationController :
        ILabXDoorAutomationConfigurationController,
        ILabXInterfaceDoorAutomationConfiguration
    {
        private readonly ILabXUserSettingsSerializer _labXUserSettingsSerializer;
        /// <summary>
        /// Every read and write of door settings in this class goes through this instance, and each
        /// configurator is given the same one.
        /// </summary>
        private readonly ILabXDoorAutomationConfiguration _configuration;
        public LabXDoorAutomationConfigurationController(ILabXDoorAutomationConfiguration labXDoorAutomationConfiguration, ILabXUserSettingsSerializer labXUserSettingsSerializer)
        {
            _configuration = ParameterHelper.ThrowIfNull(labXDoorAutomationConfiguration, "labXDoorAutomationConfiguration");
            _labXUserSettingsSerializer = labXUserSettingsSerializer;
            // Must run after _configuration is assigned, because the configurator query reads its
            // AvailableDoorSettingsTypes.
            InitializeConfigurators();
        }

        /// <summary>
        /// Packs the active settings of every available type into LabXUserSettings, serializes them
        /// and then compresses the result; DeserializeSettings undoes these steps in reverse order.
        /// </summary>
        public string SerializedSettings
        {
            get
            {
                LabXUserSettings userSettings = new LabXUserSettings { AutomaticDoorSettings = GetActiveSettings() };

                return _labXUserSettingsSerializer.Serialize(userSettings).Compress();
            }
        }

        private IEnumerable<IAutomaticDoorSettings> DeserializeSettings(string userSettings)
        {
            return _labXUserSettingsSerializer.Deserialize(userSettings.Decompress()).AutomaticDoorSettings;
        }

        public void ApplyUserSettings(ApplyUserSettingsRequest parameters)
        {
            // A null string means there are no stored user settings, so the configuration is reset
            // to factory defaults instead of being deserialized.
            if (parameters.UserSettings == null)
            {
                _configuration.ResetToFactoryDefaults();
            }
            else
            {
                _configuration.ApplyUserSettings(DeserializeSettings(parameters.UserSettings));
            }
        }

        public void SetAutomaticDoorConfiguration(SetAutomaticDoorConfigurationRequest parameters)
        {
            ParameterHelper.ThrowIfNull(parameters, "parameters");

            // A request that opens only the top door is moved to a side door when no Top
            // configurator exists, because of the shown configurators only TopDoorConfigurator
            // reads OpenTopDoor.
            if (parameters.DrafShieldConfiguration != null
                && parameters.DrafShieldConfiguration.OpenLeftDoor == false
                && parameters.DrafShieldConfiguration.OpenRightDoor == false
                && parameters.DrafShieldConfiguration.OpenTopDoor == true)
            {
                if (AvailableDoorConfigurators.All(d => d.SettingsType != AutomaticDoorSettingsType.Top))
                {
                    // The left side is chosen only when no right door type is present and at least
                    // one left type is. In every other case, including a device with only a radial
                    // door, the right side gets the opening.
                    if (AvailableDoorConfigurators.All(d => d.SettingsType != AutomaticDoorSettingsType.RightWithoutInner
                                                            && d.SettingsType != AutomaticDoorSettingsType.RightWithInner)
                        && AvailableDoorConfigurators.Any(d => d.SettingsType == AutomaticDoorSettingsType.LeftWithoutInner
                                                               || d.SettingsType == AutomaticDoorSettingsType.LeftWithInner))
                    {
                        // Raises each left width to at least the top width and changes the
                        // caller's request object in place. For example, left inner 20 with top 35
                        // becomes 35, while left inner 50 stays 50.
                        parameters.DrafShieldConfiguration.LeftInnerOpeningWidth = Math.Max(parameters.DrafShieldConfiguration.LeftInnerOpeningWidth,
                                                                                            parameters.DrafShieldConfiguration.TopDoorOpeningWidth);
                        parameters.DrafShieldConfiguration.LeftOuterOpeningWidth = Math.Max(parameters.DrafShieldConfiguration.LeftOuterOpeningWidth,
                                                                                            parameters.DrafShieldConfiguration.TopDoorOpeningWidth);

                        // Set after the widths so that the left configurators, which act only when
                        // OpenLeftDoor is true, pick up the raised widths.
                        parameters.DrafShieldConfiguration.OpenLeftDoor = true;
                    }
                    else
                    {
                        // Same rule as the left branch, applied to the right widths; for example,
                        // right outer 10 with top 35 becomes 35.
                        parameters.DrafShieldConfiguration.RightInnerOpeningWidth = Math.Max(parameters.DrafShieldConfiguration.RightInnerOpeningWidth,
                                                                                             parameters.DrafShieldConfiguration.TopDoorOpeningWidth);
                        parameters.DrafShieldConfiguration.RightOuterOpeningWidth = Math.Max(parameters.DrafShieldConfiguration.RightOuterOpeningWidth,
                                                                                             parameters.DrafShieldConfiguration.TopDoorOpeningWidth);

                        parameters.DrafShieldConfiguration.OpenRightDoor = true;
                    }
                }
            }

            foreach (DoorConfigurator doorConfigurator in AvailableDoorConfigurators)
            {
                // Each configurator is given the current TareZeroResultAction of its own type and
                // builds a settings object. Settings are applied one type at a time, in the order
                // of AvailableDoorSettingsTypes.
                IAutomaticDoorSettings settings = doorConfigurator.CreateAutomaticDoorSettings(parameters, _configuration.GetActiveSettings(doorConfigurator.SettingsType).TareZeroResultAction);
                _configuration.ApplyMethodSettings(settings);
            }
        }

        public void SetAutomaticDoorMode(SetAutomaticDoorModeRequest parameters)
        {
            // Same top-only redirection as in SetAutomaticDoorConfiguration, but here only the
            // Left or Right flag of the request is set, with no widths involved.
            if (parameters.Left == false && parameters.Right == false && parameters.Top == true)
            {
                if (AvailableDoorConfigurators.All(d => d.SettingsType != AutomaticDoorSettingsType.Top))
                {
                    if (AvailableDoorConfigurators.All(d => d.SettingsType != AutomaticDoorSettingsType.RightWithoutInner
                                                            && d.SettingsType != AutomaticDoorSettingsType.RightWithInner)
                        && AvailableDoorConfigurators.Any(d => d.SettingsType == AutomaticDoorSettingsType.LeftWithoutInner
                                                               || d.SettingsType == AutomaticDoorSettingsType.LeftWithInner))
                    {
                        parameters.Left = true;
                    }
                    else
                    {
                        parameters.Right = true;
                    }
                }
            }

            foreach (DoorConfigurator doorConfigurator in AvailableDoorConfigurators)
            {
                // Each configurator decides from the request flags whether its door is automated:
                // the side configurators read Left or Right, Top reads Top, and Radial reads Left
                // and Right together.
                IAutomaticDoorSettings settings = doorConfigurator.CreateSettingsWithDoorMode(parameters);
                _configuration.ApplyMethodSettings(settings);
            }
        }

        /// <summary>
        /// Built anew on every get, with one adapter per physical door. A type with an inner door
        /// yields two adapters that share one settings object, inner first and then outer. Radial
        /// has no case here and adds nothing; it is read through RadialDoorSettings.
        /// </summary>
        public IList<DoorSettingsAdapter> LinearDoorSettings
        {
            get
            {
                IList<DoorSettingsAdapter> settingsAdapters = new List<DoorSettingsAdapter>();

                foreach (AutomaticDoorSettingsType type in _configuration.AvailableDoorSettingsTypes)
                {
                    IAutomaticDoorSettings settings = _configuration.GetActiveSettings(type);
                    switch (type)
                    {
                        case AutomaticDoorSettingsType.LeftWithInner:
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.Inner));
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.LeftOuter));
                            break;
                        case AutomaticDoorSettingsType.LeftWithoutInner:
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.LeftOuter));
                            break;
                        case AutomaticDoorSettingsType.RightWithInner:
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.RightInner));
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.RightOuter));
                            break;
                        case AutomaticDoorSettingsType.RightWithoutInner:
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.RightOuter));
                            break;
                        case AutomaticDoorSettingsType.Top:
                            settingsAdapters.Add(new DoorSettingsAdapter(settings, DoorIdentifier.Top));
                            break;
                    }
                }

                return settingsAdapters;
            }
        }

        public DoorSettingsAdapter RadialDoorSettings
        {
            get
            {
                // Reads the Radial settings directly, without looking at
                // AvailableDoorSettingsTypes, and wraps them under RadialInner.
                IAutomaticDoorSettings settings = _configuration.GetActiveSettings(AutomaticDoorSettingsType.Radial);
                return new DoorSettingsAdapter(settings, DoorIdentifier.RadialInner);
            }
        }

        private void InitializeConfigurators()
        {
            // This is a deferred LINQ query. Every enumeration calls MapSettingsTypeToConfigurator
            // again and creates new configurator instances, so an unsupported type throws only
            // when the sequence is enumerated, not in the constructor.
            AvailableDoorConfigurators = _configuration.AvailableDoorSettingsTypes.Select(settingsType => MapSettingsTypeToConfigurator(settingsType));
        }

        /// <summary>
        /// Each Set method enumerates this sequence several times per call, and each enumeration
        /// rebuilds the configurators from the current list of available types.
        /// </summary>
        private IEnumerable<DoorConfigurator> AvailableDoorConfigurators { get; set; }

        private DoorConfigurator MapSettingsTypeToConfigurator(AutomaticDoorSettingsType automaticDoorSettingsType)
        {
            switch (automaticDoorSettingsType)
            {
                case AutomaticDoorSettingsType.Radial:
                    return new RadialDoorConfigurator(_configuration);
                case AutomaticDoorSettingsType.RightWithoutInner:
                    return new RightWithoutInnerDoorConfigurator(_configuration);
                case AutomaticDoorSettingsType.RightWithInner:
                    return new RightWithInnerDoorConfigurator(_configuration);
                case AutomaticDoorSettingsType.LeftWithoutInner:
                    return new LeftWithoutInnerDoorConfigurator(_configuration);
                case AutomaticDoorSettingsType.LeftWithInner:
                    return new LeftWithInnerDoorConfigurator(_configuration);
                case AutomaticDoorSettingsType.Top:
                    return new TopDoorConfigurator(_configuration);
                default:
                    // Any settings type without a matching configurator class ends here.
                    throw new ArgumentException("AutomaticDoorSettingsType not valid");
            }
        }

        /// <summary>
        /// Iterator method, so the active settings are read only when the sequence is enumerated,
        /// not when SerializedSettings creates LabXUserSettings.
        /// </summary>
        private IEnumerable<IAutomaticDoorSettings> GetActiveSettings()
        {
            foreach (AutomaticDoorSettingsType settingsType in _configuration.AvailableDoorSettingsTypes)
            {
                yield return _configuration.GetActiveSettings(settingsType);
            }
        }
    }
}
