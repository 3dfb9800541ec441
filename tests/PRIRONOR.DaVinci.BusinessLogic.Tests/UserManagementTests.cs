using System;
using System.IO;
using System.Linq;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.FileSystem;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Lifecycle;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// Users, settings and the audit trail as the terminal keeps them in a fresh DaVinciDatabase (005): switching
    /// user management on makes the administrator with the password given, a user made in the group User is
    /// stored with its password, and after the files are opened again (next start) both log in, the group lacks
    /// the administrators' rights, the balance ID set holds and the audit trail names who changed it from what to what.
    /// </summary>
    public sealed class UserManagementTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "davinci-users-" + Guid.NewGuid().ToString("N"));
        private readonly TransactionService _transactions = new TransactionService();
        private readonly Mock<IDaVinciApplication> _application = new Mock<IDaVinciApplication>();

        public UserManagementTests()
        {
            Directory.CreateDirectory(_directory);
        }

        private IAuthenticationService Start(out IAuditTrailService auditTrail)
        {
            var container = new IocContainer();
            var database = WeighingMethodServiceTests.OpenDatabase(_directory, _transactions);
            container.RegisterStaticInstance(database);
            container.RegisterStaticInstance<ILockTransactionScopeFactory>(_transactions);
            container.RegisterStaticInstance(Mock.Of<IDateTimeAccess>(t => t.Now == DateTime.Now));
            container.RegisterStaticInstance(_application.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            SystemSettings.Provider = new SystemSettingsProvider(database.SettingDal, new Mock<IFileSystem> { DefaultValue = DefaultValue.Mock }.Object);
            new AuthenticationServiceCreatorAndActivator(container).Create();
            auditTrail = new AuditTrailService(database, Mock.Of<IHistorySettings>(h => h.AuditTrailEnabled));
            return container.GetInstance<IAuthenticationService>();
        }

        [Fact]
        public void TheFirstUserAndAUserInAGroupLogInAfterRestartAndTheAuditTrailNamesWhoChangedWhat()
        {
            IAuditTrailService auditTrail;
            var users = Start(out auditTrail);
            Assert.True(users.Reset("Adm1n!pw"));
            var anna = users.CreateUser("anna");
            anna.AddGroup(users.Groups.Single(g => g.Name == "{GroupNameUser}"));
            users.SetPassword(anna, "Anna!pw1");
            users.AddOrUpdateUser(anna);
            SystemSettings.Security.UserManagementEnabled = true;
            _application.Setup(a => a.GuiUser).Returns(users.Users.Single(u => u.Name == "{UserNameAdministrator}"));
            var balanceId = SystemSettings.Balance.BalanceId;
            SystemSettings.Balance.BalanceId = "LAB-7";
            auditTrail.AddEntry(new AuditTrailEntry("{SystemSettingsAuditTrailActionBalanceId}", ActionType.Changed,
                new[] { AuditTrailParameterHelper.GenerateAuditTrailParameter(BalanceSettingsMap.BalanceId.PropertyName, balanceId, "LAB-7") }));

            users = Start(out auditTrail);
            var administrator = users.Users.Single(u => u.Name == "{UserNameAdministrator}");
            anna = users.Users.Single(u => u.Name == "anna");
            Assert.True(users.AuthenticateUser(administrator, "Adm1n!pw"));
            Assert.True(users.AuthenticateUser(anna, "Anna!pw1"));
            Assert.Equal("{GroupNameUser}", anna.Groups.Single().Name);
            Assert.True(administrator.IsOperationAllowed(Operation.ConfigureSystem));
            Assert.False(anna.IsOperationAllowed(Operation.ConfigureSystem));
            Assert.Equal("LAB-7", SystemSettings.Balance.BalanceId);

            var filter = new DataFilterConfiguration();
            filter.DefineDateFilter(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            var change = auditTrail.FilterHistory(filter).Single(e => e.Action == "{SystemSettingsAuditTrailActionBalanceId}");
            Assert.Equal("{UserNameAdministrator}", change.UserId);
            var parameter = change.ChangedParameters.Single();
            Assert.Equal(new[] { "{SystemSettingsGeneralViewContentBalanceId}", balanceId, "LAB-7" }, new[] { parameter.Name, parameter.OldValue, parameter.NewValue });
        }

        [Fact]
        public void AWrongPasswordAndAnInactiveOrUnsavedUserAreRefused()
        {
            IAuditTrailService auditTrail;
            var users = Start(out auditTrail);
            users.Reset("Adm1n!pw");
            var administrator = users.Users.Single(u => u.Name == "{UserNameAdministrator}");
            Assert.False(users.AuthenticateUser(administrator, "adm1n!pw"));
            Assert.False(users.AuthenticateUser(administrator, string.Empty));

            var unsaved = users.CreateUser("bert");
            users.SetPassword(unsaved, "Bert!pw1");
            Assert.False(users.AuthenticateUser(unsaved, "Bert!pw1"));
            users.AddOrUpdateUser(unsaved);
            unsaved.IsActive = false;
            users.AddOrUpdateUser(unsaved);
            Assert.False(users.AuthenticateUser(unsaved, "Bert!pw1"));
        }

        public void Dispose()
        {
            SystemSettings.Provider = null;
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
