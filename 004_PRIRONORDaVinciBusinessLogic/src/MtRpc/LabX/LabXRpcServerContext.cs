/*
 * Sets up the RPC server side of a LabX connection on one node. The constructor hands the node id,
 * channel, dispatcher and worker to the base RpcContext, then registers one callback proxy per
 * LabX service, all on the same dispatcher. It next resolves the dosing-related dependencies from
 * the instance provider and pairs each service stub with its server. Every pair goes through
 * InternalAddStub, which also registers any server that acts as a cancel provider with the shared
 * cancel controller. Because of this, the cancel controller must be assigned before the first stub
 * is added.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.LabXIntegration;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.CommonService;
using static PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService.LabXDataServiceServer;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Automatic;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Cancel;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.SampleRackLiftControl;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.SampleRackLiftControl.ExtremePosition;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.CommandExecutors.SampleRackLiftControl.Normal;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService.DosingCommandsProvider;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Acts as the RPC context and also as the LabX context reader and writer, so servers that
    /// receive this instance can use it through those interfaces.
    /// </summary>
    public class LabXRpcServerContext : RpcContext, ILabXContextReader, ILabXContextWriter
    {
        #region private fields

        /// <summary>
        /// Receives every server that implements ILabXCancelProvider, through InternalAddStub. The
        /// constructor guarantees it is non-null.
        /// </summary>
        private readonly ILabXCancelController _cancelController;

        #endregion

        #region public properties

        public Action CancelCompleteAction { get; set; }

        public decimal BalanceUnitInputReferenceWeightValue { get; set; }
        #endregion

        #region public constructors

        /// <summary>
        /// Only cancelController is null-checked up front. The other dependencies are used
        /// directly, so a null instanceProvider or guiFactory fails at its first use inside this
        /// constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Depends on many classes but is not complex.")]
        public LabXRpcServerContext(byte nodeId, IRpcChannel channel, IRpcDispatcher dispatcher, IWorker contextWorker, ILabXGuiServiceFactory guiFactory, ILabXGuiOperationService guiOperationService, IInstanceProvider instanceProvider, ILabXEncryptionKeyManager encryptionKeyManager, ILabXCancelController cancelController)
            : base(nodeId, channel, dispatcher, contextWorker)
        {
            // Must be assigned before any InternalAddStub call, because that method dereferences
            // it when a server is a cancel provider.
            _cancelController = ParameterHelper.ThrowIfNull(cancelController, nameof(cancelController));

            // Each proxy is keyed by its callback interface type, and every proxy is built on the
            // dispatcher that was also passed to the base context.
            AddProxy<ILabXCommonServiceCallbackProxy>(new LabXCommonServiceCallbackProxy(dispatcher));
            AddProxy<ILabXDataServiceCallbackProxy>(new LabXDataServiceCallbackProxy(dispatcher));
            AddProxy<ILabXGuiServiceCallbackProxy>(new LabXGuiServiceCallbackProxy(dispatcher));
            AddProxy<ILabXWeighingServiceCallbackProxy>(new LabXWeighingServiceCallbackProxy(dispatcher));
            AddProxy<ILabXPeripheralServiceCallbackProxy>(new LabXPeripheralServiceCallbackProxy(dispatcher));
            AddProxy<ILabXDosingServiceCallbackProxy>(new LabXDosingServiceCallbackProxy(dispatcher));
            AddProxy<ILabXManualOperationServiceCallbackProxy>(new LabXManualOperationServiceCallbackProxy(dispatcher));

            #region create services which are required to construct LabXGuiServiceServer

            IDosingLiftService dosingLiftService = instanceProvider.GetInstance<IDosingLiftService>();
            IDosingModuleService dosingModuleService = instanceProvider.GetInstance<IDosingModuleService>();
            ILabXDosingNotifier dosingNotifier = instanceProvider.GetInstance<ILabXDosingNotifier>();
            IDosingHeadConfigurationService dosingHeadConfigurationService = instanceProvider.GetInstance<IDosingHeadConfigurationService>();
            IDoorAutomationService doorAutomationService = instanceProvider.GetInstance<IDoorAutomationService>();
            ISampleChangerService sampleChangerService = instanceProvider.GetInstance<ISampleChangerService>();
            // Resolved by the name "BusinessWorker". This is a separate worker from the
            // contextWorker handed to the base class and is given only to the dosing server.
            IWorker worker = instanceProvider.GetInstance<IWorker>("BusinessWorker");
            IDosingProcessFactory dosingProcessFactory = instanceProvider.GetInstance<IDosingProcessFactory>();
            IPowderDosingHeadDataService powderDosingHeadDataService = instanceProvider.GetInstance<IPowderDosingHeadDataService>();
            ILiquidDosingHeadDataService liquidDosingHeadDataService = instanceProvider.GetInstance<ILiquidDosingHeadDataService>();
            // The static detection service is taken as the read-only resource of its resource
            // manager, not resolved directly.
            IStaticDetectionService staticDetectionService = instanceProvider.GetInstance<IResourceManager<IStaticDetectionService>>().ReadOnlyResource;
            ILevelingMonitor levelingMonitor = instanceProvider.GetInstance<ILevelingMonitor>();
            IPumpService pumpService = instanceProvider.GetInstance<IPumpService>();
            var dosingHeadDisconnectListener = instanceProvider.GetInstance<ILabXDosingHeadDisconnectListener>();
            ILoadcell loadcell = instanceProvider.GetInstance<ILoadcell>();
            ILoadcellSettings loadcellSettings = instanceProvider.GetInstance<ILoadcellSettings>();

            // A single door proxy instance is shared by the data server and the weighing server.
            LabXDoorServiceProxy doorServiceProxy = new LabXDoorServiceProxy();

            #endregion

            #region stubs and servers setup

            // Each stub is paired with the server that handles its calls. Registration order
            // follows the order of these statements.
            InternalAddStub(new LabXCommonServiceStub(), new LabXCommonServiceServer(instanceProvider, encryptionKeyManager));
            // Passes this context itself to the data server, alongside the shared door proxy.
            InternalAddStub(new LabXDataServiceStub(), new LabXDataServiceServer(instanceProvider, this, doorServiceProxy));
            InternalAddStub(new LabXWeighingServiceStub(), new LabXWeighingServiceServer(instanceProvider, guiOperationService, doorServiceProxy, this));


            // The GUI server comes from the factory and must exist before the peripheral server,
            // which needs it as its GUI state provider.
            var guiServiceServer = guiFactory.CreateLabXGuiServiceServer();

            // The explicit cast throws InvalidCastException if the factory's server does not
            // implement ILabXGuiStateProvider. Construction would then stop before the GUI stub is
            // registered.
            var peripheralServiceServer = new LabXPeripheralServiceServer(instanceProvider, (ILabXGuiStateProvider)guiServiceServer);
            InternalAddStub(new LabXGuiServiceStub(), guiServiceServer);
            InternalAddStub(new LabXPeripheralServiceStub(), peripheralServiceServer);

            // Besides the resolved services, the dosing server gets two executors built by the GUI
            // factory, one for dosing processes and one for moving the rack.
            InternalAddStub(new LabXDosingServiceStub(), new LabXDosingServiceServer(guiFactory.CreateDosingProcessExecutor(),
                                               guiFactory.CreateDosingMoveRackExecutor(),
                                               dosingLiftService,
                                               dosingModuleService,
                                               dosingNotifier,
                                               dosingHeadConfigurationService,
                                               doorAutomationService,
                                               sampleChangerService,
                                               worker,
                                               dosingProcessFactory,
                                               powderDosingHeadDataService,
                                               liquidDosingHeadDataService,
                                               staticDetectionService,
                                               levelingMonitor,
                                               pumpService,
                                               dosingHeadDisconnectListener,
                                               loadcell,
                                               loadcellSettings)
            );

            // The manual operation server's only dependency is an executor from the GUI factory.
            InternalAddStub(new LabXManualOperationServiceStub(), new LabXManualOperationServiceServer(guiFactory.CreateManualOperationExecutor()));
            #endregion
        }

        /// <summary>
        /// TServer must be a reference type implementing IServer, which allows the as-cast below to
        /// yield null instead of throwing.
        /// </summary>
        private void InternalAddStub<TServer>(IStub<TServer> stub, TServer server) where TServer : class, IServer
        {
            // The server is registered with the base context first. After that, servers that are
            // not ILabXCancelProvider become null through the as-cast, and WhenNotNull skips them,
            // so only cancel-capable servers reach the controller.
            AddStub(stub, server);

            (server as ILabXCancelProvider).WhenNotNull(x => _cancelController.RegisterProvider(x));
        }

        #endregion

        #region ILabXContextReader & ILabXContextWriter

        #endregion

        #region Dispose
        /// <summary>
        /// Only forwards to the base class. Nothing created in this class is released here on its
        /// own.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
