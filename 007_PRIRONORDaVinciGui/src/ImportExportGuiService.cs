/*
 * Runs the interactive import and export of device configuration as a Stateless state machine.
 * Entry actions open wizard pages, file pickers and message boxes, and their callbacks come back
 * through Fire, which turns each Workaction into a Trigger. ShowImportExportWizard starts a
 * GuiOperation whose start handler fires Start, and the wizard closes by reaching None, whose
 * entry action stops that operation. Export collects areas, a file service and a target folder,
 * then calls ITransferService.ExportConfiguration. Import loads and checks a file, lets the user
 * pick areas and methods while collecting conflict answers, runs ImportConfiguration, and then
 * walks a fixed chain of post-import reports. Fields carry state between these asynchronous
 * callbacks, and handlers that may run off the UI thread re-post themselves to the dispatcher.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Net;
    using Base.Ioc;
    using Base.Localization;
    using Base.Threading;
    using BusinessLogic.Application;
    using BusinessLogic.Communication.Enums;
    using BusinessLogic.Communication.FileServer;
    using BusinessLogic.Communication.Transfer;
    using BusinessLogic.Communication.Transfer.Import;
    using BusinessLogic.Communication.Transfer.Import.Conflicts;
    using BusinessLogic.Network;
    using BusinessLogic.OperationController;
    using BusinessLogic.Peripherals.Bluetooth;
    using BusinessLogic.QualityManagement.AuditTrail;
    using BusinessLogic.Reset;
    using BusinessLogic.Settings;
    using BusinessLogic.UserManagement;
    using BusinessLogic.Utilities.QualityManagement.AuditTrail;
    using Database;
    using Devices.Loadcell;
    using log4net;
    using Spectra.BaseFramework.Threading;
    using Stateless;
    using TypeDataSettings = Base.TypeDataSettings;
    using XamlBridge = Spectra.XamlBridge.Framework.View;

    /// <summary>
    /// A service which implements user interaction for import and export
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class ImportExportGuiService : IImportExportGuiService, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Folder name appended, after a fixed vendor folder, to the chosen USB or file server
        /// root. Export writes there and import searches there, so both sides agree on the
        /// location.
        /// </summary>
        private const string ExportSubDirectory = @"Settings";

        private static readonly ILog Logger = LogManager.GetLogger(typeof(ImportExportGuiService));
        /// <summary>
        /// Primary button of the "import all methods" warning. The warning's callback recognises
        /// this button by comparing the pressed workaction with this field, so the same instance
        /// must be passed to the box and used in the check.
        /// </summary>
        private static readonly Workaction DestructiveImportWorkaction = new Workaction("{GlobalMessageBoxWorkactionImport}", true, "accept_workaction_re", "accept_workaction_primred_re", true);

        private readonly GuiServices.OperationController.IOperationControllerGuiService operationController;
        private readonly XamlBridge.Dispatcher dispatcher;
        /// <summary>
        /// Areas chosen in the current run, shared by the export and import branches. Each
        /// selection step clears it before refilling, and ImportConfiguration, ExportConfiguration
        /// and the post-import checks all read it.
        /// </summary>
        private readonly ICollection<ConfigurationArea> selectedAreas;
        private readonly IMessageBoxGuiService messageBoxGuiService;
        private readonly IFileGuiService fileGuiService;
        private readonly ITransferService transferService;
        private readonly INetworkService networkService;
        private readonly IAuditTrailService auditTrailService;
        private readonly IDaVinciBluetoothAdapter bluetoothAdapter;
        private readonly IDaVinciApplication daVinciApplication;
        private readonly Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot;

        /// <summary>
        /// Path of the file being imported. It is set only after the file has been checked to
        /// exist, and every later transfer service query is keyed by it.
        /// </summary>
        private string importFile;

        /// <summary>
        /// Wizard view model fetched on entry to ImportAreaSelection. The method strategy and
        /// method selection steps return early while it is null.
        /// </summary>
        private IBalanceConfigurationImportWizardViewModel importWizardViewModel;
        private IImportConflictViewModel importConflictViewModel;

        /// <summary>
        /// True when MethodSettings is among the selected areas. It chooses whether Next from area
        /// selection goes straight to importing or to the method strategy step.
        /// </summary>
        private bool methodsImported;
        /// <summary>
        /// Method conflicts of the current import, filtered to ReplaceExistingMethod and
        /// ExistingLftMethodCannotBeReplaced causes and materialised with ToList so they are
        /// enumerated once.
        /// </summary>
        private IEnumerable<ImportConflict> methodConflicts;

        /// <summary>
        /// Cursors that survive between message box callbacks: each callback advances its
        /// enumerator and shows the next item, or fires Next once it is exhausted.
        /// </summary>
        private IEnumerator<ConfigurationArea> importAreaConflictEnumerator;
        private IEnumerator<ImportConflict> methodConflictEnumerator;

        private IEnumerable<ConfigurationArea> importableAreas;
        private IEnumerable<ImportConflict> importConflicts;
        /// <summary>
        /// Conflicts the user has answered so far, each with its ResolutionAnswer set. It is
        /// cleared at the start of conflict resolution, passed to ImportConfiguration, and checked
        /// by FinishImport for UserManagementChanged.
        /// </summary>
        private Collection<ImportConflict> resolvedConflicts;

        /// <summary>
        /// Created once in ShowImportExportWizard and reused for later runs. LeaveContext stops it
        /// whenever the machine enters None.
        /// </summary>
        private GuiOperation guiOperation;
        /// <summary>
        /// Backing field of IsExecuting. It is true from the selection page until LeaveContext, and
        /// a non-forced cancel request only asks the user for confirmation while it is true.
        /// </summary>
        private bool isExecuting;

        private bool disposed;

        /// <summary>
        /// Runs blocking work such as the file existence check and the export call through
        /// DoSyncTask with an int.MaxValue timeout. StopGuiOperationWithinBusyIndication also casts
        /// it to IWorker.
        /// </summary>
        private ISyncWorker blockableBusinessWorker;
        private IWorker guiWorker;
        private readonly IBusyIndicatorService busyIndicatorService;
        private readonly ICommunicationSettings communicationSettings;
        private readonly Base.FileSystem.IFileSystem fileSystem;
        private readonly IResetService resetService;

        private string path;
        private string fileName;
        /// <summary>
        /// Set by the method strategy step. True sends Next directly to ImportImporting, and false
        /// sends it to ImportMethodSelection.
        /// </summary>
        private bool importStrategyAll;
        /// <summary>
        /// Ordered list of areas that need a confirmation box before the import continues, rebuilt
        /// by HandleImportAreaSelectionCallback on every Next.
        /// </summary>
        private Collection<ConfigurationArea> configurationAreaImportConflicts;
        /// <summary>
        /// Choice made on the file service options page. The access steps switch on it, and the
        /// no-files box offers Retry only when it is UsbDevice.
        /// </summary>
        private FileServiceType selectedFileServiceType;

        /// <summary>
        /// Inputs of the state machine. Fire produces most of them from workactions, and any
        /// workaction without a match becomes Stop. Start comes only from OnOperationStart.
        /// </summary>
        private enum Trigger
        {
            Cancel,
            Back,
            Done,
            Next,
            Accept,
            Apply,
            Start,
            Stop,
            Yes,
            No
        }

        /// <summary>
        /// Stateless machine configured once in the constructor. Entry actions do the GUI work, and
        /// callbacks move it forward.
        /// </summary>
        private StateMachine<ImportExportState, Trigger> stateMachine;
        /// <summary>
        /// External storage for the machine state. The machine reads and writes it through the
        /// accessor pair given at construction, and State exposes the same value.
        /// </summary>
        private volatile ImportExportState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportGuiService"/> class.
        /// </summary>
        /// <param name="transferService">The transfer service.</param>
        /// <param name="operationController">The operation controller.</param>
        /// <param name="networkService">The network service.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="messageBoxGuiService">The Message Box GUI service.</param>
        /// <param name="fileGuiService">The File GUI service.</param>
        /// <param name="blockableBusinessWorker">The blockable business worker.</param>
        /// <param name="guiWorker">The GUI worker.</param>
        /// <param name="busyIndicatorService">The busy indicator service.</param>
        /// <param name="communicationSettings">The communication settings.</param>
        /// <param name="fileSystem">The file system to access a file.</param>
        /// <param name="bluetoothAdapter">The Bluetooth adapter.</param>
        /// <param name="auditTrailService">The audit trail service.</param>
        /// <param name="daVinciApplication">The DaVinci application.</param>
        /// <param name="resetService">The reset service.</param>
        public ImportExportGuiService(
            ITransferService transferService,
            GuiServices.OperationController.IOperationControllerGuiService operationController,
            INetworkService networkService,
            Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot,
            IMessageBoxGuiService messageBoxGuiService,
            IFileGuiService fileGuiService,
            ISyncWorker blockableBusinessWorker,
            IWorker guiWorker,
            IBusyIndicatorService busyIndicatorService,
            ICommunicationSettings communicationSettings,
            Base.FileSystem.IFileSystem fileSystem,
            IDaVinciBluetoothAdapter bluetoothAdapter,
            IAuditTrailService auditTrailService,
            IDaVinciApplication daVinciApplication,
            IResetService resetService)
        {
            // Most dependencies are checked with ThrowIfNull, so construction fails at once with
            // an exception on a missing service. The dispatcher is taken from the running
            // application.
            this.operationController = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(operationController, nameof(operationController));
            this.networkService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(networkService, nameof(networkService));
            this.dispatcher = Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher;
            // The machine keeps its state in the volatile field through these two lambdas instead
            // of storing it internally.
            this.stateMachine = new StateMachine<ImportExportState, Trigger>(() => this.state, s => this.state = s);
            this.navigationRoot = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(navigationRoot, nameof(navigationRoot));
            this.messageBoxGuiService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(messageBoxGuiService, nameof(messageBoxGuiService));
            this.fileGuiService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(fileGuiService, nameof(fileGuiService));
            this.transferService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(transferService, nameof(transferService));
            this.bluetoothAdapter = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(bluetoothAdapter, nameof(bluetoothAdapter));
            this.auditTrailService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(auditTrailService, nameof(auditTrailService));
            this.daVinciApplication = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(daVinciApplication, nameof(daVinciApplication));
            this.resetService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(resetService, nameof(resetService));
            this.resolvedConflicts = new Collection<ImportConflict>();
            this.selectedAreas = new Collection<ConfigurationArea>();
            this.blockableBusinessWorker = blockableBusinessWorker;
            this.guiWorker = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(guiWorker, nameof(guiWorker));
            this.busyIndicatorService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(busyIndicatorService, nameof(busyIndicatorService));
            this.communicationSettings = communicationSettings;
            this.fileSystem = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(fileSystem, nameof(fileSystem));
            // Configuration runs last so every service field it relies on at entry time is already
            // assigned.
            this.ConfigureStateMachine();
        }

        /// <summary>
        /// Wires the shared start and selection states, then adds the export and import branches.
        /// Cancel and Stop lead back to None from every state except None itself.
        /// </summary>
        private void ConfigureStateMachine()
        {
            // Replaces the library's default reaction to a trigger that the current state does not
            // accept. Stray triggers from late callbacks are only logged at debug level and
            // otherwise ignored.
            this.stateMachine.OnUnhandledTrigger(HandledUnexpectedTrigger);

            // None is both the idle and the end state. Entering it tears down the GUI, and only
            // Start leaves it.
            this.stateMachine.Configure(ImportExportState.None)
                .OnEntry(this.LeaveContext)
                .Permit(Trigger.Start, ImportExportState.ImportExportSelection);

            // The selection page sets isExportSelected before firing Next, and the two guards
            // split on its value. True leads to export, false to import.
            this.stateMachine.Configure(ImportExportState.ImportExportSelection)
                .OnEntry(this.ShowImportExportSelection)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .PermitIf(Trigger.Next, ImportExportState.ExportSelection, () => this.isExportSelected.HasValue && this.isExportSelected.Value)
                .PermitIf(Trigger.Next, ImportExportState.ImportFileServiceOptions, () => this.isExportSelected.HasValue && !this.isExportSelected.Value);

            this.ConfigureExportStateMachine();
            this.ConfigureImportStateMachine();
        }

        /// <summary>
        /// Import runs through file service options, file access, area selection, an optional
        /// method strategy and selection, and importing. Each state's entry action opens its page.
        /// </summary>
        private void ConfigureImportStateMachine()
        {
            this.stateMachine.Configure(ImportExportState.ImportFileServiceOptions)
                .OnEntry(() => this.ShowImportFileOperations(false))
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportExportSelection)
                .Permit(Trigger.Next, ImportExportState.ImportFileAccess);

            // Reached only through Back from ImportFileAccess. The page is shown with back
            // navigation disabled, and its own Back still returns to the selection page.
            this.stateMachine.Configure(ImportExportState.ImportFileServiceOptionsBack)
                .OnEntry(() => this.ShowImportFileOperations(true))
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportExportSelection)
                .Permit(Trigger.Next, ImportExportState.ImportFileAccess);

            // Yes, Accept and Next all advance to area selection, because StartResolvingConflicts
            // fires Accept or the workaction of the version box. No ends the wizard.
            this.stateMachine.Configure(ImportExportState.ImportFileAccess)
                .OnEntry(this.ShowImportFileAccess)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.No, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportFileServiceOptionsBack)
                .Permit(Trigger.Yes, ImportExportState.ImportAreaSelection)
                .Permit(Trigger.Accept, ImportExportState.ImportAreaSelection)
                .Permit(Trigger.Next, ImportExportState.ImportAreaSelection);

            // Which Next branch applies depends on methodsImported, which
            // HandleImportAreaSelectionCallback sets before it fires Next.
            this.stateMachine.Configure(ImportExportState.ImportAreaSelection)
                .OnEntry(this.ShowImportAreaSelection)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportFileAccess)
                .PermitIf(Trigger.Next, ImportExportState.ImportImporting, () => !this.methodsImported)
                .PermitIf(Trigger.Next, ImportExportState.ImportMethodImportStrategy, () => this.methodsImported);

            // The strategy callback stores importStrategyAll before it fires Next, so the guards
            // read the user's current answer.
            this.stateMachine.Configure(ImportExportState.ImportMethodImportStrategy)
                .OnEntry(this.ShowImportMethodStrategy)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportAreaSelection)
                .PermitIf(Trigger.Next, ImportExportState.ImportImporting, () => this.importStrategyAll)
                .PermitIf(Trigger.Next, ImportExportState.ImportMethodSelection, () => !this.importStrategyAll);

            this.stateMachine.Configure(ImportExportState.ImportMethodSelection)
                .OnEntry(this.ShowImportMethodSelection)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportMethodImportStrategy)
                .Permit(Trigger.Next, ImportExportState.ImportImporting);

            // Every permitted trigger leads to None. The network conflict callback fires the
            // user's workaction here, and EndShowImportConflicts fires Done.
            this.stateMachine.Configure(ImportExportState.ImportImporting)
                .OnEntry(this.ShowImportImporting)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Apply, ImportExportState.None)
                .Permit(Trigger.Done, ImportExportState.None);
        }

        /// <summary>
        /// Export is a linear chain: area selection, file service options, file access. Accept or
        /// Next from file access ends at None.
        /// </summary>
        private void ConfigureExportStateMachine()
        {
            this.stateMachine.Configure(ImportExportState.ExportSelection)
                .OnEntry(this.ShowExportSelection)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ImportExportSelection)
                .Permit(Trigger.Next, ImportExportState.ExportFileServiceOptions);

            this.stateMachine.Configure(ImportExportState.ExportFileServiceOptions)
                .OnEntry(() => this.ShowExportFileOperations(false))
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ExportSelection)
                .Permit(Trigger.Next, ImportExportState.ExportFileAccess);

            this.stateMachine.Configure(ImportExportState.ExportFileServiceOptionsBack)
                .OnEntry(() => this.ShowExportFileOperations(true))
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ExportSelection)
                .Permit(Trigger.Next, ImportExportState.ExportFileAccess);

            // Back goes to the Back variant of the options page, which hides its own back
            // navigation. FinishExport fires Next on success to close the wizard.
            this.stateMachine.Configure(ImportExportState.ExportFileAccess)
                .OnEntry(this.ShowExportFileAccess)
                .Permit(Trigger.Cancel, ImportExportState.None)
                .Permit(Trigger.Stop, ImportExportState.None)
                .Permit(Trigger.Back, ImportExportState.ExportFileServiceOptionsBack)
                .Permit(Trigger.Accept, ImportExportState.None)
                .Permit(Trigger.Next, ImportExportState.None);
        }

        /// <summary>
        /// Entry action of None. It stops the GUI operation, leaves the communication scope, hides
        /// any file pickers still open and clears IsExecuting, which raises PropertyChanged once.
        /// </summary>
        private void LeaveContext()
        {
            this.guiOperation.Stop();
            this.navigationRoot.LeaveContext(Navigation.ScopeKeys.Communication);
            this.fileGuiService.HideUsbDiskSearch();
            this.fileGuiService.HideFileSearch();
            this.IsExecuting = false;
        }

        /// <summary>
        /// Entry action of the strategy step, and also re-run from the warning box's Back button.
        /// Re-running it shows the step again without changing state.
        /// </summary>
        private void ShowImportMethodStrategy()
        {
            // No wizard view model means the area selection page never loaded. The step then shows
            // nothing and the machine stays put.
            if (this.importWizardViewModel == null)
            {
                return;
            }

            this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportWizard);
            this.importWizardViewModel.EnterMethodImportStrategySelectionStep(
            (workaction, importAll) =>
            {
                // Back and Cancel from the strategy page go straight to the machine. Only Next is
                // interpreted as a strategy choice.
                if (workaction != Workaction.Next)
                {
                    this.Fire(workaction);
                    return;
                }

                this.importStrategyAll = importAll;

                // Import-all clears any earlier method restriction, so the conflict query covers
                // every method in the file. Only method replacement conflicts are kept.
                if (this.importStrategyAll)
                {
                    this.transferService.ResetMethodsFilter();
                    this.methodConflicts = this.transferService.GetImportConflicts(this.importFile, this.selectedAreas)
                        .Where(importConflict => importConflict.Cause == ConflictCause.ReplaceExistingMethod || importConflict.Cause == ConflictCause.ExistingLftMethodCannotBeReplaced).ToList();

                    // Asks for confirmation before replacing existing methods. The box offers the
                    // destructive import button plus Cancel and Back.
                    this.messageBoxGuiService.ShowLargeIconMessageBox(
                        "{ImportExportGuiServiceOptionImport}".Translate(),
                        "save_titlebar_re",
                        "message_warning_large_contentpanel_re",
                        DestructiveImportWorkaction,
                        new[] { Workaction.Cancel, Workaction.Back },
                        GenerateImportAllStrategyWarning(),
                        wa =>
                        {
                            if (wa == Workaction.Cancel)
                            {
                                this.Fire(wa);
                                return;
                            }

                            // Accepting answers every method conflict with Continue in one step
                            // and moves on. Because importStrategyAll is true, Next leads straight
                            // to ImportImporting.
                            if (wa == DestructiveImportWorkaction)
                            {
                                foreach (var conflict in this.methodConflicts)
                                {
                                    conflict.ResolutionAnswer = ConflictResolutionAnswer.Continue;
                                    this.resolvedConflicts.Add(conflict);
                                }

                                this.stateMachine.Fire(Trigger.Next);
                                return;
                            }

                            // Back reopens the strategy step instead of firing a trigger, since
                            // the machine is still in ImportMethodImportStrategy.
                            if (wa == Workaction.Back)
                            {
                                this.ShowImportMethodStrategy();
                            }
                        });
                }
                else
                {
                    this.Fire(workaction);
                }
            });
        }

        /// <summary>
        /// Builds the warning text as a single emphasised paragraph. When the load cell settings
        /// report IsLegalForTrade, a second translated sentence is appended after a line break.
        /// </summary>
        private static IEnumerable<TextArea> GenerateImportAllStrategyWarning()
        {
            var message = LocalizationHelper.Translate("{BalanceConfigurationImportAllMethodsWarningMessage}");
            var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            if (settings.IsLegalForTrade)
            {
                message += "\n" + LocalizationHelper.Translate("{BalanceConfigurationImportAllMethodsOnLftBalanceWarningMessage}");
            }

            return new List<TextArea> { new TextArea(new TextElement(message, 1, TextStyle.Emphasize)) };
        }

        /// <summary>
        /// Shows a busy box whose cancel button is disabled and has no handler, so a running import
        /// cannot be cancelled from it. The transfer service reports back through
        /// HandleImportedCallback.
        /// </summary>
        private void ShowImportImporting()
        {
            this.ShowBusyIndicatorMessageBoxWithDisabledCancelButton("{ImportExportGuiServiceOptionImport}".Translate(), new TextArea(new TextElement("{ImportExportGuiServiceImporting}".Translate(), 1, TextStyle.Emphasize)));
            this.transferService.ImportConfiguration(this.importFile, this.selectedAreas, this.resolvedConflicts, this.HandleImportedCallback);
        }

        /// <summary>
        /// Offers the methods in the file. After the user restricts the set, conflicts are queried
        /// again, so only the chosen methods produce questions.
        /// </summary>
        private void ShowImportMethodSelection()
        {
            if (this.importWizardViewModel == null)
            {
                return;
            }

            this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportWizard);
            this.importWizardViewModel.EnterMethodSelectionStep(
            this.transferService.GetImportableMethods(this.importFile),
            (workaction, selectedMethods) =>
            {
                if (workaction != Workaction.Next)
                {
                    this.Fire(workaction);
                    return;
                }

                // The restriction must be in place before GetImportConflicts is called, or
                // conflicts for methods the user left out would be asked about too.
                this.transferService.RestrictMethodsToImport(this.importFile, selectedMethods);

                this.methodConflicts = this.transferService.GetImportConflicts(this.importFile, this.selectedAreas)
                    .Where(importConflict => importConflict.Cause == ConflictCause.ReplaceExistingMethod || importConflict.Cause == ConflictCause.ExistingLftMethodCannotBeReplaced)
                    .ToList();

                // With no replacement conflicts among the chosen methods, Next goes straight to
                // ImportImporting.
                if (!this.methodConflicts.Any())
                {
                    this.Fire(Workaction.Next);
                    return;
                }

                // Starts the walk at the first conflict. The list is known to be non-empty here,
                // so Current is valid after the first MoveNext.
                this.methodConflictEnumerator = this.methodConflicts.GetEnumerator();
                this.methodConflictEnumerator.MoveNext();
                this.ShowMethodConflictMessageBox(this.methodConflictEnumerator.Current);
            });
        }

        /// <summary>
        /// Shows one method conflict. methodConflicts only holds the two causes tested here, so one
        /// of the two branches always runs.
        /// </summary>
        private void ShowMethodConflictMessageBox(ImportConflict conflict)
        {
            if (conflict.Cause == ConflictCause.ReplaceExistingMethod)
            {
                // The conflict view model is fetched lazily and then reused. If it cannot be
                // resolved, no question is shown and the walk stops.
                this.SetImportConflictViewModel();
                this.NavigateImportConflict();
                if (this.importConflictViewModel != null)
                {
                    this.importConflictViewModel.ShowMethodConflict(
                        conflict.Description, (ws, useDecision) =>
                        {
                            this.ResolveMethodConflicts(conflict, useDecision, ws == Workaction.Accept);
                            // When useDecision is set, ResolveMethodConflicts has already answered
                            // every conflict and fired Next, so no further box is shown for the
                            // remaining items.
                            if (this.methodConflictEnumerator.MoveNext())
                            {
                                if (!useDecision)
                                {
                                    // Posting the next box through the dispatcher lets the current
                                    // callback return before the view model is reused for the next
                                    // question.
                                    this.dispatcher.BeginInvoke(() => this.ShowMethodConflictMessageBox(this.methodConflictEnumerator.Current));
                                }
                            }
                            else
                            {
                                this.Fire(Workaction.Next);
                            }
                        });
                }
            }
            else if (conflict.Cause == ConflictCause.ExistingLftMethodCannotBeReplaced)
            {
                // This cause allows no choice. The box only informs, and closing it continues with
                // the next conflict or fires Next after the last one.
                this.messageBoxGuiService.ShowSmallMessageBox(
                    "{BalanceConfigurationImportExistingLftMethodWarningTitle}".Translate(),
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    new[] { new TextArea(new TextElement("{BalanceConfigurationImportExistingLftMethodMessage}".Translate(), 3, TextStyle.Normal)), new TextArea(new TextElement("{ImportConflictImportMethodPrefix}".Translate(conflict.Description.Translate()), 1, TextStyle.Emphasize)) },
                    wa =>
                    {
                        // An ExistingLftMethodCannotBeReplaced conflict offers no choice. Whichever
                        // button closes the box, the method is imported.
                        conflict.ResolutionAnswer = ConflictResolutionAnswer.Continue;
                        this.resolvedConflicts.Add(conflict);
                        if (this.methodConflictEnumerator.MoveNext())
                        {
                            this.dispatcher.BeginInvoke(() => this.ShowMethodConflictMessageBox(this.methodConflictEnumerator.Current));
                        }
                        else
                        {
                            this.Fire(Workaction.Next);
                        }
                    });
            }
        }

        /// <summary>
        /// Accept maps to Continue, and any other button maps to Abort. With useDecision set, that
        /// answer is applied to every method conflict and the wizard moves on. Otherwise only the
        /// current conflict is answered.
        /// </summary>
        private void ResolveMethodConflicts(ImportConflict conflict, bool useDecision, bool importMethod)
        {
            var answer = importMethod ? ConflictResolutionAnswer.Continue : ConflictResolutionAnswer.Abort;

            if (useDecision)
            {
                foreach (var importConflict in this.methodConflicts)
                {
                    importConflict.ResolutionAnswer = answer;
                    this.resolvedConflicts.Add(importConflict);
                }

                this.Fire(Workaction.Next);
            }
            else
            {
                conflict.ResolutionAnswer = answer;
                this.resolvedConflicts.Add(conflict);
            }
        }

        /// <summary>
        /// Completion callback of ImportConfiguration. A failure goes straight to the failure box.
        /// A success shows the post-import reports when any are pending, and otherwise the success
        /// box.
        /// </summary>
        private void HandleImportedCallback(bool success, string message)
        {
            // The transfer service may call back from a worker thread. The handler re-posts itself
            // to the dispatcher so all GUI work happens on the UI thread.
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(() => this.HandleImportedCallback(success, message));
                return;
            }

            this.HideBusyIndicatorMessageBox();

            if (!success)
            {
                Logger.Error("Import problem:" + message);
                this.FinishImport(false);
            }
            else
            {
                if (this.HasImportConflicts)
                {
                    this.ShowImportConflicts();
                }
                else
                {
                    this.FinishImport(true);
                }
            }
        }

        /// <summary>
        /// True when any post-import report has something to show. Each term re-queries the
        /// transfer service for importFile, so the values reflect the finished import.
        /// </summary>
        private bool HasImportConflicts =>
            this.HasMethodWhichAreIncompatibleWithToleranceProfiles ||
            this.HasMissingToleranceProfiles ||
            this.HasMethodsIncompatibleWithBalanceType ||
            this.HasLftStartupMethod ||
            this.HasNetworkConflict ||
            this.NoMethodsImported ||
            this.HasMethodsNotAddedBecauseOfActiveMethodLimit ||
            this.HasMethodsWithNoLicenseOnTargetDevice;

        /// <summary>
        /// These properties come in pairs: a list getter that queries the transfer service and
        /// materialises the result, and a Has property that tests it for any entry. The report
        /// chain reads both, so each query runs more than once.
        /// </summary>
        private bool HasMethodWhichAreIncompatibleWithToleranceProfiles => this.MethodsWhichAreIncompatibleWithToleranceProfiles.Any();

        private IEnumerable<string> MethodsWhichAreIncompatibleWithToleranceProfiles => this.transferService.GetMethodsWhichAreIncompatibleWithToleranceProfile(this.importFile).ToList();

        private bool HasMethodsIncompatibleWithBalanceType => this.MethodsIncompatibleWithBalanceType.Any();

        private IEnumerable<string> MethodsIncompatibleWithBalanceType => this.transferService.GetMethodsIncompatibleWithBalanceType(this.importFile).ToList();

        private bool HasMissingToleranceProfiles => this.MethodsWithMissingToleranceProfiles.Any();

        private IEnumerable<string> MethodsWithMissingToleranceProfiles => this.transferService.GetMethodsWithMissingToleranceProfile(this.importFile).ToList();

        private bool HasMethodsWithNoLicenseOnTargetDevice => this.MethodsWithNoLicenseOnTargetDevice.Any();

        private IEnumerable<string> MethodsWithNoLicenseOnTargetDevice => this.transferService.GetMethodsWithNoLicenseOnTargetDevice(this.importFile).ToList();

        /// <summary>
        /// The transfer service returns the startup method name only when there is a conflict. Null
        /// or empty counts as no conflict.
        /// </summary>
        private bool HasLftStartupMethod => !string.IsNullOrEmpty(this.LftStartupMethodNameIfInConflict);

        private string LftStartupMethodNameIfInConflict => this.transferService.GetLftStartupMethodNameIfInConflict(this.importFile);

        /// <summary>
        /// Compares identity and network settings in the file with the live device. This only
        /// matters when BalanceSettings was imported, because that is when these settings get
        /// overwritten.
        /// </summary>
        private bool HasNetworkConflict
        {
            get
            {
                if (!this.selectedAreas.Contains(ConfigurationArea.BalanceSettings))
                {
                    return false;
                }

                // Null live values are treated as empty strings, so Equals can be called on them.
                var actualBalanceId = SystemSettings.Balance.BalanceId ?? string.Empty;
                var actualBluetoothId = SystemSettings.Communication.BluetoothId ?? string.Empty;
                var actualNetworkAdapterSettings = this.networkService.GetEthernetAdapterSettings();
                var actualHostName = SystemSettings.Communication.HostName ?? string.Empty;
                var importInfo = this.transferService.GetImportInfo(this.importFile);
                return !actualBalanceId.Equals(importInfo.BalanceId) ||
                       !actualBluetoothId.Equals(importInfo.BluetoothId) ||
                       !actualHostName.Equals(importInfo.HostName) ||
                       importInfo.NetworkAdapterSettings.IsDhcpEnabled != actualNetworkAdapterSettings.IsDhcpEnabled ||
                       (!importInfo.NetworkAdapterSettings.IsDhcpEnabled && !importInfo.NetworkAdapterSettings.ConfiguredIpAddress.Equals(actualNetworkAdapterSettings.ConfiguredIpAddress));
            }
        }

        /// <summary>
        /// Only meaningful when MethodSettings was selected. In that case the per-area import
        /// result for methods being false means nothing was imported.
        /// </summary>
        private bool NoMethodsImported
        {
            get
            {
                if (!this.selectedAreas.Contains(ConfigurationArea.MethodSettings))
                {
                    return false;
                }

                return !this.transferService.GetImportResults(this.importFile)[ConfigurationArea.MethodSettings];
            }
        }

        private IEnumerable<string> MethodsNotAddedBecauseOfActiveMethodLimit =>
            this.transferService.GetMethodsNotAddedBecauseOfActiveMethodLimit(this.importFile).ToList();

        private bool HasMethodsNotAddedBecauseOfActiveMethodLimit => this.transferService.GetMethodsNotAddedBecauseOfActiveMethodLimit(this.importFile).Any();

        /// <summary>
        /// Entry point of the report chain. Without a conflict view model it logs an error and
        /// fires Cancel, which leaves ImportImporting for None.
        /// </summary>
        private void ShowImportConflicts()
        {
            this.SetImportConflictViewModel();

            if (this.importConflictViewModel == null)
            {
                Logger.Error("No importConflictViewModel.");
                this.stateMachine.Fire(Trigger.Cancel);
                return;
            }

            this.NavigateImportConflict();
            this.ShowPossibleIncompatibilitiesWithToleranceProfile();
        }

        /// <summary>
        /// Each step of the chain shows its page only when its Has property is true, and the page's
        /// callback, or the else branch, calls the next step. The order is tolerance profile
        /// incompatibilities, missing profiles, balance type, licenses, startup method, network, no
        /// methods, and active method limit.
        /// </summary>
        private void ShowPossibleIncompatibilitiesWithToleranceProfile()
        {
            if (this.HasMethodWhichAreIncompatibleWithToleranceProfiles)
            {
                this.importConflictViewModel.ShowMethodsWhichAreIncompatibleWithToleranceProfiles(
                    this.MethodsWhichAreIncompatibleWithToleranceProfiles,
                    workaction => this.ShowPossibleMissingToleranceProfiles());
            }
            else
            {
                this.ShowPossibleMissingToleranceProfiles();
            }
        }

        private void ShowPossibleMissingToleranceProfiles()
        {
            if (this.HasMissingToleranceProfiles)
            {
                this.importConflictViewModel.ShowMethodsWithMissingToleranceProfiles(
                    this.MethodsWithMissingToleranceProfiles,
                    workaction => this.ShowPossibleBalanceTypeIncompatibleMethods());
            }
            else
            {
                this.ShowPossibleBalanceTypeIncompatibleMethods();
            }
        }

        private void ShowPossibleBalanceTypeIncompatibleMethods()
        {
            if (this.HasMethodsIncompatibleWithBalanceType)
            {
                this.importConflictViewModel.ShowMethodsIncompatibleWithBalanceType(
                    this.MethodsIncompatibleWithBalanceType,
                    workaction => this.ShowPossibleNoLicenseOnTargetDeviceMethods());
            }
            else
            {
                this.ShowPossibleNoLicenseOnTargetDeviceMethods();
            }
        }

        private void ShowPossibleNoLicenseOnTargetDeviceMethods()
        {
            if (this.HasMethodsWithNoLicenseOnTargetDevice)
            {
                this.importConflictViewModel.ShowMethodsWithNoLicenseOnTargetDevice(
                    this.MethodsWithNoLicenseOnTargetDevice,
                    workaction => this.ShowPossibleLftStartupMethodNotOverwritten());
            }
            else
            {
                this.ShowPossibleLftStartupMethodNotOverwritten();
            }
        }

        private void ShowPossibleLftStartupMethodNotOverwritten()
        {
            if (this.HasLftStartupMethod)
            {
                this.importConflictViewModel.ShowLftStartupMethodNotOverwritten(
                    this.LftStartupMethodNameIfInConflict,
                    wa => this.ShowPossibleNetworkConflicts());
            }
            else
            {
                this.ShowPossibleNetworkConflicts();
            }
        }

        /// <summary>
        /// The network page shows the file's values next to the live ones. The callback receives
        /// the values the user selected.
        /// </summary>
        private void ShowPossibleNetworkConflicts()
        {
            if (this.HasNetworkConflict)
            {
                var importInfo = this.transferService.GetImportInfo(this.importFile);
                var fileData = new GuiServices.Communication.NetworkConflictData(importInfo.BalanceId, importInfo.HostName, importInfo.BluetoothId, importInfo.NetworkAdapterSettings);
                var actualData = new GuiServices.Communication.NetworkConflictData(SystemSettings.Balance.BalanceId, SystemSettings.Communication.HostName, SystemSettings.Communication.BluetoothId, this.networkService.GetEthernetAdapterSettings());

                this.importConflictViewModel.ShowNetworkConflict(
                    fileData,
                    actualData,
                    (wa, selectedData) =>
                    {
                        // The selection is applied before the workaction is fired, and the chain
                        // continues to the next report whatever the button.
                        this.HandleNetworkConflictCallback(selectedData);
                        this.Fire(wa);
                        this.ShowPossibleNoMethodsImportedConflict();
                    });
            }
            else
            {
                this.ShowPossibleNoMethodsImportedConflict();
            }
        }

        private void ShowPossibleNoMethodsImportedConflict()
        {
            if (this.NoMethodsImported)
            {
                this.importConflictViewModel.ShowNoMethodsImportedConflict(
                    workaction => this.ShowPossibleMethodsNotAddedBecauseOfActiveMethodLimit());
            }
            else
            {
                this.ShowPossibleMethodsNotAddedBecauseOfActiveMethodLimit();
            }
        }

        private void ShowPossibleMethodsNotAddedBecauseOfActiveMethodLimit()
        {
            if (this.HasMethodsNotAddedBecauseOfActiveMethodLimit)
            {
                this.importConflictViewModel.ShowMethodsNotAddedBecauseOfActiveMethodLimit(
                    this.MethodsNotAddedBecauseOfActiveMethodLimit,
                    workaction => this.EndShowImportConflicts());
            }
            else
            {
                this.EndShowImportConflicts();
            }
        }

        /// <summary>
        /// Done moves ImportImporting to None, which tears down the wizard before the result box is
        /// shown.
        /// </summary>
        private void EndShowImportConflicts()
        {
            this.stateMachine.Fire(Trigger.Done);
            this.importConflictViewModel.Leave();
            this.FinishImport(true);
        }

        /// <summary>
        /// Resolves the view model only once, so repeated calls in the method conflict walk reuse
        /// the same instance.
        /// </summary>
        private void SetImportConflictViewModel()
        {
            if (this.importConflictViewModel == null)
            {
                this.importConflictViewModel = this.navigationRoot.GetContextViewModel(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.ImportConflict) as IImportConflictViewModel;
            }
        }

        private void NavigateImportConflict()
        {
            this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.ImportConflict);
        }

        /// <summary>
        /// A changed balance ID is written to the settings and recorded in the audit trail with its
        /// old and new values. Ethernet settings, host name and Bluetooth name are always handed to
        /// their services.
        /// </summary>
        private void HandleNetworkConflictCallback(GuiServices.Communication.NetworkConflictData newData)
        {
            if (!newData.BalanceId.Equals(SystemSettings.Balance.BalanceId))
            {
                var auditParameter = AuditTrailParameterHelper.GenerateAuditTrailParameter(nameof(SystemSettings.Balance.BalanceId), SystemSettings.Balance.BalanceId, newData.BalanceId);
                SystemSettings.Balance.BalanceId = newData.BalanceId;
                var auditTrailEntry = new AuditTrailEntry("{SystemSettingsAuditTrailActionBalanceId}", PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail.ActionType.Parameter, new List<AuditTrailParameter> { auditParameter });
                this.auditTrailService.AddEntry(auditTrailEntry);
            }

            this.networkService.ImportEthernetSettings(newData.NetworkAdapterSettings, newData.HostName);
            this.bluetoothAdapter.ImportName(newData.BluetoothId);
        }

        /// <summary>
        /// Shows the closing message. Importing BalanceSettings needs a reboot, a resolved
        /// UserManagementChanged conflict resets the GUI user, and every other case shows a plain
        /// confirmation. The branches are checked in that order.
        /// </summary>
        private void FinishImport(bool success)
        {
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(() => this.FinishImport(success));
                return;
            }

            if (success)
            {
                // The reboot path takes priority even when user management also changed, and its
                // only button is Resume.
                if (this.selectedAreas.Contains(ConfigurationArea.BalanceSettings))
                {
                    this.messageBoxGuiService.ShowLargeIconMessageBox(
                        "{ImportExportGuiServiceOptionImport}".Translate(),
                        "save_titlebar_re",
                        "message_confirm_large_contentpanel_re",
                        null,
                        Workaction.Resume,
                        new[] { new TextArea(new TextElement("{ImportExportGuiServiceFinishedImport}".Translate(), 1, TextStyle.Emphasize)),
                        new TextArea(new TextElement("{ImportExportGuiServiceRebootBalanceNeeded}".Translate(), 1, TextStyle.Emphasize)) },
                        wa =>
                            {
                                this.stateMachine.Fire(Trigger.Done);
                                // Done is fired before Reboot, so the machine has reached None by
                                // the time the reset service is asked to reboot.
                                this.Reboot();
                            });
                }
                else if (this.resolvedConflicts.Any(c => c.Cause == ConflictCause.UserManagementChanged))
                {
                    // The GUI user becomes null when user management is enabled, and
                    // DefaultAuthenticatedUser.LocalUser otherwise. This runs when the user closes
                    // the box.
                    this.messageBoxGuiService.ShowLargeIconMessageBox(
                        "{ImportExportGuiServiceOptionImport}".Translate(),
                        "save_titlebar_re",
                        "message_confirm_large_contentpanel_re",
                        null,
                        Workaction.Close,
                        new[] { new TextArea(new TextElement("{ImportExportGuiServiceFinishedImport}".Translate(), 1, TextStyle.Emphasize)) },
                        wa =>
                        {
                            ServiceLocator.Default.GetInstance<IDaVinciApplication>().GuiUser = SystemSettings.Security.UserManagementEnabled ? null : DefaultAuthenticatedUser.LocalUser;
                            this.stateMachine.Fire(Trigger.Done);
                        });
                }
                else
                {
                    this.messageBoxGuiService.ShowLargeIconMessageBox(
                        "{ImportExportGuiServiceOptionImport}".Translate(),
                        "save_titlebar_re",
                        "message_confirm_large_contentpanel_re",
                        null,
                        Workaction.Close,
                        new[] { new TextArea(new TextElement("{ImportExportGuiServiceFinishedImport}".Translate(), 1, TextStyle.Emphasize)) },
                        wa => this.stateMachine.Fire(Trigger.Done));
                }
            }
            else
            {
                // When the wizard has already reached None, the Done fired from these boxes is not
                // accepted there and is only logged by the unhandled trigger handler.
                this.messageBoxGuiService.ShowLargeIconMessageBox(
                    "{ImportExportGuiServiceOptionImport}".Translate(),
                    "save_titlebar_re",
                    "message_error_large_contentpanel_re",
                    null,
                    Workaction.Close,
                    new[] { new TextArea(new TextElement("{ImportExportGuiServiceFinishedImportFailure}".Translate(), 1, TextStyle.Emphasize)) },
                    wa => this.stateMachine.Fire(Trigger.Done));
            }
        }

        /// <summary>
        /// Reboots the device. This message is needed by unit test.
        /// </summary>
        protected virtual void Reboot()
        {
            this.resetService.Reboot();
        }

        /// <summary>
        /// The backDirection flag is passed as disableBackNavigation, so the options page reached
        /// through Back offers no Back button of its own.
        /// </summary>
        private void ShowExportFileOperations(bool backDirection)
        {
            this.dispatcher.BeginInvoke(() =>
                this.fileGuiService.ShowFileServiceOptionSelection(
                    "{ImportExportGuiServiceOptionExport}".Translate(),
                    "save_titlebar_re",
                    this.HandleExportFileServiceOptionsCallback,
                    supportUsb: true,
                    supportFileServer: true,
                    disableBackNavigation: backDirection));
        }

        /// <summary>
        /// Entry action of ExportFileAccess. It loads the credential stored for the chosen service
        /// type and starts the access check as if Next had been pressed.
        /// </summary>
        private void ShowExportFileAccess()
        {
            var fileServerCredential = this.fileGuiService.LoadFileServerCredential(this.selectedFileServiceType);
            this.ShowExportFileAccess(Workaction.Next, this.selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Also used as the retry callback of TestFileServerAccess, which is why it takes a
        /// workaction. The choice of target is made from the stored field.
        /// </summary>
        private void ShowExportFileAccess(Workaction workaction, FileServiceType fileServiceType, NetworkCredential credential)
        {
            // Cancel and Back are forwarded to the machine. Any other non-Next workaction is
            // dropped without a transition.
            if (workaction != Workaction.Next)
            {
                if (workaction == Workaction.Cancel || workaction == Workaction.Back)
                {
                    this.Fire(workaction);
                }

                return;
            }

            this.dispatcher.BeginInvoke(() =>
            {
                switch (this.selectedFileServiceType)
                {
                    case FileServiceType.UsbDevice:
                        // The USB search needs the database file size as free space. The checked
                        // conversion throws OverflowException if the size is negative.
                        this.fileGuiService.ShowUsbDiskSearch("{ImportExportGuiServiceOptionExport}".Translate(), "save_titlebar_re", this.HandleExportFileAccessCallback, checked((ulong)ServiceLocator.Default.GetInstance<DaVinciDatabase>().FileSizeInBytes), enableBackNavigation: true, isWriting: true);
                        break;

                    case FileServiceType.FileServer:
                        // The target folder is the share itself when no export path is configured,
                        // and otherwise the export path under the share. The credential is not
                        // displayed during export.
                        this.fileGuiService.TestFileServerAccess(
                            "{ImportExportGuiServiceOptionExport}".Translate(),
                            "save_titlebar_re",
                            this.HandleExportFileAccessCallback,
                            this.ShowExportFileAccess,
                            SystemSettings.Communication.GetNetShareName,
                            string.IsNullOrEmpty(SystemSettings.Communication.FileServerExportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerExportPath),
                            credential,
                            ConnectionUse.Export,
                            enableBackNavigation: true,
                            supportCredentialDisplay: false);
                        break;
                }
            });
        }

        /// <summary>
        /// Parameterless overload used as a dispatcher callback by the no-files Retry path. It
        /// always enables back navigation.
        /// </summary>
        private void ShowImportFileOperations()
        {
            this.ShowImportFileOperations(false);
        }

        /// <summary>
        /// Same page as for export, with the import title and the import options callback.
        /// </summary>
        private void ShowImportFileOperations(bool backDirection)
        {
            this.dispatcher.BeginInvoke(() =>
                this.fileGuiService.ShowFileServiceOptionSelection(
                    "{ImportExportGuiServiceOptionImport}".Translate(),
                    "save_titlebar_re",
                    this.HandleImportFileServiceOptionsCallback,
                    supportUsb: true,
                    supportFileServer: true,
                    disableBackNavigation: backDirection));
        }

        /// <summary>
        /// Entry action of ImportFileAccess. It loads the stored credential for the chosen service
        /// and starts the access check.
        /// </summary>
        private void ShowImportFileAccess()
        {
            var fileServerCredential = this.fileGuiService.LoadFileServerCredential(this.selectedFileServiceType);
            this.ShowImportFileAccess(Workaction.Next, this.selectedFileServiceType, fileServerCredential);
        }

        /// <summary>
        /// Also the retry callback of TestFileServerAccess. Cancel and Back are forwarded, and
        /// other non-Next workactions are ignored.
        /// </summary>
        private void ShowImportFileAccess(Workaction workaction, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction != Workaction.Next)
            {
                if (workaction == Workaction.Cancel || workaction == Workaction.Back)
                {
                    this.Fire(workaction);
                }

                return;
            }

            this.dispatcher.BeginInvoke(() =>
            {
                switch (this.selectedFileServiceType)
                {
                    case FileServiceType.UsbDevice:
                        // A required size of zero is passed because the import only reads from the
                        // disk.
                        this.fileGuiService.ShowUsbDiskSearch("{ImportExportGuiServiceOptionImport}".Translate(), "save_titlebar_re", this.HandleUsbSelectionCallback, 0, enableBackNavigation: true, isWriting: false);
                        break;

                    case FileServiceType.FileServer:
                        // Both the USB path and the file server path end in
                        // HandleUsbSelectionCallback, which opens the file search. The file server
                        // path uses the import path under the share, or the share when no path is
                        // set.
                        this.fileGuiService.TestFileServerAccess(
                            "{ImportExportGuiServiceOptionImport}".Translate(),
                            "save_titlebar_re",
                            this.HandleUsbSelectionCallback,
                            this.ShowImportFileAccess,
                            SystemSettings.Communication.GetNetShareName,
                            string.IsNullOrEmpty(SystemSettings.Communication.FileServerImportPath) ? SystemSettings.Communication.GetNetShareName : Path.Combine(SystemSettings.Communication.GetNetShareName, SystemSettings.Communication.FileServerImportPath),
                            credential,
                            ConnectionUse.Import,
                            enableBackNavigation: true,
                            supportCredentialDisplay: true);
                        break;
                }
            });
        }

        /// <summary>
        /// The chosen service type is stored only on Next, so Back or Cancel leaves any earlier
        /// choice untouched.
        /// </summary>
        private void HandleExportFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType)
        {
            if (workaction != Workaction.Next)
            {
                this.Fire(workaction);
                return;
            }

            this.selectedFileServiceType = selectedServiceType;
            this.Fire(workaction);
        }

        private void HandleImportFileServiceOptionsCallback(Workaction workaction, FileServiceType selectedServiceType)
        {
            if (workaction != Workaction.Next)
            {
                this.Fire(workaction);
                return;
            }

            this.selectedFileServiceType = selectedServiceType;
            this.Fire(workaction);
        }

        /// <summary>
        /// USB overload. It supplies the UsbDevice type and an empty credential so both sources
        /// share one handler.
        /// </summary>
        private void HandleUsbSelectionCallback(Workaction workaction, string path)
        {
            this.HandleUsbSelectionCallback(workaction, path, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, opens a search for ".dve" files under the vendor folder below the chosen
        /// root. Any other workaction is passed to Fire.
        /// </summary>
        private void HandleUsbSelectionCallback(Workaction workaction, string path, FileServiceType fileServerType, NetworkCredential credential)
        {
            if (workaction != Workaction.Accept)
            {
                this.Fire(workaction);
                return;
            }

            this.dispatcher.BeginInvoke(() =>
            {
                // ShowFileSearch returning false means no file was found. The no-files box then
                // names the folder that was searched.
                if (!this.fileGuiService.ShowFileSearch(
                    "{ImportExportGuiServiceOptionImport}".Translate(),
                    "save_titlebar_re",
                    Path.Combine(path, Path.Combine("EXAMPLE VENDOR", ExportSubDirectory)),
                    ".dve",
                    this.HandleImportFileSelectionCallback,
                    fileServerType,
                    credential,
                    enableBackNavigation: true))
                {
                    this.ShowNoFilesFoundMessageBox(Path.Combine(path, Path.Combine("EXAMPLE VENDOR", ExportSubDirectory)));
                }
            });
        }

        /// <summary>
        /// Closes the file search first, so the error box is not stacked over it. Retry is offered
        /// only for USB.
        /// </summary>
        private void ShowNoFilesFoundMessageBox(string filePath)
        {
            this.fileGuiService.HideFileSearch();
            this.messageBoxGuiService.ShowExtraSmallMessageBox(
                "{ServiceGuiServiceFilesNotFoundMessageBoxTitle}".Translate(),
                MessageBoxIcon.Critical,
                this.selectedFileServiceType == FileServiceType.UsbDevice ? Workaction.Retry : null,
                new[] { Workaction.Cancel },
                "{ServiceGuiServiceFilesNotFoundMessageBoxMessage}".Translate(filePath),
                selectedWorkaction =>
                {
                    // Retry re-runs the matching earlier step through the dispatcher without a
                    // state change: the USB disk search, or the service options page otherwise.
                    if (selectedWorkaction == Workaction.Retry)
                    {
                        switch (this.selectedFileServiceType)
                        {
                            case FileServiceType.UsbDevice:
                                this.dispatcher.BeginInvoke(this.ShowImportFileAccess);
                                break;

                            case FileServiceType.FileServer:
                                this.dispatcher.BeginInvoke(this.ShowImportFileOperations);
                                break;
                            default:
                                this.dispatcher.BeginInvoke(this.ShowImportFileOperations);
                                break;
                        }

                        return;
                    }

                    // Cancel ends the wizard. Closing the box any other way fires nothing.
                    if (selectedWorkaction == Workaction.Cancel)
                    {
                        this.Fire(selectedWorkaction);
                    }
                });
        }

        /// <summary>
        /// Accept proceeds with the chosen file. Any other workaction, such as Back, goes to the
        /// machine through Fire.
        /// </summary>
        private void HandleImportFileSelectionCallback(Workaction workaction, string zipFile, FileServiceType fileServiceType, NetworkCredential credential)
        {
            if (workaction == Workaction.Accept)
            {
                this.ExecuteImportFileSelectionAccept(zipFile, fileServiceType, credential);
                return;
            }

            this.Fire(workaction);
        }

        /// <summary>
        /// Leaves the file service scope, checks that the file exists, stores it as importFile, and
        /// starts loading it asynchronously behind a cancellable busy box.
        /// </summary>
        private void ExecuteImportFileSelectionAccept(string zipFile, FileServiceType fileServiceType, NetworkCredential credential)
        {
            this.navigationRoot.LeaveContext(Navigation.ScopeKeys.FileService);
            // An empty path or a file that does not exist shows the no-files box, and importFile
            // keeps its previous value.
            if (string.IsNullOrEmpty(zipFile) || !this.DoesFileExist(zipFile, credential))
            {
                this.ShowNoFilesFoundMessageBox(zipFile);
                return;
            }

            this.importFile = zipFile;
            this.ShowBusyIndicatorMessageBox("{ImportExportGuiServiceOptionImport}".Translate(),
                new TextArea(new TextElement("{FileServiceReadingMessage}".Translate(Path.GetDirectoryName(this.importFile), Path.GetFileName(this.importFile)), 2, TextStyle.Emphasize)));

            // The load result is posted to the dispatcher before it is handled, so the checks that
            // follow run on the UI thread.
            this.transferService.LoadImportFile(this.importFile, fileServiceType, credential, (success, message) => this.dispatcher.BeginInvoke(() => this.TransferServiceImportFileLoadedCallback(success, message)));
        }

        /// <summary>
        /// Opens a connection to the configured net share with the given credential for the
        /// duration of the check, then runs File.Exists synchronously on the blockable worker.
        /// </summary>
        private bool DoesFileExist(string zipFile, NetworkCredential credential)
        {
            using (new NetworkConnection(this.communicationSettings.GetNetShareName, credential))
            {
                return this.blockableBusinessWorker.DoSyncTask(() => this.fileSystem.File.Exists(zipFile), int.MaxValue);
            }
        }

        /// <summary>
        /// Checks the loaded file in order: load errors, database version, terminal type, then
        /// bridge serial number. A failing check shows an error box whose close fires Stop.
        /// </summary>
        private void TransferServiceImportFileLoadedCallback(bool success, string message)
        {
            this.HideBusyIndicatorMessageBox();
            if (!success)
            {
                string messageText;
                // The transfer service reports failures as text codes. "IoError" and
                // "InvalidDataError" get their own messages, and any other code gets the generic
                // one.
                switch (message)
                {
                    case "IoError":
                        messageText = "{ImportConflictLoadDataInaccessibleFileMessage}".Translate();
                        break;

                    case "InvalidDataError":
                        messageText = "{ImportConflictLoadDataCorruptedMessage}".Translate();
                        break;

                    default:
                        messageText = "{ImportConflictLoadDataUnknownErrorMessage}".Translate();
                        break;
                }

                this.ShowErrorMessageBox("{ImportConflictLoadDataTitle}".Translate(), messageText);
                return;
            }

            // Files the transfer service reports as incompatible with the running version are
            // rejected before any area is read.
            if (!this.transferService.IsImportVersionCompatibleToActualVersion(this.importFile))
            {
                this.ShowErrorMessageBox("{BalanceConfigurationImportFromNewerDBVersionErrorTitle}".Translate(), "{BalanceConfigurationImportFromNewerDBVersionErrorMessage}".Translate());
                return;
            }

            var importInfo = this.transferService.GetImportInfo(this.importFile);
            var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
            // A file from a different terminal type is rejected outright, whatever the serial
            // numbers say.
            if (importInfo.IsXsrTerminal != TypeDataSettings.IsXsrTerminal)
            {
                this.ShowErrorMessageBox("{BalanceConfigurationImportFromDifferentTerminalTypeErrorTitle}".Translate(), "{BalanceConfigurationImportFromDifferentTerminalTypeErrorMessage}".Translate());
                return;
            }

            // A different bridge serial number only warns. Yes continues and No fires Stop.
            if (!importInfo.BridgeSerialNumber.Equals(loadcellSettings.BridgeSerialNumber))
            {
                this.messageBoxGuiService.ShowSmallMessageBox(
                    "{BalanceConfigurationImportFromDifferentBalanceWarningTitle}".Translate(),
                    MessageBoxIcon.Confirm,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    new[] { new TextArea(new TextElement("{BalanceConfigurationImportFromDifferentBalanceWarningMessage}".Translate(), 4, TextStyle.Normal)) },
                    wa =>
                    {
                        if (wa == Workaction.No)
                        {
                            this.stateMachine.Fire(Trigger.Stop);
                            return;
                        }

                        // Resolving is posted so it starts after the warning box has finished its
                        // callback.
                        this.dispatcher.BeginInvoke(this.StartResolvingConflicts);
                    });
            }
            else
            {
                this.dispatcher.BeginInvoke(this.StartResolvingConflicts);
            }
        }

        /// <summary>
        /// Busy box with a working cancel button that calls HandleCancelOperation. It is used while
        /// a file is being read or written.
        /// </summary>
        private void ShowBusyIndicatorMessageBox(string translatedTitle, TextArea textArea)
        {
            this.navigationRoot.LeaveContext(Navigation.ScopeKeys.FileService);
            // A cancel button built for this box only, enabled and with a handler, in contrast to
            // the disabled variant below.
            var cancelWorkaction = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", "cancel_workaction_prim_re", false, true);
            this.messageBoxGuiService.ShowBusyIndicatorMessageBox(translatedTitle, "save_titlebar_re", null, cancelWorkaction, Enumerable.Repeat(textArea, 1), e => this.HandleCancelOperation());
        }

        /// <summary>
        /// Variant used during the actual import. The cancel button is disabled and no callback is
        /// passed.
        /// </summary>
        private void ShowBusyIndicatorMessageBoxWithDisabledCancelButton(string translatedTitle, TextArea textArea)
        {
            this.navigationRoot.LeaveContext(Navigation.ScopeKeys.FileService);
            var cancelWorkaction = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
            this.messageBoxGuiService.ShowBusyIndicatorMessageBox(translatedTitle, "save_titlebar_re", null, cancelWorkaction, Enumerable.Repeat(textArea, 1), null);
        }

        /// <summary>
        /// Asks the transfer service to cancel. If it refuses, an error box is shown and the
        /// operation continues. If it accepts, the busy box is hidden once cancellation completes.
        /// </summary>
        private void HandleCancelOperation()
        {
            if (!this.transferService.CancelOperation((success, message) => this.dispatcher.BeginInvoke(this.HideBusyIndicatorMessageBox)))
            {
                this.messageBoxGuiService.ShowExtraSmallMessageBox("{GlobalCancelFailedTitle}".Translate(), MessageBoxIcon.Critical, null, new[] { Workaction.Cancel }, "{GlobalCancelFailedMessage}".Translate(), null);
            }
            else
            {
                // While cancellation runs, a second busy box shows a canceling message chosen by
                // direction. The GUI operation is then force-cancelled, which fires Stop and
                // returns the machine to None.
                var cancelWorkaction = new Workaction("{GlobalWorkactionCancel}", true, "cancel_workaction_re", string.Empty, false, false);
                this.messageBoxGuiService.ShowBusyIndicatorMessageBox(this.GetMessageBoxTitleTranslated(), "save_titlebar_popup_re", null, cancelWorkaction, new[] { new TextArea(new TextElement(this.GetCancelingMessageBoxMessage(), 3, TextStyle.Emphasize)) }, null);
                this.CancelGuiOperationHandler(b => { }, true);
            }
        }

        private void HideBusyIndicatorMessageBox()
        {
            this.messageBoxGuiService.HideAllMessageBoxes();
        }

        /// <summary>
        /// Every error box shown through this helper ends the wizard: closing it fires Stop.
        /// </summary>
        private void ShowErrorMessageBox(string title, string text)
        {
            this.messageBoxGuiService.ShowSmallMessageBox(title, MessageBoxIcon.Critical, null, new[] { Workaction.Close }, new[] { new TextArea(new TextElement(text, 2, TextStyle.Normal)) }, wa => this.stateMachine.Fire(Trigger.Stop));
        }

        /// <summary>
        /// First step after a file passes its checks. It resets collected answers and asks only
        /// about a software version difference, found among the BalanceSettings conflicts.
        /// </summary>
        private void StartResolvingConflicts()
        {
            this.resolvedConflicts.Clear();
            // Only the first DifferentSWVersion conflict is used. Other causes returned here are
            // not asked about at this point.
            var conflicts = this.transferService.GetImportConflicts(this.importFile, new[] { ConfigurationArea.BalanceSettings });
            var softwareVersionConflict = conflicts
                .FirstOrDefault(c => c.Cause == ConflictCause.DifferentSWVersion);
            if (softwareVersionConflict != null)
            {
                this.messageBoxGuiService.ShowSmallMessageBox(
                    "{BalanceConfigurationImportSoftwareVersionInfoWarningTitle}".Translate(),
                    MessageBoxIcon.Confirm,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    new[] { new TextArea(new TextElement("{BalanceConfigurationImportSoftwareVersionInfoWarningMessage}".Translate(), 3, TextStyle.Normal)) },
                    wa =>
                        {
                            // Yes records the version conflict as accepted, and No leaves it
                            // unanswered.
                            if (wa == Workaction.Yes)
                            {
                                softwareVersionConflict.ResolutionAnswer = ConflictResolutionAnswer.Continue;
                                this.resolvedConflicts.Add(softwareVersionConflict);
                            }

                            // The machine is in ImportFileAccess here, so Yes advances to area
                            // selection and No ends the wizard.
                            this.Fire(wa);
                        });
                return;
            }

            // Without a version conflict, Accept advances directly to area selection.
            this.stateMachine.Fire(Trigger.Accept);
        }

        /// <summary>
        /// USB overload. It supplies the UsbDevice type and an empty credential.
        /// </summary>
        private void HandleExportFileAccessCallback(Workaction workaction, string path)
        {
            this.HandleExportFileAccessCallback(workaction, path, FileServiceType.UsbDevice, new NetworkCredential());
        }

        /// <summary>
        /// On Accept, runs the export synchronously on the blockable worker and then shows a busy
        /// box. FinishExport is the completion callback, and the result is the full file name.
        /// </summary>
        private void HandleExportFileAccessCallback(Workaction workaction, string path, FileServiceType fileServiceType, NetworkCredential credentials)
        {
            if (workaction != Workaction.Accept)
            {
                this.Fire(workaction);
                return;
            }

            // Builds the target folder from the chosen root, the vendor folder and the settings
            // folder.
            this.path = Path.Combine(path, Path.Combine("EXAMPLE VENDOR", ExportSubDirectory));
            // The file name for the busy and result messages is taken from the returned full path.
            var fullFileName = this.blockableBusinessWorker.DoSyncTask(() => this.transferService.ExportConfiguration(this.selectedAreas, this.path, this.selectedFileServiceType, credentials, this.FinishExport), int.MaxValue);
            var fileInfo = new FileInfo(fullFileName);
            this.fileName = fileInfo.Name;
            this.ShowBusyIndicatorMessageBox("{ImportExportGuiServiceOptionExport}".Translate(), new TextArea(new TextElement("{FileServiceSavingMessage}".Translate(this.fileName, this.path), 2, TextStyle.Emphasize)));
        }

        /// <summary>
        /// Export completion, re-posted to the UI thread when needed. It hides the busy box before
        /// showing the result.
        /// </summary>
        private void FinishExport(bool success, string message)
        {
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(() => this.FinishExport(success, message));
                return;
            }

            this.HideBusyIndicatorMessageBox();
            if (success)
            {
                // Success closes the wizard through Next, and the confirmation box is shown after
                // the machine has reached None.
                this.Fire(Workaction.Next);
                this.messageBoxGuiService.ShowLargeIconMessageBox(
                    "{ImportExportGuiServiceOptionExport}".Translate(),
                    "save_titlebar_re",
                    "message_confirm_large_contentpanel_re",
                    null,
                    Workaction.Close,
                    new[] { new TextArea(new TextElement("{FileServiceSavedMessage}".Translate(this.fileName, this.path), 2, TextStyle.Emphasize)) },
                    null);
            }
            else
            {
                // On failure the primary button works as a retry. Accept fires Back, which returns
                // to the options page without its Back button. Cancel fires Next, which closes the
                // wizard.
                this.messageBoxGuiService.ShowExtraSmallMessageBox(
                    "{ImportExportGuiServiceExportErrorMessageBoxTitle}".Translate(),
                    MessageBoxIcon.Critical,
                    Workaction.Accept,
                    new[] { Workaction.Cancel },
                    "{ImportExportGuiServiceExportErrorMessage}".Translate(),
                    retryWorkaction =>
                    {
                        if (retryWorkaction == Workaction.Accept)
                        {
                            this.Fire(Workaction.Back);
                        }
                        else
                        {
                            this.Fire(Workaction.Next);
                        }
                    });
            }
        }

        /// <summary>
        /// Entry action of the selection page. It marks the service as executing and clears the
        /// previous direction choice.
        /// </summary>
        private void ShowImportExportSelection()
        {
            this.IsExecuting = true;
            // Resetting to null means neither Next guard holds until the page callback stores a
            // fresh choice.
            this.isExportSelected = null;
            this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportExport);
            var viewModel = this.navigationRoot.GetContextViewModel(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportExport) as IBalanceConfigurationImportExportViewModel;
            if (viewModel != null)
            {
                // The page is told whether the application is in the EvoGui operation state.
                bool isEvoGuiUser = this.daVinciApplication.OperationState == OperationState.EvoGui;
                viewModel.ShowMessageBox(this.HandleImportExportCallback, isEvoGuiUser);
            }
        }

        /// <summary>
        /// Clears the previous areas, then opens the export page on the dispatcher. The box is
        /// hidden before its result is handled.
        /// </summary>
        private void ShowExportSelection()
        {
            this.selectedAreas.Clear();
            this.dispatcher.BeginInvoke(() =>
            {
                this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationExport);
                var vm = this.navigationRoot.GetContextViewModel(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationExport) as IBalanceConfigurationExportViewModel;
                vm?.ShowMessageBox((workaction, selectedAreas) => { vm.HideMessageBox(); this.HandleExportCallback(workaction, selectedAreas); });
            });
        }

        /// <summary>
        /// Queries the importable areas from the loaded file and clears the previous selection
        /// before opening the wizard step. The wizard view model stored here is reused by later
        /// steps.
        /// </summary>
        private void ShowImportAreaSelection()
        {
            this.importableAreas = this.transferService.GetImportableConfigurationAreas(this.importFile);
            this.selectedAreas.Clear();
            this.dispatcher.BeginInvoke(() =>
            {
                this.navigationRoot.NavigateToContext(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportWizard);
                this.importWizardViewModel = this.navigationRoot.GetContextViewModel(Navigation.ScopeKeys.Communication, Navigation.ContextKeys.BalanceConfigurationImportWizard) as IBalanceConfigurationImportWizardViewModel;
                if (this.importWizardViewModel != null)
                {
                    this.importWizardViewModel.EnterConfigurationAreaSelectionStep(
                        this.importableAreas,
                        this.HandleImportAreaSelectionCallback);
                }
            });
        }

        /// <summary>
        /// Handles Next from area selection. It stores the areas, checks for conflicts, builds the
        /// list of areas that need confirmation, and either walks that list or advances at once.
        /// </summary>
        private void HandleImportAreaSelectionCallback(Workaction workaction, IEnumerable<ConfigurationArea> selectedAreas)
        {
            if (workaction != Workaction.Next)
            {
                this.Fire(workaction);
                return;
            }

            // Clearing the cursor drops any walk left over from an earlier visit to this step.
            this.importAreaConflictEnumerator = null;

            // The selection is materialised once, because it is enumerated several times below.
            var areasList = selectedAreas as IList<ConfigurationArea> ?? selectedAreas.ToList();

            this.selectedAreas.Clear();

            foreach (var area in areasList)
            {
                this.selectedAreas.Add(area);
            }

            // The list is created on first use and cleared on later visits, so areas from an
            // earlier attempt never carry over.
            if (this.configurationAreaImportConflicts == null)
            {
                this.configurationAreaImportConflicts = new Collection<ConfigurationArea>();
            }
            else
            {
                this.configurationAreaImportConflicts.Clear();
            }

            // Conflicts are computed for the chosen areas only. A null result skips every
            // conflict-based check below.
            this.importConflicts = this.transferService.GetImportConflicts(this.importFile, areasList);

            var localConflicts = this.importConflicts?.ToList();

            if (localConflicts != null)
            {
                // An import restriction on this balance blocks the step. Boxes explain the
                // restriction for test settings and balance settings, and the method returns
                // without a transition, so the user stays on area selection.
                if (localConflicts.Any(i => i.Cause == ConflictCause.ImportRestrictionsOnGwpBalance))
                {
                    if (areasList.Contains(ConfigurationArea.TestSettings))
                    {
                        this.messageBoxGuiService.ShowSmallMessageBox(
                            "{BalanceConfigurationImportGwpTestsConflictTitle}".Translate(),
                            MessageBoxIcon.Critical,
                            null,
                            new[] { Workaction.Close },
                            new[] { new TextArea(new TextElement("{BalanceConfigurationImportGwpTestsConflictMessage}".Translate(), 3, TextStyle.Normal)) },
                            null);
                    }

                    if (areasList.Contains(ConfigurationArea.BalanceSettings))
                    {
                        this.messageBoxGuiService.ShowSmallMessageBox(
                            "{BalanceConfigurationImportGwpBalanceSettingsConflictTitle}".Translate(),
                            MessageBoxIcon.Critical,
                            null,
                            new[] { Workaction.Close },
                            new[] { new TextArea(new TextElement("{BalanceConfigurationImportGwpBalanceSettingsConflictMessage}".Translate(), 3, TextStyle.Normal)) },
                            null);
                    }

                    // Returning here leaves methodsImported and the confirmation list in their
                    // current state, with no trigger fired.
                    return;
                }
            }

            // The list order sets the order of the boxes: user management, balance settings, test
            // weights, test settings.
            if (areasList.Contains(ConfigurationArea.UserManagementSettings))
            {
                this.configurationAreaImportConflicts.Add(ConfigurationArea.UserManagementSettings);
            }

            if (areasList.Contains(ConfigurationArea.BalanceSettings))
            {
                this.configurationAreaImportConflicts.Add(ConfigurationArea.BalanceSettings);
            }

            if (localConflicts != null)
            {
                if (localConflicts.Any(i => i.Cause == ConflictCause.TestWeightsExceedBalanceCapacity))
                {
                    this.configurationAreaImportConflicts.Add(ConfigurationArea.TestWeights);
                }
            }

            if (localConflicts != null)
            {
                if (localConflicts.Any(i => i.Cause == ConflictCause.TestsExceedBalanceCapacity))
                {
                    this.configurationAreaImportConflicts.Add(ConfigurationArea.TestSettings);
                }
            }

            // Set before any confirmation box, because the Next guard out of area selection reads
            // it when the walk ends.
            this.methodsImported = areasList.Contains(ConfigurationArea.MethodSettings);

            // With nothing to confirm, Next goes on at once to importing or to the method strategy
            // step.
            if (this.configurationAreaImportConflicts.Count == 0)
            {
                this.Fire(Workaction.Next);
                return;
            }

            // The list is non-empty here, so the first MoveNext always yields an area.
            this.importAreaConflictEnumerator = this.configurationAreaImportConflicts.GetEnumerator();
            this.importAreaConflictEnumerator.MoveNext();
            this.ShowImportAreaConflictMessageBox(this.importAreaConflictEnumerator.Current);
        }

        /// <summary>
        /// Picks the message, icon and, where one exists, the conflict for one area. Balance
        /// settings get only a warning and no conflict to answer.
        /// </summary>
        private void ShowImportAreaConflictMessageBox(ConfigurationArea area)
        {
            var message = string.Empty;
            var icon = string.Empty;
            ImportConflict conflict = null;

            switch (area)
            {
                case ConfigurationArea.BalanceSettings:
                    message = "{BalanceConfigurationImportBalanceSettingsWarningMessage}".Translate();
                    icon = "message_warning_large_contentpanel_re";
                    break;

                // When no UserManagementChanged conflict exists, a different message is shown and
                // nothing is recorded.
                case ConfigurationArea.UserManagementSettings:
                    conflict = this.importConflicts.FirstOrDefault(c => c.Cause.Equals(ConflictCause.UserManagementChanged));
                    message = conflict != null ? "{BalanceConfigurationImportUserManagementWarningMessage}".Translate() : "{BalanceConfigurationImportUserManagementDisabledWarningMessage}".Translate();
                    icon = "message_warning_large_contentpanel_re";
                    break;

                case ConfigurationArea.TestWeights:
                    conflict = this.importConflicts.FirstOrDefault(c => c.Cause.Equals(ConflictCause.TestWeightsExceedBalanceCapacity));
                    message = "{BalanceConfigurationImportTestWeightsInfoMessage}".Translate();
                    icon = "message_information_large_contentpanel_re";
                    break;

                case ConfigurationArea.TestSettings:
                    conflict = this.importConflicts.FirstOrDefault(c => c.Cause.Equals(ConflictCause.TestsExceedBalanceCapacity));
                    message = "{BalanceConfigurationImportTestSettingsInfoMessage}".Translate();
                    icon = "message_information_large_contentpanel_re";
                    break;
            }

            // Next confirms, Back and Cancel are offered as well. Confirming records the area's
            // conflict with Continue when there is one.
            this.messageBoxGuiService.ShowLargeIconMessageBox(
                "{ImportExportGuiServiceOptionImport}".Translate(),
                "save_titlebar_re",
                icon,
                Workaction.Next,
                new[] { Workaction.Cancel, Workaction.Back },
                new[] { new TextArea(new TextElement(message, 3, TextStyle.Normal)) },
                wa =>
                {
                    // Next shows the following area's box directly, or fires Next after the last
                    // one. Back fires nothing, so the user stays on area selection.
                    if (wa == Workaction.Next)
                    {
                        if (conflict != null)
                        {
                            conflict.ResolutionAnswer = ConflictResolutionAnswer.Continue;
                            this.resolvedConflicts.Add(conflict);
                        }

                        // The enumerator lives in a field because each box's callback runs after
                        // this method has returned.
                        if (this.importAreaConflictEnumerator.MoveNext())
                        {
                            this.ShowImportAreaConflictMessageBox(this.importAreaConflictEnumerator.Current);
                        }
                        else
                        {
                            this.Fire(wa);
                        }
                    }
                    else if (wa == Workaction.Cancel)
                    {
                        this.Fire(wa);
                    }
                });
        }

        /// <summary>
        /// Copies the chosen areas into the shared collection before firing, so the export later
        /// reads this selection.
        /// </summary>
        private void HandleExportCallback(Workaction workaction, IEnumerable<ConfigurationArea> selectedAreas)
        {
            this.selectedAreas.Clear();
            foreach (var area in selectedAreas)
            {
                this.selectedAreas.Add(area);
            }

            this.Fire(workaction);
        }

        /// <summary>
        /// Null until the selection page reports a choice. It chooses the Next branch and the
        /// wording of cancel boxes and titles.
        /// </summary>
        private bool? isExportSelected;

        /// <summary>
        /// The choice is stored before firing, so the guards on Next see it.
        /// </summary>
        private void HandleImportExportCallback(Workaction workaction, bool isExportSelected)
        {
            this.isExportSelected = isExportSelected;
            this.Fire(workaction);
        }

        /// <summary>
        /// Maps a workaction to its trigger by comparison, in the order shown. Close, Resume, Retry
        /// and any other workaction all become Stop, which ends the wizard from any state but None.
        /// </summary>
        private void Fire(Workaction workaction)
        {
            if (workaction == Workaction.Cancel)
            {
                this.stateMachine.Fire(Trigger.Cancel);
            }
            else if (workaction == Workaction.Back)
            {
                this.stateMachine.Fire(Trigger.Back);
            }
            else if (workaction == Workaction.Next)
            {
                this.stateMachine.Fire(Trigger.Next);
            }
            else if (workaction == Workaction.Accept)
            {
                this.stateMachine.Fire(Trigger.Accept);
            }
            else if (workaction == Workaction.Apply)
            {
                this.stateMachine.Fire(Trigger.Apply);
            }
            else if (workaction == Workaction.Yes)
            {
                this.stateMachine.Fire(Trigger.Yes);
            }
            else if (workaction == Workaction.No)
            {
                this.stateMachine.Fire(Trigger.No);
            }
            else
            {
                this.stateMachine.Fire(Trigger.Stop);
            }
        }

        /// <summary>
        /// Unhandled trigger hook. It writes only a debug log line, so an out-of-place trigger does
        /// not interrupt the wizard.
        /// </summary>
        private static void HandledUnexpectedTrigger(ImportExportState state, Trigger trigger)
        {
            Logger.DebugFormat("Unhandled trigger {0} in ImportExportState {1}.", trigger, state);
        }

        /// <summary>
        /// Shows the import export wizard.
        /// </summary>
        public void ShowImportExportWizard()
        {
            // The GUI operation is created on first use, with CancelGuiOperationHandler as its
            // cancel handler and a start handler that fires Start.
            if (this.guiOperation == null)
            {
                this.guiOperation = new GuiOperation(this.guiWorker, this.CancelGuiOperationHandler)
                {
                    StartHandler = () => this.OnOperationStart()
                };
            }

            // Hands the operation to the operation controller, which calls the start handler, so
            // the Start trigger is fired through OnOperationStart.
            this.operationController.Start(this.guiOperation, true);
        }

        /// <summary>
        /// Gets the current state.
        /// </summary>
        public ImportExportState State => this.stateMachine.State;

        /// <summary>
        /// Gets a value indicating whether the IE is executing.
        /// </summary>
        public bool IsExecuting
        {
            get
            {
                return this.isExecuting;
            }

            // PropertyChanged is raised only when the value actually changes.
            private set
            {
                if (this.isExecuting == value)
                {
                    return;
                }

                this.isExecuting = value;
                this.OnPropertyChanged("IsExecuting");
            }
        }

        /// <summary>
        /// Title by direction: export, import, or a combined title when no direction has been
        /// chosen yet.
        /// </summary>
        private string GetMessageBoxTitleTranslated()
        {
            return this.isExportSelected.HasValue ? this.isExportSelected.Value ? "{ImportExportGuiServiceOptionExport}".Translate() : "{ImportExportGuiServiceOptionImport}".Translate() : "{ImportExportGuiServiceOptionImportExport}".Translate();
        }

        private string GetCancelMessageBoxMessageTranslated()
        {
            return this.isExportSelected.HasValue ? this.isExportSelected.Value ? "{BalanceConfigurationExportCancelMessage}".Translate() : "{BalanceConfigurationImportCancelMessage}".Translate() : "{BalanceConfigurationImportExportCancelMessage}".Translate();
        }

        /// <summary>
        /// Returns the canceling text for the chosen direction, or no text when none has been
        /// chosen.
        /// </summary>
        private string GetCancelingMessageBoxMessage()
        {
            string translationString = string.Empty;
            if (this.isExportSelected.HasValue)
            {
                translationString = this.isExportSelected.Value ? "{ImportExportGuiServiceExportCancelingMessage}".Translate() : "{ImportExportGuiServiceImportCancelingMessage}".Translate();
            }

            return translationString;
        }

        /// <summary>
        /// Start handler of the GUI operation. Firing Start opens the selection page, and returning
        /// true reports the start as accepted.
        /// </summary>
        private bool OnOperationStart()
        {
            this.stateMachine.Fire(Trigger.Start);
            return true;
        }

        /// <summary>
        /// Cancel handler shared by the GUI operation and HandleCancelOperation. It runs on the UI
        /// thread, and it either stops at once or asks the user first.
        /// </summary>
        private void CancelGuiOperationHandler(Action<bool> cancelGuiOperationCallback, bool forceCancel)
        {
            if (!this.dispatcher.CheckAccess())
            {
                this.dispatcher.BeginInvoke(() => this.CancelGuiOperationHandler(cancelGuiOperationCallback, forceCancel));
                return;
            }

            // A forced cancel skips confirmation: it fires Stop and reports success to the caller
            // at once.
            if (forceCancel)
            {
                this.stateMachine.Fire(Trigger.Stop);
                cancelGuiOperationCallback(true);
                return;
            }

            // Only while the wizard is executing does the user get a Yes/No question. Yes stops
            // the operation, and No reports that nothing was cancelled.
            if (this.IsExecuting)
            {
                var messageBoxTitle = this.GetMessageBoxTitleTranslated();
                var messageBoxMessage = this.GetCancelMessageBoxMessageTranslated();
                var messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                messageBoxGuiService.ShowExtraSmallMessageBox(
                    messageBoxTitle,
                    MessageBoxIcon.Critical,
                    Workaction.Yes,
                    new[] { Workaction.No },
                    messageBoxMessage,
                    workaction =>
                    {
                        if (workaction == Workaction.Yes)
                        {
                            this.StopGuiOperationWithinBusyIndication(cancelGuiOperationCallback);
                        }
                        else
                        {
                            cancelGuiOperationCallback(false);
                        }
                    });
            }
        }

        /// <summary>
        /// Stops the wizard behind a busy indicator. The work runs inside ServiceLock on the GUI
        /// worker: stop the operation, fire Cancel, wait for the Backtesting transition state
        /// change, then report success.
        /// </summary>
        private void StopGuiOperationWithinBusyIndication(Action<bool> cancelGuiOperationCallback)
        {
            // The blockable worker is cast to IWorker here because ShowDuringAction takes an
            // IWorker.
            this.busyIndicatorService.ShowDuringAction((IWorker)this.blockableBusinessWorker, () =>
                                                        {
                                                            ServiceLock.Instance.DoSafe(() =>
                                                                                        {
                                                                                            this.guiWorker.DoTask(() =>
                                                                                                                  {
                                                                                                                      this.guiOperation.Stop();
                                                                                                                      this.stateMachine.Fire(Trigger.Cancel);
                                                                                                                      this.operationController.ShowBusyIndicatorUntilTransitionStateChanged(BusinessLogic.OperationController.TransitionState.Backtesting, false);
                                                                                                                      cancelGuiOperationCallback(true);
                                                                                                                  });
                                                                                        });
                                                        });
        }

        /// <summary>
        /// The property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="ImportExportGuiService.PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the test and
            // the call does not cause a null dereference.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the view model references are released. The services are not disposed here.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    this.importWizardViewModel = null;
                    this.importConflictViewModel = null;
                }
            }

            // The flag is set on every call, so a second Dispose does nothing further.
            this.disposed = true;
        }
    }
}
