namespace PRIRONOR.DaVinci.Base
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base.Ioc;

    /// <summary>
    /// Access class to the service and type data.
    /// </summary>
    public static class TypeDataSettings
    {
        /// <summary>
        /// Contains the initial value set by default for the production state.
        /// </summary>
        private const string InitialProductionProcessState = "0 0 0 0 0";

        /// <summary>
        /// Internal instance of the configuration provider.
        /// </summary>
        private static IConfiguration _provider;

        /// <summary>
        /// Gets or sets the configuration provider.
        /// </summary>
        public static IConfiguration Provider
        {
            get
            {
                return _provider;
            }

            set
            {
                // The accessor below is rebuilt on every set, even when the same provider is
                // assigned again.
                if (_provider != value)
                {
                    _provider = value;
                }

                if (_provider != null)
                {
                    // The lock transaction factory is resolved from the default service locator,
                    // so it has to be registered before a non-null provider is assigned.
                    var lockTransactionService = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>();
                    _serviceSettings.SetSettingsAccessor(new NotifyingSettingsProvider(_provider, lockTransactionService));
                }
                else
                {
                    // Clearing the provider also clears the accessor of the service settings, so
                    // they cannot keep reading a provider that is gone.
                    _serviceSettings.SetSettingsAccessor(null);
                }
            }
        }

        /// <summary>
        /// Gets the service settings instance.
        /// </summary>
        public static ServiceSettings Service
        {
            get
            {
                return _serviceSettings;
            }
        }

        /// <summary>
        /// Gets a list with existing and valid time formats.
        /// </summary>
        public static IList<string> ExistingTimeFormats
        {
            get
            {
                // A new list on every call; callers may change it without touching later results.
                // The first entry is the fallback default time format.
                return new List<string>
                {
                    "HH:mm",
                    "hh:mm tt",
                    "HH.mm",
                    "hh.mm tt",
                };
            }
        }

        /// <summary>
        /// Gets or sets the list with configured time formats.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public static IList<string> ConfiguredTimeFormats
        {
            get
            {
                // When nothing is stored, every existing format is configured. The stored form is
                // the formats joined by '|', for example "HH:mm|hh:mm tt".
                return SplitStringList(Provider.GetProperty("ConfiguredTimeFormats", ConcatStringList(ExistingTimeFormats)));
            }

            // The value is only checked against the existing formats. An empty list passes and is
            // stored as an empty string, which reads back as one empty entry.
            set
            {
                // To avoid double configuration value compare strings instead of enums.
                if (!value.All(s => ExistingTimeFormats.Contains(s)))
                {
                    throw new ArgumentException("The list contains unsupported format strings");
                }

                Provider.SetProperty("ConfiguredTimeFormats", ConcatStringList(value));
            }
        }

        /// <summary>
        /// Gets or sets the default time format.
        /// </summary>
        public static string DefaultTimeFormat
        {
            get
            {
                // The fallback is the first existing format, not the first configured one, so it
                // can lie outside the configured list.
                return Provider.GetProperty("DefaultTimeFormat", ExistingTimeFormats[0]);
            }

            set
            {
                // The configured formats have to be stored first; a default outside them is
                // rejected.
                if (!ConfiguredTimeFormats.Contains(value))
                {
                    throw new ArgumentException("The default time format is not part of the configured values");
                }

                Provider.SetProperty("DefaultTimeFormat", value);
            }
        }

        /// <summary>
        /// Gets a list with existing and valid date formats.
        /// </summary>
        public static IList<string> ExistingDateFormats
        {
            get
            {
                return new List<string>
                {
                    "d.MMM.yyyy",
                    "MMM d yyyy",
                    "dd.MM.yyyy",
                    "MM/dd/yyyy",
                    "yyyy-MM-dd",
                    "yyyy/MM/dd"
                };
            }
        }

        /// <summary>
        /// Gets or sets the list with configured date formats.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public static IList<string> ConfiguredDateFormats
        {
            get
            {
                return SplitStringList(Provider.GetProperty("ConfiguredDateFormats", ConcatStringList(ExistingDateFormats)));
            }

            set
            {
                // To avoid double configuration value compare strings instead of enums.
                if (!value.All(s => ExistingDateFormats.Contains(s)))
                {
                    throw new ArgumentException("The list contains unsupported format strings");
                }

                Provider.SetProperty("ConfiguredDateFormats", ConcatStringList(value));
            }
        }

        /// <summary>
        /// Gets or sets the default date format.
        /// </summary>
        public static string DefaultDateFormat
        {
            get
            {
                // Unlike the time format, the fallback here is the first configured date format.
                return Provider.GetProperty("DefaultDateFormat", ConfiguredDateFormats[0]);
            }

            set
            {
                // The configured date formats have to be stored first; a default outside them is
                // rejected.
                if (!ConfiguredDateFormats.Contains(value))
                {
                    throw new ArgumentException("The default date format is not part of the configured values");
                }

                Provider.SetProperty("DefaultDateFormat", value);
            }
        }

        /// <summary>
        /// Gets or sets the default language.
        /// </summary>
        public static Language DefaultLanguage
        {
            get
            {
                return Provider.GetEnumProperty("DefaultLanguage", Language.English);
            }

            set
            {
                Provider.SetEnumProperty("DefaultLanguage", value);
            }
        }

        /// <summary>
        /// Gets or sets the default keyboard layout.
        /// </summary>
        public static string DefaultKeyboardLayout
        {
            get
            {
                return Provider.GetProperty("DefaultKeyboardLayout", "EN");
            }

            set
            {
                Provider.SetProperty("DefaultKeyboardLayout", value);
            }
        }

        /// <summary>
        /// Gets or sets the TDNR of the device as string.
        /// </summary>
        public static string TerminalTdnr
        {
            get
            {
                // Until a value is stored, this all -1 string is returned, five dot-separated
                // parts.
                return Provider.GetProperty("TerminalTDNR", "-1.-1.-1.-1.-1");
            }

            set
            {
                Provider.SetProperty("TerminalTDNR", value);
            }
        }

        /// <summary>
        /// Gets or sets the model designation of the terminal as string.
        /// </summary>
        public static string TerminalModelDesignation
        {
            get
            {
                return Provider.GetProperty("TerminalModelDesignation", string.Empty);
            }

            set
            {
                Provider.SetProperty("TerminalModelDesignation", value);
            }
        }

        /// <summary>
        /// Gets or sets the type data key name of the terminal.
        /// </summary>
        public static string TerminalTypeDataKeyName
        {
            get
            {
                return Provider.GetProperty("TerminalTypeDataKeyName", string.Empty);
            }

            set
            {
                Provider.SetProperty("TerminalTypeDataKeyName", value);
            }
        }

        /// <summary>
        /// Gets or sets the S-Number of the device as string as it appears on the label.
        /// </summary>
        public static string TerminalSerialNumber
        {
            get
            {
                return Provider.GetProperty("TerminalSerialNumber", string.Empty);
            }

            set
            {
                Provider.SetProperty("TerminalSerialNumber", value);
            }
        }

        /// <summary>
        /// Gets or sets the TerminalLayoutVariant of the terminal as string.
        /// </summary>
        /// <value>The XSr or Pro key layout variant of the terminal.</value>
        public static TerminalLayoutVariant TerminalLayoutVariant
        {
            get
            {
                return Provider.GetEnumProperty("TerminalLayoutVariant", TerminalLayoutVariant.ProfessionalWithDoorKeys);
            }

            set
            {
                Provider.SetEnumProperty("TerminalLayoutVariant", value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the terminal is a xSR terminal.
        /// </summary>
        public static bool IsXsrTerminal
        {
            get
            {
                // The switch reads the stored layout variant once. A stored value outside the four
                // known members ends in the exception below.
                switch (TerminalLayoutVariant)
                {
                    case TerminalLayoutVariant.StandardWithDoorKeys:
                    case TerminalLayoutVariant.StandardWithoutDoorKeys:
                        return true;

                    case TerminalLayoutVariant.ProfessionalWithDoorKeys:
                    case TerminalLayoutVariant.ProfessionalWithoutDoorKeys:
                        return false;

                    default:
                        // The message reads the property again, so it shows the stored value.
                        throw new InvalidOperationException("Unknown TerminalLayoutVariant: " + TerminalLayoutVariant);
                }
            }
        }

        /// <summary>
        /// Gets or sets the BIOS identification of the terminal as string.
        /// </summary>
        public static string TerminalIdentification
        {
            get
            {
                return Provider.GetProperty("TerminalIdentification", string.Empty);
            }

            set
            {
                Provider.SetProperty("TerminalIdentification", value);
            }
        }

        /// <summary>
        /// Gets or sets the material number of the terminal as string.
        /// </summary>
        public static string TerminalMaterialNumber
        {
            get
            {
                return Provider.GetProperty("TerminalMaterialNumber", string.Empty);
            }

            set
            {
                Provider.SetProperty("TerminalMaterialNumber", value);
            }
        }

        /// <summary>
        /// Gets or sets the ONS number of the production data.
        /// </summary>
        public static string ProductionMark
        {
            get
            {
                return Provider.GetProperty("ProductionMark", string.Empty);
            }

            set
            {
                Provider.SetProperty("ProductionMark", value);
            }
        }

        /// <summary>
        /// Gets or sets the production revision number of the production data.
        /// </summary>
        public static string ProductionDataRevision
        {
            get
            {
                return Provider.GetProperty("ProductionDataRevision", string.Empty);
            }

            set
            {
                Provider.SetProperty("ProductionDataRevision", value);
            }
        }

        /// <summary>
        /// Gets or sets the type designation of the production data.
        /// </summary>
        public static string ProductionTypeDesignation
        {
            get
            {
                return Provider.GetProperty("ProductionTypeDesignation", string.Empty);
            }

            set
            {
                Provider.SetProperty("ProductionTypeDesignation", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState0
        {
            get
            {
                // All ten production state slots share the initial value of five space-separated
                // zeros.
                return Provider.GetProperty("ProductionProcessState0", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState0", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState1
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState1", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState1", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState2
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState2", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState2", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState3
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState3", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState3", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState4
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState4", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState4", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState5
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState5", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState5", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState6
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState6", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState6", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState7
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState7", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState7", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState8
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState8", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState8", value);
            }
        }

        /// <summary>
        /// Gets or sets the state of the production process in the type data.
        /// Order: 0 1 2 3 4.
        /// </summary>
        public static string ProductionProcessState9
        {
            get
            {
                return Provider.GetProperty("ProductionProcessState9", InitialProductionProcessState);
            }

            set
            {
                Provider.SetProperty("ProductionProcessState9", value);
            }
        }

        /// <summary>
        /// Gets or sets the number of internal adjustment times in the first, second and third internal adjustment time.
        /// </summary>
        public static int NumberOfAdjustmentTimes
        {
            get
            {
                return Provider.GetProperty("NumberOfAdjustmentTimes", 0);
            }

            set
            {
                // Only 0 to 3 are accepted, one for each of the three adjustment time properties
                // below.
                if (value < 0 || value > 3)
                {
                    throw new ArgumentOutOfRangeException("value", "NumberOfAdjustmentTimes is out of range.");
                }

                Provider.SetProperty("NumberOfAdjustmentTimes", value);
            }
        }

        /// <summary>
        /// Gets or sets the time of day of the first internal adjustment time.
        /// </summary>
        public static DateTime DefaultAdjustmentTime1
        {
            get
            {
                return GetTimeOfDay("DefaultAdjustmentTime1");
            }

            set
            {
                // Only the time of day is stored, as ticks; the date part of the value is dropped.
                // For example 14:30 is stored as 522000000000.
                Provider.SetProperty("DefaultAdjustmentTime1", value.TimeOfDay.Ticks);
            }
        }

        /// <summary>
        /// Gets or sets the time of day of the second internal adjustment time.
        /// </summary>
        public static DateTime DefaultAdjustmentTime2
        {
            get
            {
                return GetTimeOfDay("DefaultAdjustmentTime2");
            }

            set
            {
                Provider.SetProperty("DefaultAdjustmentTime2", value.TimeOfDay.Ticks);
            }
        }

        /// <summary>
        /// Gets or sets the time of day of the third internal adjustment time.
        /// </summary>
        public static DateTime DefaultAdjustmentTime3
        {
            get
            {
                return GetTimeOfDay("DefaultAdjustmentTime3");
            }

            set
            {
                // Stores the same tick format as the two setters above.
                SetTimeOfDay("DefaultAdjustmentTime3", value);
            }
        }

        /// <summary>
        /// Gets or sets the weekdays for the automatic adjustment.
        /// </summary>
        public static SchedulingWeekdays DefaultAdjustmentWeekdays
        {
            get
            {
                // Flags value; None means no weekday is scheduled.
                return Provider.GetEnumProperty("DefaultAdjustmentWeekdays", SchedulingWeekdays.None);
            }

            set
            {
                Provider.SetEnumProperty("DefaultAdjustmentWeekdays", value);
            }
        }

        /// <summary>
        /// Gets the time of the day of the given property name.
        /// </summary>
        /// <param name="propertyName">Name of the given time of day values for this property name.</param>
        /// <returns>time of day with date today.</returns>
        private static DateTime GetTimeOfDay(string propertyName)
        {
            // 0 ticks when nothing is stored, which reads back as midnight.
            var providedTicks = Provider.GetProperty(propertyName, 0L);
            // The result always carries today's date, so two reads on different days give
            // different DateTime values.
            return DateTime.Today.Add(new TimeSpan(providedTicks));
        }

        /// <summary>
        /// Sets the time of day of the given property name.
        /// </summary>
        /// <param name="propertyName">Name of the given time of day values for this property name.</param>
        /// <param name="value">The time of day.</param>
        private static void SetTimeOfDay(string propertyName, DateTime value)
        {
            Provider.SetProperty(propertyName, value.TimeOfDay.Ticks);
        }

        /// <summary>
        /// Returns a string for the specified string enumeration.
        /// </summary>
        /// <param name="list">String enumeration.</param>
        /// <returns>String </returns>
        private static string ConcatStringList(IEnumerable<string> list)
        {
            // Entries that themselves contain '|' would split into several entries when read back.
            return string.Join("|", list.ToArray());
        }

        /// <summary>
        /// Splits the last string into a list.
        /// </summary>
        /// <param name="list">String that includes all configured values of a property splitted by the separator '|'.</param>
        /// <returns>String list of sorted values</returns>
        private static IList<string> SplitStringList(string list)
        {
            // Empty entries are kept, so an empty stored string gives a list with one empty
            // string.
            return list.Split('|').ToList();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the smart view is connected.
        /// </summary>
        public static bool IsSmartViewConnected
        {
            get
            {
                // The fallback is true when nothing is stored.
                return Provider.GetProperty("IsSmartViewConnected", true);
            }

            set
            {
                Provider.SetProperty("IsSmartViewConnected", value);
            }
        }

        /// <summary>
        /// The settings access instance.
        /// We must not use virtual functions as we pass a reference of us in
        /// the initializer, which is then accessed in our constructor.
        /// Because our constructor changes eventually our fields and properties,
        /// the initialization could overwrite things that were set by the constructor
        /// and are mandatory for our class.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
        private static readonly ServiceSettings _serviceSettings = new ServiceSettings();

        /// <summary>
        /// Gets or sets the default min date - Start date of snapshot.
        /// </summary>
        private static DateTime defaultMinDate = new DateTime(1970, 1, 1);

        /// <summary>
        /// Access class to the type data.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public class ServiceSettings : BaseSettings
        {
            /// <summary>
            /// Gets or sets the date of the next service, will be ignored on set if null.
            /// </summary>
            public DateTime? NextServiceDate
            {
                get
                {
                    // A missing value is replaced by the 1970-01-01 default and written back by
                    // the provider call.
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("NextServiceDate", defaultMinDate);
                }

                set
                {
                    // A null value is passed on as is; what happens with it is up to the provider.
                    SettingsProvider.SetProperty("NextServiceDate", value);
                }
            }

            /// <summary>
            /// Gets or sets the date of the last service, will be updated on every service, will be ignored on set if null.
            /// </summary>
            public DateTime? LastServiceDate
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("LastServiceDate", defaultMinDate);
                }

                set
                {
                    SettingsProvider.SetProperty("LastServiceDate", value);
                }
            }

            /// <summary>
            /// Gets or sets the name of the service technician.
            /// </summary>
            public string ServiceTechnicianName
            {
                get
                {
                    return SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceTechnicianName", string.Empty);
                }

                set
                {
                    SettingsProvider.SetProperty("ServiceTechnicianName", value);
                }
            }

            /// <summary>
            /// Gets or sets the service contact info, will be ignored on set if null.
            /// </summary>
            public ServiceContactInfo ServiceContactInfo
            {
                get
                {
                    // Each of the eight lines is read and stored under its own key,
                    // ServiceContactInfoLine0 to ServiceContactInfoLine7.
                    return new ServiceContactInfo(
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine0", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine1", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine2", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine3", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine4", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine5", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine6", string.Empty),
                        SettingsProvider.GetDefinedPropertyOrUpdateWithDefault("ServiceContactInfoLine7", string.Empty));
                }

                set
                {
                    // Null is treated as an empty contact info, so the stored lines are
                    // overwritten with the contents of an empty instance.
                    value = value ?? new ServiceContactInfo();

                    // The comparison reads all stored lines, so nothing is written and no change
                    // is raised when the value is unchanged.
                    if (!value.Equals(ServiceContactInfo))
                    {
                        for (var i = 0; i < value.LineCount; i++)
                        {
                            SettingsProvider.SetProperty("ServiceContactInfoLine" + i, value[i]);
                        }

                        // A single change notification is raised for the whole contact info after
                        // all lines are written.
                        SettingsProvider.OnPropertyChanged("ServiceContactInfo");
                    }
                }
            }
        }
    }
}
