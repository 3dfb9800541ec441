/*
 * Registers the dialog-scope screens with the navigation root. Each view type is bound to a view
 * key, an instance lifetime and the frame it is shown in, and a view-model type is then registered
 * in ScopeKeys.Dialog under a context key together with the list of view keys that context may
 * show. Several contexts list more than one view key, such as wizard steps, RFID tag states and
 * GWP configuration pages, so one view model drives several screens. Most contexts are plain type
 * registrations. A few go through RegisterContextAndFactoryMethod, whose lambda builds the view
 * model by hand from the container, some dependencies being resolved by name. In this method each
 * view is registered just before the context that lists its key.
 */
namespace PRIRONOR.DaVinci.Gui.Navigation
{
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Localization;
  using PRIRONOR.DaVinci.BusinessLogic;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
  using PRIRONOR.DaVinci.BusinessLogic.Methods;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
  using PRIRONOR.DaVinci.Gui.GuiServices;
  using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
  using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
  using PRIRONOR.DaVinci.Gui.Navigation;
  using PRIRONOR.DaVinci.Gui.Screens;
  using PRIRONOR.DaVinci.Gui.Screens.Dosing;
  using PRIRONOR.DaVinci.Gui.Screens.Methods;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
  using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
  using PRIRONOR.Spectra.GuiFramework.Navigation;
  using PRIRONOR.Spectra.MtRpc;
  using PRIRONOR.Spectra.XamlBridge.Framework.View;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;

