/*
 * Collects, once in its constructor, everything the system-settings printout needs. It resolves
 * the network service, Bluetooth adapter, bridge info, peripheral manager and dosing-related
 * services from ServiceLocator.Default. It wraps them in child report data adapters and records
 * availability flags. SystemSettingsReport then reads these child adapters and flags to build its
 * sections. Most flags are snapshots taken at construction. IsNetworkAdapterAvailable derives from
 * the stored adapter array, and IsBluetoothAdapterAvailable is read through
 * BluetoothAdapterReportDataAdapter on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Network;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    public class SystemSettingsReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// optionalModuleProviders must not be null: Distinct throws ArgumentNullException for a
        /// null source. The nested braces only limit the scope of local variables, and the steps
        /// run top to bottom.
        /// </summary>
        public SystemSettingsReportDataAdapter(IEnumerable<IOptionalModuleProvider> optionalModuleProviders)
        {
            // A single balance adapter is created, with no lookup.
            BalanceSettingsReportDataAdapters = new List<BalanceSettingsReportDataAdapter> { new BalanceSettingsReportDataAdapter() };
            {
                var networkService = ServiceLocator.Default.GetInstance<INetworkService>();
                var networkAdapter = networkService.EthernetAdapter;
                // A missing Ethernet adapter yields an empty array rather than null. This lets
                // IsNetworkAdapterAvailable count it safely: 1 element gives true, 0 gives false.
                WiredNetworkAdapterReportDataAdapters = networkAdapter != null ? new[] { new WiredNetworkAdapterReportDataAdapter(networkService) } : new WiredNetworkAdapterReportDataAdapter[0];
                var bluetoothAdapter = ServiceLocator.Default.GetInstance<IDaVinciBluetoothAdapter>();
                BluetoothAdapterReportDataAdapter = new BluetoothAdapterReportDataAdapter(bluetoothAdapter);
                // Snapshot at construction: true when an Ethernet adapter exists or the Bluetooth
                // adapter reports IsPlugged. AreNoInterfacesAvailable negates this value, not the
                // live Bluetooth state.
                AreInterfacesAvailable = networkAdapter != null || bluetoothAdapter.IsPlugged;
                var modules = new List<OptionalModuleInfo>();
                // Distinct uses default equality, so a provider instance listed twice contributes
                // its modules once. For example, providers A, A, B, where A offers two modules and
                // B offers one, give three entries in modules.
                foreach (var moduleProvider in optionalModuleProviders.Distinct())
                {
                    modules.AddRange(moduleProvider.OptionalModuleInfos);
                }

                ModulesReportDataAdapter = new ModulesReportDataAdapter(modules);
                {
                    var bridgeInfo = ServiceLocator.Default.GetInstance<IBridgeInfo>();
                    // Only a Modulus bridge sets this flag, which groups the modules section in
                    // the report.
                    IsModulusBridge = bridgeInfo.BridgeType == BridgeType.Modulus;
                    // Computed from the same list handed to ModulesReportDataAdapter. An empty
                    // list makes AreNoModulesAvailable true.
                    AreModulesAvailable = modules.Any();
                    {
                        var peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
                        PeripheralReportDataAdapter = new PeripheralsReportDataAdapter(peripheralManager.Peripherals);
                        // Depends on PeripheralReportDataAdapter being assigned on the previous
                        // line. The flag is true when at least one peripheral adapter results.
                        ArePeripheralsAvailable = PeripheralReportDataAdapter.PeripheralReportDataAdapters.Any();
                        CommunicationSettingsReportDataAdapters = new[] { new CommunicationSettingsReportDataAdapter() };
                        // Runs last in the constructor, once the other child adapters and flags
                        // are set.
                        CreateModulesDosingSettingsReportDataAdapter();
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the five services the dosing settings adapter needs and stores the adapter in
        /// ModulesDosingSettingsReportDataAdapter.
        /// </summary>
        private void CreateModulesDosingSettingsReportDataAdapter()
        {
            var pipetteService = ServiceLocator.Default.GetInstance<IDosingHeadConfigurationService>();
            var peripheralManagementService = ServiceLocator.Default.GetInstance<IPeripheralManagementService>();
            var sampleChangerService = ServiceLocator.Default.GetInstance<ISampleChangerService>();
            var modulesDosingSettings = ServiceLocator.Default.GetInstance<IModulesDosingSettings>();
            var localization = ServiceLocator.Default.GetInstance<ILocalization>();

            // The terminal-type flag TypeDataSettings.IsXsrTerminal is passed in as it stands when
            // the constructor runs.
            ModulesDosingSettingsReportDataAdapter = new ModulesDosingSettingsReportDataAdapter(TypeDataSettings.IsXsrTerminal, pipetteService,
                peripheralManagementService, sampleChangerService, modulesDosingSettings, localization);
        }

        public IEnumerable<BalanceSettingsReportDataAdapter> BalanceSettingsReportDataAdapters { get; private set; }
        public ModulesDosingSettingsReportDataAdapter ModulesDosingSettingsReportDataAdapter { get; private set; }
        public IEnumerable<WiredNetworkAdapterReportDataAdapter> WiredNetworkAdapterReportDataAdapters { get; private set; }
        public BluetoothAdapterReportDataAdapter BluetoothAdapterReportDataAdapter { get; private set; }

        public ModulesReportDataAdapter ModulesReportDataAdapter { get; private set; }
        public PeripheralsReportDataAdapter PeripheralReportDataAdapter { get; private set; }

        public IEnumerable<CommunicationSettingsReportDataAdapter> CommunicationSettingsReportDataAdapters { get; private set; }

        public bool AreInterfacesAvailable { get; private set; }
        /// <summary>
        /// Negation of the constructor-time snapshot, pairing with AreInterfacesAvailable in the
        /// report.
        /// </summary>
        public bool AreNoInterfacesAvailable { get { return !AreInterfacesAvailable; } }

        public bool IsModulusBridge { get; private set; }
        public bool AreModulesAvailable { get; private set; }
        public bool AreNoModulesAvailable { get { return !AreModulesAvailable; } }

        /// <summary>
        /// The array built in the constructor has at most one element, so this is true exactly when
        /// an Ethernet adapter was found.
        /// </summary>
        public bool IsNetworkAdapterAvailable { get { return WiredNetworkAdapterReportDataAdapters.Count() > 0; } }
        /// <summary>
        /// Unlike AreInterfacesAvailable, this reads IsPlugged through the Bluetooth report adapter
        /// on each access.
        /// </summary>
        public bool IsBluetoothAdapterAvailable { get { return BluetoothAdapterReportDataAdapter.IsPlugged; } }

        public bool ArePeripheralsAvailable { get; private set; }
        public bool AreNoPeripheralsAvailable { get { return !ArePeripheralsAvailable; } }
    }
}
