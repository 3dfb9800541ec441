/*
 * Registers every view and view-model context of the overlay scope with the navigation root. Each
 * view is bound to a view key, an instance lifetime and the frame it appears in. A host view can
 * also pass an array of frame keys that later registrations target, which builds nested layouts
 * such as list, detail and data panes, or a wizard with a stages frame and a content frame. After
 * a group's views, a context is registered under ScopeKeys.Overlay that lists the view keys it
 * owns. Some contexts get a factory lambda that builds their view model from the container. The
 * sample changer pages are registered only when the display is not small.
 */
namespace PRIRONOR.DaVinci.Gui.Navigation
{
	using System.Diagnostics.CodeAnalysis;

	using PRIRONOR.DaVinci.Base.Localization;
	using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
	using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
	using PRIRONOR.DaVinci.BusinessLogic.Methods;
	using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
	using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
	using PRIRONOR.DaVinci.Devices.Loadcell;
	using PRIRONOR.DaVinci.Gui.GuiServices;
	using PRIRONOR.DaVinci.Gui.Navigation;
	using PRIRONOR.DaVinci.Gui.Screens.Dosing;
	using PRIRONOR.DaVinci.Gui.Screens.Methods;
	using PRIRONOR.DaVinci.Gui.Screens.Peripherals;
	using PRIRONOR.Spectra.BaseFramework.Ioc;
	using PRIRONOR.Spectra.BaseFramework.Threading;
	using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
	using PRIRONOR.Spectra.GuiFramework.Navigation;
	using PRIRONOR.Spectra.XamlBridge.Framework.View;

    public partial class Registration
    {
        /// <summary>
        /// Runs as one linear sequence of registrations with no branching except the small-display
        /// check. Inside each group, the views are registered first and the owning context last. A
        /// new overlay page follows the same shape: register its views against existing or newly
        /// declared frame keys, then register a context whose array names every one of those view
        /// keys.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is one central point to register all views of one scope. This supports the maintainability of the software.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode")]
        private void RegisterOverlayScope()
        {
            // This is the only view in the method placed in FrameKeys.MainPageOverlayAboveLogin;
            // every other top-level overlay view targets FrameKeys.MainPageOverlay.
            _navigationRoot.RegisterView<LevelingAidView>(ViewKeys.LevelingAid, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlayAboveLogin);
            // The simplest form of a group is a single view and a context whose view-key array
            // holds just that view.
            _navigationRoot.RegisterContext<LevelingAidViewModel>(ScopeKeys.Overlay, ContextKeys.LevelingAid, new[] { ViewKeys.LevelingAid });

            // The list view declares FrameKeys.AdjustmentHistoryListDetail as a child frame. That
            // frame is where the detail view on the next line is placed, so the two frame keys
            // must stay identical.
            _navigationRoot.RegisterView<AdjustmentHistoryListView>(ViewKeys.AdjustmentHistoryList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.AdjustmentHistoryListDetail });
            // The detail view nests one level deeper by declaring
            // FrameKeys.AdjustmentHistoryDetailAdjustmentData, which the data view targets. This
            // gives three levels: overlay, then list, then detail, then data.
            _navigationRoot.RegisterView<AdjustmentHistoryDetailView>(ViewKeys.AdjustmentHistoryDetail, InstanceLifetime.PerActiveContext, FrameKeys.AdjustmentHistoryListDetail, new[] { FrameKeys.AdjustmentHistoryDetailAdjustmentData });
            // The innermost data view is PerVisibility, while the list and detail hosts above it
            // are PerActiveContext. The trailing argument uses nameof, so renaming
            // AdjustmentDataViewModel updates it automatically.
            _navigationRoot.RegisterView<AdjustmentDataView>(ViewKeys.AdjustmentHistoryAdjustmentData, InstanceLifetime.PerVisibility, FrameKeys.AdjustmentHistoryDetailAdjustmentData, nameof(AdjustmentDataViewModel));
            // The context owns all three view keys of the list, detail and data chain. A view
            // placed in one of these frames but left out of this array would not be listed under
            // ContextKeys.AdjustmentHistory.
            _navigationRoot.RegisterContext<AdjustmentHistoryViewModel>(ScopeKeys.Overlay, ContextKeys.AdjustmentHistory, new[] { ViewKeys.AdjustmentHistoryList, ViewKeys.AdjustmentHistoryDetail, ViewKeys.AdjustmentHistoryAdjustmentData });

