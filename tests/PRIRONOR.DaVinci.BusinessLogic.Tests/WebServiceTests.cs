using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Encryption;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Barcode;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Lifecycle;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Session;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// The web service as WebServiceHostCreatorAndActivator builds and activates it, answering SOAP envelopes
    /// posted over HTTP to 127.0.0.1 on the configured port; the weight comes from the simulated balance.
    /// Services the calls here do not reach are Moq mocks.
    /// </summary>
    public sealed class WebServiceTests : IDisposable
    {
        private const string Password = "secret12";
        private const string Ns = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03";

        private readonly SimulatedBalance _balance = new SimulatedBalance();
        private readonly KeyInMemory _encryption = new KeyInMemory();
        private readonly SingleThreadedWorker _guiWorker = new SingleThreadedWorker("gui");
        private readonly Mock<IDaVinciApplication> _application = new Mock<IDaVinciApplication>();
        private readonly int _port;
        private WebServiceHostCreatorAndActivator _creator;

        public WebServiceTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var settings = new MemoryConfiguration();
            settings.SetProperty("WebServiceMode", "1");
            settings.SetProperty("WebServicePort", _port.ToString());
            settings.SetProperty("WebServiceSessionClientPassword", _encryption.EncryptToBase64String(Password));
            SystemSettings.Provider = settings;
            _application.Setup(a => a.OperationState).Returns(OperationState.User);
        }

        private void Start(bool userLoggedIn)
        {
            var c = _balance.Container;
            _guiWorker.Start();
            c.RegisterStaticInstance<ISyncWorker>(_balance.Worker, "BusinessWorker");
            c.RegisterStaticInstance<IWorker>(_balance.Worker, "BlockableBusinessWorker");
            c.RegisterStaticInstance<ISyncWorker>(_guiWorker, "GuiWorker");
            c.RegisterStaticInstance<IEncryptionService>(_encryption);
            c.RegisterStaticInstance<ITimerFactory>(new TimerFactory());
            _application.Setup(a => a.GuiUser).Returns(userLoggedIn ? new Mock<IUser>().Object : null);
            c.RegisterStaticInstance(_application.Object);
            var environmentAware = new EnvironmentAwareWeighingService(_balance.Worker, _balance.WeighingService, Stub<IDoorAutomationService>(),
                Stub<IResourceManager<IAntistaticService>>(), Stub<IResourceManager<IStaticDetectionService>>(), new TimerFactory());
            c.RegisterStaticInstance<IRemoteWeighingService>(new RemoteWeighingService(environmentAware, _balance.Loadcell, _balance.Worker,
                null, null, null, _application.Object));
            c.RegisterStaticInstance(Stub<IKeyConfigurator>(), "KeyConfiguratorStandalone");
            foreach (var type in new[]
            {
                typeof(IAdjustmentLauncher), typeof(IAdjustmentService), typeof(IAlibiMemoryService), typeof(IAuditTrailService),
                typeof(IAuthenticationService), typeof(IBarcodeScannerService), typeof(ICertificateService), typeof(IDateTimeAccess),
                typeof(IDateTimeMonitor), typeof(IDateTimeService), typeof(IDeviceConfigurationService), typeof(IDisplay),
                typeof(IDoorService), typeof(IDosingHeadConfigurationService), typeof(IDosingHeadDataValidator),
                typeof(IDosingJobListExecutor), typeof(IDosingModuleService), typeof(IGeneralExceptionHandler),
                typeof(IInactivityService), typeof(IKeyEventHandlerService), typeof(IKeyboardService), typeof(IOperationController),
                typeof(IPeripheralManager), typeof(IPermissionService), typeof(IPrintService), typeof(IProductSoftwareInfo),
                typeof(IRemoteMcpService), typeof(IRoutineTestApplicationFacade), typeof(ISampleChangerService),
                typeof(IServiceModeController), typeof(IStandbyService), typeof(ISystemMonitor), typeof(ITerminalSpeaker),
                typeof(ITestWeightService), typeof(IToleranceProfileService), typeof(ITransferService), typeof(IWeighingMethodService),
                typeof(IWeighingTaskApplicationFacade), typeof(IWeighingTaskService)
            })
            {
                var mock = (Mock)Activator.CreateInstance(typeof(Mock<>).MakeGenericType(type));
                mock.DefaultValue = DefaultValue.Mock;
                typeof(PRIRONOR.Spectra.BaseFramework.Ioc.IocContainer).GetMethods()
                    .Single(m => m.Name == "RegisterStaticInstance" && m.GetParameters().Length == 2)
                    .MakeGenericMethod(type).Invoke(c, new[] { mock.Object, null });
            }

            _balance.Start();
            _balance.Put(12.5m, true);
            _creator = new WebServiceHostCreatorAndActivator(c);
            _creator.Create();
            _creator.Activate(r => r.RethrowException());
        }

        private static T Stub<T>() where T : class
        {
            return new Mock<T> { DefaultValue = DefaultValue.Mock }.Object;
        }

        /// <summary>Posts one request envelope and returns the element in the answer's body.</summary>
        private XElement Post(string request, string content)
        {
            var envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + request +
                           " xmlns=\"" + Ns + "\">" + content + "</" + request + "></s:Body></s:Envelope>";
            string answer = null;
            Assert.True(SpinWait.SpinUntil(() =>
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    try
                    {
                        answer = client.UploadString("http://127.0.0.1:" + _port + "/WebService", envelope);
                    }
                    catch (WebException e)
                    {
                        if (e.Response == null)
                        {
                            return false;
                        }

                        answer = new System.IO.StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                    }

                    return true;
                }
            }, 5000), "no answer to " + request);
            return XDocument.Parse(answer).Root.Elements().Last().Elements().Single();
        }

        private static string Value(XElement element, string name)
        {
            var found = element.Descendants().FirstOrDefault(e => e.Name.LocalName == name);
            return found == null ? null : found.Value;
        }

        /// <summary>Opens a session; the answer holds the session id encrypted with the session password.</summary>
        private XElement OpenSession()
        {
            var response = Post("OpenSessionRequest", string.Empty);
            Assert.Equal("Success", Value(response, "Outcome"));
            return response;
        }

        private string Decrypt(XElement openSessionResponse, string password)
        {
            var decrypter = new SessionEncryptionService(_encryption, new SpectraAesAlgorithmWrapper());
            try
            {
                return decrypter.DecodeFromBase64AndDecrypt(Value(openSessionResponse, "SessionId"), password,
                    Convert.FromBase64String(Value(openSessionResponse, "Salt")));
            }
            catch (PRIRONOR.Spectra.BaseFramework.Exceptions.SpectraInvalidOperationException)
            {
                return null;
            }
        }

        [Fact]
        public void ASessionOpenedWithThePasswordReadsTheWeightOnThePanAndIsClosed()
        {
            Start(true);
            var session = Decrypt(OpenSession(), Password);

            var weight = Post("GetWeightRequest", "<SessionId>" + session + "</SessionId><TimeoutInSeconds>10</TimeoutInSeconds>");
            Assert.Equal("Success", Value(weight, "Outcome"));
            var net = weight.Descendants().Single(e => e.Name.LocalName == "NetWeight");
            Assert.Equal(12.5m, decimal.Parse(Value(net, "Value"), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal("Gram", Value(net, "Unit"));
            Assert.Equal("true", Value(weight, "Stable"));

            Assert.Equal("Success", Value(Post("CloseSessionRequest", "<SessionId>" + session + "</SessionId>"), "Outcome"));
            Assert.Equal("NoValidSessionId", Value(Post("GetWeightRequest", "<SessionId>" + session + "</SessionId>"), "SessionIdFault"));
        }

        [Fact]
        public void ACallWithoutSessionIdIsRefusedAndAWrongPasswordCannotReadTheSessionId()
        {
            Start(true);
            var fault = Post("GetWeightRequest", string.Empty);
            Assert.Equal("Fault", fault.Name.LocalName);
            Assert.Equal("NoSessionId", Value(fault, "SessionIdFault"));

            var opened = OpenSession();
            Assert.NotEqual(Decrypt(opened, Password), Decrypt(opened, "wrong-password"));
        }

        [Fact]
        public void WithNobodyLoggedInASessionOpensButWeighingIsNotAllowed()
        {
            Start(false);
            var session = Decrypt(OpenSession(), Password);

            var weight = Post("GetWeightRequest", "<SessionId>" + session + "</SessionId>");
            Assert.Equal("Error", Value(weight, "Outcome"));
            Assert.Equal(PRIRONOR.DaVinci.BusinessLogic.WebService.Validation.WebServiceValidationResources.CommandNotAllowed, Value(weight, "ErrorMessage"));
            Assert.Null(Value(weight, "WeightSample"));
        }

        public void Dispose()
        {
            if (_creator != null)
            {
                _creator.Deactivate();
                _creator.Dispose();
            }

            _guiWorker.Stop();
            _balance.Dispose();
            SystemSettings.Provider = null;
        }
    
        /// <summary>The terminal's encryption with its secret key kept in memory instead of the key file.</summary>
        private sealed class KeyInMemory : Aes256EncryptionService
        {
            private readonly byte[] _key = Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray();

            public KeyInMemory()
                : base(new Mock<PRIRONOR.DaVinci.Base.FileSystem.IFileSystem>().Object, "skstore.dat")
            {
            }

            protected override byte[] LoadSecretKeyToken()
            {
                return _key;
            }
        }
    }
}
