using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;

namespace PRIRONOR.DaVinci.Gui
{
  /// <summary>
  /// The view model to display the routine test program completion
  /// </summary>
  public class PopupRoutineTestCompletionViewModel : NavigatableViewModel
  {
    private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<PopupRoutineTestCompletionViewModel> TypeDescriptor;

    private volatile bool _disposed;

    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly IRoutineTestService _routineTestService;
    private readonly IRoutineTestGuiService _routineTestGuiService;
    private readonly IPowderDosingTestGuiService _powderDosingTestGuiService;

    private BaseRoutineTest _executingTest;

    private RoutineTestDataViewModel _routineTestDataViewModel;


    /// <summary>
    /// Initializes the static members of the <see cref="PopupRoutineTestCompletionViewModel"/> class
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
    static PopupRoutineTestCompletionViewModel()
    {
      // Only properties mapped here are exposed through the type descriptor, so a new bindable
      // property must also be added to this list.
      TypeDescriptor = GetTypeDescriptor<PopupRoutineTestCompletionViewModel>();
      TypeDescriptor.MapProperty(
        nameof(Title),
        vm => vm.Title);
      TypeDescriptor.MapProperty(
        nameof(RoutineTestDataViewModel),
        vm => vm.RoutineTestDataViewModel);
      TypeDescriptor.MapProperty(
        nameof(ConfirmCommand),
        vm => vm.ConfirmCommand);
      TypeDescriptor.MapProperty(
        nameof(PrintCommand),
        vm => vm.PrintCommand);
      TypeDescriptor.MapProperty(
        nameof(ServiceRequestCommand),
        vm => vm.ServiceRequestCommand);
      TypeDescriptor.MapProperty(
        nameof(RetryCommand),
        vm => vm.RetryCommand);
      TypeDescriptor.MapProperty(
        nameof(IsFailedPowderDosingTest),
        vm => vm.IsFailedPowderDosingTest);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PopupRoutineTestCompletionViewModel"/> class
    /// </summary>
    /// <param name="context">The context</param>
    /// <param name="navigationRoot">The navigation root</param>
    /// <param name="messageBoxGuiService">The message box gui service</param>
    /// <param name="routineTestService">The routine test service</param>
    /// <param name="routineTestGuiService">The routine test gui service</param>
    /// <param name="powderDosingTestGuiService">The powder dosing test gui service</param>
    public PopupRoutineTestCompletionViewModel(IContext context, INavigationRoot navigationRoot, IMessageBoxGuiService messageBoxGuiService, IRoutineTestService routineTestService, IRoutineTestGuiService routineTestGuiService, IPowderDosingTestGuiService powderDosingTestGuiService)
      : base(TypeDescriptor, context, navigationRoot)
    {
      _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
      _routineTestService = ParameterHelper.ThrowIfNull(routineTestService, nameof(routineTestService));
      _routineTestGuiService = ParameterHelper.ThrowIfNull(routineTestGuiService, nameof(routineTestGuiService));
      _powderDosingTestGuiService = ParameterHelper.ThrowIfNull(powderDosingTestGuiService, nameof(powderDosingTestGuiService));

      ConfirmCommand = new RelayCommand(HandleConfirmCommand);
      PrintCommand = new RelayCommand(HandlePrintCommand);
      ServiceRequestCommand = new RelayCommand(HandleServiceRequestCommand);
      RetryCommand = new RelayCommand(HandleRetryCommand);
    }

    /// <summary>
    /// Gets the print command to print routine test protocol
    /// </summary>
    /// <value>The print command</value>
    public ICommand PrintCommand
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the service request command
    /// </summary>
    /// <value>The service request command</value>
    public ICommand ServiceRequestCommand
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the retry command
    /// </summary>
    /// <value>The retry command</value>
    public ICommand RetryCommand
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the confirm command
    /// </summary>
    /// <value>The confirm command</value>
    public ICommand ConfirmCommand
    {
      get;
      private set;
    }

    
    /// <summary>
    /// The routine test data view model
    /// </summary>
    public RoutineTestDataViewModel RoutineTestDataViewModel
    {
      get
      {
        return _routineTestDataViewModel;
      }
      private set
      {
        // Assigning the same instance again raises no PropertyChanged, which avoids needless view
        // refreshes.
        if (_routineTestDataViewModel == value) return;
        _routineTestDataViewModel = value;
        OnPropertyChanged(nameof(RoutineTestDataViewModel));
      }
    }

    /// <summary>
    /// Whether the executed test was a failed powder dosing test
    /// </summary>
    public bool IsFailedPowderDosingTest
    {
      get
      {
        // Only meaningful between OnEnterContext and ReleaseResources, since the data view model
        // is null outside that window and this would throw.
        return _executingTest is PowderDosingTest && _routineTestDataViewModel.IsResultStatusError;
      }
    }

    /// <summary>
    /// The dynamic title of the popup based on the test that is finished
    /// </summary>
    public string Title
    {
      get
      {
        string resultTitle;

        using (new LockScope(Base.Threading.ServiceLock.Instance))
        {
          // Taking the service lock keeps the read of the test name consistent with the snapshot
          // taken in OnEnterContext.
          resultTitle = LocalizationHelper.Translate("{PopupRoutineTestCompletionTitle}", _executingTest.Name);
        };

        return resultTitle;
      }
    }


    /// <summary>
    /// Called when the context was entered
    /// </summary>
    /// <param name="navigationTicket">Tickets for navigation results</param>
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      //Update the data of the current test program
      using (new LockScope(Base.Threading.ServiceLock.Instance))
      {
        // Snapshot the executing test under the service lock, so that the title, the result data
        // and the view choice below all describe the same test even if the service moves on.
        _executingTest = _routineTestService.ExecutingTest;

        RoutineTestDataViewModel = new RoutineTestDataViewModel();
        // The data view model is rebuilt on every entry rather than reused, because
        // ReleaseResources disposes the previous one when the context is left.
        RoutineTestDataViewModel.Update(_executingTest, true);
      }

      ShowView(ViewKeys.PopupRoutineTestCompletion, navigationTicket);
      
      // Powder dosing tests get their own result data view. Every other test type falls through to
      // the generic layout.
      if (_executingTest is PowderDosingTest)
      {
        ShowView(ViewKeys.PopupRoutinePowderTestCompletionRoutineTestData, navigationTicket);
      }
      else
      {
        ShowView(ViewKeys.PopupRoutineTestCompletionRoutineTestData, navigationTicket);
      }

      // A null property name raises change notification for every mapped property at once, so
      // Title, IsFailedPowderDosingTest and the commands are re-read against the newly loaded
      // test.
      OnPropertyChanged(null);
    }

