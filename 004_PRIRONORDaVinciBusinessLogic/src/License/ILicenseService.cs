using System.ComponentModel;
using LabXContracts.Licensing;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.License.Lri;

namespace PRIRONOR.DaVinci.BusinessLogic.License
{
  /// <summary>
  /// A service to check the availability and activation of licenses for the terminal.
  /// </summary>
  public interface ILicenseService
  {
    /// <summary>
    /// Event to notify on changes concerning licensing.
    /// </summary>
    event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Gets a value indicating whether the user agreed to the EULA.
    /// </summary>
    bool IsEulaAgreed { get; }

    /// <summary>
    /// Records the user's confirmation of the EULA.
    /// </summary>
    void AgreeEula();
  }

  /// <summary>
  /// This interface grants access to actual information of the license service.
  /// </summary>
  public interface ILicenseCheck
  {
    /// <summary>
    /// Synchronously returns the information whether the currently used license enable the given license info record.
    /// </summary>
    /// <param name="licenseInfo">A license info record provide by the caller.</param>
    /// <returns>
    ///   <see langword="true"/> if the currently used license is applicable for the given license info record; otherwise, <see langword="false"/>.
    /// </returns>
    bool IsLicensed(LicenseInfoRecord licenseInfo);

    #region configurable licence info

    /// <summary>
    /// Registers the license info (everything but the fixed license info; not reference counted; multiple calls in a row don't make any difference)
    /// to enable the notification when anything is changed in the license state.
    /// </summary>
    /// <param name="licenseInfo">the license info to be configurable</param>
    /// <remarks>
    /// This must not be called for the fixed license info. If nothing is registered, <see cref="LicenseChanged"/> will never be raised.
    /// </remarks>
    void AddConfigurableLicenseInfo(LicenseInfoRecord licenseInfo);

    /// <summary>
    /// Removes the license info from the set (everything but the fixed license info; not reference counted. Multiple calls in a row don't make any difference).
    /// </summary>
    /// <param name="licenseInfo">the license info to be removed</param>
    void RemoveConfigurableLicenseInfo(LicenseInfoRecord licenseInfo);

    /// <summary>
    /// Event to notify on changes concerning licensing.
    /// </summary>
    event System.EventHandler<System.EventArgs> LicenseChanged;

    #endregion

  }

  /// <summary>
  /// License manager providing all methods of the ILicenseCheck interface. 
  /// Provides additional functionality for customer LRI creation and activation.
  /// </summary>
  public interface ILicenseManager : ILicenseCheck
  {
    /// <summary>
    /// Gets a value indicating whether the licenses for the assemblies/products are configurable (activatable).
    /// </summary>
    bool AreLicensesConfigurable { get; }

    /// <summary>
    /// Gets the hardware id needed to create a customer LRI.
    /// </summary>
    /// <param name="licenseInfo">The license info record from which the hardware id is to be retrieved.</param>
    /// <returns>The hardware id.</returns>
    string GetLicenseRegistrationInformation(LicenseInfoRecord licenseInfo);

    /// <summary>
    /// Activates a given license by short activation code.
    /// </summary>
    /// <param name="shortActivationCode">The license activation code.</param>
    /// <returns><see langword="true"/> if the license could be activated otherwise <see langword="false"/>.</returns>
    bool ActivateLicense(string shortActivationCode);

    /// <summary>
    /// Provides functionality to decrypt and return the short activation code for a given license info.
    /// </summary>
    /// <param name="licenseInfo">License info to use for short activation code decoding</param>
    /// <returns>The decoded short activation code</returns>
    string GetShortActivationCode(LicenseInfoRecord licenseInfo);
  }

  /// <summary>
  /// Provides functionality to monitor the active license state during the whole runtime of the terminal and 
  /// switch between these states according to expiration date.
  /// </summary>
  public interface ILicenseMonitor : System.IDisposable
  {
    /// <summary>
    /// Activates the license monitor.
    /// </summary>
    void Activate();

    /// <summary>
    /// Deactivates the license monitor.
    /// </summary>
    void Deactivate();
  }

  /// <summary>
  /// Defines the states of the method license
  /// </summary>
  public enum MethodLicenseState
  {
    /// <summary>
    /// No license is required.
    /// </summary>
    LicenseNotRequired,

    /// <summary>
    /// Method is licensed.
    /// </summary>
    Licensed,

    /// <summary>
    /// Method is not licensed.
    /// </summary>
    NotLicensed
  }
}
