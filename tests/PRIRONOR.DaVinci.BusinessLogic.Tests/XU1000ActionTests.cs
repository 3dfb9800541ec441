using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's XU1000 reading and setting the terminal's default language.
    /// </summary>
    public sealed class XU1000ActionTests
    {
        [Fact]
        public void XU1000SetsAKnownLanguageAndRefusesAnUnknownOne()
        {
            var container = new IocContainer();
            container.RegisterStaticInstance(new Mock<IAuditTrailService>().Object);
            container.RegisterStaticInstance<ILockTransactionScopeFactory>(new TransactionService());
            var serviceMode = new Mock<IServiceModeController>();
            serviceMode.Setup(s => s.IsLarsConnected).Returns(true);
            container.RegisterStaticInstance(serviceMode.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            TypeDataSettings.Provider = new MemoryConfiguration();
            try
            {
                var action = new XU1000Action();

                Assert.Equal(new[] { "XU1000 A" }, XU1000(action, "2"));
                Assert.Equal(Language.French, TypeDataSettings.DefaultLanguage);

                Assert.Equal(new[] { "XU1000 L" }, XU1000(action, "9"));
                Assert.Equal(new[] { "XU1000 A 2" }, XU1000(action, string.Empty));
            }
            finally
            {
                TypeDataSettings.Provider = null;
            }
        }

        private static List<string> XU1000(XU1000Action action, string arguments)
        {
            var answers = new List<string>();
            action.Execute(new SicsCommand("XU1000", arguments), (name, args) => answers.Add(name + " " + args));
            return answers;
        }
    }
}
