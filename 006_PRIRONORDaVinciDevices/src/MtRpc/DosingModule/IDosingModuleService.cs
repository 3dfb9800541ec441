using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingModule
{
    /// <summary>
    /// Interface of the service for the dosing module device.
    /// </summary>
    public interface IDosingModuleService : IReservableResource<Guid>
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
        /// Event fired when a dosing has been started.
        /// </summary>
        event EventHandler DosingStarted;

        /// <summary>
        /// Event fired when a dosing has finished.
        /// </summary>
        event EventHandler<DosingFinishedEventArgs> DosingFinished;

        /// <summary>
        /// Gets a value indicating whether the dosing module is available or not.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets the type of the dosing module.
        /// </summary>
        DosingModuleType ModuleType { get; }

        /// <summary>
        /// Couples the head of the dosing module.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="asyncCallback">The callback method.</param>
        void CoupleHead(Guid reservationId, AsyncCallback<CouplingResult> asyncCallback);

        /// <summary>
        /// Gets the coupling status.
        /// </summary>
        /// <returns>The coupling status.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        CouplingStatus GetCouplingStatus();

        /// <summary>
        /// Gets the position of the coupling traverse.
        /// </summary>
        /// <returns>The coupling position.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        float GetCouplingPosition();

        /// <summary>
        /// Gets the current status of the dosing module.
        /// </summary>
        /// <returns>The current status of the dosing module.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        DosingStatus GetCurrentStatus();

        /// <summary>
        /// Decouples the head of the dosing module.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="asyncCallback">The callback method.</param>
        void DecoupleHead(Guid reservationId, AsyncCallback<CouplingResult> asyncCallback);

        /// <summary>
        /// Moves the pin of the pen down so it's on dosing position (touches the sample).
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="asyncCallback">The callback method.</param>
        void MovePinDown(Guid reservationId, AsyncCallback<MovePinResult> asyncCallback);

        /// <summary>
        /// Moves the pin of the pen up.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="asyncCallback">The callback method.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PinUp")]
        void MovePinUp(Guid reservationId, AsyncCallback<MovePinResult> asyncCallback);

        /// <summary>
        /// Gets the powder algorithm parameter.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="actualWeightInGram">The actual weight of the plate.</param>
        /// <returns>The powder algorithm parameter.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        ParamAlgorithmPowder ReadParamAlgoPowder(Guid reservationId, decimal actualWeightInGram);

        /// <summary>
        /// Sets the powder algorithm parameter.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="paramAlgorithmPowder">The powder algorithm parameter.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        void WriteParamAlgoPowder(Guid reservationId, ParamAlgorithmPowder paramAlgorithmPowder);

        /// <summary>
        /// Sets the liquid algorithm parameter.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="paramAlgorithmLiquid">The liquid algorithm parameter.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
        void WriteParamAlgoLiquid(Guid reservationId, ParamAlgorithmLiquid paramAlgorithmLiquid);

        /// <summary>
        /// Starts a dosing algorithm.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="algorithm">The type of the algorithm.</param>
        /// <param name="targetWeightInGram">The target weigth for the dosing.</param>
        /// <param name="lowerToleranceInPercent">The lower tolerance for the target weigth in percent.</param>
        /// <param name="upperToleranceInPercent">The upper tolerance for the target weigth in percent.</param>
        /// <param name="isSafePosEqualDosingPos">Indication whether the safe position is equal to the dosing position.</param>
        /// <param name="asyncCallback">The callback method when the dosing is finished.</param>
        void StartDosing(Guid reservationId, AlgorithmType algorithm, decimal targetWeightInGram, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> asyncCallback);

        /// <summary>
        /// Starts the dosing stream with the given algorithm.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="algorithmType">The type of the algorithm.</param>
        void StartDosingStream(Guid reservationId, AlgorithmType algorithmType);

        /// <summary>
        /// Stops the currently running dosing stream.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        void StopDosingStream(Guid reservationId);

        /// <summary>
        /// Cancels the currently running dosing.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        void CancelDosing(Guid reservationId);

        /// <summary>
        /// Taps on the pen.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="intensity">The intensity of the tapping.</param>
        void Tap(Guid reservationId, int intensity);

        /// <summary>
        /// Purges the head of the dosing module.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        /// <param name="durationInMs">The cleaning duration.</param>
        /// <param name="asyncCallback">Called when purge is over, either by successful start procdeedure or by canceling the procedure.</param>
        void Purge(Guid reservationId, uint durationInMs, AsyncCallback<PurgeStatus> asyncCallback);

        /// <summary>
        /// Cancels the running purge.
        /// </summary>
        /// <param name="reservationId">The reservation id.</param>
        void CancelPurge(Guid reservationId);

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
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Algo")]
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
