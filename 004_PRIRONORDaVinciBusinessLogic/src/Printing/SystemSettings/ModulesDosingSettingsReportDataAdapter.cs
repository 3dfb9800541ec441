namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
    using PRIRONOR.DaVinci.BusinessLogic.Helpers;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Data adapter class for the modules dosing settings entries to be printed.
    /// </summary>
    public class ModulesDosingSettingsReportDataAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModulesDosingSettingsReportDataAdapter"/> class.
        /// </summary>
        /// <param name="isXsrTerminal">
        /// If the terminal is an XSR, no modules dosing settings is available and
        ///                         to be printed.
        /// </param>
        /// <param name="dosingHeadConfigurationService">
        /// The configuration service for the dosing head label printing.
        /// </param>
        /// <param name="peripheralManagementService">
        /// The peripheral management service to get the peripherals from.
        /// </param>
        /// <param name="sampleChangerService">
        /// The service to retrieve the sample changer availability status.
        /// </param>
        /// <param name="modulesDosingSettings">
        /// Module dosing settings providing access to settings relevant for dosing
        /// </param>
        public ModulesDosingSettingsReportDataAdapter(bool isXsrTerminal, IDosingHeadConfigurationService dosingHeadConfigurationService, IPeripheralManagementService peripheralManagementService, ISampleChangerService sampleChangerService, IModulesDosingSettings modulesDosingSettings, ILocalization localization)
        {
            // sampleChangerService is not checked here, though it is dereferenced on non-XSR
            // terminals.
            ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            ParameterHelper.ThrowIfNull(peripheralManagementService, "peripheralManagementService");
            ParameterHelper.ThrowIfNull(modulesDosingSettings, "modulesDosingSettings");
            ParameterHelper.ThrowIfNull(localization, "localization");
            // On XSR terminals all three child adapters stay null, so every availability flag is
            // false and the report is hidden.
            if (!isXsrTerminal)
            {
                var dosingHeadLabelConfiguration = dosingHeadConfigurationService.ReadHeadPrintLabelConfiguration();
                // The label text for each field id is built as a placeholder key wrapped in
                // braces, e.g. id Name gives the key "{DosingHeadLabelFieldIdName}", and the
                // whole key is run through the translator.
                DosingHeadLabelDataAdapter = new PrintLabelSettingsReportDataAdapter<DosingHeadLabelFieldId>(dosingHeadLabelConfiguration, id => LocalizationHelper.Translate("{DosingHeadLabelFieldId" + id + "}"));

                // The sample changer adapter exists only when the service reports a changer at
                // construction time; later changes are not reflected.
                var isAvailable = sampleChangerService.IsSampleChangerAvailable;
                if (isAvailable)
                {
                    SampleChangerDataAdapter = new SampleChangerSettingsReportDataAdapter(modulesDosingSettings);
                }

                // A pump counts as present if any registered peripheral implements IPump; the list
                // is read once here.
                var containsPump = peripheralManagementService.Peripherals.OfType<IPump>().Any();
                if (containsPump)
                {
                    PumpDataAdapter = new PumpSettingsReportDataAdapter(modulesDosingSettings, localization);
                }
            }
        }

        /// <summary>
        /// Gets a flag whether the report can be printed.
        /// </summary>
        public bool IsReportAvailable
        {
            get
            {
                // The sample changer is deliberately not part of this check, so a changer without
                // a head label or pump prints nothing.
                return IsDosingHeadLabelAvailable || IsPumpAvailable;
            }
        }

        /// <summary>
        /// Gets the dosing head label data adapter
        /// </summary>
        public PrintLabelSettingsReportDataAdapter<DosingHeadLabelFieldId> DosingHeadLabelDataAdapter { get; private set; }

        /// <summary>
        /// Gets an available state of the dosing head label.
        /// </summary>
        public bool IsDosingHeadLabelAvailable
        {
            get
            {
                // Availability is inferred from whether the adapter was created, which only
                // happens on non-XSR terminals.
                return DosingHeadLabelDataAdapter != null;
            }
        }

        /// <summary>
        /// Gets the pump settings data adapter
        /// </summary>
        public PumpSettingsReportDataAdapter PumpDataAdapter { get; private set; }

        /// <summary>
        /// Gets an available state of the pump.
        /// </summary>
        public bool IsPumpAvailable
        {
            get
            {
                return PumpDataAdapter != null;
            }
        }

        /// <summary>
        /// Gets the data adapter for the sample changer settings printing
        /// </summary>
        public SampleChangerSettingsReportDataAdapter SampleChangerDataAdapter { get; private set; }

        /// <summary>
        /// Gets an available state of the sample changer.
        /// </summary>
        public bool IsSampleChangerAvailable
        {
            get
            {
                return SampleChangerDataAdapter != null;
            }
        }
    }
}