  public partial class Registration
  {
    /// <summary>
    /// The method references a large number of view and view-model types, so the class-coupling
    /// analysis rule is suppressed for this method only rather than for the whole class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    private void RegisterDialogScope()
    {
      // Arguments are the view type, its view key, the lifetime passed to the navigation root and
      // the frame the view is placed in. Both alibi memory popups use PerApplication, while many
      // popups further down pass PerActiveContext.
      _navigationRoot.RegisterView<PopupAlibiMemoryInfoView>(ViewKeys.PopupAlibiMemoryInfo, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      // RegisterContext takes the scope, the context key and the view keys the context can
      // display. The key listed here must be the same ViewKeys value used in the RegisterView call
      // above it, or the two are not linked.
      _navigationRoot.RegisterContext<PopupAlibiMemoryInfoViewModel>(ScopeKeys.Dialog, ContextKeys.PopupAlibiMemoryInfo, new[] { ViewKeys.PopupAlibiMemoryInfo });

      _navigationRoot.RegisterView<PopupAlibiMemoryRetentionPeriodView>(ViewKeys.PopupAlibiMemoryRetentionPeriod, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupAlibiMemoryRetentionPeriodViewModel>(ScopeKeys.Dialog, ContextKeys.PopupAlibiMemoryRetentionPeriod, new[] { ViewKeys.PopupAlibiMemoryRetentionPeriod });

      // Uses this class's own two-type RegisterView helper instead of
      // _navigationRoot.RegisterView: two view types are given for the single key
      // PopupToleranceProfileAndDisplayUnitSelection, and the context below still lists only that
      // one key.
      this.RegisterView<PopupToleranceProfileAndDisplayUnitSelectionViewXpr, PopupToleranceProfileAndDisplayUnitSelectionViewXsr>(ViewKeys.PopupToleranceProfileAndDisplayUnitSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupToleranceProfileAndDisplayUnitSelectionViewModel>(ScopeKeys.Dialog, ContextKeys.PopupToleranceProfileAndDisplayUnitSelection, new[] { ViewKeys.PopupToleranceProfileAndDisplayUnitSelection });

      // Registered with PerActiveContext, as are the weighing indicator and routine test popups
      // that follow.
      _navigationRoot.RegisterView<PopupInfoUnitSelectionView>(ViewKeys.PopupInfoUnitSelection, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupInfoUnitSelectionViewModel>(ScopeKeys.Dialog, ContextKeys.PopupInfoUnitSelection, new[] { ViewKeys.PopupInfoUnitSelection });

      // Two separate views are registered here, the main one and the GWP one, and both go to the
      // same MainPageDialog frame.
      _navigationRoot.RegisterView<PopupWeighingIndicatorMainView>(ViewKeys.PopupWeighingIndicatorMain, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<PopupWeighingIndicatorGwpView>(ViewKeys.PopupWeighingIndicatorGwp, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);

      // One context lists both weighing indicator view keys, so a single
      // PopupWeighingIndicatorViewModel serves the main and GWP variants.
      _navigationRoot.RegisterContext<PopupWeighingIndicatorViewModel>(ScopeKeys.Dialog, ContextKeys.PopupWeighingIndicator, new[] { ViewKeys.PopupWeighingIndicatorMain, ViewKeys.PopupWeighingIndicatorGwp });

      // The extra array declares a child frame, PopupRoutineTestCompletionRoutineTestData, hosted
      // inside this popup. The two views below target that frame instead of MainPageDialog.
      _navigationRoot.RegisterView<PopupRoutineTestCompletionView>(ViewKeys.PopupRoutineTestCompletion, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog,
        new[] { FrameKeys.PopupRoutineTestCompletionRoutineTestData });
      // Standard test data and powder test data views are both placed in the child frame and both
      // pass the same "RoutineTestDataViewModel" string argument.
      _navigationRoot.RegisterView<RoutineTestDataView>(ViewKeys.PopupRoutineTestCompletionRoutineTestData, InstanceLifetime.PerActiveContext, FrameKeys.PopupRoutineTestCompletionRoutineTestData, "RoutineTestDataViewModel");
      _navigationRoot.RegisterView<RoutinePowderTestDataView>(ViewKeys.PopupRoutinePowderTestCompletionRoutineTestData, InstanceLifetime.PerActiveContext, FrameKeys.PopupRoutineTestCompletionRoutineTestData, "RoutineTestDataViewModel");
      // The context lists the outer popup and both inner data views. With three keys,
      // PopupRoutineTestCompletionViewModel can switch the child frame between the standard and
      // powder data views while the outer popup stays shown.
      _navigationRoot.RegisterContext<PopupRoutineTestCompletionViewModel>(ScopeKeys.Dialog, ContextKeys.PopupRoutineTestCompletion, new[] { ViewKeys.PopupRoutineTestCompletion,
        ViewKeys.PopupRoutineTestCompletionRoutineTestData, ViewKeys.PopupRoutinePowderTestCompletionRoutineTestData });

      // The peripheral wizard popup is PerApplication, while the USB variant below is
      // PerActiveContext. Each has its own view model and context key.
      _navigationRoot.RegisterView<PopupPeripheralWizardAddPeripheralView>(ViewKeys.PopupPeripheralWizardAddPeripheral, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupPeripheralWizardAddPeripheralViewModel>(ScopeKeys.Dialog, ContextKeys.PopupPeripheralWizardAddPeripheral, new[] { ViewKeys.PopupPeripheralWizardAddPeripheral });

      _navigationRoot.RegisterView<PopupUsbPeripheralWizardAddPeripheralView>(ViewKeys.PopupUsbPeripheralWizardAddPeripheral, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupUsbPeripheralWizardAddPeripheralViewModel>(ScopeKeys.Dialog, ContextKeys.PopupUsbPeripheralWizardAddPeripheral, new[] { ViewKeys.PopupUsbPeripheralWizardAddPeripheral });

      // A dedicated popup and view model exist for this one barcode reader's system settings.
      _navigationRoot.RegisterView<PopupSystemSettingsGryphon4100BarcodeView>(ViewKeys.PopupSystemSettingsGryphon4100Barcode, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupSystemSettingsGryphon4100BarcodeViewModel>(ScopeKeys.Dialog, ContextKeys.PopupSystemSettingsGryphon4100Barcode, new[] { ViewKeys.PopupSystemSettingsGryphon4100Barcode });

      // The view key is PopupPasswordChange but the context key is PopupPassword. Code that opens
      // this dialog navigates by the context key.
      _navigationRoot.RegisterView<PopupPasswordChangeView>(ViewKeys.PopupPasswordChange, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupPasswordViewModel>(ScopeKeys.Dialog, ContextKeys.PopupPassword, new[] { ViewKeys.PopupPasswordChange });

      // The view key is the plural PopupCredentials, while the context key is the singular
      // PopupCredential.
      _navigationRoot.RegisterView<PopupCredentialView>(ViewKeys.PopupCredentials, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupCredentialViewModel>(ScopeKeys.Dialog, ContextKeys.PopupCredential, new[] { ViewKeys.PopupCredentials });

      // Manual block and unblock are two separate contexts, each with one view.
      _navigationRoot.RegisterView<PopupManualBlockView>(ViewKeys.PopupManualBlock, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupManualBlockViewModel>(ScopeKeys.Dialog, ContextKeys.PopupManualBlock, new[] { ViewKeys.PopupManualBlock });

      _navigationRoot.RegisterView<PopupUnblockView>(ViewKeys.PopupUnblock, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupUnblockViewModel>(ScopeKeys.Dialog, ContextKeys.PopupUnblock, new[] { ViewKeys.PopupUnblock });

      // The factory reset popup targets MainPageDialogAboveLogin instead of MainPageDialog. The
      // two request-reset popups below and PopupBalanceReset also use this frame.
      _navigationRoot.RegisterView<LoginPopupFactoryResetView>(ViewKeys.LoginPopupFactoryReset, InstanceLifetime.PerApplication, FrameKeys.MainPageDialogAboveLogin);
      _navigationRoot.RegisterContext<LoginPopupFactoryResetViewModel>(ScopeKeys.Dialog, ContextKeys.LoginPopupFactoryReset, new[] { ViewKeys.LoginPopupFactoryReset });

      // Each of these reset-request dialogs is PerApplication and has a one-view context.
      _navigationRoot.RegisterView<RequestResetPasswordView>(ViewKeys.RequestResetPassword, InstanceLifetime.PerApplication, FrameKeys.MainPageDialogAboveLogin);
      _navigationRoot.RegisterContext<RequestResetPasswordViewModel>(ScopeKeys.Dialog, ContextKeys.RequestResetPassword, new[] { ViewKeys.RequestResetPassword });

      _navigationRoot.RegisterView<RequestBalanceResetView>(ViewKeys.RequestBalanceReset, InstanceLifetime.PerApplication, FrameKeys.MainPageDialogAboveLogin);
      _navigationRoot.RegisterContext<RequestBalanceResetViewModel>(ScopeKeys.Dialog, ContextKeys.RequestBalanceReset, new[] { ViewKeys.RequestBalanceReset });

      // The task tare, zero, completion and save-as popups form a group that all use
      // PerApplication and MainPageDialog, each paired one to one with its own context.
      _navigationRoot.RegisterView<PopupTaskTareConfigurationView>(ViewKeys.PopupTaskTareConfiguration, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupTaskTareConfigurationViewModel>(ScopeKeys.Dialog, ContextKeys.PopupTaskTareConfiguration, new[] { ViewKeys.PopupTaskTareConfiguration });

      _navigationRoot.RegisterView<PopupTaskZeroConfigurationView>(ViewKeys.PopupTaskZeroConfiguration, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupTaskZeroConfigurationViewModel>(ScopeKeys.Dialog, ContextKeys.PopupTaskZeroConfiguration, new[] { ViewKeys.PopupTaskZeroConfiguration });

      _navigationRoot.RegisterView<PopupTaskCompletionView>(ViewKeys.PopupTaskCompletion, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupTaskCompletionViewModel>(ScopeKeys.Dialog, ContextKeys.PopupTaskCompletion, new[] { ViewKeys.PopupTaskCompletion });

      _navigationRoot.RegisterView<PopupTaskSaveAsView>(ViewKeys.PopupTaskSaveAs, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupTaskSaveAsViewModel>(ScopeKeys.Dialog, ContextKeys.PopupTaskSaveAs, new[] { ViewKeys.PopupTaskSaveAs });

      // Unlike the task popups just above, the balance reset popup is placed in
      // MainPageDialogAboveLogin, the same frame as RequestBalanceReset.
      _navigationRoot.RegisterView<PopupBalanceResetView>(ViewKeys.PopupBalanceReset, InstanceLifetime.PerApplication, FrameKeys.MainPageDialogAboveLogin);
      _navigationRoot.RegisterContext<PopupBalanceResetViewModel>(ScopeKeys.Dialog, ContextKeys.PopupBalanceReset, new[] { ViewKeys.PopupBalanceReset });

      // Fourteen RFID tag views follow, one for each state of the tag dialog, all PerApplication
      // in MainPageDialog. Some type names differ from their keys:
      // AccessRfidTagTagNotAvailableFormatView is registered under AccessRfidTagTagNotAvailable,
      // and AccessRfidTagErrorByFormattingTagView under AccessRfidTagErrorByFormatTag.
      _navigationRoot.RegisterView<AccessRfidTagTagHasInvalidFormatView>(ViewKeys.AccessRfidTagTagHasInvalidFormat, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagWaitingForTagView>(ViewKeys.AccessRfidTagWaitingForTag, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagAccessingTagView>(ViewKeys.AccessRfidTagAccessingTag, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagShowTitrationTagDataView>(ViewKeys.AccessRfidTagShowTitrationTagData, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagShowPipetteTagDataView>(ViewKeys.AccessRfidTagShowPipetteTagData, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagShowUnknownTagDataView>(ViewKeys.AccessRfidTagShowUnknownTagData, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagFormattingTagView>(ViewKeys.AccessRfidTagFormattingTag, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagFormattingCompleteView>(ViewKeys.AccessRfidTagFormattingComplete, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagWaitingForTagReconnectedView>(ViewKeys.AccessRfidTagWaitingForTagReconnected, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagTagNotAvailableFormatView>(ViewKeys.AccessRfidTagTagNotAvailable, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagErrorByInitialReadingView>(ViewKeys.AccessRfidTagErrorByInitialReading, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagErrorByFormattingTagView>(ViewKeys.AccessRfidTagErrorByFormatTag, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagRfidTagReaderNotAvailableView>(ViewKeys.AccessRfidTagRfidTagReaderNotAvailable, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<AccessRfidTagRfidTagIsEmptyView>(ViewKeys.AccessRfidTagRfidTagIsEmpty, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      // All fourteen RFID view keys are listed, so a single AccessRfidTagViewModel moves between
      // them in the one dialog. A new state view must be added both to the registrations above and
      // to this array.
      _navigationRoot.RegisterContext<AccessRfidTagViewModel>(ScopeKeys.Dialog, ContextKeys.AccessRfidTag, new[] {
        ViewKeys.AccessRfidTagTagHasInvalidFormat,
        ViewKeys.AccessRfidTagWaitingForTag,
        ViewKeys.AccessRfidTagAccessingTag,
        ViewKeys.AccessRfidTagShowTitrationTagData,
        ViewKeys.AccessRfidTagShowPipetteTagData,
        ViewKeys.AccessRfidTagShowUnknownTagData,
        ViewKeys.AccessRfidTagFormattingTag,
        ViewKeys.AccessRfidTagFormattingComplete,
        ViewKeys.AccessRfidTagWaitingForTagReconnected,
        ViewKeys.AccessRfidTagTagNotAvailable,
        ViewKeys.AccessRfidTagErrorByInitialReading,
        ViewKeys.AccessRfidTagErrorByFormatTag,
        ViewKeys.AccessRfidTagRfidTagReaderNotAvailable,
        ViewKeys.AccessRfidTagRfidTagIsEmpty });

      // The service menu is the first dialog here built through a factory method and not a plain
      // context registration.
      _navigationRoot.RegisterView<ServiceMenuView>(ViewKeys.ServiceMenu, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      // The lambda gets the container and the new context and calls the ServiceMenuViewModel
      // constructor directly. The arguments must stay in the constructor's order. The navigation
      // root is resolved as INavigationRoot from the container, and the worker is resolved by the
      // name "GuiWorker".
      this.RegisterContextAndFactoryMethod<ServiceMenuViewModel>(ScopeKeys.Dialog, ContextKeys.ServiceMenu, new[] { ViewKeys.ServiceMenu },
        (container, context) => new ServiceMenuViewModel(context,
          container.GetInstance<INavigationRoot>(),
          container.GetInstance<ISampleChangerAdjustmentApplicationFacade>(),
          container.GetInstance<IWeighingGuiService>(),
          container.GetInstance<IMessageBoxGuiService>(),
          container.GetInstance<IWorker>("GuiWorker")
          ));

      // A single adjustment-states view with its own context is registered in the dialog scope.
      _navigationRoot.RegisterView<ServiceAdjustmentStatesView>(ViewKeys.ServiceAdjustmentStates, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<ServiceAdjustmentStatesViewModel>(ScopeKeys.Dialog, ContextKeys.ServiceAdjustmentStates, new[] { ViewKeys.ServiceAdjustmentStates });

      // Five GWP configuration pages follow: entry, tolerance profiles, default tolerance profile,
      // routine tests and activation. All are PerApplication in MainPageDialog.
      _navigationRoot.RegisterView<ServiceGwpConfigurationEntryView>(ViewKeys.ServiceGwpConfigurationEntry, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<ServiceGwpConfigurationToleranceProfilesView>(ViewKeys.ServiceGwpConfigurationToleranceProfiles, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<ServiceGwpConfigurationDefaultToleranceProfileView>(ViewKeys.ServiceGwpConfigurationDefaultToleranceProfile, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<ServiceGwpConfigurationRoutineTestsView>(ViewKeys.ServiceGwpConfigurationRoutineTests, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<ServiceGwpConfigurationActivationView>(ViewKeys.ServiceGwpConfigurationActivation, InstanceLifetime.PerApplication, FrameKeys.MainPageDialog);
      // One ServiceGwpConfigurationViewModel context owns all five GWP pages. A page is reachable
      // from this context only if its key appears in this array.
      _navigationRoot.RegisterContext<ServiceGwpConfigurationViewModel>(ScopeKeys.Dialog, ContextKeys.ServiceGwpConfiguration, new[] {
        ViewKeys.ServiceGwpConfigurationEntry, ViewKeys.ServiceGwpConfigurationToleranceProfiles,
        ViewKeys.ServiceGwpConfigurationDefaultToleranceProfile, ViewKeys.ServiceGwpConfigurationRoutineTests,
        ViewKeys.ServiceGwpConfigurationActivation });

      // The dosing position wizard view is registered under ViewKeys.DosingWizard and is
      // PerActiveContext.
      _navigationRoot.RegisterView<PopupDosingPositionWizardView>(ViewKeys.DosingWizard, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // This factory passes the _navigationRoot field directly instead of resolving
      // INavigationRoot as the service menu does. The status bar service is resolved by the name
      // "StatusBarServiceStandalone", so a registration under that name must exist in the
      // container.
      this.RegisterContextAndFactoryMethod<PopupDosingPositionWizardViewModel>(ScopeKeys.Dialog, ContextKeys.DosingWizard, new[] { ViewKeys.DosingWizard },
        (container, context) =>
          new PopupDosingPositionWizardViewModel(context,
            _navigationRoot,
            container.GetInstance<IDosingLiftConfigurationService>(),
            container.GetInstance<IDosingProcessFailureVisualizer>(),
            container.GetInstance<IStatusBarService>("StatusBarServiceStandalone"),
            container.GetInstance<IMessageBoxGuiService>(),
            container.GetInstance<ILocalization>()));

      // Moving the dosing head to its home position uses a plain one-view context.
      _navigationRoot.RegisterView<PopupMoveDosingHeadToHomeView>(ViewKeys.PopupMoveDosingHeadToHome, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupMoveDosingHeadToHomeViewModel>(ScopeKeys.Dialog, ContextKeys.PopupMoveDosingHeadToHome, new[] { ViewKeys.PopupMoveDosingHeadToHome });

      // Viewing and printing dosing head data are two views under one context, PopupViewHeadData,
      // whose factory is below.
      _navigationRoot.RegisterView<PopupViewDosingHeadDataView>(ViewKeys.PopupViewHeadData, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<PopupPrintDosingHeadDataView>(ViewKeys.PopupPrintDosingHeadData, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // Dependencies come from the container in constructor order, with the worker resolved by the
      // name "GuiWorker". IDosingHeadConfigurationService, IDosingHeadDataGuiService and
      // IManageDosingHeadDataGuiService are also passed by the copy factory below.
      this.RegisterContextAndFactoryMethod<PopupViewDosingHeadDataViewModel>(ScopeKeys.Dialog, ContextKeys.PopupViewHeadData, new[] { ViewKeys.PopupViewHeadData, ViewKeys.PopupPrintDosingHeadData },
        (container, context) =>
          new PopupViewDosingHeadDataViewModel(context,
            _navigationRoot,
            container.GetInstance<IWeighingTaskService>(),
            container.GetInstance<IDosingHeadConfigurationService>(),
            container.GetInstance<IDosingHeadDataGuiService>(),
            container.GetInstance<IMessageBoxGuiService>(),
            container.GetInstance<IManageDosingHeadDataGuiService>(),
            container.GetInstance<IWorker>("GuiWorker")));

      // Importing a substance name has its own one-view context, with no factory.
      _navigationRoot.RegisterView<PopupImportSubstanceNameView>(ViewKeys.PopupImportSubstanceName, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupImportSubstanceNameViewModel>(ScopeKeys.Dialog, ContextKeys.PopupImportSubstanceName, new[] { ViewKeys.PopupImportSubstanceName });

      _navigationRoot.RegisterView<PopupCopyDosingHeadDataView>(ViewKeys.PopupCopyHeadData, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // This factory takes a subset of the view-data dependencies: it passes neither
      // IWeighingTaskService nor IMessageBoxGuiService.
      this.RegisterContextAndFactoryMethod<PopupCopyDosingHeadDataViewModel>(ScopeKeys.Dialog, ContextKeys.PopupCopyHeadData, new[] { ViewKeys.PopupCopyHeadData },
        (container, context) =>
          new PopupCopyDosingHeadDataViewModel(context,
            _navigationRoot,
            container.GetInstance<IDosingHeadConfigurationService>(),
            container.GetInstance<IDosingHeadDataGuiService>(),
            container.GetInstance<IManageDosingHeadDataGuiService>(),
            container.GetInstance<IWorker>("GuiWorker")));

      _navigationRoot.RegisterView<PopupEditDosingHeadDataView>(ViewKeys.PopupEditHeadData, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // This is the largest factory in the method, with thirteen constructor arguments in fixed
      // order, among them the data validator, picker, keyboard, date and time services and both
      // localization interfaces.
      this.RegisterContextAndFactoryMethod<PopupEditDosingHeadDataViewModel>(ScopeKeys.Dialog, ContextKeys.PopupEditHeadData, new[] { ViewKeys.PopupEditHeadData },
        (container, context) =>
          new PopupEditDosingHeadDataViewModel(context,
            _navigationRoot,
            container.GetInstance<IDosingHeadDataValidator>(),
            container.GetInstance<IDosingHeadConfigurationService>(),
            container.GetInstance<IPickerService>(),
            container.GetInstance<ILocalizationManager>(),
            container.GetInstance<IDateTimeMonitor>(),
            container.GetInstance<IDateTimeAccess>(),
            container.GetInstance<IMessageBoxGuiService>(),
            container.GetInstance<IKeyboardService>(),
            container.GetInstance<IManageDosingHeadDataGuiService>(),
            container.GetInstance<ILocalization>(),
            container.GetInstance<IWorker>("GuiWorker")));

      // Purge and read-error popups for the dosing head are plain one-view contexts.
      _navigationRoot.RegisterView<PopupPurgeLiquidDosingHeadView>(ViewKeys.PopupPurgeLiquidHead, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupPurgeLiquidDosingHeadViewModel>(ScopeKeys.Dialog, ContextKeys.PopupPurgeLiquidHead, new[] { ViewKeys.PopupPurgeLiquidHead });

      _navigationRoot.RegisterView<PopupDosingHeadDataReadErrorView>(ViewKeys.PopupDosingHeadDataReadError, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupDosingHeadDataReadErrorViewModel>(ScopeKeys.Dialog, ContextKeys.PopupDosingHeadDataReadError, new[] { ViewKeys.PopupDosingHeadDataReadError });

      // The three license wizard steps are registered as separate views in the same frame.
      _navigationRoot.RegisterView<LicenseWizardShowLriView>(ViewKeys.LicenseWizardShowLri, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<LicenseWizardEnterSacView>(ViewKeys.LicenseWizardEnterSac, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterView<LicenseWizardShowLicenseView>(ViewKeys.LicenseWizardShowLicense, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // One LicenseWizardViewModel context lists the three step keys, so it moves between showing
      // the request, entering the code and showing the license within a single dialog.
      _navigationRoot.RegisterContext<LicenseWizardViewModel>(ScopeKeys.Dialog, ContextKeys.LicenseWizard, new[] { ViewKeys.LicenseWizardShowLri, ViewKeys.LicenseWizardEnterSac, ViewKeys.LicenseWizardShowLicense });

      // The dosing job list popup is a plain one-view context.
      _navigationRoot.RegisterView<PopupDosingJobListView>(ViewKeys.PopupDosingJobList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      _navigationRoot.RegisterContext<PopupDosingJobListViewModel>(ScopeKeys.Dialog, ContextKeys.PopupDosingJobList, new[] { ViewKeys.PopupDosingJobList });

      // Like the tolerance profile popup, this one uses the two-type RegisterView helper of this
      // class for one view key.
      this.RegisterView<PopupDynamicWeighingEndResultScreenViewXpr, PopupDynamicWeighingEndResultScreenViewXsr>(ViewKeys.PopupDynamicWeighingEndResultScreen, InstanceLifetime.PerActiveContext, FrameKeys.MainPageDialog);
      // The end-result screen factory needs only the context, the navigation root field and the
      // "GuiWorker" worker.
      this.RegisterContextAndFactoryMethod<PopupDynamicWeighingEndResultScreenViewModel>(ScopeKeys.Dialog, ContextKeys.PopupDynamicWeighingEndResultScreen, new[] { ViewKeys.PopupDynamicWeighingEndResultScreen },
        (container, context) =>
          new PopupDynamicWeighingEndResultScreenViewModel(context,
            _navigationRoot,
            container.GetInstance<IWorker>("GuiWorker")));
    }

  }
}
