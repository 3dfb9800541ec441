using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.DdkWrapper;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    /// <summary>
    /// Controls a dosing module. Calibration and dosage of powder or liquid.
    /// </summary>
    public interface IDosingModule : IRpcDeviceService, IDisposable
    {
        /// <summary>
        /// Event fired when the state of the dosing module changed.
        /// </summary>
        event EventHandler<DosingModuleStatusUpdateEventArgs> DosingModuleStatusUpdated;

        /// <summary>
        /// Event fired when coupling of the Dosing Head is over.
        /// </summary>
        event EventHandler<CouplingResultEventArgs> CouplingResultUpdated;

        /// <summary>
        /// Event fired when Purge is over.
        /// </summary>
        event EventHandler<PurgeStatusUpdatedEventArgs> PurgeStatusUpdated;

        /// <summary>
        /// Event fired when a dosing has been started.
        /// </summary>
        event EventHandler DosingStarted;

        /// <summary>
        /// Event fired when a dosing has finished.
        /// </summary>
        event EventHandler<DosingFinishedEventArgs> DosingFinished;

        /// <summary>
        /// Gets the serial number of the module.
        /// </summary>
        string SerialNumber { get; }

        /// <summary>
        /// Gets the type of the dosing module.
        /// </summary>
        DosingModuleType ModuleType { get; }

        /// <summary>
        /// Gets the device info.
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Gets the current status of the dosing module.
        /// It's not neccessary to be connected to the dosing module.
        /// </summary>
        /// <returns>The current status of the dosing module.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        DosingStatus GetCurrentStatus();

        /// <summary>
        /// Gets the powder algorithm parameter.
        /// </summary>
        /// <param name="actualWeightInGram">The actual weight of the plate.</param>
        /// <returns>The powder algorithm parameter.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        ParamAlgorithmPowder ReadParamAlgoPowder(decimal actualWeightInGram);

        /// <summary>
        /// Sets the powder algorithm parameter.
        /// </summary>
        /// <param name="powderAlgorithmParameters">The powder algorithm parameter.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        void WriteParamAlgoPowder(ParamAlgorithmPowder powderAlgorithmParameters);

        /// <summary>
        /// Gets the liquid algorithm parameter.
        /// </summary>
        /// <returns>The liquid algorithm parameter.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        ParamAlgorithmLiquid ReadParamAlgoLiquid();

        /// <summary>
        /// Sets the liquid algorithm parameter.
        /// </summary>
        /// <param name="liquidAlgorithmParameters">The liquid algorithm parameter.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        void WriteParamAlgoLiquid(ParamAlgorithmLiquid liquidAlgorithmParameters);
        
        /// <summary>
        /// Gets the supported dosing algorithm.
        /// </summary>
        /// <returns>The supported dosing algorithm.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        IEnumerable<AlgorithmType> GetSupportedAlgorithms();

        /// <summary>
        /// Starts a dosing algorithm.
        /// </summary>
        /// <param name="algorithm">The type of the algorithm.</param>
        /// <param name="targetWeightInGram">The target weigth for the dosing.</param>
        /// <param name="lowerToleranceInPercent">The lower tolerance for the target weigth in percent.</param>
        /// <param name="upperToleranceInPercent">The upper tolerance for the target weigth in percent.</param>
        /// <param name="isSafePosEqualDosingPos">Indication whether the safe position is equal to the dosing position.</param>
        /// <param name="finishedCallback">The callback method when the dosing is finished.</param>
        void StartDosing(AlgorithmType algorithm, decimal targetWeightInGram, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> finishedCallback);

        /// <summary>
        /// Starts the dosing stream with the given algorithm.
        /// </summary>
        /// <param name="algorithm">The dosing algorithm.</param>
        void StartDosingStream(AlgorithmType algorithm);

        /// <summary>
        /// Stops the currently running dosing stream.
        /// </summary>
        void StopDosingStream();

        /// <summary>
        /// Cancels the currently running dosing.
        /// </summary>
        void CancelDosing();

        /// <summary>
        /// Decouples the head of the dosing module.
        /// </summary>
        [Obsolete("Use DecoupleHead with AsyncCallback instead.")]
        void DecoupleHead();

        /// <summary>
        /// Couples the head of the dosing module.
        /// </summary>
        /// <param name="finishedCallback">The callback result delegate.</param>
        void CoupleHead(AsyncCallback<CouplingResult> finishedCallback);

        /// <summary>
        /// Decouples the head of the dosing module.
        /// </summary>
        /// <param name="finishedCallback">The callback result delegate.</param>
        void DecoupleHead(AsyncCallback<CouplingResult> finishedCallback);

        /// <summary>
        /// Taps on the pen.
        /// </summary>
        /// <param name="intensity">The intensity of the tapping.</param>
        void Tap(int intensity);

        /// <summary>
        /// Purges the head of the dosing module.
        /// </summary>
        /// <param name="duration">The cleaning duration.</param>
        /// <param name="finishedCallback">Called when purge is over, either by successful start procedure or by canceling the procedure.</param>
        void Purge(uint duration, AsyncCallback<PurgeStatus> finishedCallback);

        /// <summary>
        /// Cancels the running purge.
        /// </summary>
        void CancelPurge();

        /// <summary>
        /// Moves the pin of the pen up, so it won't touch the sample below.
        /// </summary>
        /// <param name="finishedCallback">Gets called when the pin has moves into safety position.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PinUp")]
        void MovePinUp(AsyncCallback<MovePinResult> finishedCallback);

        /// <summary>
        /// Moves the pin of the pen down so it's on dosing position (touches the sample).
        /// </summary>
        /// <param name="finishedCallback">Gets called when the pin has moves into dosing position.</param>
        void MovePinDown(AsyncCallback<MovePinResult> finishedCallback);

        /// <summary>
        /// Gets the coupling status.
        /// </summary>
        /// <returns>The coupling status.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must not throw exceptions.")]
        CouplingStatus GetCouplingStatus();

        /// <summary>
        /// Gets the position of the coupling traverse.
        /// </summary>
        /// <returns>The coupling position.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must not throw exceptions.")]
        float GetCouplingPosition();

        /// <summary>
        /// Gets the number of dosing parameters of a given algorithm.
        /// </summary>
        /// <param name="algorithmType">The algorithm.</param>
        /// <returns>The number of dosing parameters.</returns>
        byte GetNumberOfDosingParameterSettings(AlgorithmType algorithmType);

        /// <summary>
        /// Gets a dosing parameter setting at a given position.
        /// </summary>
        /// <param name="algorithmType">The type of the algorithm.</param>
        /// <param name="index">The index of the parameter.</param>
        /// <returns>The setting.</returns>
        DosingParameter GetDosingParameterSetting(AlgorithmType algorithmType, byte index);

        /// <summary>
        /// Sets a dosing parameter setting at a given position.
        /// </summary>
        /// <param name="algorithmType">The type of the algorithm.</param>
        /// <param name="index">The index of the parameter.</param>
        /// <param name="value">The value to the parameter.</param>
        void SetDosingParameterSetting(AlgorithmType algorithmType, byte index, float value);

        /// <summary>
        /// Enables/Disables the sending of dosing weight data. 
        /// </summary>
        /// <param name="enable">True to enable, otherwise false.</param>
        void EnableSendDosingData(bool enable);

        /// <summary>
        /// Gets whether the sending of dosing weight data is enabled or disabled
        /// </summary>
        /// <returns>True, if enabled, otherwise false.</returns>
        bool IsEnabledSendDosingData();

        /// <summary>
        /// Gets the build date of the firmware of the device.
        /// </summary>
        /// <returns>
        /// The build date of the firmware.
        /// </returns>
        string QueryBuildDate();

        /// <summary>
        /// Gets the number of Powder Algorithm Gears of the device.
        /// </summary>
        /// <returns>
        /// The number of Powder Algorithm Gears.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        byte GetNumberOfPowderAlgoGears();

        /// <summary>
        /// Get the Gear Settings of a Powder Algorithm Gear
        /// </summary>
        /// <param name="gearNumber">The gear number to get the settings from.</param>
        /// <returns>The Gear Settings</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        AlgoGearSetting GetPowderAlgoGearSettings(byte gearNumber);

        /// <summary>
        /// Sets the Gear Settings of a PowderAlgorithms Gear
        /// </summary>
        /// <param name="gearNumber">The gear number to set the settings for.</param>
        /// <param name="gearSettings">The new gear settings.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        void SetPowderAlgoGearSettings(byte gearNumber, AlgoGearSetting gearSettings);
    }
}
