using System;
using System.Collections.Generic;
using System.ComponentModel;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;

namespace PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate
{
  /// <summary>
  /// Service to update or downgrade the firmware
  /// </summary>
  public interface IFirmwareUpdateService : INotifyPropertyChanged, IDisposable
  {
    /// <summary>
    /// Gets the current FirmwareUpdateScenario
    /// </summary>
    FirmwareUpdateScenario CurrentScenario { get; }

    /// <summary>
    /// Gets the current FirmwareUpdateState
    /// </summary>
    FirmwareUpdateState CurrentState { get; }

    /// <summary>
    /// Gets whether the current update process is abortable or not
    /// There are different possibilities to abort like <see cref="ExitScenario"/>, <see cref="RequestCancel"/> or
    /// <see cref="TryAbort"/> combined with the property <see cref="IsAbortAllowed"/>
    /// </summary>
    bool IsAbortAllowed { get; }

    /// <summary>
    /// Gets whether a current canceling attempt is in progress.
    /// The cancel request is only possible (via <see cref="RequestCancel"/>) if the state is <see cref="FirmwareUpdateState.TransferringPackage"/>.
    /// In the state <see cref="FirmwareUpdateState.CheckingPackage"/> only aborting is possible (via <see cref="TryAbort"/>).
    /// </summary>
    /// <remarks>
    /// Cancel request will only be sent to the updater if this property is false.
    /// </remarks>
    bool IsCancelRequested { get; }

    /// <summary>
    /// Gets all sources e.g. mounted USBs found
    /// </summary>
    IEnumerable<string> FoundUsbSources { get; }

    /// <summary>
    /// Gets the source e.g. USB selected
    /// Set this identifier in <see cref="SelectUsbSource"/>
    /// </summary>
    string SelectedUsbSource { get; }

    /// <summary>
    /// Gets all firmware packages found
    /// </summary>
    IEnumerable<ProductSoftwarePackage> FoundPackages { get; }

    /// <summary>
    /// Gets the firmware package selected
    /// Set this package in <see cref="SelectPackage"/>
    /// </summary>
    ProductSoftwarePackage SelectedPackage { get; }

    /// <summary>
    /// Gets whether an incompatibility between the device and the terminal firmware has been detected
    /// </summary>
    bool IsIncompatibilityDetected { get; }

    /// <summary>
    /// Gets whether an incompatibility between the device's LfT software and the terminal software has been detected
    /// </summary>
    bool IsLegalForTradeIncompatibilityDetected { get; }

    /// <summary>
    /// Gets whether an incompatibility between the product software and the GWP software has been detected
    /// </summary>
    bool IsGwpIncompatibilityDetected { get; }

    /// <summary>
    /// Gets whether missing storage has been detected
    /// </summary>
    bool IsMissingStorageDetected { get; }

    /// <summary>
    /// Gets whether miinistaller had an internal error during product software installation
    /// </summary>
    bool IsErrorDuringDeviceSoftwareInstallationDetected { get; }

    /// <summary>
    /// Gets the package installed before
    /// </summary>
    ProductSoftwarePackage PreviousPackage { get; }

    /// <summary>
    /// Starts the execution of a specific update scenario
    /// </summary>
    /// <param name="scenario">Scenario to be started</param>
    void StartScenario(FirmwareUpdateScenario scenario);

    /// <summary>
    /// Exits the current scenario
    /// </summary>
    void ExitScenario();

    /// <summary>
    /// Can be used to cancel an ongoing transfer.
    /// The cancel request is only possible if the current state is <see cref="FirmwareUpdateState.TransferringPackage"/>.
    /// Cancellation sends a cancel requrest to the updater. Cancellation is finally finished by state change
    /// to <see cref="FirmwareUpdateState.Idle"/> (successful cancellation) or <see cref="FirmwareUpdateState.SelectingSource"/>.
    /// The latter indicates a finished scenario.
    /// </summary>
    void RequestCancel();

    /// <summary>
    /// Goes to the next state by the user
    /// </summary>
    void GoToNextState();

    /// <summary>
    /// Goes to the prev state by the user
    /// </summary>
    void GoToPreviousState();

    /// <summary>
    /// Selects the USB source by the user and set <see cref="SelectedUsbSource"/>
    /// </summary>
    /// <param name="path">Path to the source</param>
    void SelectUsbSource(string path);

    /// <summary>
    /// Selects the package by the user and set <see cref="SelectedPackage"/>
    /// </summary>
    /// <param name="productSoftwarePackage">Product software package</param>
    void SelectPackage(ProductSoftwarePackage productSoftwarePackage);

    /// <summary>
    /// Continues current scenario in case of error (e.g. <see cref="FirmwareUpdateState.LegalForTradeIncompatibilityDetectedAfterReplacement"/>)
    /// </summary>
    void ContinueScenario();

    /// <summary>
    /// Saves and removes an installation info if existing.
    /// </summary>
    void SaveAndRemoveInstallationInfoIfExisting();

    /// <summary>
    /// Can be used to cancel an ongoing verification.
    /// The abort is only possible if the <see cref="IsAbortAllowed"/> is true.
    /// Such a verification is only allowed in the state <see cref="FirmwareUpdateState.CheckingPackage"/>.
    /// In the state <see cref="FirmwareUpdateState.TransferringPackage"/> aborting is prohibited to ensure a correct
    /// transfer of the firmware (because that is not the terminal job, but the updater job - but the terminal cannot
    /// control the correct execution of the updater).
    /// </summary>
    /// <returns><b>true</b> if the verification is cancelled, otherwise <b>false</b>.</returns>
    bool TryAbort();

    /// <summary>
    /// Opens G3 Config UI if current variant is IxT
    /// </summary>
    void EnsureTerminalLayoutVariant();
  }
}
