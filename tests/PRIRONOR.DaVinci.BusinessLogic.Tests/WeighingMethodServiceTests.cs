using System;
using System.IO;
using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// A weighing method saved through the method service into a fresh DaVinciDatabase (005) and loaded again by
    /// a second service after reopening the files, as on the next start; services outside the method layer are mocks.
    /// </summary>
    public sealed class WeighingMethodServiceTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-methods-" + Guid.NewGuid().ToString("N"));
        private readonly TransactionService _transactions = new TransactionService();
        private readonly SimulatedBalance _balance = new SimulatedBalance();

        public WeighingMethodServiceTests()
        {
            Directory.CreateDirectory(_directory);
        }

        /// <summary>The database files in the folder, made or migrated as on a start of the terminal, opened.</summary>
        internal static DaVinciDatabase OpenDatabase(string folder, TransactionService transactions)
        {
            var file = new Mock<IFile>();
            file.Setup(f => f.Exists(It.IsAny<string>())).Returns((string p) => File.Exists(p));
            file.Setup(f => f.GetFileNameWithoutExtension(It.IsAny<string>())).Returns((string p) => Path.GetFileNameWithoutExtension(p));
            var directory = new Mock<IDirectory>();
            directory.Setup(d => d.Exists(It.IsAny<string>())).Returns((string p) => Directory.Exists(p));
            var catalog = new Mock<IFileSystemCatalog>();
            catalog.Setup(c => c.HistoryDatabaseFilePath).Returns(Path.Combine(folder, "History.db"));
            catalog.Setup(c => c.CurrentPersistenceDirectory).Returns(folder);
            var fileSystem = new Mock<IFileSystem>();
            fileSystem.Setup(f => f.File).Returns(file.Object);
            fileSystem.Setup(f => f.Directory).Returns(directory.Object);
            fileSystem.Setup(f => f.Catalog).Returns(catalog.Object);
            string db = Path.Combine(folder, "DaVinci.db"), history = Path.Combine(folder, "History.db"), typeData = Path.Combine(folder, "TypeData.db");
            DaVinciDatabase.CheckAndMigrateDatabase(transactions, db, history, typeData, fileSystem.Object);
            return new DaVinciDatabase(transactions, db, history, typeData);
        }

        private WeighingMethodService CreateService(DaVinciDatabase database, out MethodFactory factory)
        {
            var mocks = new MockRepository(MockBehavior.Loose) { DefaultValue = DefaultValue.Mock };
            var settings = _balance.Settings;
            var application = mocks.Create<IDaVinciApplication>().Object;
            var permission = mocks.Create<IPermissionService>();
            permission.Setup(p => p.IsPermitted(Operation.ConfigureMethods)).Returns(true);
            var permissions = permission.Object;
            var alibi = mocks.Create<IAlibiMemoryService>().Object;
            var dosing = mocks.Create<IDosingModuleService>().Object;
            var profile = mocks.Create<IToleranceProfile>();
            profile.Setup(p => p.ProfileId).Returns(1);
            profile.Setup(p => p.AllowedUnits).Returns(settings.AvailableDisplayUnits);
            var profiles = mocks.Create<IToleranceProfileService>();
            profiles.Setup(p => p.DefaultToleranceProfile).Returns(profile.Object);
            profiles.Setup(p => p.ToleranceProfiles).Returns(new[] { profile.Object });
            var configurations = new MethodConfigurationFactory(mocks.Create<IStaticDetectionService>().Object, settings,
                profiles.Object, mocks.Create<ISampleChangerService>().Object);
            factory = new MethodFactory(application, settings, new MethodComponentFactory(settings, mocks.Create<IFormulationCalculatorFactory>().Object),
                configurations, _balance.WeighingService, alibi, permissions, _transactions, database.MethodDal,
                mocks.Create<ILocalization>().Object, dosing, mocks.Create<ISampleChangerService>().Object);
            return new WeighingMethodService(database.MethodDal, application, settings, new FactoryDefinedMethodCreator(factory, settings),
                mocks.Create<IBridgeInfo>().Object, _transactions, new MethodEntitiesCleaner(database.MethodDal, _transactions), factory,
                _balance.WeighingService, permissions, mocks.Create<ILicenseCheck>().Object, mocks.Create<IBatchStatisticsAccessService>().Object,
                mocks.Create<IDoorService>().Object, dosing, alibi);
        }

        [Fact]
        public void TheFactoryMethodSavedOnFirstStartIsLoadedAgainAfterRestart()
        {
            MethodFactory factory;
            long? id;
            using (var database = OpenDatabase(_directory, _transactions))
            using (var service = CreateService(database, out factory))
            {
                service.Activate();
                var created = service.Methods.Single();
                Assert.Equal(MethodType.GeneralWeighing, created.MethodType);
                id = created.MethodId;
                Assert.NotNull(id);
                Assert.Equal(id, created.MethodGroup);
            }

            using (var database = OpenDatabase(_directory, _transactions))
            using (var service = CreateService(database, out factory))
            {
                service.Activate();
                var loaded = service.Methods.Single();
                Assert.Equal(id, loaded.MethodId);
                Assert.Equal("General Weighing", loaded.MethodName);
                Assert.Equal(MethodStatus.Active, loaded.Status);
                Assert.Single(loaded.ItemTemplates);
                Assert.Same(loaded, service.LookupMethod(id.Value));
            }
        }

        [Fact]
        public void AnEditedMethodIsSavedAsNewVersionOfItsGroup()
        {
            MethodFactory factory;
            using (var database = OpenDatabase(_directory, _transactions))
            using (var service = CreateService(database, out factory))
            {
                service.Activate();
                var original = service.Methods.Single();
                var edited = service.StartEdit(original);
                edited.MethodName = "Tablets 40 mg";
                service.SaveChanges(edited);

                var active = service.Methods.Single();
                Assert.Equal("Tablets 40 mg", active.MethodName);
                Assert.Equal(original.MethodGroup, active.MethodGroup);
                Assert.Equal(MethodStatus.Historicized, original.Status);
            }
        }

        public void Dispose()
        {
            _balance.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