            // Service history is a single list view with no child frames, unlike the adjustment,
            // alibi memory and test history lists.
            _navigationRoot.RegisterView<ServiceHistoryListView>(ViewKeys.ServiceHistoryList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay);
            _navigationRoot.RegisterContext<ServiceHistoryViewModel>(ScopeKeys.Overlay, ContextKeys.ServiceHistory, new[] { ViewKeys.ServiceHistoryList });

            // Repeats the three-level list, detail and data pattern of the adjustment history.
            // Here the child frame is FrameKeys.AlibiMemoryHistoryListDetail.
            _navigationRoot.RegisterView<AlibiMemoryHistoryListView>(ViewKeys.AlibiMemoryHistoryList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.AlibiMemoryHistoryListDetail });
            _navigationRoot.RegisterView<AlibiMemoryHistoryDetailView>(ViewKeys.AlibiMemoryHistoryDetail, InstanceLifetime.PerActiveContext, FrameKeys.AlibiMemoryHistoryListDetail, new[] { FrameKeys.AlibiMemoryHistoryAlibiMemoryData });
            // The data view sits in the frame declared by the detail view on the line above. It
            // passes nameof(AlibiMemoryDataViewModel) as its trailing argument.
            _navigationRoot.RegisterView<AlibiMemoryDataView>(ViewKeys.AlibiMemoryHistoryAlibiMemoryData, InstanceLifetime.PerVisibility, FrameKeys.AlibiMemoryHistoryAlibiMemoryData, nameof(AlibiMemoryDataViewModel));
            // Lists the three alibi memory view keys, in the same order as the views are
            // registered above.
            _navigationRoot.RegisterContext<AlibiMemoryHistoryViewModel>(ScopeKeys.Overlay, ContextKeys.AlibiMemoryHistory, new[] { ViewKeys.AlibiMemoryHistoryList, ViewKeys.AlibiMemoryHistoryDetail, ViewKeys.AlibiMemoryHistoryAlibiMemoryData });

