using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
   /// <summary>
   /// Page view model for Peripherals
   /// </summary>
   public class SystemSettingsPeripheralsViewModel : SystemSettingsContextViewModelBase
   {
      private static readonly ITypeDescriptor<SystemSettingsPeripheralsViewModel> TypeDescriptor;

      private Dispatcher _dispatcher;

      private readonly ISampleChangerService _sampleChangerService;

      private IPeripheralManager _peripheralManager;

      private PeripheralNestedViewModel _selectedPeripheralViewModel;
      private bool _isPeripheralsListEmpty;
      private IPeripheral _initialSelectedPeripheral;

      /// <summary>
      /// Initializes static members of the <see cref="SystemSettingsPeripheralsViewModel" /> class.
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
      static SystemSettingsPeripheralsViewModel()
      {
         //Here all properties must be mapped and where applicable model must be mapped to property indexer using DefineModelForPropertyIndexer method
         //Simplest way for properties is (3 times name of property) TypeDescriptor.MapProperty<int>("Number", viewModel => viewModel.Number);
         TypeDescriptor = NotifyPropertyChangedBase.GetTypeDescriptor<SystemSettingsPeripheralsViewModel>();
         SystemSettingsContextViewModelBase.MapSystemSettingsProperties<SystemSettingsPeripheralsViewModel>(TypeDescriptor);
         TypeDescriptor.MapProperty("Peripherals", vm => vm.Peripherals);
         TypeDescriptor.MapProperty("SelectedPeripheralViewModel", vm => vm.SelectedPeripheralViewModel);
         TypeDescriptor.MapProperty("IsPeripheralsListEmpty", vm => vm.IsPeripheralsListEmpty);
         TypeDescriptor.MapProperty("HasMoreButton", vm => vm.HasMoreButton);
         TypeDescriptor.MapProperty("IsPeripheralLocked", vm => vm.IsPeripheralLocked);

         TypeDescriptor.MapProperty("PeripheralDetailsDeleteCommand", vm => vm.PeripheralDetailsDeleteCommand);
         TypeDescriptor.MapProperty("PeripheralDetailsBackCommand", vm => vm.PeripheralDetailsBackCommand);
         TypeDescriptor.MapProperty("PeripheralDetailsConfirmCommand", vm => vm.PeripheralDetailsConfirmCommand);

         TypeDescriptor.MapProperty("ShowPrinterSettingsCommand", vm => vm.ShowPrinterSettingsCommand);
         TypeDescriptor.MapProperty("ShowRS232SettingsCommand", vm => vm.ShowRS232SettingsCommand);
         TypeDescriptor.MapProperty("ShowPassThroughSettingsCommand", vm => vm.ShowPassThroughSettingsCommand);
         TypeDescriptor.MapProperty("NavigateBackToPeripheralDetailsCommand", vm => vm.NavigateBackToPeripheralDetailsCommand);

         TypeDescriptor.MapProperty("MoreCommand", vm => vm.MoreCommand);
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="SystemSettingsPeripheralsViewModel" /> class.
      /// </summary>
      /// <param name="context">Context used to create view model</param>
      /// <param name="navigationRoot">Task navigation root</param>
      /// <param name="transactionService">Platform transactions service</param>
      /// <param name="sampleChangerService">SampleChanger service implementation</param>
      public SystemSettingsPeripheralsViewModel(IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService, ISampleChangerService sampleChangerService) :
         base(TypeDescriptor, context, navigationRoot, transactionService)
      {
         _sampleChangerService = sampleChangerService.ThrowIfNull("sampleChangerService");

         PeripheralDetailsDeleteCommand = new RelayCommand(HandlePeripheralDetailsDeleteCommand);
         PeripheralDetailsBackCommand = new RelayCommand(HandlePeripheralDetailsBackCommand);
         PeripheralDetailsConfirmCommand = new RelayCommand(HandlePeripheralDetailsConfirmCommand);

         ShowPrinterSettingsCommand = new RelayCommand(HandleShowPrinterSettingsCommand);
         ShowRS232SettingsCommand = new RelayCommand(HandleShowRS232SettingsCommand);
         ShowPassThroughSettingsCommand = new RelayCommand(HandleShowPassThroughSettingsCommand);
         NavigateBackToPeripheralDetailsCommand = new RelayCommand(HandleNavigateBackToPeripheralDetailsCommand);

         MoreCommand = new RelayCommand(HandleMoreCommand);

         RegisterValidator("PeripheralNameTextBox", (text, intermediate) => GuiValidationHelper.ValidatePeripheralName(SelectedPeripheral, text, intermediate));

         Peripherals = new ObservableCollection<PeripheralNestedViewModel>();
      }

      /// <summary>
      /// Callback to notify that context is being entered. Data separated by Layers is loaded during this callback. 
      /// The ViewModel is only ready after this callback.
      /// </summary>
      /// <param name="navigationTicket">Navigation Ticket</param>
      public override void OnEnterContext(NavigationTicket navigationTicket)
      {
         base.OnEnterContext(navigationTicket);
         // The dispatcher and peripheral manager are fetched lazily on first entry and kept across
         // later entries; the dispatcher must be set before the synchronous resync below, because
         // the property changed handler dereferences it.
         if (_dispatcher == null)
         {
            _dispatcher = Application.Current.Dispatcher;
         }

         if (_peripheralManager == null)
         {
            _peripheralManager = ServiceLocator.Default.GetInstance<IPeripheralManager>();
         }

         // Subscribed on every entry and unsubscribed in ReleaseResources on leave, so each
         // enter/leave pair keeps exactly one subscription; entering twice without leaving would
         // subscribe twice.
         _peripheralManager.PropertyChanged += PeripheralManagerOnPropertyChanged;

         // clear selection as a mean to return to default state for returning user
         SelectedPeripheralViewModel = null;

         // show default titles and views
         Title = LocalizationHelper.Translate("{SystemSettingsHostViewTitle}");

         // synchronize peripherals
         PeripheralManagerOnPropertyChanged(null, new PropertyChangedEventArgs("Peripherals"));

         ShowView(ViewKeys.SystemSettingsPeripheralsContent, navigationTicket);

         // Must run after the synchronizing call above, because SelectedPeripheral looks the
         // peripheral up in the Peripherals list; before the sync the lookup finds nothing and the
         // selection stays null.
         SelectedPeripheral = InitiallySelectedPeripheral;
         // The initial selection is consumed once, so a later re-entry opens the plain list unless
         // a caller sets it again.
         _initialSelectedPeripheral = null;
      }

      /// <summary>
      /// Callback to notify that context is being left. 
      /// </summary>
      /// <param name="navigationTicket">Navigation Ticket</param>
      public override void OnLeaveContext(NavigationTicket navigationTicket)
      {
         base.OnLeaveContext(navigationTicket);

         ReleaseResources();
      }

      #region Map To Properties

      /// <summary>
      /// Gets a value indicating wether the More button should be visible or not.
      /// </summary>
      /// <value><c>true</c> if has more button; otherwise, <c>false</c>.</value>
      public bool HasMoreButton
      {
         get
         {
            if (SelectedPeripheralViewModel != null)
            {
               return SelectedPeripheralViewModel.IsPrinter
                    || SelectedPeripheralViewModel.IsBarcodeScannerGryphon4100
                    || SelectedPeripheralViewModel.IsFeeder;
            }

            return false;
         }
      }

      /// <summary>
      /// Gets a value indicating whether the currently selected peripheral is locked or not.
      /// </summary>
      /// <value><c>true</c> if is locked; otherwise, <c>false</c>.</value>
      public bool IsPeripheralLocked
      {
         get
         {
            if (SelectedPeripheralViewModel != null)
            {
               var operationState = ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState;
               // A peripheral is editable only when the system may be configured, the user has the
               // settings permission, and it is not a SICS client while the application is in the
               // CriticalConstruction state. Even then it stays locked in standalone mode or for
               // ErgoSens, footswitch, pump and pass-through devices.
               if (!CannotConfigureSystem
                   && HasLabXUserSettingsPermissions
                   && !(operationState == OperationState.CriticalConstruction && SelectedPeripheralViewModel.IsSicsClient))
               {
                  return !(IsStandaloneMode ||
                           SelectedPeripheralViewModel.IsErgoSens ||
                           SelectedPeripheralViewModel.IsFootswitch ||
                           SelectedPeripheralViewModel.IsPump ||
                           SelectedPeripheralViewModel.IsPassThrough);
               }

               // Locked per default
               return true;
            }

            // With no selection nothing is shown as locked; the locked default only applies to a
            // selected peripheral.
            return false;
         }
      }

      /// <summary>
      /// Gets <see cref="PeripheralNestedViewModel"/> list of <see cref="IPeripheral"/>s
      /// </summary>
      public ObservableCollection<PeripheralNestedViewModel> Peripherals { get; private set; }

      /// <summary>
      /// Gets or sets selected <see cref="PeripheralNestedViewModel"/> for which the peripheral details are displayed
      /// </summary>
      public PeripheralNestedViewModel SelectedPeripheralViewModel
      {
         get
         {
            return _selectedPeripheralViewModel;
         }

         private set
         {
            // No equality check: assigning the same value, including null, still raises
            // notifications and calls ShowPeripheralDetails, which does nothing for null.
            _selectedPeripheralViewModel = value;

            OnPropertyChanged("SelectedPeripheralViewModel");
            OnPropertyChanged("HasMoreButton");
            OnPropertyChanged("IsPeripheralLocked");

            ShowPeripheralDetails();
         }
      }

      /// <summary>
      /// Gets or sets selected <see cref="IPeripheral"/> for which the peripheral details are displayed
      /// </summary>
      public IPeripheral SelectedPeripheral
      {
         get
         {
            if (SelectedPeripheralViewModel != null)
            {
               return SelectedPeripheralViewModel.Peripheral;
            }

            return null;
         }

         set
         {
            // Assigning the already selected peripheral is a no-op; a peripheral not in the list,
            // or null, clears the selection because FirstOrDefault returns null.
            if (SelectedPeripheralViewModel == null
                || SelectedPeripheralViewModel.Peripheral != value)
            {
               SelectedPeripheralViewModel = Peripherals.FirstOrDefault(p => p.Peripheral == value);
            }
         }
      }

      /// <summary>
      /// Gets or sets the initial <see cref="IPeripheral"/> to be selected when showing
      /// the view the first time.
      /// </summary>
      public IPeripheral InitiallySelectedPeripheral
      {
         get
         {
            return _initialSelectedPeripheral;
         }

         set
         {
            _initialSelectedPeripheral = value;
         }
      }

      /// <summary>
      /// Gets a value indicating whether peripherals list is empty or not
      /// </summary>
      public bool IsPeripheralsListEmpty
      {
         get
         {
            return _isPeripheralsListEmpty;
         }

         private set
         {
            if (_isPeripheralsListEmpty != value)
            {
               _isPeripheralsListEmpty = value;
               OnPropertyChanged("IsPeripheralsListEmpty");
            }
         }
      }

      /// <summary>
      /// Gets a command used to delete a peripheral from the list of peripherals
      /// </summary>
      public RelayCommand PeripheralDetailsDeleteCommand { get; private set; }

      /// <summary>
      /// Gets a command used to navigate back to peripherals list from peripheral details
      /// </summary>
      public RelayCommand PeripheralDetailsBackCommand { get; private set; }

      /// <summary>
      /// Gets a command used to apply the peripheral details and navigate back to peripherals list
      /// </summary>
      public RelayCommand PeripheralDetailsConfirmCommand { get; private set; }

      /// <summary>
      /// Gets a command to navigate to printer settings
      /// </summary>
      public RelayCommand ShowPrinterSettingsCommand { get; private set; }

      /// <summary>
      /// Gets a command to navigate to RS232 settings
      /// </summary>
      public RelayCommand ShowRS232SettingsCommand { get; private set; }

      /// <summary>
      /// Gets a command to navigate to Pass Through settings
      /// </summary>
      public RelayCommand ShowPassThroughSettingsCommand { get; private set; }

      /// <summary>
      /// Gets a command used to navigate back to peripheral details
      /// </summary>
      public RelayCommand NavigateBackToPeripheralDetailsCommand { get; private set; }

      /// <summary>
      /// Gets the command that is executed when the 'More' command bar button is pressed.
      /// </summary>
      public RelayCommand MoreCommand { get; private set; }
      #endregion

      #region Implementation

      /// <summary>
      /// Applies the modified data.
      /// </summary>
      protected override void ApplyChanges()
      {
      }

      /// <summary>
      /// Discards the data modifications.
      /// </summary>
      protected override void DiscardChanges()
      {
      }

      /// <summary>
      /// Releases the resources.
      /// </summary>
      protected override void ReleaseResources()
      {
         if (_peripheralManager != null)
         {
            _peripheralManager.PropertyChanged -= PeripheralManagerOnPropertyChanged;
         }

         // The backing field is cleared directly instead of through the property, so leaving
         // raises no change notifications and shows no details view.
         _selectedPeripheralViewModel = null;

         // cleanup all nested view models
         if (Peripherals != null)
         {
            // Iterates over a copy so each nested view model is unhooked and removed as a child
            // before the collection itself is cleared.
            foreach (var viewModel in Peripherals.ToList())
            {
               OnPeripheralDelete(viewModel);
            }

            Peripherals.Clear(true);
         }
      }

      /// <summary>
      /// Show the peripheral details for selected peripheral
      /// </summary>
      private void ShowPeripheralDetails()
      {
         if (SelectedPeripheralViewModel != null)
         {
            Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), SelectedPeripheralViewModel.Name);
            ShowView(ViewKeys.SystemSettingsPeripheralDetailsContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
            ShowView(ViewKeys.SystemSettingsPeripheralDetailsBoundary, new NavigationTicket());
         }
      }

      private void PeripheralManagerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Events from the peripheral manager can arrive on any thread; the handler re-posts
         // itself to the UI dispatcher so that the observable collection and bound properties are
         // only touched on the UI thread. The re-posted call passes the same sender and arguments,
         // so it takes the non-dispatch branch on the second pass.
         if (!_dispatcher.CheckAccess())
         {
            _dispatcher.BeginInvoke(() => PeripheralManagerOnPropertyChanged(sender, e));
            return;
         }

         // Only a change of the whole "Peripherals" property triggers a resync; other manager
         // property changes are ignored here.
         if (e.PropertyName == "Peripherals")
         {
            SynchronizePeripherals();
            // A null property name raises change notification for every bound property, so derived
            // values such as HasMoreButton and IsPeripheralLocked are re-read after the list
            // changed.
            OnPropertyChanged((string)null);
         }
      }

      /// <summary>
      /// Synchronizes the peripherals from <see cref="IPeripheralManager"/> to list of <see cref="PeripheralNestedViewModel"/>
      /// </summary>
      private void SynchronizePeripherals()
      {
         // Sorting by type first and then by name fixes the display order; SynchronizeFrom is
         // given this ordered sequence so the view model list follows the same order.
         var peripherals = _peripheralManager.Peripherals.OrderBy(p => p.PeripheralType).ThenBy(p => p.Name);
         // Matching is by reference identity of the peripheral, so an existing nested view model
         // is kept for the same peripheral instance and only new or vanished peripherals go
         // through the create and delete callbacks.
         Peripherals.SynchronizeFrom(peripherals,
                                     (p, vm) => p == vm.Peripheral,
                                     OnPeripheralCreate,
                                     OnPeripheralDelete);

         // Recomputed after every sync so the empty-list placeholder tracks the manager's current
         // contents.
         IsPeripheralsListEmpty = !Peripherals.Any();
      }

      /// <summary>
      /// The peripheral was created
      /// </summary>
      /// <param name="peripheral">created peripheral</param>
      /// <returns>created view model</returns>
      private PeripheralNestedViewModel OnPeripheralCreate(IPeripheral peripheral)
      {
         var viewModel = new PeripheralNestedViewModel(peripheral, _sampleChangerService, NavigationRoot);
         viewModel.PropertyChanged += OnPeripheralDetailsNestedViewModelPropertyChanged;

         AddChildViewModel(viewModel);

         return viewModel;
      }

      /// <summary>
      /// The peripheral was destroyed
      /// </summary>
      /// <param name="vm">destroyed view model</param>
      private void OnPeripheralDelete(PeripheralNestedViewModel vm)
      {
         vm.PropertyChanged -= OnPeripheralDetailsNestedViewModelPropertyChanged;
         RemoveChildViewModel(vm);
      }

      /// <summary>
      /// Peripheral view model has changed a property
      /// </summary>
      /// <param name="sender">The property changed sender</param>
      /// <param name="eventArgs">event parameter containing the property name</param>
      private void OnPeripheralDetailsNestedViewModelPropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
      {
         var viewModel = sender as PeripheralNestedViewModel;
         if (viewModel == null)
         {
            throw new InvalidOperationException("Event sender is of unexpected class");
         }

         switch (eventArgs.PropertyName)
         {
            // Selecting an item in the list opens its details; deselection is ignored here, and
            // the selection is cleared only by navigating back.
            case "IsSelected":
               if (viewModel.IsSelected)
               {
                  SelectedPeripheralViewModel = viewModel;
               }

               break;
         }
      }

      /// <summary>
      /// Handles the peripheral delete command.
      /// </summary>
      [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
      private void HandlePeripheralDetailsDeleteCommand()
      {
         var textAreas = new[]
                            {
                               new TextArea(new TextElement(LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewDeletePopupContentAreYouSure}", DaVinciStringHelper.ToLower(SelectedPeripheralViewModel.PeripheralType)), 1)),
                               new TextArea(new TextElement(StringHelper.Format("{0}: {1}", SelectedPeripheralViewModel.PeripheralType, SelectedPeripheralViewModel.Name), 1))
                            };

         this.ShowSmallMessageBoxStandalone(SelectedPeripheralViewModel.DeletePeripheralWorkactionContent, "delete_titlebar_re", Workaction.Accept, Workaction.Cancel, textAreas,
            workaction =>
            {
               if (workaction == Workaction.Accept)
               {
                  // Unregistering makes the manager raise its "Peripherals" change, which resyncs
                  // the list; the empty flag is also set directly afterwards so it is correct
                  // right away, even if that notification arrives later through the dispatcher.
                  _peripheralManager.UnregisterPeripheral(SelectedPeripheralViewModel.Peripheral);
                 
                  IsPeripheralsListEmpty = !Peripherals.Any();

                  // Navigating back clears the selection, so the deleted peripheral's view model
                  // is no longer referenced by this page.
                  NavigateBackToPeripheralsList();
               }
            });
      }

      /// <summary>
      /// Handles the navigate back to peripherals list command.
      /// </summary>
      private void HandlePeripheralDetailsBackCommand()
      {
         // Unsaved edits need an explicit discard; only DestructiveAccept reloads the peripheral's
         // stored values and leaves, any other answer keeps the details open.
         if (SelectedPeripheralViewModel.HasChanges)
         {
            Action<Workaction> workaction = delegate(Workaction action)
                                               {
                                                  if (action == Workaction.DestructiveAccept)
                                                  {
                                                     SelectedPeripheralViewModel.OnReload();
                                                     NavigateBackToPeripheralsList();
                                                  }
                                               };

            GlobalDialogs.AskDiscardChanges(workaction);
            return;
         }

         NavigateBackToPeripheralsList();
      }

      /// <summary>
      /// Handles the confirm command of the peripheral details.
      /// </summary>
      private void HandlePeripheralDetailsConfirmCommand()
      {
         // Changes are applied before leaving, because navigating back clears
         // SelectedPeripheralViewModel.
         SelectedPeripheralViewModel.OnApplyChanges();

         NavigateBackToPeripheralsList();
      }

      private void NavigateBackToPeripheralsList()
      {
         Title = LocalizationHelper.Translate("{SystemSettingsHostViewTitle}");

         // deselect the configured peripheral
         SelectedPeripheralViewModel = null;

         // navigate to the peripherals list
         ShowView(ViewKeys.SystemSettingsPeripheralsContent, new NavigationTicket());

         // The details boundary is hidden explicitly, since showing the list content does not
         // remove it.
         HideView(ViewKeys.SystemSettingsPeripheralDetailsBoundary, new NavigationTicket());
      }

      /// <summary>
      /// Handles the command to show the printer settings view.
      /// </summary>
      private void HandleShowPrinterSettingsCommand()
      {
         Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralPrinterSettings}"));

         ShowView(ViewKeys.SystemSettingsPrinterSettingsContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
         ShowView(ViewKeys.SystemSettingsPrinterSettingsBoundary, new NavigationTicket());
      }

      /// <summary>
      /// Handles the command to show the pass through settings view.
      /// </summary>
      private void HandleShowPassThroughSettingsCommand()
      {
         Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralPassThroughDeviceSettings}"));

         ShowView(ViewKeys.SystemSettingsPassThroughSettingsContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
         ShowView(ViewKeys.SystemSettingsPassThroughSettingsBoundary, new NavigationTicket());
      }

      /// <summary>
      /// Handles the command to show the RS232 settings view.
      /// </summary>
      private void HandleShowRS232SettingsCommand()
      {
         Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), LocalizationHelper.Translate("{SystemSettingsPeripheralDetailsViewPeripheralRs232Interface}"));

         ShowView(ViewKeys.SystemSettingsPeripheralRs232SettingsContent, new NavigationTicket("SlideInRight", NavigationTriggerStrategy.Immediately));
         ShowView(ViewKeys.SystemSettingsPeripheralRs232SettingsBoundary, new NavigationTicket());
      }

      /// <summary>
      /// Handles the command to navigate back to peripheral details view
      /// </summary>
      private void HandleNavigateBackToPeripheralDetailsCommand()
      {
         Title = StringHelper.Format("{0} - {1}", LocalizationHelper.Translate("{SystemSettingsHostViewTitle}"), SelectedPeripheralViewModel.Name);
         ShowView(ViewKeys.SystemSettingsPeripheralDetailsContent, new NavigationTicket());
         ShowView(ViewKeys.SystemSettingsPeripheralDetailsBoundary, new NavigationTicket());
      }

      /// <summary>
      /// Handles the More command by showing the available work actions.
      /// </summary>
      private void HandleMoreCommand()
      {
         var workactions = new List<Workaction>();
         var printAdjustmentSettings = new Workaction("{SystemSettingsPeripheralDetailsViewPrintTestPageWorkAction}", "printer_test_workaction_re");
         var configureBarcodeScanner = new Workaction("{SystemSettingsPeripheralDetailsViewConfigureEncodingWorkAction}", "barcode_reader_workaction_re");
         var testFeeder = new Workaction("{SystemSettingsPeripheralDetailsViewTestFeederWorkAction}", "feeder_test_workaction_re");
         var testRfidReader = new Workaction("{SystemSettingsPeripheralDetailsViewTestRfidReaderWorkAction}", "rfid_reader_test_workaction_re");
         // The delete action is always offered; its last argument ties it to
         // CannotConfigureSystem. The RFID test action is built and handled below, but it is never
         // added to the list, so that branch is reached only if it is added.
         var deletePeripheral = new Workaction(SelectedPeripheralViewModel.DeletePeripheralWorkactionContent, true, "delete_workaction_re", string.Empty, false, true, CannotConfigureSystem);

         if (SelectedPeripheralViewModel.IsPrinter)
         {
            workactions.Add(printAdjustmentSettings);
         }

         if (SelectedPeripheralViewModel.IsBarcodeScannerGryphon4100)
         {
            workactions.Add(configureBarcodeScanner);
         }

         if (SelectedPeripheralViewModel.IsFeeder)
         {
            workactions.Add(testFeeder);
         }
         workactions.Add(deletePeripheral);

         Action<Workaction> action = delegate(Workaction workaction)
                                        {
                                          // Actions are compared by reference to the instances
                                          // created in this call, so each branch matches only the
                                          // action shown in this box.
                                          if (workaction == printAdjustmentSettings)
                                          {
                                            SelectedPeripheralViewModel.PrintTestPageCommand.Execute(null);
                                          }
                                          else if (workaction == configureBarcodeScanner)
                                          {
                                            SelectedPeripheralViewModel.ConfigureBarcodeScannerEncodingCommand.Execute(null);
                                          }
                                          else if (workaction == testFeeder)
                                          {
                                            SelectedPeripheralViewModel.TestFeederCommand.Execute(null);
                                          }
                                          else if(workaction == testRfidReader)
                                          {
                                            SelectedPeripheralViewModel.TestRfidReaderCommand.Execute(null);
                                          }
                                          else if (workaction == deletePeripheral)
                                          {
                                            HandlePeripheralDetailsDeleteCommand();
                                          }
                                       };

         ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowMoreWorkactionMessageBox(workactions, action);
      }

      /// <summary>
      /// Cancels the editing.
      /// </summary>
      public override void OnCancelEdit()
      {
         base.OnCancelEdit();
         GuiValidationHelper.HideValidationMessageIfShown();
      }

      /// <summary>
      /// Releases unmanaged and - optionally - managed resources.
      /// </summary>
      /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            // Releases subscriptions and child view models first, then disposes the collection and
            // nulls it; the null checks in ReleaseResources keep a later call from failing once
            // Peripherals is null.
            ReleaseResources();
            if (Peripherals != null)
            {
               Peripherals.Dispose();
               Peripherals = null;
            }
         }

         base.Dispose(disposing);
      }

      #endregion
   }
}
