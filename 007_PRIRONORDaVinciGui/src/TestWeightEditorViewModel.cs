/*
 * Runs an editor screen for the list of test weights. On entering the navigation context it loads
 * weights from ITestWeightService, wraps each individual or combined weight in an item view model,
 * and keeps the TestWeights collection, the current selection and the lock state bound to the
 * view. Item view models report delete requests and selection changes back through the event
 * handlers attached at creation. Edits stay in memory until Confirm, or an Apply answer to a
 * cancel request, saves the whole list through SaveAllChanges. Two added/removed flags, reset on
 * each synchronization, together with each weight's HasChanged value decide whether there is
 * anything to save or discard. OnEnterContext must run before the lists are used, and
 * ReleaseResources, called on leave and on dispose, tears them down again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.Printing;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using ParameterHelper = PRIRONOR.Spectra.BaseFramework.ParameterHelper;
using XamlBridge = PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.BusinessLogic.Utilities;
  using PRIRONOR.DaVinci.Gui.Navigation;

  public class TestWeightEditorViewModel : BaseNavigatableViewModel
  {
    /// <summary>
    /// One descriptor shared by all instances; the static constructor fills it with the property
    /// names the view binds to.
    /// </summary>
    private static readonly XamlBridge.Framework.Base.ITypeDescriptor<TestWeightEditorViewModel> TypeDescriptor = GetTypeDescriptor<TestWeightEditorViewModel>();

    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static TestWeightEditorViewModel()
    {
      // Registers each bindable property name with its getter on the shared descriptor.
      TypeDescriptor.MapProperty("ContentFrameKey", vm => vm.ContentFrameKey);
      TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
      TypeDescriptor.MapProperty("IsSubViewShown", vm => vm.IsSubViewShown);
      TypeDescriptor.MapProperty("TestWeights", vm => vm.TestWeights);
      TypeDescriptor.MapProperty("SelectedTestWeight", vm => vm.SelectedTestWeight);
      TypeDescriptor.MapProperty("IsAnyTestWeightSelected", vm => vm.IsAnyTestWeightSelected);
      TypeDescriptor.MapProperty("ListBoxName", vm => vm.ListBoxName);
      TypeDescriptor.MapProperty("IsShownDuringTestOrAdjustmentExecution", vm => vm.IsShownDuringTestOrAdjustmentExecution);
      TypeDescriptor.MapProperty("ExitCommand", vm => vm.ExitCommand);
      TypeDescriptor.MapProperty("AddIndividualWeightCommand", vm => vm.AddIndividualWeightCommand);
      TypeDescriptor.MapProperty("AddCombinedWeightCommand", vm => vm.AddCombinedWeightCommand);
      TypeDescriptor.MapProperty("ConfirmCommand", vm => vm.ConfirmCommand);
      TypeDescriptor.MapProperty("PrintAllCommand", vm => vm.PrintAllCommand);
    }

    /// <summary>
    /// Every service is checked for null and stored, and the commands are created here, but no data
    /// is loaded until OnEnterContext.
    /// </summary>
    public TestWeightEditorViewModel(Spectra.GuiFramework.Navigation.IContext context, Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot, IPermissionService permissionService, IToleranceProfileService toleranceProfileService, ISelectionService selectionService, ITestWeightService testWeightService, IMessageBoxGuiService messageBoxGuiService, ILocalization localization) : base(TypeDescriptor, context, navigationRoot)
    {
      this._permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
      this._toleranceProfileService = ParameterHelper.ThrowIfNull(toleranceProfileService, "toleranceProfileService");
      this._selectionService = ParameterHelper.ThrowIfNull(selectionService, "selectionService");
      this._testWeightService = ParameterHelper.ThrowIfNull(testWeightService, "testWeightService");
      this._messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
      this._localization = ParameterHelper.ThrowIfNull(localization, "localization");

      ExitCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandleExitCommand);
      AddIndividualWeightCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandleAddIndividualWeightCommand);
      AddCombinedWeightCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandleAddCombinedWeightCommand);
      ConfirmCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandleConfirmCommand);
      PrintAllCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandlePrintAllCommand);
      MoreCommand = new Spectra.XamlBridge.Framework.Input.RelayCommand(HandleMoreCommand);
    }

    public XamlBridge.Framework.Input.ICommand ExitCommand { get; private set; }

    public XamlBridge.Framework.Input.ICommand AddIndividualWeightCommand { get; private set; }

    public XamlBridge.Framework.Input.ICommand AddCombinedWeightCommand { get; private set; }

    public XamlBridge.Framework.Input.ICommand ConfirmCommand { get; private set; }

    public XamlBridge.Framework.Input.ICommand PrintAllCommand { get; private set; }

    public XamlBridge.Framework.Input.ICommand MoreCommand { get; private set; }
    
    /// <summary>
    /// Holds item view models typed as NotifyPropertyChangedBase; the Internal* properties cast
    /// every entry to ITestWeightVm, so only item view models may be added. It is null before the
    /// first OnEnterContext and after ReleaseResources.
    /// </summary>
    public XamlBridge.Framework.Collections.ObservableCollection<NotifyPropertyChangedBase> TestWeights { get; private set; }

    public ITestWeightVm SelectedTestWeight
    {
      get
      {
        return this._selectedTestWeightViewModel;
      }

      // For a non-null new value, the setter checks the currently selected weight, not the new
      // one, with CheckSelectedTestWeightValid. If that check fails, a warning is shown and the
      // old selection is kept. Clearing to null skips the check.
      private set
      {
        if (this._selectedTestWeightViewModel == value)
        {
          return;
        }

        // a null reference is always valid
        if (value == null)
        {
          this._selectedTestWeightViewModel = null;
        }
        else
        {
          // If this fails, the field keeps the old item and UpdateSelectionState below marks it
          // selected again, which undoes the click in the list.
          var selectedTestWeightValid = CheckSelectedTestWeightValid();
          if (selectedTestWeightValid)
          {
            this._selectedTestWeightViewModel = value;
          }
        }

        // Runs even when the change was refused, so the weight-selection sub view is always closed
        // and the items' IsSelected flags always match the field.
        HideView(SubViewKey);
        UpdateSelectionState();
      }
    }

    public bool IsLocked
    {
      get
      {
        return this._isLocked;
      }

      private set
      {
        this.SetPropertyValue(ref this._isLocked, value, "IsLocked");
      }
    }

    /// <summary>
    /// True only when a combined weight is selected and that item has its own sub view open; item
    /// notifications for this name are forwarded by OnTestWeightEditorItemViewModelPropertyChanged.
    /// </summary>
    public bool IsSubViewShown
    {
      get
      {
        var toleranceBasedSelectedTestWeight = SelectedTestWeight as CombinedTestWeightEditorItemViewModel;
        return toleranceBasedSelectedTestWeight != null && toleranceBasedSelectedTestWeight.IsSubViewShown;
      }
    }

    /// <summary>
    /// Name handed to ScrollingHelper to find the list box; set in OnEnterContext and cleared on
    /// leave.
    /// </summary>
    public string ListBoxName
    {
      get
      {
        return this._listBoxName;
      }

      set
      {
        this.SetPropertyValue(ref this._listBoxName, value, "ListBoxName");
      }
    }

    public bool IsAnyTestWeightSelected
    {
      get
      {
        return SelectedTestWeight != null;
      }
    }

    /// <summary>
    /// Can be called from any thread: off the UI dispatcher it re-posts itself with BeginInvoke and
    /// returns, so the rest always runs on the UI thread. The callback receives true when the
    /// screen was left and false when it stays open.
    /// </summary>
    public void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
    {
      var uiDispatcher = XamlBridge.Framework.View.Application.Current.Dispatcher;
      if (!uiDispatcher.CheckAccess())
      {
        uiDispatcher.BeginInvoke(() => CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel));
        return;
      }

      // A forced cancel or an unchanged editor leaves at once without asking.
      if (forceCancel || HasNoChanges())
      {
        LeaveContext();
        cancelGuiOperationCallback(true);
      }
      else
      {
        // Apply saves only when CheckCanSave passes; a failed check reports false and keeps the
        // editor open with its warning shown.
        GlobalDialogs.AskApplyChanges(workaction =>
        {
          if (workaction == Workaction.Apply)
          {
            if (!CheckCanSave())
            {
              cancelGuiOperationCallback(false);
              return;
            }

            SaveAllChanges();
          }
          else if (workaction == Workaction.Discard)
          {
            DiscardAllChanges();
          }

          // Apply and Discard both hide the selection and any on-screen keyboard before leaving;
          // Cancel leaves everything as it was.
          if (workaction != Workaction.Cancel)
          {
            ServiceLocator.Default.GetInstance<ISelectionService>().HideSelection();
            ServiceLocator.Default.GetInstance<Spectra.GuiFramework.GuiServices.Keyboard.IKeyboardService>().HideAnyKeyboard(false);
            LeaveContext();
          }

          cancelGuiOperationCallback(workaction != Workaction.Cancel);
        });
      }
    }

    /// <summary>
    /// Order matters here. Weight classes and units must be loaded before
    /// SynchronizeViewModelsFromTestWeights, because every item view model created there receives
    /// those shared lists. The list must also exist before the first item is selected.
    /// </summary>
    public override void OnEnterContext(Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      ListBoxName = "TestWeightEditorViewListBox";
      // Value passed to the scrolling helper: 3 when TypeDataSettings.IsXsrTerminal is set,
      // otherwise 7.
      this._maxItemsAtOnce = TypeDataSettings.IsXsrTerminal ? 3 : 7;
      // Subscribes to permission changes and sets IsLocked from the current permissions.
      RegisterResources();
      this._availableWeightClasses = LoadAvailableTestClasses();
      InitAvailableNominalWeightUnits();
      SynchronizeViewModelsFromTestWeights();
      // Selects the first item, or nothing when the service returned no weights; the previous
      // selection is null at this point, so the validity check in the setter passes.
      SelectedTestWeight = TestWeights.Count > 0 ? TestWeights[0] as ITestWeightVm : null;

      ShowView(ViewKey, navigationTicket);
    }

    /// <summary>
    /// Releases the lists and the permission subscription; the next OnEnterContext rebuilds them.
    /// </summary>
    public override void OnLeaveContext(Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      ListBoxName = null;
      ReleaseResources();
    }

    /// <summary>
    /// Guarded by IsDisposed, so a repeated Dispose does not release a second time before the base
    /// class runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && !IsDisposed)
      {
        ReleaseResources();
      }

      base.Dispose(disposing);
    }

    public virtual string ContentFrameKey
    {
      get
      {
        return FrameKeys.TestWeightEditorContent;
      }
    }

    public virtual bool IsShownDuringTestOrAdjustmentExecution
    {
      get
      {
        return false;
      }
    }

    protected virtual string ViewKey
    {
      get
      {
        return ViewKeys.TestWeightEditor;
      }
    }

    protected virtual string SubViewKey
    {
      get
      {
        return ViewKeys.WeightSelection;
      }
    }

    /// <summary>
    /// Weights used for name and class validation and for saving; by default the editor's current
    /// in-memory list, including unsaved additions.
    /// </summary>
    protected virtual IEnumerable<ITestWeight> AvailableTestWeights
    {
      get
      {
        return InternalTestWeights;
      }
    }

    /// <summary>
    /// Copied to a list on each OnEnterContext and passed to every item view model.
    /// </summary>
    protected virtual IList<WeightClass> LoadAvailableTestClasses()
    {
      return this._testWeightService.AvailableWeightClasses.ToList();
    }

    /// <summary>
    /// Snapshot of the service's weights that SynchronizeViewModelsFromTestWeights reconciles
    /// TestWeights against.
    /// </summary>
    protected virtual IList<ITestWeight> LoadTestWeightSource()
    {
      return this._testWeightService.TestWeights.ToList();
    }

    /// <summary>
    /// Only the basic checks run here (checkMinimalValidOnly is true), so a combined weight needs
    /// just a valid name to let the selection move on; having no selection counts as valid.
    /// </summary>
    protected virtual bool CheckSelectedTestWeightValid()
    {
      if (SelectedTestWeight == null)
      {
        return true;
      }

      return CheckTestWeightIsValid(SelectedTestWeight.TestWeight, true);
    }

    /// <summary>
    /// Runs the full checks on every weight; All stops at the first failure, so at most one warning
    /// dialog appears per save attempt.
    /// </summary>
    protected virtual bool CheckCanSave()
    {
      return InternalTestWeights.All(w => CheckTestWeightIsValid(w, false));
    }

    /// <summary>
    /// Hook called after a new weight is added to the list and selected; empty here.
    /// </summary>
    protected virtual void OnTestWeightAdded(ITestWeight testWeight)
    {
    }

    /// <summary>
    /// Hook called after a weight is removed from the list but before its item view model is
    /// disposed; empty here.
    /// </summary>
    protected virtual void OnTestWeightRemoved(ITestWeight testWeight)
    {
    }

    /// <summary>
    /// First reconciles TestWeights with the service's list, which drops view models for unsaved
    /// additions and restores ones for deleted weights. It then asks the service to reload every
    /// remaining weight whose HasChanged is set.
    /// </summary>
    protected virtual void DiscardAllChanges()
    {
      SynchronizeViewModelsFromTestWeights();
      foreach (var modifiedIndividualWeight in InternalIndividualTestWeights.Where(w => w.HasChanged))
      {
        this._testWeightService.ReloadIndividualTestWeight(modifiedIndividualWeight);
      }

      {
        foreach (var modifiedCombinedTestWeight in InternalCombinedTestWeights.Where(w => w.HasChanged))
        {
          this._testWeightService.ReloadCombinedTestWeight(modifiedCombinedTestWeight);
        }
      }
    }

    /// <summary>
    /// Dispatches on the runtime type; a weight that is neither individual nor combined is treated
    /// as valid.
    /// </summary>
    private bool CheckTestWeightIsValid(ITestWeight testWeight, bool checkMinimalValidOnly)
    {
      var individualTestWeight = testWeight as IIndividualTestWeight;
      if (individualTestWeight != null)
      {
        return CheckIndividualWeightValid(individualTestWeight);
      }

      var combinedTestWeight = testWeight as ICombinedTestWeight;
      return combinedTestWeight == null || CheckCombinedWeightValid(combinedTestWeight, checkMinimalValidOnly);
    }

    /// <summary>
    /// Callback for individual item view models when a weight class is chosen: collects the
    /// combined weights that contain this weight and checks the new class against them.
    /// </summary>
    private bool ValidateTestWeightClass(WeightClass weightClass, IIndividualTestWeight testWeight)
    {
      var combinedWeights = AvailableTestWeights.OfType<ICombinedTestWeight>();
      var combinedWeightsReferencingUpdatedWeight = combinedWeights.Where(cw => cw.IndividualTestWeights.Contains(testWeight)).ToList();
      return CheckCombinedWeightClassValid(weightClass, combinedWeightsReferencingUpdatedWeight);
    }

    /// <summary>
    /// On failure the warning lists each affected combined weight as name / class, e.g. two such
    /// weights give a count of 2 and two lines.
    /// </summary>
    private bool CheckCombinedWeightClassValid(WeightClass weightClass, ICollection<ICombinedTestWeight> testWeights)
    {
      if (!TestWeightValidation.IsCombinedWeightClassValid(weightClass, testWeights))
      {
        var combinedWeightInfo = GetListOfMessages(testWeights.Select(w => w.Name + " / " + w.WeightClass));
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{TestWeightEditorTestWeightClassInvalidMessageBoxTitle}"), this._localization.Translate(
          "{TestWeightEditorTestWeightClassInvalidMessageBoxMessage1}",
          weightClass), this._localization.Translate("{TestWeightEditorTestWeightClassInvalidMessageBoxMessage2}", testWeights.Count, combinedWeightInfo));
        return false;
      }

      return true;
    }

    /// <summary>
    /// Adapts the item view models' callback to GuiValidationHelper, checking the name against all
    /// weights in AvailableTestWeights; intermediate is passed through unchanged.
    /// </summary>
    private bool ValidateTestWeightName(ITestWeight testWeight, string text, bool intermediate)
    {
      var listItems = AvailableTestWeights;
      return GuiValidationHelper.ValidateTestWeightName(testWeight, text, listItems, intermediate);
    }

    /// <summary>
    /// Checks run in order and stop at the first failure, each with its own warning. A weight needs
    /// a name and a non-zero nominal weight, and a next calibration date whenever an actual weight
    /// is set. An empty actual weight needs no date.
    /// </summary>
    private bool CheckIndividualWeightValid(IIndividualTestWeight testWeight)
    {
      if (string.IsNullOrEmpty(testWeight.Name))
      {
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), this._localization.Translate("{TestWeightEditorEnterNameMessageBoxMessage}"));
        return false;
      }

      if (testWeight.NominalWeight == 0)
      {
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), this._localization.Translate("{TestWeightEditorEnterNominalWeightMessageBoxMessage}"));
        return false;
      }

      if (testWeight.ActualWeight.HasValue)
      {
        if (!testWeight.NextCalibrationDate.HasValue)
        {
          this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), this._localization.Translate("{TestWeightEditorEnterNextCalibrationDateMessageBoxMessage}"));
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// The name is always checked; the remaining checks run only for a full check, as requested by
    /// CheckCanSave.
    /// </summary>
    private bool CheckCombinedWeightValid(ICombinedTestWeight combinedTestWeight, bool checkMinimalValidOnly)
    {
      if (!TestWeightValidation.IsNameValid(combinedTestWeight))
      {
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), this._localization.Translate("{TestWeightEditorEnterNameMessageBoxMessage}"));
        return false;
      }

      if (checkMinimalValidOnly)
      {
        return true;
      }

      // Checks the relation count of every combined weight in the list, not only the one passed
      // in, and reports all failing names in one warning.
      var invalidNumberTests = InternalCombinedTestWeights.Where(cw => !TestWeightValidation.IsRelationCountValid(cw)).ToList();
      if (invalidNumberTests.Any())
      {
        var invalidTestRelationsInfo = GetListOfMessages(invalidNumberTests.Select(w => w.Name));
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{TestWeightEditorCorrectNumberOfWeightsMessageBoxTitle}"), this._localization.Translate(
          "{TestWeightEditorCorrectNumberOfWeightsMessageBoxMessage1}"), this._localization.Translate("{TestWeightEditorCorrectNumberOfWeightsMessageBoxMessage2}", invalidNumberTests.Count, invalidTestRelationsInfo));
        return false;
      }

      if (!TestWeightValidation.IsWeightClassValid(combinedTestWeight))
      {
        this._messageBoxGuiService.ShowWarningMessage(this._localization.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"), this._localization.Translate("{TestWeightEditorCorrectNumberOfWeightsMessageBoxMessage}"));
        return false;
      }

      return true;
    }

    /// <summary>
    /// The current selection must pass the basic check before a new weight is created, so adding
    /// cannot leave an incomplete item behind.
    /// </summary>
    private void HandleAddIndividualWeightCommand()
    {
      var isCurrentlySelectedTestWeightValid = CheckSelectedTestWeightValid();
      if (!isCurrentlySelectedTestWeightValid)
      {
        return;
      }

      // The service creates the model; it becomes part of the list only when AddWeight adds its
      // view model.
      var newIndividualTestWeightViewModel = CreateTestWeightViewModel(this._testWeightService.CreateIndividualTestWeight());
      AddWeight(newIndividualTestWeightViewModel);
    }

    private void HandleAddCombinedWeightCommand()
    {
      var isCurrentlySelectedTestWeightValid = CheckSelectedTestWeightValid();
      if (!isCurrentlySelectedTestWeightValid)
      {
        return;
      }

      var newCombinedTestWeightViewModel = CreateCombinedTestWeightViewModel(this._testWeightService.CreateCombinedTestWeight());
      AddWeight(newCombinedTestWeightViewModel);
    }

    /// <summary>
    /// Saves and leaves only when every weight passes the full checks; otherwise the editor stays
    /// open with the warning shown.
    /// </summary>
    private void HandleConfirmCommand()
    {
      if (!CheckCanSave())
      {
        return;
      }

      SaveAllChanges();
      LeaveContext();
    }

    /// <summary>
    /// Prints the in-memory list, so unsaved edits appear on the report. The report is built now
    /// and printed by the callback handed to the print job service for the label printer.
    /// </summary>
    private void HandlePrintAllCommand()
    {
      var printService = ServiceLocator.Default.GetInstance<IPrintService>();
      var testSettingsReport = new TestWeightSettingsReport(new TestWeightSettingsReportDataAdapter(InternalTestWeights));

      ServiceLocator.Default.GetInstance<IPrintJobGuiService>().Print(PrinterCategory.LabelPrinter, () => printService.PrintReport(testSettingsReport));
    }

    /// <summary>
    /// Offers add-combined and print-all in a workaction box; the close handler compares the chosen
    /// item by reference and ignores any other result.
    /// </summary>
    private void HandleMoreCommand()
    {
      var actionListTestWeightOperations = new List<Workaction>();

      var addCombinedWeight = new Workaction("{TestCombinedWeightEditorWorkActionAdd}", "weight_combined_new_contentbtn_re");
      // The third argument is the negation of IsShownDuringTestOrAdjustmentExecution, whose getter
      // in this class returns false.
      var printAllWeights = new Workaction("{TestWeightEditorPrintAllWorkAction}", "print_workaction_re", !IsShownDuringTestOrAdjustmentExecution);

      actionListTestWeightOperations.Add(addCombinedWeight);
      actionListTestWeightOperations.Add(printAllWeights);

      // On Close Handler
      var onCloseHandler = new Action<Workaction>(workaction =>
      {
        if (workaction == printAllWeights)
        {
          HandlePrintAllCommand();
          return;
        }

        if (workaction == addCombinedWeight)
        {
          HandleAddCombinedWeightCommand();
          return;
        }

        return;
      });

      this._messageBoxGuiService.ShowMoreWorkactionMessageBox(actionListTestWeightOperations, onCloseHandler);
    }

    /// <summary>
    /// Leaves directly when nothing changed; otherwise asks, and AskDiscardChanges leaves only
    /// after a destructive accept.
    /// </summary>
    private void HandleExitCommand()
    {
      if (HasNoChanges())
      {
        LeaveContext();
        return;
      }

      AskDiscardChanges();
    }

    /// <summary>
    /// Factory handed to SynchronizeFrom for weights that have no view model yet; returns null for
    /// any other weight type.
    /// </summary>
    private NotifyPropertyChangedBase OnCreateTestWeightViewModel(ITestWeight testWeight)
    {
      var individualTestWeight = testWeight as IIndividualTestWeight;
      if (individualTestWeight != null)
      {
        return CreateTestWeightViewModel(individualTestWeight);
      }

      var combinedTestWeight = testWeight as ICombinedTestWeight;
      if (combinedTestWeight != null)
      {
        return CreateCombinedTestWeightViewModel(combinedTestWeight);
      }

      return null;
    }

    /// <summary>
    /// Selecting the new item goes through the SelectedTestWeight setter, which checks the previous
    /// selection again; both add handlers validated it just before, so the switch succeeds.
    /// </summary>
    private void AddWeight(NotifyPropertyChangedBase viewModel)
    {
      TestWeights.Add(viewModel);

      var testWeightViewModel = viewModel as ITestWeightVm;
      SelectedTestWeight = testWeightViewModel;
      // Set regardless of the new weight's HasChanged, so HasNoChanges reports the unsaved
      // addition.
      this._anyTestWeightAddedSinceLastSynchronization = true;
      if (testWeightViewModel != null)
      {
        OnTestWeightAdded(testWeightViewModel.TestWeight);
      }
    }

    /// <summary>
    /// The cast assumes every removed entry is an item view model. This runs both for user deletes
    /// and for entries dropped by SynchronizeFrom, which is why the removed flag set here is reset
    /// at the end of a synchronization.
    /// </summary>
    private void OnDeleteTestWeightViewModel(NotifyPropertyChangedBase viewModel)
    {
      DetachEventHandlers((ITestWeightVm)viewModel);
      viewModel.Dispose();
      this._anyTestWeightRemovedSinceLastSynchronization = true;
    }

    /// <summary>
    /// Handles delete requests raised by item view models; any other sender is ignored.
    /// </summary>
    private void OnTestWeightEditorItemViewModelDeleteRequested(object sender, EventArgs e)
    {
      var viewModel = sender as NotifyPropertyChangedBase;
      if (viewModel == null)
      {
        return;
      }

      var combinedTestWeightViewModel = sender as CombinedTestWeightEditorItemViewModel;
      var individualTestWeightEditorItemViewModel = sender as TestWeightEditorItemViewModel;

      if (individualTestWeightEditorItemViewModel == null && combinedTestWeightViewModel == null)
      {
        // Ignore delete requests of other view models.
        return;
      }

      // An individual weight still used by a combined weight is not deleted;
      // CanDeleteIndividualWeight shows which combined weights hold it.
      if (individualTestWeightEditorItemViewModel != null && !CanDeleteIndividualWeight(individualTestWeightEditorItemViewModel.TestWeight as IIndividualTestWeight))
      {
        return;
      }

      var oldIndex = TestWeights.IndexOf(viewModel);

      // Clearing to null bypasses the validity check, so an invalid item can still be deleted.
      SelectedTestWeight = null;
      TestWeights.Remove(viewModel);
      if (individualTestWeightEditorItemViewModel != null)
      {
        OnTestWeightRemoved(individualTestWeightEditorItemViewModel.TestWeight);
      }

      if (combinedTestWeightViewModel != null)
      {
        OnTestWeightRemoved(combinedTestWeightViewModel.TestWeight);
      }

      OnDeleteTestWeightViewModel(viewModel);

      // Reselects the item now at the old position, or the new last item. Deleting index 4 of 5
      // leaves 4 items, so min(4, 3) picks index 3; deleting the only item gives min(0, -1) = -1
      // and no selection.
      oldIndex = Math.Min(oldIndex, TestWeights.Count - 1);
      SelectedTestWeight = oldIndex >= 0 ? InternalTestWeightViewModels[oldIndex] : null;
    }

    /// <summary>
    /// Forwards IsSubViewShown changes, and when an item reports IsSelected as true, tries to make
    /// it the selection. Items set to false by UpdateSelectionState are ignored. An item set to
    /// true that is already the selection hits the equality check in the setter, so these
    /// notifications do not loop.
    /// </summary>
    private void OnTestWeightEditorItemViewModelPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (args.PropertyName == "IsSubViewShown")
      {
        OnPropertyChanged("IsSubViewShown");
      }

      if (args.PropertyName != "IsSelected")
      {
        return;
      }

      var testWeightViewModel = sender as ITestWeightVm;
      if (testWeightViewModel == null)
      {
        return;
      }

      if (testWeightViewModel.IsSelected)
      {
        SelectedTestWeight = testWeightViewModel;
      }
    }

    /// <summary>
    /// Attached to every item view model at creation; DetachEventHandlers undoes both subscriptions
    /// before disposal.
    /// </summary>
    private void AttachEventHandlers(ITestWeightVm viewModel)
    {
      viewModel.DeleteRequested += OnTestWeightEditorItemViewModelDeleteRequested;
      viewModel.PropertyChanged += OnTestWeightEditorItemViewModelPropertyChanged;
    }

    private void DetachEventHandlers(ITestWeightVm viewModel)
    {
      viewModel.DeleteRequested -= OnTestWeightEditorItemViewModelDeleteRequested;
      viewModel.PropertyChanged -= OnTestWeightEditorItemViewModelPropertyChanged;
    }

    /// <summary>
    /// Locks the editor whenever the current permissions do not allow EditToleranceProfile.
    /// </summary>
    private void OnPermissionServiceOnCurrentPermissionsChanged(object sender, EventArgs eventArgs)
    {
      IsLocked = !((IAuthorization)this._permissionService).IsPermitted(Operation.EditToleranceProfile);
    }
    
    /// <summary>
    /// Each of these properties builds a fresh list from TestWeights on every call, so callers get
    /// a snapshot and repeated calls rebuild it each time.
    /// </summary>
    private IList<ITestWeight> InternalTestWeights
    {
      get
      {
        return InternalTestWeightViewModels.Select(w => w.TestWeight).ToList();
      }
    }

    private IList<ITestWeightVm> InternalTestWeightViewModels
    {
      get
      {
        return TestWeights.Cast<ITestWeightVm>().ToList();
      }
    }
    private IList<IIndividualTestWeight> InternalIndividualTestWeights
    {
      get
      {
        return InternalTestWeights.OfType<IIndividualTestWeight>().ToList();
      }
    }
    private IList<ICombinedTestWeight> InternalCombinedTestWeights
    {
      get
      {
        return InternalTestWeights.OfType<ICombinedTestWeight>().ToList();
      }
    }

    /// <summary>
    /// The collection is created once and shared with every individual item view model. Units are
    /// appended on each call, and ReleaseResources sets it back to null, so each entry into the
    /// context starts empty.
    /// </summary>
    private void InitAvailableNominalWeightUnits()
    {
      if (this._availableWeightUnits == null)
      {
        this._availableWeightUnits = new XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel>();
      }

      var weightUnits = this._toleranceProfileService.AvailableNominalWeightUnits;
      foreach (var weightUnit in weightUnits)
      {
        this._availableWeightUnits.Add(new GridSelectorItemViewModel { ItemContent = weightUnit.GetStringValue(), IsEnabled = true });
      }
    }

    /// <summary>
    /// Lets SynchronizeFrom reconcile TestWeights with the service's list, matching a view model to
    /// a weight when its TestWeight is the same reference; the create and delete callbacks supply
    /// and dispose view models.
    /// </summary>
    private void SynchronizeViewModelsFromTestWeights()
    {
      if (TestWeights == null)
      {
        TestWeights = new XamlBridge.Framework.Collections.ObservableCollection<NotifyPropertyChangedBase>();
      }

      var testWeightSource = LoadTestWeightSource();
      TestWeights.SynchronizeFrom(testWeightSource, (testWeight, vm) => ((ITestWeightVm)vm).TestWeight == testWeight, OnCreateTestWeightViewModel, OnDeleteTestWeightViewModel);

      OnPropertyChanged("TestWeights");

      // Reset after the sync, since OnDeleteTestWeightViewModel sets the removed flag for entries
      // dropped during it.
      this._anyTestWeightAddedSinceLastSynchronization = false;
      this._anyTestWeightRemovedSinceLastSynchronization = false;
    }

    /// <summary>
    /// True only when nothing was added or removed since the last synchronization and no individual
    /// or combined weight reports HasChanged.
    /// </summary>
    private bool HasNoChanges()
    {
      return !this._anyTestWeightAddedSinceLastSynchronization
             && !this._anyTestWeightRemovedSinceLastSynchronization
             && !InternalIndividualTestWeights.Any(tw => tw.HasChanged)
             && !InternalCombinedTestWeights.Any(tw => tw.HasChanged);
    }

    /// <summary>
    /// Captures the selection and a snapshot of the other items now. Then, through
    /// DispatchEventHandling, it clears their IsSelected, marks the selected one, scrolls it into
    /// view and raises the three dependent change notifications.
    /// </summary>
    private void UpdateSelectionState()
    {
      var currentSelectedTestWeight = this._selectedTestWeightViewModel;
      var viewModelsToClearSelection = InternalTestWeightViewModels.Where(vm => vm != currentSelectedTestWeight);

      DispatchEventHandling(() =>
      {
        foreach (var testWeightViewModel in viewModelsToClearSelection)
        {
          testWeightViewModel.IsSelected = false;
        }

        if (currentSelectedTestWeight != null)
        {
          currentSelectedTestWeight.IsSelected = true;

          var indexToScroll = InternalTestWeightViewModels.IndexOf(currentSelectedTestWeight);
          // Scrolls the list box named ListBoxName to the selected index, passing _maxItemsAtOnce
          // from OnEnterContext.
          ScrollingHelper.ScrollListBoxVerticalToPosition(ListBoxName, indexToScroll, 52, this._maxItemsAtOnce);
        }

        OnPropertyChanged("SelectedTestWeight");
        OnPropertyChanged("IsAnyTestWeightSelected");
        OnPropertyChanged("IsSubViewShown");
      });
    }

    private void AskDiscardChanges()
    {
      GlobalDialogs.AskDiscardChanges(workaction =>
      {
        if (workaction != Workaction.DestructiveAccept)
        {
          return;
        }

        DiscardAllChanges();
        LeaveContext();
      });
    }

    /// <summary>
    /// Each individual item gets the shared classes and units, a provider of the current combined
    /// weights, the name validator with its arguments reordered, and ValidateTestWeightClass.
    /// </summary>
    private TestWeightEditorItemViewModel CreateTestWeightViewModel(IIndividualTestWeight newTestWeight)
    {
      var testWeightViewModel = new TestWeightEditorItemViewModel(this._permissionService, this._selectionService, this._messageBoxGuiService, this._localization, newTestWeight, this._availableWeightClasses,
        () => AvailableTestWeights.OfType<ICombinedTestWeight>(), (text, testWeight, intermediate) => ValidateTestWeightName(testWeight, text, intermediate), ValidateTestWeightClass) { AvailableWeightUnits = this._availableWeightUnits };
      AttachEventHandlers(testWeightViewModel);
      return testWeightViewModel;
    }

    /// <summary>
    /// Combined items get a provider of the current individual weights, the name validator, the
    /// navigation context and root, and this editor's view keys.
    /// </summary>
    private CombinedTestWeightEditorItemViewModel CreateCombinedTestWeightViewModel(ICombinedTestWeight newCombinedTestWeight)
    {
      var testWeightViewModel = new CombinedTestWeightEditorItemViewModel(this._permissionService, this._selectionService, this._messageBoxGuiService, this._localization, newCombinedTestWeight, this._availableWeightClasses,
        () => AvailableTestWeights.OfType<IIndividualTestWeight>(), (text, testWeight, intermediate) => ValidateTestWeightName(testWeight, text, intermediate), Context, NavigationRoot) { ViewKey = ViewKey, SubViewKey = SubViewKey };
      AttachEventHandlers(testWeightViewModel);
      return testWeightViewModel;
    }

    /// <summary>
    /// Hands the service the whole current list, including additions; deleted weights are absent
    /// from it.
    /// </summary>
    private void SaveAllChanges()
    {
      this._testWeightService.SaveAllChanges(this.AvailableTestWeights.ToList());
    }

    /// <summary>
    /// Returns false and shows an error listing the referencing combined weights when any combined
    /// weight in the editor still contains this weight.
    /// </summary>
    private bool CanDeleteIndividualWeight(IIndividualTestWeight testWeight)
    {
      var combinedWeights = this.InternalCombinedTestWeights;
      var combinedWeightsReferencingWeight = combinedWeights.Where(cw => cw.IndividualTestWeights.Contains(testWeight)).ToList();

      if (combinedWeightsReferencingWeight.Count != 0)
      {
        var combinedWeightsReferencingWeightInfo = GetListOfMessages(combinedWeightsReferencingWeight.Select(cw => cw.Name));
        this._messageBoxGuiService.ShowErrorMessage(this._localization.Translate("{TestWeightEditorCombinedWeightReferencedMessageBoxTitle}"), this._localization.Translate(
          "{TestWeightEditorCombinedWeightReferencedMessageBoxMessage1}"), this._localization.Translate("{TestWeightEditorCombinedWeightReferencedMessageBoxMessage2}", combinedWeightsReferencingWeight.Count, combinedWeightsReferencingWeightInfo));
        return false;
      }

      return true;
    }

    /// <summary>
    /// Paired with ReleaseResources; the lock state is set here so it is correct before any
    /// permission change arrives.
    /// </summary>
    private void RegisterResources()
    {
      ((IAuthorization)this._permissionService).CurrentPermissionsChanged += OnPermissionServiceOnCurrentPermissionsChanged;
      IsLocked = !((IAuthorization)this._permissionService).IsPermitted(Operation.EditToleranceProfile);
    }

    /// <summary>
    /// Clears the selection first, so the sub view is hidden while the items still exist. Then it
    /// empties and disposes both collections and sets them to null, which
    /// SynchronizeViewModelsFromTestWeights and InitAvailableNominalWeightUnits rely on to rebuild
    /// them.
    /// </summary>
    private void ReleaseResources()
    {
      SelectedTestWeight = null;

      if (TestWeights != null)
      {
        TestWeights.Clear(true);
        TestWeights.Dispose();
        TestWeights = null;
      }

      if (this._availableWeightUnits != null)
      {
        this._availableWeightUnits.Clear(true);
        this._availableWeightUnits.Dispose();
        this._availableWeightUnits = null;
      }

      if (this._permissionService != null)
      {
        ((IAuthorization)this._permissionService).CurrentPermissionsChanged -= OnPermissionServiceOnCurrentPermissionsChanged;
      }
    }

    /// <summary>
    /// Prefixes each entry with a dash and joins them with new lines, e.g. A and B give the two
    /// lines - A and - B.
    /// </summary>
    private static string GetListOfMessages(IEnumerable<string> messages)
    {
      return string.Join(Environment.NewLine, messages.Select(m => "- " + m).ToArray());
    }

    /// <summary>
    /// Set by AddWeight and OnDeleteTestWeightViewModel and cleared by each synchronization;
    /// together with HasChanged they drive HasNoChanges.
    /// </summary>
    private bool _anyTestWeightAddedSinceLastSynchronization;
    private bool _anyTestWeightRemovedSinceLastSynchronization;
    private bool _isLocked;
    private string _listBoxName;
    private int _maxItemsAtOnce;
    
    private readonly IPermissionService _permissionService;
    private readonly IToleranceProfileService _toleranceProfileService;
    private readonly ISelectionService _selectionService;
    private readonly ITestWeightService _testWeightService;
    private readonly IMessageBoxGuiService _messageBoxGuiService;
    private readonly ILocalization _localization;
    /// <summary>
    /// Backing field of SelectedTestWeight; written only by its setter, which validates the current
    /// selection before changing it.
    /// </summary>
    private ITestWeightVm _selectedTestWeightViewModel;
    /// <summary>
    /// Shared by reference with every individual item view model.
    /// </summary>
    private XamlBridge.Framework.Collections.ObservableCollection<GridSelectorItemViewModel> _availableWeightUnits;
    private IList<WeightClass> _availableWeightClasses;
  }
}
