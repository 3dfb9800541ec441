using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// The simulated balance as BridgeMock sets it up when no load cell is configured: the model comes from
    /// MockSettings.xml (read by the mock settings provider), the load cell is 004's LoadcellMock and the
    /// weighing service sits on it. The weight on the pan is scripted through the mock's result hooks.
    /// </summary>
    public sealed class SimulatedBalance : IDisposable
    {
        private static readonly DeviceSoftwareInfo[] Software = new[]
        {
            "77003016", "77003017", "77003022", "77003023", "77003025", "77003026", "77003027", "77003028",
            "77003030", "77003031", "77003032", "77003033", "77003038", "77010008", "77010012", "77010016"
        }.Select(id => new DeviceSoftwareInfo("sw" + id, "1", "1.0", id, "2020-01-01", null)).ToArray();

        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-bl-" + Guid.NewGuid().ToString("N"));

        public SimulatedBalance()
        {
            Container = new IocContainer();
            ServiceLocator.Initialize(Container, "BusinessLogic.Tests");
            Container.RegisterStaticInstance<ILockTransactionScopeFactory>(new TransactionService());
            Worker = new SingleThreadedWorker("business");
            Worker.Start();
            Container.RegisterStaticInstance<IWorker>(Worker, "BusinessWorker");
            var application = new Mock<IDaVinciApplication>();
            application.Setup(a => a.OperationState).Returns(OperationState.User);
            Container.RegisterStaticInstance(application.Object);

            Directory.CreateDirectory(_directory);
            File.WriteAllText(Path.Combine(_directory, "MockSettings.xml"),
                "<MockSettings><SimulatedBalanceModelDesignation>XPR205</SimulatedBalanceModelDesignation></MockSettings>");
            var catalog = new Mock<IFileSystemCatalog>();
            catalog.Setup(c => c.ApplicationDirectory).Returns(_directory);
            var file = new Mock<IFile>();
            file.Setup(f => f.Exists(It.IsAny<string>())).Returns((string p) => File.Exists(p));
            var fileSystem = new Mock<IFileSystem>();
            fileSystem.Setup(f => f.Catalog).Returns(catalog.Object);
            fileSystem.Setup(f => f.File).Returns(file.Object);
            Container.RegisterStaticInstance(fileSystem.Object);
            MockSettings.Provider = new MockSettingsProvider();
            TypeData = new MemoryConfiguration();
            TypeDataSettings.Provider = TypeData;

            var balance = BalanceMock.Create(Software, new CustomUnitValidator(), MockSettings.General);
            Settings = balance.LoadcellSettings;
            Container.RegisterStaticInstance<ILoadcellSettings>(Settings);
            Loadcell = new LoadcellMock(Settings, new DeadLoadMock());
            Container.RegisterStaticInstance<ILoadcell>(Loadcell);
            Container.RegisterStaticInstance<ILoadcellMock>(Loadcell);
            WeighingService = new WeighingService(new Mock<IBridgeInfo>().Object, Loadcell, Settings, Worker);
            Container.RegisterStaticInstance<IWeighingService>(WeighingService);
            Container.RegisterStaticInstance<IDaVinciWeighingService>(WeighingService);

            Loadcell.IsRandom = () => false;
            Loadcell.SetResult = r => { };
            Loadcell.GetNextResult = PutLoadOnThePan;
        }

        public IocContainer Container { get; private set; }

        /// <summary>The terminal's type data (serial number, layout...), kept in memory.</summary>
        public MemoryConfiguration TypeData { get; private set; }

        public SingleThreadedWorker Worker { get; private set; }

        public LoadcellSettingsMock Settings { get; private set; }

        public LoadcellMock Loadcell { get; private set; }

        public WeighingService WeighingService { get; private set; }

        /// <summary>The gross load on the pan (grams) and whether it has settled.</summary>
        public decimal Load { get; private set; }

        public bool Settled { get; private set; }

        public void Start()
        {
            Assert.Equal(RpcDeviceServiceStartResult.Successful, Loadcell.Start(null));
        }

        /// <summary>Puts a load on the pan; the mock takes it on its next update, forced here.</summary>
        public void Put(decimal grams, bool settled)
        {
            Load = grams;
            Settled = settled;
            Loadcell.ForceUpdate();
        }

        private MainResult PutLoadOnThePan(MainResult result)
        {
            var weight = result.DisplayWeight;
            var tare = decimal.Parse(weight.TareValue.Value, CultureInfo.InvariantCulture);
            weight.GrossValue.Value = Load.ToString("F5", CultureInfo.InvariantCulture);
            weight.NetValue.Value = (Load - tare).ToString("F5", CultureInfo.InvariantCulture);
            weight.GrossValue.Status = WeightStatus.Available;
            weight.NetValue.Status = WeightStatus.Available;
            weight.Properties.Stable = Settled;
            return result;
        }

        public static T Await<T>(Action<Action<T>> start) where T : class
        {
            T received = null;
            using (var done = new ManualResetEventSlim())
            {
                start(r => { received = r; done.Set(); });
                Assert.True(done.Wait(8000), "no answer");
            }

            return received;
        }

        public void Dispose()
        {
            WeighingService.Dispose();
            Loadcell.Dispose();
            Worker.Stop();
            MockSettings.Provider = null;
            TypeDataSettings.Provider = null;
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>Stand-in for a settings file: properties kept in memory.</summary>
    public sealed class MemoryConfiguration : BaseConfiguration
    {
        private readonly System.Collections.Generic.Dictionary<string, string> _values = new System.Collections.Generic.Dictionary<string, string>();

        public override void ReadConfiguration()
        {
        }

        public override string GetProperty(string propertyName, string defaultValue)
        {
            string value;
            return _values.TryGetValue(propertyName, out value) ? value : defaultValue;
        }

        public override void SetProperty(string propertyName, string value)
        {
            _values[propertyName] = value;
        }
    }
}
