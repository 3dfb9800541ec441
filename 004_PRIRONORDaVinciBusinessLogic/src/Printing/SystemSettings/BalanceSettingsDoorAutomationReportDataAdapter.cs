/*
 * Prepares the data for the door automation section of the balance settings printout. The
 * constructor picks a door configuration source by the application's operation state and drops
 * Flap from its door settings types. It then builds one settings adapter per remaining type, once
 * for user settings and once for default settings. BalanceSettingsDoorAutomationReportNew reads
 * the flags and adapter sequences set here, and they stay fixed after construction because every
 * setter is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.DoorsConfiguration;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class BalanceSettingsDoorAutomationReportDataAdapter : ReportDataAdapter
    {
        private readonly IModifiableDoorAutomationConfiguration _doorAutomationConfiguration;
        private readonly List<AutomaticDoorSettingsType> _availableTargetDoorSettingsTypes;

        public BalanceSettingsDoorAutomationReportDataAdapter()
        {
            // In LabX operation the LabX door configuration is used, and in every other state the
            // modifiable one, so the printout follows the configuration source that matches the
            // current operation state.
            OperationState operationState = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState;
            _doorAutomationConfiguration = operationState == OperationState.LabX 
                ? ServiceLocator.Default.GetInstance<ILabXDoorAutomationConfiguration>()
                : ServiceLocator.Default.GetInstance<IModifiableDoorAutomationConfiguration>();

            // Except also yields each type only once, so duplicates collapse; for example {Flap,
            // Radial, Radial} becomes {Radial}. This list must exist before the two Create methods
            // run, since both iterate it.
            _availableTargetDoorSettingsTypes =
                _doorAutomationConfiguration.AvailableDoorSettingsTypes.Except(new[] { AutomaticDoorSettingsType.Flap }).ToList();

            // Must be set before CreateUserSettingsReportDataAdapters runs, because that method
            // reads this flag to decide whether to query user settings at all.
            AreUserSettingsAvailable = _doorAutomationConfiguration.AreUserSettingsAvailable;
            AreAnyDoorsAvailable = _availableTargetDoorSettingsTypes.Any();

            CreateUserSettingsReportDataAdapters();
            CreateDefaultSettingsReportDataAdapters();
            // Default adapters are created one per target type, so this is true only with two or
            // more non-Flap types; for example {Flap, Radial, LeftWithInner} gives two adapters
            // and true.
            AreMultipleDoorsAvailable = DefaultSettingsReportAdapters.Count() > 1;
        }

        public bool AreAnyDoorsAvailable
        {
            get;
            private set;
        }

        public bool AreMultipleDoorsAvailable
        {
            get;
            private set;
        }

        public bool AreUserSettingsAvailable 
        {
            get; 
            private set; 
        }

        public IEnumerable<BalanceSettingsDoorAutomationSettingsReportDataAdapter> UserSettingsReportAdapters 
        {
            get; 
            private set;
        }

        public IEnumerable<BalanceSettingsDoorAutomationSettingsReportDataAdapter> DefaultSettingsReportAdapters 
        {
            get; 
            private set;
        }

        /// <summary>
        /// When user settings are unavailable this leaves an empty sequence rather than null, so
        /// consumers simply get no entries.
        /// </summary>
        private void CreateUserSettingsReportDataAdapters()
        {
            List<BalanceSettingsDoorAutomationSettingsReportDataAdapter> settingsReportAdapters =
                new List<BalanceSettingsDoorAutomationSettingsReportDataAdapter>();

            if (AreUserSettingsAvailable)
            {
                foreach (AutomaticDoorSettingsType doorSettingsType in _availableTargetDoorSettingsTypes)
                {
                    IAutomaticDoorSettings userSettings = _doorAutomationConfiguration.GetUserSettings(doorSettingsType);
                    AddReportDataAdapterToList(userSettings, settingsReportAdapters);
                }
            }

            UserSettingsReportAdapters = settingsReportAdapters;
        }

        /// <summary>
        /// Unlike the user settings, defaults are fetched for every target type without any
        /// availability check.
        /// </summary>
        private void CreateDefaultSettingsReportDataAdapters()
        {
            List<BalanceSettingsDoorAutomationSettingsReportDataAdapter> settingsReportAdapters = 
                new List<BalanceSettingsDoorAutomationSettingsReportDataAdapter>();

            foreach (AutomaticDoorSettingsType doorSettingsType in _availableTargetDoorSettingsTypes)
            {
                IAutomaticDoorSettings defaultSettings = _doorAutomationConfiguration.GetDefaultSettings(doorSettingsType);
                AddReportDataAdapterToList(defaultSettings, settingsReportAdapters);
            }

            DefaultSettingsReportAdapters = settingsReportAdapters;
        }

        private static void AddReportDataAdapterToList(
            IAutomaticDoorSettings settings, 
            List<BalanceSettingsDoorAutomationSettingsReportDataAdapter> settingsReportAdapters)
        {
            BalanceSettingsDoorAutomationSettingsReportDataAdapter settingsReportDataAdapter =
                new BalanceSettingsDoorAutomationSettingsReportDataAdapter(settings);
            settingsReportAdapters.Add(settingsReportDataAdapter);
        }
    }
}
