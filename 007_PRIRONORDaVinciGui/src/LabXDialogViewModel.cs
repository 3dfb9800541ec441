/*
 * Presents a LabX content dialog. Update takes a ShowContentDialogRequest and stores the window
 * id, title and icon. It passes the bottom buttons to the workaction area and routes the content
 * to the grid, property editor or user-message child view model. It also records an action that
 * Show later runs to open the matching nested view. The child view models exist only between
 * OnEnterContext and OnLeaveContext, so Update and Show need an entered context. User input goes
 * out through InputNotifier tagged with the stored window id, and input from the bottom buttons
 * also leaves the context.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
  public class LabXDialogViewModel : NavigatableViewModel, ILabXWindowViewModel<ShowContentDialogRequest>, IWorkactionAreaProvider
  {
    #region constants

    private static readonly ILog Logger = LogManager.GetLogger(typeof (LabXDialogViewModel));
    /// <summary>
    /// Shared by all instances; the static constructor registers the bindable properties on it
    /// once.
    /// </summary>
    private static readonly ITypeDescriptor<LabXDialogViewModel> TypeDescriptor = GetTypeDescriptor<LabXDialogViewModel>();

    #endregion

    #region attributes

    private bool _disposed;

    /// <summary>
    /// Set by Update and null before the first call; it tags every outgoing input notification and
    /// is echoed by CreateReply.
    /// </summary>
    private string _windowId;

    private string _icon;

    private string _title;

    private IScreenInfoService _screenInfoService;

    /// <summary>
    /// Show invokes this unconditionally, so it relies on an earlier Update whose content was a
    /// grid, property editor or user message; content of any other type leaves the previous action
    /// in place.
    /// </summary>
    private Action _showNestedViewsAction;

    #endregion

    #region constructors

    static LabXDialogViewModel()
    {
      // Only these three properties are mapped to getters for the binding framework; the others
      // are not registered here.
      TypeDescriptor.MapProperty(nameof(Icon), model => model.Icon);
      TypeDescriptor.MapProperty(nameof(Title), model => model.Title);
      TypeDescriptor.MapProperty(nameof(WorkactionAreaViewModel), model => model.WorkactionAreaViewModel);
    }

    public LabXDialogViewModel(IContext context, INavigationRoot navigationRoot)
      : base(TypeDescriptor, context, navigationRoot)
    {
      _icon = string.Empty;
      _title = string.Empty;

      // Each name is given to its child view model in OnEnterContext and reused in the scroll
      // resets built by Update, so both refer to the same area.
      PropertyEditorScrollAreaName = "LabXDialogPropertyEditorScrollArea";
      GridScrollAreaName = "LabXDialogGridScrollArea";
      UserMessageScrollAreaName = "LabXDialogUserMessageScrollArea";

      // Resolved once from the global locator, handed to each new workaction area view model, and
      // dropped on Dispose.
      _screenInfoService = ServiceLocator.Default.GetInstance<IScreenInfoService>();
    }

    #endregion

    #region properties

    public string PropertyEditorScrollAreaName { get; private set; }

    public string GridScrollAreaName { get; private set; }

    public string UserMessageScrollAreaName { get; private set; }

    /// <summary>
    /// Must be assigned before any input arrives, because the callbacks created in OnEnterContext
    /// and HandleInputData call it without a null check.
    /// </summary>
    public ILabXInputNotifier InputNotifier { get; set; }

    /// <summary>
    /// This and the three child view models below are null until OnEnterContext and become null
    /// again after ReleaseResources.
    /// </summary>
    public LabXWorkactionAreaViewModel WorkactionAreaViewModel { get; private set; }

    public LabXGridViewModel GridViewModel { get; private set; }

    public LabXPropertyEditorViewModel PropertyEditorViewModel { get; private set; }

    public LabXUserMessageViewModel UserMessageViewModel { get; private set; }

    public string Title
    {
      get { return _title; }
      private set
      {
        // Raises a change only for a real new value, although Update later raises a change for
        // every property anyway.
        if (_title == value)
        {
          return;
        }
        _title = value;
        OnPropertyChanged(nameof(Title));
      }
    }

    public string Icon
    {
      get { return _icon; }
      set
      {
        if (_icon == value)
        {
          return;
        }
        _icon = value;
        OnPropertyChanged(nameof(Icon));
      }
    }

    #endregion

    #region methods

    /// <summary>
    /// Dereferences the child view models without null checks, so OnEnterContext must have run
    /// first.
    /// </summary>
    public void Update(ShowContentDialogRequest message)
    {
      _windowId = message.WindowId;
      Title = message.Title;
      Icon = PathProvider.GetLabXIconPath(message.Icon);

      WorkactionAreaViewModel.Update(message.BottomButtons);
      // At most one branch runs. Each branch fills its child view model now but defers showing it,
      // because the nested view can only be shown after the dialog view in Show.
      if (message.Content is LabXGrid)
      {
        GridViewModel.Update(message.Content as LabXGrid);
        _showNestedViewsAction = () =>
        {
          ShowView(ViewKeys.LabXSelectionDialogGrid, NavigationTicket.EmptyTicket);
          // Resets the vertical scroll of that area to 0, so new content always starts at the top.
          GridViewModel.UpdateScrollPositions(new ScrollInfo[] { new ScrollInfo
          {
            Name = GridScrollAreaName,
            ScrollPosition = 0,
            Orientation = Orientation.Vertical
          } }, Logger);
        };
      }
      else if (message.Content is LabXPropertyEditor)
      {
        PropertyEditorViewModel.Update(message.Content as LabXPropertyEditor);
        _showNestedViewsAction = () =>
        {
          ShowView(ViewKeys.LabXInputDialogPropertyEditor, NavigationTicket.EmptyTicket);
          PropertyEditorViewModel.UpdateScrollPositions(new ScrollInfo[] { new ScrollInfo
          {
            Name = PropertyEditorScrollAreaName,
            ScrollPosition = 0,
            Orientation = Orientation.Vertical
          } }, Logger);
        };
      }
      else if (message.Content is LabXUserMessage)
      {
        UserMessageViewModel.Update(message.Content as LabXUserMessage);
        _showNestedViewsAction = () =>
        {
          ShowView(ViewKeys.LabXUserMessageInDialog, NavigationTicket.EmptyTicket);
          UserMessageViewModel.UpdateScrollPositions(new ScrollInfo[] { new ScrollInfo
          {
            Name = UserMessageScrollAreaName,
            ScrollPosition = 0,
            Orientation = Orientation.Vertical
          } }, Logger);
        };
      }

      // A null property name tells bindings that all properties changed, which also refreshes the
      // workaction area reference.
      OnPropertyChanged(null);
    }

    public void Show(NavigationTicket navigationTicket)
    {
      ShowView(ViewKeys.LabXDialog, navigationTicket);
      // The order matters: the outer dialog view is shown first, then the nested view is shown
      // inside it.
      _showNestedViewsAction();
    }

    /// <summary>
    /// Each child is null-checked because this also runs from ReleaseResources, which can happen
    /// before any context was entered.
    /// </summary>
    public void Clear()
    {
      if (WorkactionAreaViewModel != null)
      {
        WorkactionAreaViewModel.Buttons.Clear(true);
      }
      if (PropertyEditorViewModel != null)
      {
        PropertyEditorViewModel.Clear();
      }
      if (GridViewModel != null)
      {
        GridViewModel.Clear();
      }
    }

    public ShowLabXWindowReply CreateReply()
    {
      // Identifies the window that was shown to the requester.
      return new ShowLabXWindowReply { PreviousWindowId = _windowId };
    }

    /// <summary>
    /// Creates only the children that are missing, so re-entering without leaving keeps the
    /// existing children and their content.
    /// </summary>
    public override void OnEnterContext(NavigationTicket navigationTicket)
    {
      if (WorkactionAreaViewModel == null)
      {
        WorkactionAreaViewModel = new LabXWorkactionAreaViewModel(_screenInfoService, ScreenKind.LabXDialog, HandleInputData);
      }
      if (GridViewModel == null)
      {
        // Grid input is sent straight to the notifier with the force flag false and the dialog
        // stays open; the property editor below passes through each input's ForceSend flag
        // instead.
        GridViewModel = new LabXGridViewModel(
          buttonInputData => InputNotifier.SendInputNotification(buttonInputData.CreateInputNotification(_windowId), false),
          ButtonGroup.None,
          GridScrollAreaName, LabXGridHost.Dialog);
      }
      if (PropertyEditorViewModel == null)
      {
        PropertyEditorViewModel = new LabXPropertyEditorViewModel(
          buttonInputData => InputNotifier.SendInputNotification(buttonInputData.CreateInputNotification(_windowId), buttonInputData.ForceSend),
          PropertyEditorScrollAreaName, false);
      }
      if (UserMessageViewModel == null)
      {
        UserMessageViewModel = new LabXUserMessageViewModel(UserMessageScrollAreaName);
        UserMessageViewModel.IsDialog = true;
      }
    }

    /// <summary>
    /// Handles bottom-button input: it sends the notification first and then leaves the context,
    /// which disposes the children, and returns the notifier's result.
    /// </summary>
    private bool HandleInputData(LabXElementInputData inputData)
    {
      var result = InputNotifier.SendInputNotification(inputData.CreateInputNotification(_windowId), false);
      LeaveContext();
      return result;
    }

    /// <summary>
    /// Leaving after Dispose is rejected. Otherwise it disposes the children, so the next entry
    /// builds fresh ones.
    /// </summary>
    public override void OnLeaveContext(NavigationTicket navigationTicket)
    {
      if (_disposed)
      {
        throw new ObjectDisposedException(GetType().Name);
      }

      ReleaseResources();
    }

    /// <summary>
    /// Resources are released only on the first disposing call; repeated or finalizer calls only
    /// reach the base.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        ReleaseResources();

        _screenInfoService = null;

        _disposed = true;
      }

      base.Dispose(disposing);
    }

    private void ReleaseResources()
    {
      Clear();

      if (WorkactionAreaViewModel != null)
      {
        // The property is set to null before the child is disposed, so anything reading it during
        // or after disposal sees null rather than a disposed instance.
        var temp = WorkactionAreaViewModel;
        WorkactionAreaViewModel = null;
        temp.Dispose();
      }
      if (GridViewModel != null)
      {
        var temp = GridViewModel;
        GridViewModel = null;
        temp.Dispose();
      }
      if (PropertyEditorViewModel != null)
      {
        var temp = PropertyEditorViewModel;
        PropertyEditorViewModel = null;
        temp.Dispose();
      }
      if (UserMessageViewModel != null)
      {
        var temp = UserMessageViewModel;
        UserMessageViewModel = null;
        temp.Dispose();
      }
    }

    #endregion
  }
}