            // Test history uses the same nesting again: the list declares TestHistoryListDetail,
            // and the detail declares TestHistoryDetailRoutineTestData.
            _navigationRoot.RegisterView<TestHistoryListView>(ViewKeys.TestHistoryList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.TestHistoryListDetail });
            _navigationRoot.RegisterView<TestHistoryDetailView>(ViewKeys.TestHistoryDetail, InstanceLifetime.PerActiveContext, FrameKeys.TestHistoryListDetail, new[] { FrameKeys.TestHistoryDetailRoutineTestData });
            // The routine test data view is PerVisibility and passes
            // nameof(RoutineTestDataViewModel) as its trailing argument.
            _navigationRoot.RegisterView<RoutineTestDataView>(ViewKeys.TestHistoryRoutineTestData, InstanceLifetime.PerVisibility, FrameKeys.TestHistoryDetailRoutineTestData, nameof(RoutineTestDataViewModel));
            // Owns the list, detail and routine-test-data keys of the test history chain.
            _navigationRoot.RegisterContext<TestHistoryViewModel>(ScopeKeys.Overlay, ContextKeys.TestHistory, new[] { ViewKeys.TestHistoryList, ViewKeys.TestHistoryDetail, ViewKeys.TestHistoryRoutineTestData });

            // The audit trail list is registered without a child frame array, whereas the other
            // history lists pass one.
            _navigationRoot.RegisterView<AuditTrailListView>(ViewKeys.AuditTrailList, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay);
            // The detail view targets FrameKeys.AuditTrailListDetail.
            _navigationRoot.RegisterView<AuditTrailDetailView>(ViewKeys.AuditTrailDetail, InstanceLifetime.PerActiveContext, FrameKeys.AuditTrailListDetail);
            // A two-view context: list and detail, with no third data level.
            _navigationRoot.RegisterContext<AuditTrailViewModel>(ScopeKeys.Overlay, ContextKeys.AuditTrail, new[] { ViewKeys.AuditTrailList, ViewKeys.AuditTrailDetail });

            // The firmware update entry page is PerVisibility and has no child frames. It is kept
            // in its own context, separate from the firmware update wizard below.
            _navigationRoot.RegisterView<FirmwareUpdateEntryView>(ViewKeys.FirmwareUpdateEntry, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlay);
            _navigationRoot.RegisterContext<FirmwareUpdateEntryViewModel>(ScopeKeys.Overlay, ContextKeys.FirmwareUpdateEntry, new[] { ViewKeys.FirmwareUpdateEntry });

            // The wizard host declares two frames. One holds the stage indicator, and the other
            // holds the stage content, which the ten step views below all share.
            _navigationRoot.RegisterView<FirmwareUpdateWizardView>(ViewKeys.FirmwareUpdateWizard, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.FirmwareUpdateWizardStages, FrameKeys.FirmwareUpdateWizardStageContent });
            // Uses this class's two-type RegisterView overload instead of calling _navigationRoot
            // directly. The same overload and the same view types are used for the stages view of
            // the peripheral, method, routine test and user adjustment wizards, each time with
            // nameof(WizardStagesViewModel).
            RegisterView<WizardStagesViewXpr, WizardStagesViewXsr>(ViewKeys.FirmwareUpdateWizardStages, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStages, nameof(WizardStagesViewModel));
            // The step views from here on all target FrameKeys.FirmwareUpdateWizardStageContent.
            // Their trailing arguments are string literals, not nameof, so the compiler does not
            // check them against any type name.
            _navigationRoot.RegisterView<FirmwareUpdateUsbSourceListView>(ViewKeys.FirmwareUpdateUsbSourceList, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent, "UsbSourceListViewModel");
            _navigationRoot.RegisterView<FirmwareUpdatePackageListView>(ViewKeys.FirmwareUpdatePackageList, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent, "PackageListViewModel");
            _navigationRoot.RegisterView<FirmwareUpdateRollbackView>(ViewKeys.FirmwareUpdateRollback, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent, "RollbackViewModel");
            // A second step view registered through the two-type overload. Here the trailing
            // argument is a literal rather than a nameof.
            RegisterView<FirmwareUpdateProgressViewXpr, FirmwareUpdateProgressViewXsr>(ViewKeys.FirmwareUpdateProgress, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent, "ProgressViewModel");
            // These five step views, down to the source error view, are registered without a
            // trailing string argument.
            _navigationRoot.RegisterView<FirmwareUpdateIncompatibilityView>(ViewKeys.FirmwareUpdateIncompatibility, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent);
            _navigationRoot.RegisterView<FirmwareUpdateLegalForTradeView>(ViewKeys.FirmwareUpdateLegalForTrade, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent);
            _navigationRoot.RegisterView<FirmwareUpdateConfirmationView>(ViewKeys.FirmwareUpdateConfirmation, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent);
            _navigationRoot.RegisterView<FirmwareUpdateValidationErrorView>(ViewKeys.FirmwareUpdateValidationError, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent);
            _navigationRoot.RegisterView<FirmwareUpdateSourceErrorView>(ViewKeys.FirmwareUpdateSourceError, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent);
            // The last content view uses the two-type overload with the literal
            // "PackageDetailsViewModel".
            RegisterView<FirmwareUpdatePackageDetailsViewXpr, FirmwareUpdatePackageDetailsViewXsr>(ViewKeys.FirmwareUpdatePackageDetails, InstanceLifetime.PerVisibility, FrameKeys.FirmwareUpdateWizardStageContent, "PackageDetailsViewModel");
            // Lists twelve keys: the host, the stages view and all ten content views. Adding a
            // wizard step means registering its view in the content frame and also adding its key
            // here.
            _navigationRoot.RegisterContext<FirmwareUpdateWizardViewModel>(ScopeKeys.Overlay, ContextKeys.FirmwareUpdateWizard, new[] { ViewKeys.FirmwareUpdateWizard, ViewKeys.FirmwareUpdateWizardStages, ViewKeys.FirmwareUpdateUsbSourceList, ViewKeys.FirmwareUpdatePackageList, ViewKeys.FirmwareUpdateRollback, ViewKeys.FirmwareUpdateProgress, ViewKeys.FirmwareUpdateIncompatibility, ViewKeys.FirmwareUpdateLegalForTrade, ViewKeys.FirmwareUpdateConfirmation, ViewKeys.FirmwareUpdateValidationError, ViewKeys.FirmwareUpdateSourceError, ViewKeys.FirmwareUpdatePackageDetails });

            // The frame key FrameKeys.PeripheralUpdateWizardStatges is declared here and targeted
            // on the next line. Both lines must use the same key.
            _navigationRoot.RegisterView<PeripheralUpdateWizardView>(ViewKeys.PeripheralUpdateWizard, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.PeripheralUpdateWizardStatges, FrameKeys.PeripheralUpdateWizardStageContent });
            // Reuses the shared wizard stages view types, registered under the peripheral wizard's
            // own view key and frame.
            RegisterView<WizardStagesViewXpr, WizardStagesViewXsr>(ViewKeys.PeripheralUpdateWizardStages, InstanceLifetime.PerVisibility, FrameKeys.PeripheralUpdateWizardStatges, nameof(WizardStagesViewModel));
            // Only two content views share the peripheral stage-content frame: device version and
            // progress. Each passes its own string literal.
            _navigationRoot.RegisterView<PeripheralUpdateDeviceVersionView>(ViewKeys.PeripheralUpdateDeviceVersion, InstanceLifetime.PerVisibility, FrameKeys.PeripheralUpdateWizardStageContent, "WizardDeviceVersionViewModel");
            _navigationRoot.RegisterView<PeripheralUpdateProgressView>(ViewKeys.PeripheralUpdateProgress, InstanceLifetime.PerVisibility, FrameKeys.PeripheralUpdateWizardStageContent, "WizardProgressViewModel");
            // Four keys: the host, the stages view and the two content steps.
            _navigationRoot.RegisterContext<PeripheralUpdateWizardViewModel>(ScopeKeys.Overlay, ContextKeys.PeripheralUpdateWizard, new[] { ViewKeys.PeripheralUpdateWizard, ViewKeys.PeripheralUpdateWizardStages, ViewKeys.PeripheralUpdateDeviceVersion, ViewKeys.PeripheralUpdateProgress });

            // Unlike the firmware and peripheral wizard hosts, which are PerActiveContext, the
            // method wizard host is PerVisibility. It declares three frames: stages, centre
            // content, and a separate item template editor frame.
            _navigationRoot.RegisterView<MethodWizardView>(ViewKeys.MethodWizard, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlay, new[] { FrameKeys.MethodWizardWizardStages, FrameKeys.MethodWizardCenterContent, FrameKeys.MethodWizardItemTemplateEditor });
            RegisterView<WizardStagesViewXpr, WizardStagesViewXsr>(ViewKeys.MethodWizardWizardStages, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardWizardStages, nameof(WizardStagesViewModel));
            // The type, identification and configuration steps all share
            // FrameKeys.MethodWizardCenterContent.
            _navigationRoot.RegisterView<MethodWizardTypeView>(ViewKeys.MethodWizardType, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent);
            _navigationRoot.RegisterView<MethodWizardIdentificationView>(ViewKeys.MethodWizardIdentification, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent);
            _navigationRoot.RegisterView<MethodWizardConfigurationView>(ViewKeys.MethodWizardConfiguration, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent);
            // The two item default configuration views on this line and the next go into the
            // centre frame. Both pass nameof(ItemTemplateEditorViewModel), the same argument as
            // the editor view registered in its own frame just below.
            _navigationRoot.RegisterView<ItemDefaultConfigurationView>(ViewKeys.MethodWizardItemDefaultConfiguration, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent, nameof(ItemTemplateEditorViewModel));
            _navigationRoot.RegisterView<ItemDefaultConfigurationSolutionView>(ViewKeys.MethodWizardItemDefaultConfigurationForSolution, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent, nameof(ItemTemplateEditorViewModel));
            // The only view placed in FrameKeys.MethodWizardItemTemplateEditor. It can therefore
            // be shown alongside whichever view occupies the centre frame.
            _navigationRoot.RegisterView<ItemTemplateEditorView>(ViewKeys.MethodWizardItemTemplateEditor, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardItemTemplateEditor, nameof(ItemTemplateEditorViewModel));
            _navigationRoot.RegisterView<MethodWizardConfirmationView>(ViewKeys.MethodWizardConfirmation, InstanceLifetime.PerVisibility, FrameKeys.MethodWizardCenterContent);
            // Nine keys, covering the host, the stages view, the centre steps, the editor and the
            // confirmation page.
            _navigationRoot.RegisterContext<MethodWizardViewModel>(ScopeKeys.Overlay, ContextKeys.MethodWizard, new[] { ViewKeys.MethodWizard, ViewKeys.MethodWizardWizardStages, ViewKeys.MethodWizardType, ViewKeys.MethodWizardIdentification, ViewKeys.MethodWizardConfiguration, ViewKeys.MethodWizardItemDefaultConfiguration, ViewKeys.MethodWizardItemDefaultConfigurationForSolution, ViewKeys.MethodWizardItemTemplateEditor, ViewKeys.MethodWizardConfirmation });

            // The method settings host declares a centre-content frame and an item-template-editor
            // frame, the same split as the method wizard, but without a stages frame.
            _navigationRoot.RegisterView<MethodSettingsView>(ViewKeys.MethodSettings, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.MethodSettingsCenterContent, FrameKeys.MethodSettingsItemTemplateEditor });
            // The base configuration page is PerActiveContext, matching the host.
            _navigationRoot.RegisterView<MethodSettingsBaseConfigurationView>(ViewKeys.MethodSettingsBaseConfiguration, InstanceLifetime.PerActiveContext, FrameKeys.MethodSettingsCenterContent);
            // From here on, the method-settings pages use InstanceLifetime.PerApplication, while the host
            // and base configuration use PerContext. This differs from the wizard pages, which are
            // PerRequest. Any change to these lifetimes changes whether a page instance persists
            // between openings.
            _navigationRoot.RegisterView<MethodSettingsSimpleFormulationView>(ViewKeys.MethodSettingsSimpleFormulation, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsIntervalWeighingView>(ViewKeys.MethodSettingsIntervalWeighing, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsTitrationView>(ViewKeys.MethodSettingsTitration, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsDensityDeterminationView>(ViewKeys.MethodSettingsDensityDetermination, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsAutomatedDosingView>(ViewKeys.MethodSettingsAutomatedDosing, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsSolutionView>(ViewKeys.MethodSettingsSolution, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            // Same view type as the wizard's item default configuration view, but under a
            // different view key and with PerApplication instead of PerVisibility. The two
            // registrations do not share a lifetime.
            _navigationRoot.RegisterView<ItemDefaultConfigurationView>(ViewKeys.MethodSettingsItemDefaultConfiguration, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, nameof(ItemTemplateEditorViewModel));
            // The editor view type is shared with the method wizard but is registered under
            // ViewKeys.MethodSettingsItemTemplateEditor in
            // FrameKeys.MethodSettingsItemTemplateEditor.
            _navigationRoot.RegisterView<ItemTemplateEditorView>(ViewKeys.MethodSettingsItemTemplateEditor, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsItemTemplateEditor, nameof(ItemTemplateEditorViewModel));
            _navigationRoot.RegisterView<MethodSettingsWeighingConfigurationView>(ViewKeys.MethodSettingsWeighingConfiguration, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsAutomationConfigurationView>(ViewKeys.MethodSettingsAutomationConfiguration, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsIdentificationView>(ViewKeys.MethodSettingsIdentification, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            _navigationRoot.RegisterView<MethodSettingsPrintExportView>(ViewKeys.MethodSettingsPrintExport, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent);
            // From here the trailing arguments are literals. "ProtocolConfigurationViewModel" is
            // shared by the configuration and section views, and "LabelViewModel" is shared by the
            // label, label fields and label barcode views.
            _navigationRoot.RegisterView<MethodSettingsProtocolAndExportView>(ViewKeys.MethodSettingsProtocolAndExport, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "ProtocolAndExportViewModel");
            _navigationRoot.RegisterView<MethodSettingsProtocolConfigurationView>(ViewKeys.MethodSettingsProtocolConfiguration, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "ProtocolConfigurationViewModel");
            _navigationRoot.RegisterView<MethodSettingsProtocolSectionView>(ViewKeys.MethodSettingsProtocolSection, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "ProtocolConfigurationViewModel");
            _navigationRoot.RegisterView<MethodSettingsLabelView>(ViewKeys.MethodSettingsLabel, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "LabelViewModel");
            _navigationRoot.RegisterView<PrintLabelFieldsSettingsView>(ViewKeys.MethodSettingsLabelFields, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "LabelViewModel");
            _navigationRoot.RegisterView<PrintLabelBarcodeSettingsView>(ViewKeys.MethodSettingsLabelBarcode, InstanceLifetime.PerApplication, FrameKeys.MethodSettingsCenterContent, "LabelViewModel");
            // Unlike RegisterContext, this call also takes a factory lambda that receives the
            // container and the context and returns the view model. The array holds twenty keys,
            // one for each view registered from the host line down to the label barcode view.
            RegisterContextAndFactoryMethod<MethodSettingsViewModel>(
                ScopeKeys.Overlay,
                ContextKeys.MethodSettings,
                new[] { ViewKeys.MethodSettings, ViewKeys.MethodSettingsBaseConfiguration, ViewKeys.MethodSettingsSimpleFormulation, ViewKeys.MethodSettingsIntervalWeighing, ViewKeys.MethodSettingsTitration, ViewKeys.MethodSettingsDensityDetermination, ViewKeys.MethodSettingsAutomatedDosing, ViewKeys.MethodSettingsSolution, ViewKeys.MethodSettingsItemDefaultConfiguration, ViewKeys.MethodSettingsItemTemplateEditor, ViewKeys.MethodSettingsWeighingConfiguration, ViewKeys.MethodSettingsAutomationConfiguration, ViewKeys.MethodSettingsIdentification, ViewKeys.MethodSettingsPrintExport, ViewKeys.MethodSettingsProtocolAndExport, ViewKeys.MethodSettingsProtocolConfiguration, ViewKeys.MethodSettingsProtocolSection, ViewKeys.MethodSettingsLabel, ViewKeys.MethodSettingsLabelFields, ViewKeys.MethodSettingsLabelBarcode },
                (container, context) => new MethodSettingsViewModel(
                    context,
                    _navigationRoot,
                    container.GetInstance<IPermissionService>(),
                    container.GetInstance<ISelectionService>(),
                    container.GetInstance<ILocalizationManager>(),
                    container.GetInstance<ILocalization>(),
                    container.GetInstance<IMessageBoxGuiService>(),
                    container.GetInstance<IToleranceProfileService>(),
                    container.GetInstance<IWeightUnitOrderComparerFactory>(),
                    container.GetInstance<ILoadcellSettings>(),
                    container.GetInstance<IMethodChangePreventionValidator>(),
                    container.GetInstance<IKeyboardService>(),
                    container.GetInstance<IWorker>("GuiWorker"),
                    container.GetInstance<IAlibiMemoryService>(),
                    container.GetInstance<IWeighingTaskApplicationFacade>()));

            // The routine test settings host is PerApplication and declares three frames: wizard
            // stages, centre content and bottom content.
            _navigationRoot.RegisterView<RoutineTestSettingsView>(ViewKeys.RoutineTestSettings, InstanceLifetime.PerApplication, FrameKeys.MainPageOverlay, new[] { FrameKeys.RoutineTestSettingsWizardStages, FrameKeys.RoutineTestSettingsCenterContent, FrameKeys.RoutineTestSettingsBottomContent });
            RegisterView<WizardStagesViewXpr, WizardStagesViewXsr>(ViewKeys.RoutineTestSettingsWizardStages, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsWizardStages, nameof(WizardStagesViewModel));
            _navigationRoot.RegisterView<RoutineTestSettingsNameAndTypeView>(ViewKeys.RoutineTestSettingsNameAndType, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent);
            _navigationRoot.RegisterView<RoutineTestSettingsSpecificationView>(ViewKeys.RoutineTestSettingsSpecification, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent);
            // The weights page is PerActiveContext, while its sibling pages in the centre frame
            // are PerVisibility.
            _navigationRoot.RegisterView<RoutineTestSettingsWeightsView>(ViewKeys.RoutineTestSettingsWeights, InstanceLifetime.PerActiveContext, FrameKeys.RoutineTestSettingsCenterContent);
            _navigationRoot.RegisterView<RoutineTestSettingsErrorManagementView>(ViewKeys.RoutineTestSettingsErrorManagement, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent);
            _navigationRoot.RegisterView<RoutineTestSettingsPlanningView>(ViewKeys.RoutineTestSettingsPlanning, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent);
            // Both protocol views pass "ProtocolConfigurationViewModel", the same literal used by
            // the method settings and user adjustment protocol views.
            _navigationRoot.RegisterView<RoutineTestSettingsProtocolConfigurationView>(ViewKeys.RoutineTestSettingsProtocolConfiguration, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent, "ProtocolConfigurationViewModel");
            _navigationRoot.RegisterView<RoutineTestSettingsProtocolSectionView>(ViewKeys.RoutineTestSettingsProtocolSection, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsCenterContent, "ProtocolConfigurationViewModel");
            // The work-action wizard and editor both target the bottom-content frame, so they
            // share that area beneath the centre content.
            _navigationRoot.RegisterView<RoutineTestSettingsWorkactionsWizardView>(ViewKeys.RoutineTestSettingsWorkActionsWizard, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsBottomContent);
            _navigationRoot.RegisterView<RoutineTestSettingsWorkactionsEditorView>(ViewKeys.RoutineTestSettingsWorkActionsEditor, InstanceLifetime.PerVisibility, FrameKeys.RoutineTestSettingsBottomContent);
            // Eleven keys. The factory needs only the context, the navigation root, the
            // "GuiWorker" worker and the message box service.
            RegisterContextAndFactoryMethod<RoutineTestSettingsViewModel>(
                ScopeKeys.Overlay,
                ContextKeys.RoutineTestSettings,
                new[] { ViewKeys.RoutineTestSettings, ViewKeys.RoutineTestSettingsWizardStages, ViewKeys.RoutineTestSettingsNameAndType, ViewKeys.RoutineTestSettingsSpecification, ViewKeys.RoutineTestSettingsWeights, ViewKeys.RoutineTestSettingsErrorManagement, ViewKeys.RoutineTestSettingsPlanning, ViewKeys.RoutineTestSettingsProtocolConfiguration, ViewKeys.RoutineTestSettingsProtocolSection, ViewKeys.RoutineTestSettingsWorkActionsWizard, ViewKeys.RoutineTestSettingsWorkActionsEditor },
                (container, context) => new RoutineTestSettingsViewModel(
                    context,
                    _navigationRoot,
                    container.GetInstance<IWorker>("GuiWorker"),
                    container.GetInstance<IMessageBoxGuiService>()));

            // Mirrors the routine test settings layout: a PerApplication host with stages, centre
            // and bottom frames.
            _navigationRoot.RegisterView<UserAdjustmentSettingsView>(ViewKeys.UserAdjustmentSettings, InstanceLifetime.PerApplication, FrameKeys.MainPageOverlay, new[] { FrameKeys.UserAdjustmentSettingsWizardStages, FrameKeys.UserAdjustmentSettingsCenterContent, FrameKeys.UserAdjustmentSettingsBottomContent });
            RegisterView<WizardStagesViewXpr, WizardStagesViewXsr>(ViewKeys.UserAdjustmentSettingsWizardStages, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsWizardStages, nameof(WizardStagesViewModel));
            _navigationRoot.RegisterView<UserAdjustmentSettingsStrategyView>(ViewKeys.UserAdjustmentSettingsStrategy, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent);
            _navigationRoot.RegisterView<UserAdjustmentSettingsSpecificationView>(ViewKeys.UserAdjustmentSettingsSpecification, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent);
            _navigationRoot.RegisterView<UserAdjustmentSettingsErrorManagementView>(ViewKeys.UserAdjustmentSettingsErrorManagement, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent);
            _navigationRoot.RegisterView<UserAdjustmentSettingsPlanningView>(ViewKeys.UserAdjustmentSettingsPlanning, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent);
            _navigationRoot.RegisterView<UserAdjustmentSettingsProtocolConfigurationView>(ViewKeys.UserAdjustmentSettingsProtocolConfiguration, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent, "ProtocolConfigurationViewModel");
            _navigationRoot.RegisterView<UserAdjustmentSettingsProtocolSectionView>(ViewKeys.UserAdjustmentSettingsProtocolSection, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsCenterContent, "ProtocolConfigurationViewModel");
            // The only view placed in FrameKeys.UserAdjustmentSettingsBottomContent.
            _navigationRoot.RegisterView<UserAdjustmentSettingsWorkactionsView>(ViewKeys.UserAdjustmentSettingsWorkActions, InstanceLifetime.PerVisibility, FrameKeys.UserAdjustmentSettingsBottomContent);
            // Nine keys, built by a factory with the same four constructor arguments as the
            // routine test settings view model.
            RegisterContextAndFactoryMethod<UserAdjustmentSettingsViewModel>(
                ScopeKeys.Overlay,
                ContextKeys.UserAdjustmentSettings,
                new[] { ViewKeys.UserAdjustmentSettings, ViewKeys.UserAdjustmentSettingsWizardStages, ViewKeys.UserAdjustmentSettingsStrategy, ViewKeys.UserAdjustmentSettingsSpecification, ViewKeys.UserAdjustmentSettingsErrorManagement, ViewKeys.UserAdjustmentSettingsPlanning, ViewKeys.UserAdjustmentSettingsProtocolConfiguration, ViewKeys.UserAdjustmentSettingsProtocolSection, ViewKeys.UserAdjustmentSettingsWorkActions },
                (container, context) => new UserAdjustmentSettingsViewModel(
                    context,
                    _navigationRoot,
                    container.GetInstance<IWorker>("GuiWorker"),
                    container.GetInstance<IMessageBoxGuiService>()));

            // The host declares content and boundary frames, but no view in this method targets
            // them. The context lists only the host key.
            _navigationRoot.RegisterView<SystemSettingsHostView>(ViewKeys.SystemSettingsHost, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.SystemSettingsContent, FrameKeys.SystemSettingsBoundary });
            _navigationRoot.RegisterContext<SystemSettingsHostViewModel>(ScopeKeys.Overlay, ContextKeys.SystemSettingsHost, new[] { ViewKeys.SystemSettingsHost });

            // Same shape as the system settings host: two declared child frames and a context that
            // owns only the host view.
            _navigationRoot.RegisterView<UserManagementHostView>(ViewKeys.UserManagementHost, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay, new[] { FrameKeys.UserManagementContent, FrameKeys.UserManagementBoundary });
            _navigationRoot.RegisterContext<UserManagementHostViewModel>(ScopeKeys.Overlay, ContextKeys.UserManagementHost, new[] { ViewKeys.UserManagementHost });

            // The balance info and licenses views both target FrameKeys.MainPageOverlay directly
            // and are served by the single BalanceInfo context.
            _navigationRoot.RegisterView<BalanceInfoView>(ViewKeys.BalanceInfo, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlay);
            _navigationRoot.RegisterView<LicensesView>(ViewKeys.Licenses, InstanceLifetime.PerVisibility, FrameKeys.MainPageOverlay);
            _navigationRoot.RegisterContext<BalanceInfoViewModel>(ScopeKeys.Overlay, ContextKeys.BalanceInfo, new[] { ViewKeys.BalanceInfo, ViewKeys.Licenses });

            // When _hasSmallDisplay is true, neither sample changer view nor context is
            // registered. Navigation to ContextKeys.SampleChangerControl or
            // ContextKeys.SampleChangerAdjustmentControl then has no registration from this
            // method.
            if (!_hasSmallDisplay)
            {
                _navigationRoot.RegisterView<SampleChangerControllingView>(ViewKeys.SampleChangerControl, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay);
                // The status bar service is resolved by the name "StatusBarServiceStandalone", and
                // the GUI worker is not passed. The factory supplies eight services after the
                // context and navigation root.
                RegisterContextAndFactoryMethod<SampleChangerControllingViewModel>(
                    ScopeKeys.Overlay,
                    ContextKeys.SampleChangerControl,
                    new[] { ViewKeys.SampleChangerControl },
                    (container, context) => new SampleChangerControllingViewModel(
                        context,
                        _navigationRoot,
                        container.GetInstance<ILocalization>(),
                        container.GetInstance<ISampleChangerControlService>(),
                        container.GetInstance<IStatusBarService>("StatusBarServiceStandalone"),
                        container.GetInstance<IMessageBoxGuiService>(),
                        container.GetInstance<IWeighingTaskApplicationFacade>(),
                        container.GetInstance<IFlyInGuiService>(),
                        container.GetInstance<IDosingProcessFailureVisualizer>()));

                _navigationRoot.RegisterView<SampleChangerAdjustmentView>(ViewKeys.SampleChangerAdjustmentControl, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay);
                // Shares the named status bar service and the dosing failure visualizer with the
                // control view model above. The sample changer operations come from
                // ISampleChangerAdjustmentApplicationFacade.
                RegisterContextAndFactoryMethod<SampleChangerAdjustmentViewModel>(
                    ScopeKeys.Overlay,
                    ContextKeys.SampleChangerAdjustmentControl,
                    new[] { ViewKeys.SampleChangerAdjustmentControl },
                    (container, context) => new SampleChangerAdjustmentViewModel(
                        context,
                        _navigationRoot,
                        container.GetInstance<ILocalization>(),
                        container.GetInstance<IStatusBarService>("StatusBarServiceStandalone"),
                        container.GetInstance<IDosingProcessFailureVisualizer>(),
                        container.GetInstance<ISampleChangerAdjustmentApplicationFacade>()));
            }

            // Registered outside the small-display check, so developer tools are registered on
            // every display size.
            _navigationRoot.RegisterView<DeveloperToolsView>(ViewKeys.DeveloperTools, InstanceLifetime.PerActiveContext, FrameKeys.MainPageOverlay);
            _navigationRoot.RegisterContext<DeveloperToolsViewModel>(ScopeKeys.Overlay, ContextKeys.DeveloperTools, new[] { ViewKeys.DeveloperTools });
        }
    }
}
