using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.BusinessLogic.Sessions;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Read-only view of the balance's quality state. Members return DependentValue wrappers, so
    /// callers read the value through the wrapper rather than as a plain value. The shown executor
    /// does not take its readings from here directly; it only hands this service on to
    /// LabXWeighingProcessService. Several summaries name QualityState fields, and the types of
    /// those fields are not shown here.
    /// </summary>
    public interface IQualityStateService
    {
        /// <summary>
        /// Returns a value indicating whether the balance is ready for import tasks.
        /// </summary>
        bool IsImportReady { get; }

        /// <summary>
        /// Returns a value indicating whether the balance is in normal client mode.
        /// </summary>
        bool IsNormalClientModeActive { get; }

        /// <summary>
        /// Returns a value indicating whether the last adjust and reset result were successful.
        /// </summary>
        bool IsSensorReady { get; }

        /// <summary>
        /// Returns a value indicating whether the quality state is ready for weighing.
        /// </summary>
        bool IsWeighingReady { get; }

        /// <summary>
        /// Returns the FuzzyWeighValue from the QualityState.
        /// </summary>
        DependentValue<Weight> FuzzyWeighValue { get; }

        /// <summary>
        /// Returns the rounded FuzzyWeighValue from the QualityState.
        /// </summary>
        DependentValue<Weight> RoundedFuzzyWeighValue { get; }

        /// <summary>
        /// Returns the NetToGrossValue from the QualityState.
        /// </summary>
        DependentValue<NetToGross> NetToGrossValue { get; }

        /// <summary>
        /// Returns the TareWeightValue from the QualityState.
        /// </summary>
        DependentValue<Weight> TareWeightValue { get; }

        /// <summary>
        /// Returns the ZeropointIsValid from the QualityState.
        /// </summary>
        bool ZeropointIsValid { get; }

        /// <summary>
        /// Returns the SpotActiveFlag from the QualityState.
        /// </summary>
        DependentValue<bool> SpotStateValue { get; }

        /// <summary>
        /// Returns the Zeropoint from the QualityState.
        /// </summary>
        DependentValue<Weight> ZeropointValue { get; }

        /// <summary>
        /// Returns the OutOfLevel value from QualityState.
        /// </summary>
        DependentValue<bool> OutOfLevelValue { get; }

        /// <summary>
        /// Returns the DriftRatePPM from the QualityState.
        /// </summary>
        DependentValue<int> DriftRatePPM { get; }

        /// <summary>
        /// Returns true if there is a new result from the quality state service available.
        /// </summary>
        bool NewResultAvailable { get; }

        /// <summary>
        /// Returns false if the quality state servier service is not running.
        /// </summary>
        bool IsRunning { get; }

        /// <summary>
        /// Returns the EchoDelayTime from the QualityState.
        /// </summary>
        DependentValue<TimeValue> EchoDelayTimeValue { get; }

        /// <summary>
        /// Returns the QualityState.
        /// </summary>
        QualityState QualityState { get; }

        /// <summary>
        /// Returns the instrument state related to the current quality state.
        /// </summary>
        InstrumentState InstrumentState { get; }

        /// <summary>
        /// Returns the TemperatureProbe (although the temperature is no longer in the QualityState).
        /// </summary>
        TemperatureProbe TemperatureProbe { get; }

        /// <summary>
        /// Returns the collection of <see cref="DrawerProperties"/>.
        /// </summary>
        DrawerProperties[] DrawerProperties { get; }
    }
}
