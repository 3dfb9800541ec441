using System;
using System.Collections.Generic;
using Moq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using Xunit;

namespace PRIRONOR.DaVinci.BusinessLogic.Tests
{
    /// <summary>
    /// 004's I85 service history listing on a mocked service history.
    /// </summary>
    public sealed class I85ActionTests
    {
        [Fact]
        public void AnEntryWithoutNextServiceDateIsListedAndTheListEnds()
        {
            var entry = new ServiceHistoryEntry { LastServiceDate = new DateTime(2024, 5, 6), UserName = "Service" };
            var history = new Mock<IServiceHistoryService>();
            history.Setup(h => h.Load(It.IsAny<int>())).Returns(new[] { entry });
            var container = new IocContainer();
            container.RegisterStaticInstance(history.Object);
            ServiceLocator.Initialize(container, "BusinessLogic.Tests");
            var answers = new List<string>();

            new I85Action().Execute(new SicsCommand("I85", string.Empty), (name, arguments) => answers.Add(name + " " + arguments));

            Assert.Equal(new[] { "I85 B 2024-05-06 1970-01-01 \"Service\"", "I85 A" }, answers);
        }
    }
}
