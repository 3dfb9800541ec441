/*
 * Finds the simulated balance types by reflection, builds one instance of each and picks the one
 * whose model designation matches the mock settings. Discovery runs only once. The sorted array is
 * cached statically and returned on every later call, so the arguments of the first call decide
 * how all mocks are built. Subclasses fill in the settings and layout through protected setters,
 * and ToString reads them to produce display names and the sort order.
 */
namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.SerialRpcDevice;

    public class BalanceMock
    {
        /// <summary>
        /// Null until the first discovery; after that, every caller gets the same instances.
        /// </summary>
        private static BalanceMock[] _loadcellMocks;

        public LoadcellSettingsMock LoadcellSettings { get; protected set; }

        public TerminalLayoutVariant TerminalLayout { get; protected set; }

        public IRpcDevice DlcDevice { get; protected set; }

        public IEnumerable<IRpcDevice> InternalDevices { get; protected set; }

        public static IEnumerable<BalanceMock> GetAvailableBalanceMocks(IEnumerable<DeviceSoftwareInfo> softwareInfo,
                                                                        ICustomUnitValidator customUnitValidator,
                                                                        IMockSettings mockSettings)
        {
            if (_loadcellMocks == null)
            {
                var availableLoadcellMocks = new List<BalanceMock>();

                // Only subclasses declared in this same assembly are considered.
                var types = typeof(BalanceMock).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(BalanceMock)));
                var filteredTypes = types.Where(IsTypeSupported);
                foreach (var type in filteredTypes)
                {
                    // Looks for a public constructor that takes exactly these three parameter
                    // types; subclasses without one are skipped with no error.
                    var constructor = type.GetConstructor(new[] { typeof(IEnumerable<DeviceSoftwareInfo>), typeof(ICustomUnitValidator), typeof(IMockSettings) });
                    if (constructor != null)
                    {
                        var mock = constructor.Invoke(new object[] { softwareInfo, customUnitValidator, mockSettings });
                        availableLoadcellMocks.Add((BalanceMock)mock);
                    }
                }

                // Sorting by ToString calls GetBalanceTypeName. If any mock has a bridge type
                // other than the three mapped ones, this throws and nothing is cached.
                _loadcellMocks = availableLoadcellMocks.OrderBy(x => x.ToString()).ToArray();
            }

            return _loadcellMocks;
        }

        private static bool IsTypeSupported(Type type)
        {
            // These three mocks are offered only when FeatureFlags.IsDosingAvailable is set; every
            // other subclass passes this filter.
            bool isMockSpecialMatch = type == typeof(Xpr205Q3SettingsMock) || type == typeof(Xpr205Qlx3SettingsMock) || type == typeof(Xpr205QS3SettingsMock);
            bool isAvailable = !isMockSpecialMatch || FeatureFlags.IsDosingAvailable;

            return isAvailable;
        }

        public static BalanceMock Create(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
        {
            var availableMocks = GetAvailableBalanceMocks(softwareInfo, customUnitValidator, mockSettings);
            var mock = availableMocks.FirstOrDefault(mockItem => mockItem.LoadcellSettings.BalanceModelDesignation.Equals(mockSettings.SimulatedBalanceModelDesignation));

            if (mock == null)
            {
                // Falls back to the XPR6U designation, and First throws InvalidOperationException
                // if no mock has it. Designation matching is case-sensitive.
                mock = availableMocks.First(mockItem => mockItem.LoadcellSettings.BalanceModelDesignation.Equals("XPR6U"));
            }

            return mock;
        }

        public static BridgeType GetBalanceType(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
        {
            var balance = Create(softwareInfo, customUnitValidator, mockSettings);
            return balance.LoadcellSettings.BalanceType;
        }

        public override string ToString()
        {
            // Both professional layouts, with or without door keys, give "XPR" and any other
            // layout gives "XSR". For example, a Precious bridge with another layout yields
            // "Precision XSR - " followed by the designation.
            string terminalMod = TerminalLayout == TerminalLayoutVariant.ProfessionalWithDoorKeys || TerminalLayout == TerminalLayoutVariant.ProfessionalWithoutDoorKeys ? "XPR" : "XSR";
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2}", GetBalanceTypeName(LoadcellSettings.BalanceType), terminalMod, LoadcellSettings.BalanceModelDesignation);
        }

        private static string GetBalanceTypeName(BridgeType type)
        {
            switch (type)
            {
                case BridgeType.Magnus:
                    return "Micro";
                case BridgeType.Precious:
                    return "Precision";
                case BridgeType.Modulus:
                    return "Analytical";
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }
    }
}
