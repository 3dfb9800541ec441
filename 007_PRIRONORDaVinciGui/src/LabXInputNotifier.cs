using System;
using System.ComponentModel;
using System.Threading;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.LabXContracts;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// Provides the LabX input notifier
  /// </summary>
  public class LabXInputNotifier : ILabXInputNotifier, IDisposable
  {
    private readonly ILabXBusyIndicator _busyIndicator;
    private readonly ILabXGuiNotifier _guiNotifier;
    private readonly IApplicationGuiStateProvider _applicationGuiStateProvider;
    private readonly IWorker _blockableBusinessWorker;

    internal LabXInputNotifier(
      ILabXBusyIndicator busyIndicator,
      ILabXGuiNotifier guiNotifier,
      IApplicationGuiStateProvider applicationGuiStateProvider)
    {
      _busyIndicator = busyIndicator;
      _guiNotifier = guiNotifier;
      _applicationGuiStateProvider = applicationGuiStateProvider;
      // Removed in Dispose. Otherwise the provider keeps a reference to this instance through its
      // handler.
      _applicationGuiStateProvider.PropertyChanged +=
        ApplicationGuiStateProviderOnPropertyChanged;
      _blockableBusinessWorker = ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker");
    }

    #region ILabXInputNotifier implementation

    /// <summary>
    /// Sends an input notification for LabX
    /// </summary>
    /// <param name="response">The input notification</param>
    /// <param name="forceSend">Bypass input notification instance and force a LabX input notification to be sent</param>
    public bool SendInputNotification(InputNotification response, bool forceSend)
    {
      ParameterHelper.ThrowIfNull(response, "response");

      // With no notifier, nothing is queued and the busy indicator is not shown.
      if (null == _guiNotifier)
      {
        return false;
      }

      // forceSend skips only this check. A missing notifier still returns false.
      if (!_busyIndicator.AreInputNotificationsEnabled && !forceSend)
      {
        return false;
      }

      // True means the task was queued, not that the notification reached the server.
      _blockableBusinessWorker.DoTask(
        () =>
        {
          // Waiting for the input transition effect when a user click a button in an HMI control
          Thread.Sleep(50);
          // The worker runs off the UI thread, so showing the indicator is queued to the
          // dispatcher. It may appear only after the server call below has begun.
          Application.Current.Dispatcher.BeginInvoke(
            (Action) (() => { _busyIndicator.Show(); }));
          _guiNotifier.SendInputNotification(response);
        }
      );

      return true;
    }

    /// <summary>
    /// Sends an LogOn screen notification for LabX
    /// </summary>
    /// <param name="windowId">Id of the LogOn window</param>
    /// <param name="button">Which button was pressed on the login screen</param>
    /// <param name="userName">Username used</param>
    /// <param name="password">Unencrypted password</param>
    public bool SendLoginScreenNotification(string windowId, LogOnButton button,
      string userName, string password)
    {
      //We don't want the busy indicator to spin for ever, so it is ended again if the notification could not be sent
      _busyIndicator.Show();
      var notificationSent = _guiNotifier.SendLoginScreenNotification(windowId, button, userName, password);

      // Only the failure path ends the indicator here. On success it stays shown until something
      // else ends it.
      if (!notificationSent)
        _blockableBusinessWorker.DoTask(
          () => Application.Current.Dispatcher.BeginInvoke(
            (Action)(() => { _busyIndicator.EndUpdate(); })));

      return notificationSent;
    }
    #endregion

    private void ApplicationGuiStateProviderOnPropertyChanged(object sender,
      PropertyChangedEventArgs propertyChangedEventArgs)
    {
      //If missing content response is received and document closed then show busy indicator, because measurements view will load.
      if (propertyChangedEventArgs.PropertyName == "StandaloneContentState" && !_applicationGuiStateProvider.IsLabXViewNavigated
        && _applicationGuiStateProvider.StandaloneContentState == StandaloneContentState.None && IsLabXConnected)
      {
        _busyIndicator.Show();
      }
    }

    private static bool IsLabXConnected
    {
      get
      {
        ILabXServerConnection labxConnection;
        // A connection that cannot be resolved counts as not connected.
        return ServiceLocator.Default.TryGetInstance(out labxConnection) && labxConnection.ConnectionState == LabXConnectionState.Connected;
      }
    }

    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // Only the event is released here. Other resources are left alone.
      if (disposing)
      {
        _applicationGuiStateProvider.PropertyChanged -=
          ApplicationGuiStateProviderOnPropertyChanged;
      }
    }
    #endregion
  }
}