    /// <summary>
    /// Called when the context is left
    /// </summary>
    /// <param name="navigationTicket">Tickets for navigation results</param>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      // Leaving the popup disposes the data view model. Dispose later finds it null and does
      // nothing further.
      ReleaseResources();
    }

    /// <summary>
    /// Handles the ConfirmCommand command
    /// </summary>
    void HandleConfirmCommand()
    {
      // The popup is left before the service is told the completion was confirmed, so any
      // follow-up navigation the service starts runs with this popup already closed.
      LeaveContext();
      _routineTestGuiService.ExecuteTestCompletionConfirmed();
    }

    /// <summary>
    /// Handles the PrintCommand
    /// </summary>
    void HandlePrintCommand()
    {
      _routineTestGuiService.PrintProtocol();
    }

    /// <summary>
    /// Handles the service request command
    /// </summary>
    void HandleServiceRequestCommand()
    {
      _messageBoxGuiService.ShowServiceRequestMessageBox(LocalizationHelper.Translate("{ServiceRequestContactInfoTitle}"), true);
    }

    /// <summary>
    /// Handles the RetryCommand
    /// </summary>
    void HandleRetryCommand()
    {
      // The popup closes even when no restart follows, so Retry always dismisses it. The restart
      // is requested only after leaving, once the popup no longer holds the navigation.
      LeaveContext();

      var powderDosingTest = _executingTest as PowderDosingTest;
      // For any test type other than powder dosing, Retry acts as a plain close.
      if (powderDosingTest == null)
      {
        //Only a powder dosing test can be restarted
        return;
      }

      _powderDosingTestGuiService.RestartPowderDosingTest();

    }

    #region IDisposable Members

    /// <summary>Disposes the specified disposing.</summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected override void Dispose(bool disposing)
    {
      // The _disposed flag makes a repeated Dispose call skip the release. The base class is still
      // called every time.
      if (disposing && !_disposed)
      {
        ReleaseResources();
        _disposed = true;
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Releases the resources
    /// </summary>
    void ReleaseResources()
    {
      // A null check is needed because this runs both on leaving the context and on dispose, and
      // it may also run before any context was entered.
      if (RoutineTestDataViewModel != null)
      {
        RoutineTestDataViewModel.Dispose();
        RoutineTestDataViewModel = null;
      }
    }

    #endregion
  }
}
