/*
 * Wraps one IAutomaticDoorSettings instance and exposes it as translated strings and display flags
 * for one door block of the door automation printout. The value properties format the raw settings
 * through ValueTranslator each time they are read. The flag properties combine door type, door
 * mode and the inner door aperture to decide which lines apply. SmartSens availability is the only
 * value taken from outside the settings, and it is captured once in the constructor.
 */
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class BalanceSettingsDoorAutomationSettingsReportDataAdapter : ReportDataAdapter
    {
        private readonly IAutomaticDoorSettings _settings;

        public BalanceSettingsDoorAutomationSettingsReportDataAdapter(IAutomaticDoorSettings settings) 
        { 
            _settings = settings;
            // Read only here, so a change in SmartSens availability after construction is not
            // reflected by this adapter.
            IsSmartSensAvailable = ServiceLocator.Default.GetInstance<ISmartSensService>().IsAvailable;
        }

        public IAutomaticDoorSettings Settings
        {
            get
            {
                return _settings;
            }
        }
        
        public bool IsSmartSensAvailable { get; private set; }

        public string SettingsType
        {
            get
            {
                string type = ValueTranslator.Translate(_settings.SettingsType);
                return type;
            }
        }

        /// <summary>
        /// Inner doors count as present exactly when the nullable inner aperture has a value. This
        /// flag also switches the report to outer door labels and, on its own, enables the actions
        /// group.
        /// </summary>
        public bool AreInnerDoorsAvailable
        {
            get
            {
                bool innerDoorSettingsAvailable = _settings.InnerDoorAutomationAperture.HasValue;
                return innerDoorSettingsAvailable;
            }
        }

        /// <summary>
        /// True for LeftWithInner, LeftWithoutInner and Flap; every other type, Radial included,
        /// gets no SmartView door key line.
        /// </summary>
        public bool IsSmartViewDoorKeyAvailable
        {
            get
            {
                bool isSmartViewDoorKeyAvailable = _settings.SettingsType == AutomaticDoorSettingsType.LeftWithInner ||
                                                    _settings.SettingsType == AutomaticDoorSettingsType.LeftWithoutInner ||
                                                    _settings.SettingsType == AutomaticDoorSettingsType.Flap;
                return isSmartViewDoorKeyAvailable;
            }
        }

        /// <summary>
        /// Returns an empty string when no inner aperture is set, which is exactly the case where
        /// AreInnerDoorsAvailable is false.
        /// </summary>
        public string InnerDoorAutomationAperture
        {
            get
            {
                string aperture = _settings.InnerDoorAutomationAperture.HasValue
                                      ? ValueTranslator.TranslatePercent(
                                          _settings.InnerDoorAutomationAperture.Value)
                                      : string.Empty;

                return aperture;
            }
        }
        
        public bool IsDoorRadial
        {
            get
            {
                bool isRadial = (_settings.SettingsType == AutomaticDoorSettingsType.Radial);
                return isRadial;
            }
        }

        /// <summary>
        /// Actions apply in automated mode, with inner doors, or for a radial door whatever its
        /// mode. For example, a non-radial door that is not in Automated mode and has no inner
        /// aperture yields false, which drops every key, SmartSens, devices and tare/zero line.
        /// </summary>
        public bool AreActionsAvailable
        {
            get
            {
                bool areActionsAvailable = _settings.DoorMode == AutomaticDoorMode.Automated ||
                                            AreInnerDoorsAvailable ||
                                            IsDoorRadial;
                return areActionsAvailable;
            }
        }

        /// <summary>
        /// Radial doors have no printed door mode.
        /// </summary>
        public bool IsDoorModeAvailable
        {
            get
            {
                return !IsDoorRadial;
            }
        }

        public string DoorMode
        {
            get
            {
                string mode = ValueTranslator.Translate(_settings.DoorMode);
                return mode;
            }
        }

        /// <summary>
        /// Both conditions must hold; for example, a radial door in automated mode still prints no
        /// aperture line.
        /// </summary>
        public bool IsDoorAutomationApertureAvailable
        {
            get
            {
                bool isDoorAutomationApertureAvailable = !IsDoorRadial 
                    && _settings.DoorMode == AutomaticDoorMode.Automated;
                return isDoorAutomationApertureAvailable;
            }
        }

        /// <summary>
        /// Formats the value unconditionally; IsDoorAutomationApertureAvailable decides whether the
        /// line is shown.
        /// </summary>
        public string DoorAutomationAperture
        {
            get
            {
                string aperture = ValueTranslator.TranslatePercent(_settings.DoorAutomationAperture);
                return aperture;
            }
        }

        public string DoorKeyLeftAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.DoorKeyLeftAction);
                return action;
            }
        }

        public string DoorKeyRightAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.DoorKeyRightAction);
                return action;
            }
        }

        public string DoorKeySmartViewAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.DoorKeySmartViewAction);
                return action;
            }
        }
        
        public string SmartSensLeftAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.SmartSensLeftAction);
                return action;
            }
        }

        public string SmartSensRightAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.SmartSensRightAction);
                return action;
            }
        }

        public string DevicesAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.DevicesAction);
                return action;
            }
        }

        public string TareZeroResultAction
        {
            get
            {
                string action = ValueTranslator.TranslateEnum(_settings.TareZeroResultAction);
                return action;
            }
        }
    }
}
